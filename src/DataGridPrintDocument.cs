/*
 * Prints the rows bound to a DataGrid as a paged table laid out by the grid's first table style.
 * OnBeginPrint resets RowCount, reads the page size and margins, and scales the column widths to
 * fit the printable width. Each OnPrintPage call draws the header, then rows from RowCount onward
 * until one does not fit. It collects the row bottoms in Lines for the horizontal rules and sets
 * HasMorePages so that printing calls it again. RowCount carries the position from one page to the
 * next.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Collections;
using System.Windows.Forms;


namespace Ukaz_Net_v2
{
	public class DataGridPrintDocument:PrintDocument {
		
			
		private const int kVerticalCellLeeway = 10 ;
		/// <summary>
		/// Index of the next source row to print; it advances by one for each printed row.
		/// </summary>
		public int RowCount = 0 ;
		public DataGrid dataGrid ;
		private int PageWidth,PageHeight;
    private int TopMargin;
    private int BottomMargin;
		private int LeftMargin;
    private int RightMargin;
		/// <summary>
		/// Column boundary x positions: column i spans h[i] to h[i+1]. h[0] is the left margin, and
		/// the last entry is PageWidth minus RightMargin.
		/// </summary>
		private int[] h;
		private int CurColCount;
    public int PageNumber = 1;
    /// <summary>
    /// Y positions of the header bottom and of each printed row bottom on the current page, as
    /// boxed floats. DrawHeader clears the list for each page.
    /// </summary>
    public ArrayList Lines =  new ArrayList();
    private int headerHeight = 0;
    private StringFormat sf = StringFormat.GenericTypographic;

    public DataGridPrintDocument(){}

    public DataGridPrintDocument(DataGrid aGrid){
      dataGrid = aGrid;
    }
    protected override void OnBeginPrint(PrintEventArgs e){
      base.OnBeginPrint(e);
      RowCount = 0;
		
      // PaperSize gives portrait dimensions, so in landscape the width and height are swapped.
      if (DefaultPageSettings.Landscape){
        PageWidth = DefaultPageSettings.PaperSize.Height;
        PageHeight = DefaultPageSettings.PaperSize.Width;
      }else{
        PageWidth = DefaultPageSettings.PaperSize.Width;
        PageHeight = DefaultPageSettings.PaperSize.Height;
      }
			TopMargin = DefaultPageSettings.Margins.Top;
      BottomMargin = DefaultPageSettings.Margins.Bottom;
			LeftMargin = DefaultPageSettings.Margins.Left;
      RightMargin = DefaultPageSettings.Margins.Right;
      CurColCount = dataGrid.TableStyles[0].GridColumnStyles.Count; 
			h = new int[CurColCount+1];
			h[0] = LeftMargin;
			int TotalWidth=0;
			// If every column width is zero, TotalWidth is zero and the scaling below throws
			// DivideByZeroException.
			for (int i=0;i<CurColCount;i++) TotalWidth+=dataGrid.TableStyles[0].GridColumnStyles[i].Width;
			int CurW = 0;
			for (int i=0;i<CurColCount;i++) {
				CurW += dataGrid.TableStyles[0].GridColumnStyles[i].Width ;
				// Each boundary is the running width scaled to the printable width, with integer
				// division truncating. Example: widths 100 and 300 on an 850-wide page with 100
				// margins leave 650 printable, giving h = [100, 262, 750].
				h[i+1] =LeftMargin+ (PageWidth - LeftMargin - RightMargin) * CurW / TotalWidth;
			}
    }

    public void DrawHeader(Graphics g){
      SolidBrush forecolorbrush = new SolidBrush(dataGrid.HeaderForeColor);
      SolidBrush backcolorbrush = new SolidBrush(dataGrid.HeaderBackColor);

      RectangleF r = new RectangleF(0,0,0,0);
      r.X = LeftMargin;
      r.Y = TopMargin;
      r.Width = PageWidth - LeftMargin - RightMargin;
      headerHeight = 0;
      for (int i = 0; i < CurColCount; i++){
        // The header height is the tallest header text wrapped to its column width, plus 5.
        headerHeight =Math.Max(headerHeight,Convert.ToInt32(g.MeasureString(dataGrid.TableStyles[0].GridColumnStyles[i].HeaderText,dataGrid.HeaderFont,h[i+1] - h[i],sf).Height)+5);
      }
      // Caps the header at one sixth of the printable height; with 900 printable it is at most
      // 150.
      if (headerHeight > (PageHeight - TopMargin - BottomMargin)/6){
        headerHeight = (PageHeight - TopMargin - BottomMargin)/6;
      }
      r.Height = headerHeight;
      g.FillRectangle(backcolorbrush,r);
      
      for (int i = 0; i < CurColCount; i++){
        string ss = dataGrid.TableStyles[0].GridColumnStyles[i].HeaderText;
        RectangleF row = new RectangleF(h[i],TopMargin,h[i+1] - h[i],headerHeight);
        g.DrawString(ss,dataGrid.HeaderFont,forecolorbrush,row,sf);
      }
      Lines.Clear();
      Lines.Add((float)(headerHeight + TopMargin));
      forecolorbrush.Dispose();
      backcolorbrush.Dispose();
    }
    protected override void OnPrintPage(PrintPageEventArgs e){
      base.OnPrintPage(e);
      DrawHeader(e.Graphics);
      int y = TopMargin + headerHeight;
      SolidBrush forecolorbrush = new SolidBrush(dataGrid.ForeColor);
      SolidBrush backcolorbrush = new SolidBrush(dataGrid.BackColor);
      SolidBrush abackcolorbrush = new SolidBrush(dataGrid.AlternatingBackColor);
      Pen pen = new Pen(dataGrid.GridLineColor,1);
      
      try{
        RectangleF row = new RectangleF(0,0,0,0);

        int sourcerow = RowCount;

        // The CurrencyManager for the grid's DataSource and DataMember provides the row count that
        // matches the grid's [row, column] indexer.
        CurrencyManager mgr = (CurrencyManager)dataGrid.BindingContext[dataGrid.DataSource,dataGrid.DataMember]; 
				for (int i = sourcerow;  i < mgr.Count; i++){
					//get height required for the next row
          int rowheight = 0;
          // The row height is the tallest cell text wrapped to its column width, plus 5. A row
          // that does not fit is clipped to the remaining space when it is the first row on the
          // page, so an oversized row cannot repeat forever.
          for (int j = 0; j < CurColCount; j++)
            rowheight = Math.Max(rowheight,Convert.ToInt32(e.Graphics.MeasureString(dataGrid[i,j].ToString(),dataGrid.Font,h[j+1] - h[j],sf).Height) + 5);

          //compensate for column label height on new page
          if ((y + rowheight > PageHeight - BottomMargin) && (RowCount == sourcerow)) rowheight = PageHeight - BottomMargin - y;

          //test if the entire row will fit on the page ...
          if (y + rowheight > PageHeight - BottomMargin){
						// A row that does not fit ends the page. RowCount still points at that
						// row, so the next page starts with it.
						DrawHorizontalLines(e.Graphics,Lines);
						DrawVerticalGridLines(e.Graphics,pen,y);
						e.HasMorePages = true;
            return;
          }

					row.X = LeftMargin;
          row.Y = y;
					row.Height = rowheight;
					row.Width = PageWidth - LeftMargin - RightMargin;
          Lines.Add(row.Bottom);
          // The background alternates by source-row index, so the pattern continues across page
          // breaks.
          if (i%2 ==0)
            e.Graphics.FillRectangle(backcolorbrush,row);
          else
            e.Graphics.FillRectangle(abackcolorbrush,row);
          
          for (int j = 0; j < CurColCount; j++){
            RectangleF r = new RectangleF(h[j]+3,y,h[j+1] - h[j],rowheight);
				    e.Graphics.DrawString(dataGrid[i,j].ToString(),dataGrid.Font,forecolorbrush,r,sf);
          }
          RowCount ++;

          y += rowheight;
        }

				DrawHorizontalLines(e.Graphics,Lines);
				DrawVerticalGridLines(e.Graphics,pen,y);
        // All rows are printed, so no further page is requested.
        e.HasMorePages = false;
      }catch(Exception exp){
        MessageBox.Show(exp.ToString());
        // Any exception is shown to the user and cancels the rest of the print job.
        e.Cancel = true;
      }finally{
        forecolorbrush.Dispose();
        backcolorbrush.Dispose();
        abackcolorbrush.Dispose();
        pen.Dispose();
      }
    }

		private void DrawHorizontalLines(Graphics g,ArrayList lines){
			Pen pen = new Pen(dataGrid.GridLineColor);
			for (int i = 0; i < lines.Count; i++)
				g.DrawLine(pen,LeftMargin,(float)lines[i],PageWidth - RightMargin ,(float)lines[i]);
			pen.Dispose();
		}
		private void DrawVerticalGridLines(Graphics g,Pen ThelinePen, int bottom){
			// Draws CurColCount plus one vertical lines, one at each boundary, from the top margin
			// down to the last printed row.
			for (int  i = 0; i <= CurColCount; i++)
				g.DrawLine(ThelinePen,h[i],TopMargin,h[i], bottom);
		}
	}
}
