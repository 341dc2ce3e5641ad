/*
 * A topmost find dialog. Each press of the find button, or Enter in the box or the form, passes
 * the typed text to UkazNetApp.SearchInGrid. Escape or the cancel button hides the dialog rather
 * than closing it, so the same instance keeps its text and can be shown again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Ukaz_Net_v2
{
	public class SSearch : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button button2;
		private System.Windows.Forms.TextBox textBox1;
		private System.ComponentModel.Container components = null;
        
		public SSearch()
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SSearch));
			this.button1 = new System.Windows.Forms.Button();
			this.panel1 = new System.Windows.Forms.Panel();
			this.button2 = new System.Windows.Forms.Button();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// button1
			// 
			this.button1.Dock = System.Windows.Forms.DockStyle.Top;
			this.button1.Location = new System.Drawing.Point(0, 0);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(88, 21);
			this.button1.TabIndex = 1;
			this.button1.Text = "Найти далее";
			this.button1.Click += new System.EventHandler(this.button1_Click);
			this.button1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.button1_KeyPress);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.button2);
			this.panel1.Controls.Add(this.button1);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Right;
			this.panel1.Location = new System.Drawing.Point(328, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(88, 45);
			this.panel1.TabIndex = 3;
			// 
			// button2
			// 
			this.button2.Dock = System.Windows.Forms.DockStyle.Top;
			this.button2.Location = new System.Drawing.Point(0, 21);
			this.button2.Name = "button2";
			this.button2.Size = new System.Drawing.Size(88, 23);
			this.button2.TabIndex = 2;
			this.button2.Text = "Отмена";
			this.button2.Click += new System.EventHandler(this.button2_Click);
			this.button2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.button2_KeyPress);
			// 
			// textBox1
			// 
			this.textBox1.Dock = System.Windows.Forms.DockStyle.Top;
			this.textBox1.Location = new System.Drawing.Point(0, 0);
			this.textBox1.Name = "textBox1";
			this.textBox1.Size = new System.Drawing.Size(328, 20);
			this.textBox1.TabIndex = 4;
			this.textBox1.Text = "";
			this.textBox1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox1_KeyPress);
			// 
			// SSearch
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(416, 45);
			this.Controls.Add(this.textBox1);
			this.Controls.Add(this.panel1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "SSearch";
			this.Text = "Найти";
			this.TopMost = true;
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.SSearch_KeyPress);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Hide does not dispose the form, so the caller can show it again.
		/// </summary>
		private void button2_Click(object sender, System.EventArgs e)	{Hide();	}
		private void button1_Click(object sender, System.EventArgs e)	{	UkazNetApp.SearchInGrid(textBox1.Text); 	}
		private void textBox1_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{	
			// '\r' is Enter and starts a search, and character 27 is Escape and cancels, as in the
			// form-level handler below.
			if (e.KeyChar=='\r')	{	button1_Click(null,null);}
			if (e.KeyChar==27)	    {	button2_Click(null, null);}
		}
		private void SSearch_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{	
			if (e.KeyChar=='\r')	{	button1_Click(null,null);}
			if (e.KeyChar==27)	{button2_Click(null, null);}		
		}

		/// <summary>
		/// Only Escape is handled on the buttons, so Enter or Space on a focused button falls
		/// through to its normal click.
		/// </summary>
		private void button1_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{	
			if (e.KeyChar==27)	{	button2_Click(null, null);		}
		}

		private void button2_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{	
			if (e.KeyChar==27)	{	button2_Click(null, null);		}
		}

	}//SSearch
}//namespace
