/*
 * Edits one document's user comment. EditCommentN reads [UComm] for the row, shows it in a modal
 * box, and on OK reuses the same command for an update.
 */
using System;
using System.Data.OleDb;
using System.Windows.Forms;

namespace Ukaz_Net_v2
{
	/// <summary>
	/// The user's comment on a document: the text of its [UComm] column, edited in a multiline box.
	/// </summary>
	public class EditComment : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button OkB;
		private System.Windows.Forms.Button CancelB;

		public EditComment()
		{
			InitializeComponent();
		}

		/// <summary>
		/// No AcceptButton is set and the box accepts Return, so Enter adds a line break. Only a
		/// click on OK saves the text.
		/// </summary>
		private void InitializeComponent()
		{
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.OkB = new System.Windows.Forms.Button();
			this.CancelB = new System.Windows.Forms.Button();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// textBox1
			// 
			this.textBox1.AcceptsReturn = true;
			this.textBox1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.textBox1.Multiline = true;
			this.textBox1.Name = "textBox1";
			this.textBox1.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textBox1.TabIndex = 0;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.OkB);
			this.panel1.Controls.Add(this.CancelB);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(392, 36);
			this.panel1.TabIndex = 1;
			// 
			// OkB
			// 
			this.OkB.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.OkB.Location = new System.Drawing.Point(224, 6);
			this.OkB.Name = "OkB";
			this.OkB.TabIndex = 0;
			this.OkB.Text = "OK";
			// 
			// CancelB
			// 
			this.CancelB.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CancelB.Location = new System.Drawing.Point(308, 6);
			this.CancelB.Name = "CancelB";
			this.CancelB.TabIndex = 1;
			this.CancelB.Text = "Отмена";
			// 
			// EditComment
			// 
			this.CancelButton = this.CancelB;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(392, 240);
			this.Controls.Add(this.textBox1);
			this.Controls.Add(this.panel1);
			this.Name = "EditComment";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Shows the comment of document id in tableName; OK writes the text back, Cancel changes
		/// nothing.
		/// </summary>
		public static void EditCommentN(string title, string tableName, int id)
		{
			OleDbCommand cmd = new OleDbCommand("select [UComm] from [" + tableName + "] where [id]=?", UkazNetApp.mainConn);
			cmd.Parameters.Add("@id", OleDbType.Integer).Value = id;
			EditComment f = new EditComment();
			f.Text = title;
			// Convert.ToString turns a null column or a missing row into "", so the box starts
			// empty.
			f.textBox1.Text = Convert.ToString(cmd.ExecuteScalar());
			if (f.ShowDialog() == DialogResult.OK)
			{
				cmd.CommandText = "update [" + tableName + "] set [UComm]=? where [id]=?";
				// The select's parameter is cleared because parameters bind in order: UComm first,
				// then id, matching the two ? in the update.
				cmd.Parameters.Clear();
				cmd.Parameters.Add("@UComm", OleDbType.VarChar).Value = f.textBox1.Text;
				cmd.Parameters.Add("@id", OleDbType.Integer).Value = id;
				cmd.ExecuteNonQuery();
			}
			f.Dispose();
		}
	}
}
