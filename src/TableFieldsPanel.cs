/*
 * Builds a scrolling panel of input fields from a field description table. Each row becomes a
 * captioned group holding one of three editors: a combo filled on first use with the distinct
 * values of that column, a text box with a button that appends a classifier choice, or a multiline
 * box. Each editor is stored in FieldsControls at its row's index and named after its table
 * column, and Clear blanks them all.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.Windows.Forms;

namespace Ukaz_Net_v2
{
	public class TableFieldsPanel:Panel
	{
		public GalvodexTableInfo TI;
		public Control[] FieldsControls;
		//конструктор
		public TableFieldsPanel(GalvodexTableInfo TI, DataTable T)
		{
			this.Dock = DockStyle.Fill;
			this.TI = TI;
			this.Text = this.TI.name;
			this.AutoScroll = true;
			this.FieldsControls = new Control[T.Rows.Count];
			// Rows are added last to first because later Top-docked controls are placed above
			// earlier ones, so row 0 ends up at the top.
			for (int i=T.Rows.Count-1; i >=0;i--)
			{
				DataRow fRow = T.Rows[i];//Row сss поля
				GroupBox g = new GroupBox();
				g.Text  = fRow[1].ToString();
				g.Dock  = DockStyle.Top;
				g.Size  = new Size(173,40);
				// Column 2 picks the editor: a negative value gives a combo, a positive value is a
				// classifier id, and zero gives a multiline box.
				if ((int)fRow[2] < 0) //EditCombo
				{
					this.FieldsControls[i] = new GalvodexComboE(this.TI);
					g.Controls.Add(this.FieldsControls[i]);
				}
				if ((int)fRow[2] > 0) //текстбокс с текстбутоном для классификатора
				{
					this.FieldsControls[i]	= new TextBox();
					g.Controls.Add(this.FieldsControls[i]);
					g.Controls.Add(new GalvodexClassifButtonE(this.TI,(int)fRow[2], (TextBox)this.FieldsControls[i]));
				}
				if ((int)fRow[2] == 0)//многострочный текстбокс
				{
					this.FieldsControls[i] = new TextBox();
					((TextBox)this.FieldsControls[i]).Multiline = true;
					g.Size = new Size(173,80);
					g.Controls.Add(this.FieldsControls[i]);
				}
				// GalvodexComboE uses this name as the column in its query.
				this.FieldsControls[i].Name = fRow[0].ToString();//Имя поля таблицы из ss поля
				this.FieldsControls[i].Dock = DockStyle.Fill;
				
				Controls.Add(g);
			}
		}

		public void Clear()
		{
			foreach (Control c in this.FieldsControls)
			{
				c.Text = "";
			}
		}
	}//TableFieldsPanel

	public class GalvodexClassifButtonE : Button
	{
		public GalvodexTableInfo TI;
		public ClassifInfo CI;
		public TextBox textBox;
		//конструктор
		public GalvodexClassifButtonE(GalvodexTableInfo TI, int ClassifId, TextBox textBox)
		{
			this.Text = "...";
			this.Dock = DockStyle.Right;
			// ClassifId must be a key of UkazNetApp.Classif; otherwise IndexOfKey returns -1 and
			// GetByIndex throws.
			this.CI = (ClassifInfo)UkazNetApp.Classif.GetByIndex(UkazNetApp.Classif.IndexOfKey(ClassifId));
			this.textBox = textBox;
		}

		protected override void OnClick(EventArgs e)
		{
			base.OnClick (e);
			// The first choice fills an empty box, and later choices are appended after a comma.
			if (textBox.Text == "") {textBox.Text = ClassifTreeView.GetClassif(this.CI);}
			else { this.textBox.Text += "," + ClassifTreeView.GetClassif(this.CI);}
		}


	}//GalvodexClassifButtonE

	public class GalvodexComboE:ComboBox
	{
		public GalvodexTableInfo TI;
		public bool firstShow = true;
		//конструктор
		public GalvodexComboE(GalvodexTableInfo TI)
		{
			this.TI =  TI;
		}

		protected override void OnDropDown(EventArgs e)
		{
            // The query runs only until it succeeds once; after a failure firstShow stays true, so
            // the next drop-down tries again.
            if (this.firstShow == true)
            {
                UkazNetApp.aSearch.SetWaitCursor();
                try
                {
                    // The column comes from the control's Name, which TableFieldsPanel sets from
                    // the field table, in brackets so names with spaces still work.
                    OleDbDataAdapter comboAdapter = new OleDbDataAdapter("SELECT distinct [" + Name + "] FROM " + this.TI.tableName, UkazNetApp.mainConn);
                    DataTable comboData = new DataTable();
                    comboAdapter.Fill(comboData);
                    this.DataSource = comboData;
                    this.DisplayMember = comboData.Columns[0].ColumnName;
                    this.firstShow = false;
                }
                catch (Exception ex) { MessageBox.Show(ex.ToString()); }
                finally { UkazNetApp.aSearch.SetDefaultCursor(); }
            }
		}
	}//GalvodexComboE
}
