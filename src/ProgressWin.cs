/*
 * A small progress form with a bar docked at the top and a label at the bottom, and no control
 * box. The static helpers all act on the shared PW instance, so PW must be assigned before
 * SetProgress, SetLable or CloseProgressWin is called.
 */
using System.ComponentModel;
using System.Drawing;
using System.Data.OleDb;
using System.Windows.Forms;

namespace Ukaz_Net_v2
{
	public class ProgressWin : System.Windows.Forms.Form
	{
		private System.ComponentModel.Container components = null;
        public System.Windows.Forms.ProgressBar progressBar1;
		public System.Windows.Forms.Label label1;
		public static ProgressWin PW;
        
		//конструктор
		public ProgressWin()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ProgressWin));
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// progressBar1
			// 
			this.progressBar1.Dock = System.Windows.Forms.DockStyle.Top;
			this.progressBar1.Location = new System.Drawing.Point(0, 0);
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(384, 32);
			this.progressBar1.TabIndex = 0;
			// 
			// label1
			// 
			this.label1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.label1.Location = new System.Drawing.Point(0, 32);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(384, 16);
			this.label1.TabIndex = 1;
			// 
			// ProgressWin
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(384, 48);
			this.ControlBox = false;
			this.Controls.Add(this.progressBar1);
			this.Controls.Add(this.label1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "ProgressWin";
			this.ResumeLayout(false);
		}
		/// <summary>
		/// ProgressBar throws if p lies outside its Minimum..Maximum range.
		/// </summary>
		public static void SetProgress(int p) { PW.progressBar1.Value = p; }
		public static void CloseProgressWin() { PW.Close(); }
		public static void SetLable(string p) { PW.label1.Text = p; }

	}
}
