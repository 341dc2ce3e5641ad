/*
 * Creates a user folder. Add shows the dialog modally and takes the typed name. It inserts the
 * name into UserTables, reads back the new id, and registers the folder in UkazNetApp.UserTables
 * and the tree.
 */
using System;
using System.Data.OleDb;
using System.Windows.Forms;

namespace Ukaz_Net_v2
{
	/// <summary>
	/// Asks for the name of a new user folder and registers it as ImportI_Click does for
	/// "Избранное": a row in UserTables, a UserTableInfo and a node under the user folders node.
	/// </summary>
	public class AddFolder : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.Button OkB;
		private System.Windows.Forms.Button CancelB;

		public AddFolder()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.OkB = new System.Windows.Forms.Button();
			this.CancelB = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(300, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Имя папки";
			// 
			// textBox1
			// 
			this.textBox1.Location = new System.Drawing.Point(8, 28);
			this.textBox1.Name = "textBox1";
			this.textBox1.Size = new System.Drawing.Size(300, 20);
			this.textBox1.TabIndex = 1;
			// 
			// OkB
			// 
			this.OkB.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.OkB.Location = new System.Drawing.Point(148, 58);
			this.OkB.Name = "OkB";
			this.OkB.TabIndex = 2;
			this.OkB.Text = "OK";
			// 
			// CancelB
			// 
			this.CancelB.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CancelB.Location = new System.Drawing.Point(232, 58);
			this.CancelB.Name = "CancelB";
			this.CancelB.TabIndex = 3;
			this.CancelB.Text = "Отмена";
			// 
			// AddFolder
			// 
			this.AcceptButton = this.OkB;
			this.CancelButton = this.CancelB;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(316, 90);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.textBox1);
			this.Controls.Add(this.OkB);
			this.Controls.Add(this.CancelB);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AddFolder";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Добавить пользовательскую папку";
			this.ResumeLayout(false);
		}

		public static void Add()
		{
			AddFolder f = new AddFolder();
			DialogResult res = f.ShowDialog();
			// The name is read before Dispose, since the text box goes with the form.
			string name = f.textBox1.Text;
			f.Dispose();
			if (res != DialogResult.OK)
			{
				return;
			}
			// OK with an empty name only shows a message and inserts nothing.
			if (name == "")
			{
				MessageBox.Show("Не задано имя папки");
				return;
			}
			try
			{
				OleDbCommand cmd = new OleDbCommand("Insert Into UserTables([Name]) values(?)", UkazNetApp.mainConn);
				cmd.Parameters.Add("@Name", OleDbType.VarChar).Value = name;
				cmd.ExecuteNonQuery();
				// The new row's id is taken as the highest id in UserTables, read on the same
				// connection right after the insert.
				cmd.CommandText = "select max([id]) from UserTables";
				cmd.Parameters.Clear();
				int id = (int)cmd.ExecuteScalar();
				UserTableInfo us = new UserTableInfo(name, id, UkazNetApp.mainConn, UkazNetApp.mainDataGrid);
				UkazNetApp.UserTables.Add(id, us);
				UkazNetApp.userFoldersNode.Nodes.Add(new UserTableNode(us.name, us));
			}
			catch (Exception e)
			{
				MessageBox.Show(e.ToString());
			}
		}
	}
}
