using System;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;

namespace Ukaz_Net_v2
{
	/// <summary>
	/// Picks a code from a classifier's tree. As in the main tree, a level is loaded one step ahead,
	/// so every node that has children shows an expand button.
	/// </summary>
	public class ClassifTreeView : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TreeView treeView1;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button OkB;
		private System.Windows.Forms.Button CancelB;
		private OleDbDataAdapter da;
		private string clId = "";

		public ClassifTreeView()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.treeView1 = new System.Windows.Forms.TreeView();
			this.panel1 = new System.Windows.Forms.Panel();
			this.OkB = new System.Windows.Forms.Button();
			this.CancelB = new System.Windows.Forms.Button();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// treeView1
			// 
			this.treeView1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeView1.HideSelection = false;
			this.treeView1.Name = "treeView1";
			this.treeView1.TabIndex = 0;
			this.treeView1.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView1_BeforeExpand);
			this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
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
			// ClassifTreeView
			// 
			this.AcceptButton = this.OkB;
			this.CancelButton = this.CancelB;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(392, 360);
			this.Controls.Add(this.treeView1);
			this.Controls.Add(this.panel1);
			this.Name = "ClassifTreeView";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>Adds the rows whose parentid is parentId; a node's Tag is its ID, its Name the ClId.</summary>
		private void LoadLevel(TreeNodeCollection nodes, int parentId)
		{
			da.SelectCommand.Parameters[0].Value = parentId;
			DataTable t = new DataTable();
			da.Fill(t);
			foreach (DataRow dr in t.Rows)
			{
				TreeNode n = new TreeNode(dr[1].ToString());
				n.Tag = (int)dr[0];
				n.Name = dr[2].ToString();
				nodes.Add(n);
			}
		}

		/// <summary>Loads the level below each of the nodes that has none loaded yet.</summary>
		private void LoadBelow(TreeNodeCollection nodes)
		{
			foreach (TreeNode n in nodes)
			{
				if (n.Nodes.Count == 0)
				{
					LoadLevel(n.Nodes, (int)n.Tag);
				}
			}
		}

		private void treeView1_BeforeExpand(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
		{
			LoadBelow(e.Node.Nodes);
		}

		/// <summary>The chosen code is kept as it is selected: a closed dialog's tree may have none.</summary>
		private void treeView1_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			clId = e.Node.Name;
		}

		/// <summary>Returns the ClId of the code chosen with OK, or "" on Cancel.</summary>
		public static string GetClassif(ClassifInfo CI)
		{
			ClassifTreeView f = new ClassifTreeView();
			f.Text = CI.Name;
			f.da = new OleDbDataAdapter("select [ID],[Name],[ClId] from [" + CI.TableName + "] where parentid=?", UkazNetApp.mainConn);
			f.da.SelectCommand.Parameters.Add("parentid", OleDbType.Integer);
			f.LoadLevel(f.treeView1.Nodes, 0);
			f.LoadBelow(f.treeView1.Nodes);
			string res = "";
			if (f.ShowDialog() == DialogResult.OK)
			{
				res = f.clId;
			}
			f.Dispose();
			return res;
		}
	}
}
