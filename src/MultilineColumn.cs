/*
 * Draws each cell of a grid text column itself. Rows whose id is negative get a light blue
 * background. Dates show as day.month.year, and any other value is drawn through ToString. The
 * text is drawn inside the cell with one pixel trimmed from the top and the bottom.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Ukaz_Net_v2{
	public class MultilineColumn : DataGridTextBoxColumn {

		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight) 		{
            // The cast needs the bound list to hold DataRowViews whose row has an integer id
            // column.
            if ((int)((DataRowView)source.List[rowNum]).Row["id"] < 0)
            {
                backBrush = Brushes.LightBlue; 
            }
			g.FillRectangle(backBrush, bounds);

            Object val = GetColumnValueAtRow(source, rowNum);
            string s = "";
            if (val.GetType() == Type.GetType("System.DateTime"))
            {
                s = ((DateTime)val).ToString("dd.MM.yyyy");
            }
            else
            {
                s = GetColumnValueAtRow(source, rowNum).ToString();
            }
            RectangleF rc = new RectangleF(bounds.X, bounds.Y, bounds.Width, bounds.Height);
            // Moves the top edge down by one pixel and shortens the height by two.
            rc.Inflate(0, -1);
			g.DrawString(s, this.TextBox.Font, foreBrush, rc, StringFormat.GenericTypographic);
		} 


	}//multilinecolumn
}//namespace
