/*
 * A modal frame: a fill area, panel2, sits above a strip whose OK and Отмена buttons close the
 * dialog with their result. Callers put panel2's content in, and Closed takes it out again.
 */
using System;
using System.Windows.Forms;

namespace Ukaz_Net_v2
{
	/// <summary>
	/// The document dialog of NewStand and Edit: they put the catalogue's TableFieldsPanel into
	/// panel2. The panel is shared by every EditDoc, so it is taken out on close, never disposed.
	/// </summary>
	public class EditDoc : System.Windows.Forms.Form
	{
		public System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button OkB;
		private System.Windows.Forms.Button CancelB;

		public EditDoc()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.panel2 = new System.Windows.Forms.Panel();
			this.panel1 = new System.Windows.Forms.Panel();
			this.OkB = new System.Windows.Forms.Button();
			this.CancelB = new System.Windows.Forms.Button();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel2
			// 
			this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel2.Name = "panel2";
			this.panel2.TabIndex = 0;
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
			// EditDoc
			// 
			this.CancelButton = this.CancelB;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(392, 420);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.panel1);
			this.Name = "EditDoc";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Closed += new System.EventHandler(this.EditDoc_Closed);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private void EditDoc_Closed(object sender, System.EventArgs e)
		{
			panel2.Controls.Clear();
		}
	}
}
