/*
 * Shows the main window's title with the running assembly's version below it, in a fixed dialog
 * whose only button serves as both OK and Cancel.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace Ukaz_Net_v2
{
	/// <summary>Справка > О программе: the program's title and its assembly version.</summary>
	public class About : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button OkB;

		public About()
		{
			InitializeComponent();
			this.label1.Text = UkazNetApp.mainForm.Text + "\r\nВерсия " + Assembly.GetExecutingAssembly().GetName().Version;
		}

		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.OkB = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(300, 44);
			this.label1.TabIndex = 0;
			// 
			// OkB
			// 
			this.OkB.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.OkB.Location = new System.Drawing.Point(232, 58);
			this.OkB.Name = "OkB";
			this.OkB.TabIndex = 1;
			this.OkB.Text = "OK";
			// 
			// About
			// 
			this.AcceptButton = this.OkB;
			this.CancelButton = this.OkB;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(316, 90);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.OkB);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "About";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "О программе";
			this.ResumeLayout(false);
		}
	}
}
