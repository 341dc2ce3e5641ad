/*
 * Runs the advanced search. Найти builds one insert for each catalogue that has a filled field,
 * clears SR, then runs the inserts and refreshes the results node. Отмена or Esc closes the dialog
 * without touching SR.
 */
using System;
using System.Collections;
using System.Data.OleDb;
using System.Windows.Forms;

namespace Ukaz_Net_v2
{
	/// <summary>
	/// Advanced search: a tab for each catalogue (GalvodexTableTab adds itself to tableTab). The
	/// hits replace the rows of SR and are shown under "Результаты поиска".
	/// </summary>
	public class ASearch : System.Windows.Forms.Form
	{
		public System.Windows.Forms.TabControl tableTab;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button SearchB;
		private System.Windows.Forms.Button CancelB;

		public ASearch()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.tableTab = new System.Windows.Forms.TabControl();
			this.panel1 = new System.Windows.Forms.Panel();
			this.SearchB = new System.Windows.Forms.Button();
			this.CancelB = new System.Windows.Forms.Button();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// tableTab
			// 
			this.tableTab.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableTab.Name = "tableTab";
			this.tableTab.TabIndex = 0;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.SearchB);
			this.panel1.Controls.Add(this.CancelB);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(392, 36);
			this.panel1.TabIndex = 1;
			// 
			// SearchB
			// 
			this.SearchB.Location = new System.Drawing.Point(224, 6);
			this.SearchB.Name = "SearchB";
			this.SearchB.TabIndex = 0;
			this.SearchB.Text = "Найти";
			this.SearchB.Click += new System.EventHandler(this.SearchB_Click);
			// 
			// CancelB
			// 
			this.CancelB.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CancelB.Location = new System.Drawing.Point(308, 6);
			this.CancelB.Name = "CancelB";
			this.CancelB.TabIndex = 1;
			this.CancelB.Text = "Отмена";
			// 
			// ASearch
			// 
			this.AcceptButton = this.SearchB;
			this.CancelButton = this.CancelB;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(392, 420);
			this.Controls.Add(this.tableTab);
			this.Controls.Add(this.panel1);
			this.Name = "ASearch";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Расширенный поиск";
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		public void SetDefaultCursor()
		{
			this.Cursor = Cursors.Default;
		}

		public void SetWaitCursor()
		{
			this.Cursor = Cursors.WaitCursor;
		}

		/// <summary>
		/// For each catalogue whose tab has text in a field, selects the documents in which every
		/// filled field contains its text.
		/// </summary>
		private void SearchB_Click(object sender, System.EventArgs e)
		{
			ArrayList commands = new ArrayList();
			foreach (GalvodexTableInfo ti in UkazNetApp.Tables.Values)
			{
				OleDbCommand cmd = new OleDbCommand("", UkazNetApp.mainConn);
				// Added first because parameters bind in order. It fills the ? in select ?,[id],
				// and each field's ? follows in where order.
				cmd.Parameters.Add("@DocumentTypeId", OleDbType.Integer).Value = ti.Id;
				string where = "";
				foreach (Control c in ((GalvodexTableTab)ti.thisTableTab).SearchControls)
				{
					if (c.Text == "")
					{
						continue;
					}
					where += (where == "" ? "" : " and ") + "[" + c.Name + "] like ?";
					// The text is wrapped for a contains match: typed 12 becomes %12%.
					cmd.Parameters.Add(c.Name, OleDbType.VarChar).Value = "%" + c.Text + "%";
				}
				if (where != "")
				{
					cmd.CommandText = "insert into SR(DocumentTypeId,DocumentId) select ?,[id] from [" + ti.tableName + "] where " + where;
					commands.Add(cmd);
				}
			}
			// No tab has a filled field, so SR keeps its rows and the dialog stays open.
			if (commands.Count == 0)
			{
				MessageBox.Show("Не заданы условия поиска");
				return;
			}
			SetWaitCursor();
			try
			{
				// SR is emptied once, before all the inserts, so hits from several catalogues add
				// up and each row keeps its DocumentTypeId.
				new OleDbCommand("delete from SR", UkazNetApp.mainConn).ExecuteNonQuery();
				foreach (OleDbCommand cmd in commands)
				{
					cmd.ExecuteNonQuery();
				}
				// Reached only when every insert succeeded. An exception skips this line, so the
				// dialog stays open after the message.
				this.DialogResult = DialogResult.OK;
				UkazNetApp.searchResNode.Refesh();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.ToString());
			}
			finally
			{
				SetDefaultCursor();
			}
		}
	}
}
