/*
 * Describes one document catalog table and the UI that goes with it. The constructor reads the
 * table's companion "Fields" table three times: the ShowInDescr fields build the card query, the
 * insert and update commands, the search tab and the edit panel; the ShowInGrid fields build the
 * grid query and column style; the ShowInUserForm fields build the user-table and search-result
 * queries. It also registers menu items that Detach later removes. ShowTable binds a fresh
 * DataTable to the shared grid and hooks RowChanged, which renders the current row's card and
 * caches CurFile. Edit, AddImg and EditUserInfo redraw the card through RowChanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using Ukaz_Net_v2;
using AxSHDocVw;
using mshtml;
namespace Ukaz_Net_v2
{
public class GalvodexTableInfo : TableInfo
{
		/// <summary>
		/// One panel instance is reused by Edit and NewStand, which move it into each new EditDoc
		/// dialog's panel2. Edit and NewStand expect FieldsControls[i] to match InfoCmd column i
		/// and InsertCmd/UpdateCmd parameter i.
		/// </summary>
		public TableFieldsPanel thisTablePanel;
		public TabPage	thisTableTab;
        #region поля
        /// <summary>
        /// Path of the current row's attached file, cached by RowChanged and read by OpenUFile; it
        /// is "" when the grid is empty or UImgPath is null.
        /// </summary>
        public string CurFile;

		public string name;
		public string tableName;
		public string description;
		/// <summary>
		/// Grid query with no where or order clause; ShowTable(Where, Order) appends those clauses
		/// to it.
		/// </summary>
		public string QueryView;
		/// <summary>
		/// SQL most recently bound to the grid; Refresh re-runs it unchanged.
		/// </summary>
		public string LastQuery = "";
		public string Path;
		public DataGridTableStyle Style;
		/// <summary>
		/// Document type id; it is embedded in the user and search queries, sent to DelUseDocsCmd,
		/// and used as the key that Detach removes from UkazNetApp.Tables.
		/// </summary>
		public int Id;

		public DataGrid dataGrid;
		public OleDbConnection AcConn;
		public AxWebBrowser axWebBrowser1;

		public OleDbCommand InfoCmd;
		public OleDbCommand UserTCmd;
		public OleDbCommand SearchResCmd;
        public OleDbCommand InsertCmd;
        public OleDbCommand UpdateCmd;
        /// <summary>
        /// Unlike the commands built on AcConn, the two delete commands and InsertImgCmd run on
        /// UkazNetApp.mainConn.
        /// </summary>
        public OleDbCommand DelFromDbCmd;
        public OleDbCommand DelUseDocsCmd;
        public OleDbCommand InsertImgCmd;

        public HTMLInputElementClass button1;
        public HTMLInputElementClass button2;
        public HTMLInputElementClass button3;
        public HTMLInputElementClass button4;
        public HTMLInputElementClass button5;
        public HTMLInputElementClass button6;

		public int CurId;
		/// <summary>
		/// Card markup from the last RowChanged call; InsertBrowser writes it into the shared
		/// document body.
		/// </summary>
		public string html;
        #endregion
        #region Конструктор и отображение таблицы
        public GalvodexTableInfo(
			string name,
			string tableName,
			int DocumentTypeId,
			string description,
			OleDbConnection AcConn,
			DataGrid dataGrid
			)
		{
			CanAdd=true;
			this.name=name;
			this.tableName=tableName;
			this.Id=DocumentTypeId;

			this.description=description;
			this.dataGrid=dataGrid;
			this.AcConn=AcConn;
			this.Style=new DataGridTableStyle();
			Style.AlternatingBackColor=SystemColors.Info;
			// Must equal the name of the DataTable that ShowTable creates, or the grid would not
			// apply these column styles; ShowTable also looks the style up by this name.
			Style.MappingName="GOST";

			// Columns are read by position below: row[0] is the field name, row[1] its caption,
			// and row[2] the ClassifId used by GalvodexTableTab.
			OleDbDataAdapter da=new OleDbDataAdapter(	    "SELECT   [FieldName],[FieldText],[ClassifId] "+			    "FROM " + this.tableName+"Fields  " +
				"where ShowInDescr>0 " +
				"order by ShowInDescr" ,this.AcConn);
			DataTable data= new DataTable();

			da.Fill(data);
			// The tab and the panel are built from the ShowInDescr rows before data is cleared and
			// refilled further down.
			thisTableTab=new GalvodexTableTab(this,data);
			thisTablePanel=new TableFieldsPanel(this,data);
				// Builds "select [F] as [Caption],[" per field, then drops the trailing ",[" (two
				// characters). For fields A and B with captions X and Y, the result is "select [A]
				// as [X],[B] as [Y] from T where [id]=?".
				string str="select [";
			foreach(DataRow row in data.Rows)
				str+=row[0] + "] as [" + row[1] + "],[";
			str=str.Substring(0,str.Length-2)	+ " from "+this.tableName 				+" where [id]=?";
			InfoCmd=new OleDbCommand(str,  this.AcConn);
			InfoCmd.Parameters.Add("@id",OleDbType.Integer);
	
			// OLE DB binds "?" by position, so parameters are added in the same field order as the
			// placeholders, with id last.
			string SetUInfoStr	  ="insert into "+this.tableName+"([";
			string Values		  =" Values(";
			string Update		  ="Update "+this.tableName+" set ";

			this.InsertCmd=new OleDbCommand("",this.AcConn);
			this.UpdateCmd=new OleDbCommand("",this.AcConn);
			foreach(DataRow row in data.Rows)
			{
				SetUInfoStr +=row[0] +"],[";
				Values		+="?,";
				Update		=Update + row[0] + "=?,";

				InsertCmd.Parameters.Add(	row[0].ToString(),OleDbType.VarChar);
				UpdateCmd.Parameters.Add(	row[0].ToString(),OleDbType.VarChar);
			}
			// Closes the column list with "id])" and adds the id placeholder. For fields A and B
			// this gives "insert into T([A],[B],[id]) Values(?,?,?)".
			SetUInfoStr=SetUInfoStr+"id])"+Values+"?)";
			// Removes the last comma, giving for example "Update T set A=?,B=? where [id]=?".
			Update =Update.Substring(0,Update.Length-1)+" where [id]=?";
            InsertCmd.Parameters.Add("@id", OleDbType.Integer);
            UpdateCmd.Parameters.Add("@id", OleDbType.Integer);
			InsertCmd.CommandText=SetUInfoStr;
			UpdateCmd.CommandText=Update;


			// Reuses the same adapter and table for the grid fields; data.Clear drops the rows but
			// keeps the columns.
			da.SelectCommand.CommandText="SELECT   FieldName, FieldText "+
				                         "FROM " + this.tableName+"Fields " +
				                         "where ShowInGrid>0 order by ShowInGrid";
			data.Clear();
			da.Fill(data);
			QueryView  ="select [";
			MultilineColumn vm;
			foreach(DataRow row in data.Rows)
			{
				QueryView  =QueryView+row[0]+"],[";
				vm=new MultilineColumn();
				vm.Format="";
				vm.FormatInfo=null;
				vm.HeaderText=row[1].ToString();
				vm.MappingName=row[0].ToString();
				vm.ReadOnly=true;
				vm.Width=75;
				Style.GridColumnStyles.Add(vm);
			}
			// [id] is appended so RowChanged and the edit and delete methods can read row["id"],
			// although no column style is created for it.
			QueryView=QueryView.Substring(0,QueryView.Length-2)+",[id] from " + this.tableName;

			da.SelectCommand.CommandText=	"SELECT   FieldName "+
											"FROM " + this.tableName+"Fields "+
											"where ShowInUserForm>0 " +
											"order by ShowInUserForm";
			data.Clear();
			da.Fill(data);
			// Exactly three user-form fields are required; they map in order to the aliases a02,
			// a90 and a03, and any other count aborts construction.
			if(data.Rows.Count!=3)
				throw new Exception("Ошибка построения QueryUserTable");
			string QueryUserTable;
			// The name has its single quotes doubled so it can sit inside a SQL string literal;
			// each result row carries the catalog name and its type id as constant columns.
			QueryUserTable	=
							"select u.["	+data.Rows[0][0].ToString()
							+"] as a02,u.["	+data.Rows[1][0].ToString()
							+"] as a90,u.["	+data.Rows[2][0].ToString()
							+"] as a03, u.[id]"
							+",'"+this.name.Replace("'","''")
							+"' as TableName,"+Id.ToString()+" as DocumentTypeId from ";
			// Joins this table with the table named tableName+"SR" on documentid, filtered to this
			// document type; the command has no parameters.
			this.SearchResCmd=new OleDbCommand(
 							QueryUserTable+"SR as s, "
							+ this.tableName+ " as u "
							+"where u.id=s.documentid and "
							+"s.documenttypeid="+Id.ToString()
							,this.AcConn);

			// Same projection, joined with userdocuments and narrowed to one user table through
			// the single positional parameter.
			this.UserTCmd=new OleDbCommand(
				QueryUserTable+"userdocuments as s, "
				+this.tableName+" as u "
				+"where u.id=s.documentid and "
				+"s.documenttypeid="+Id.ToString()+" and "
				+"s.userTableId=?"
				,this.AcConn);

			UserTCmd.Parameters.Add("userTableId",OleDbType.Integer);
			// Each menu item keeps a reference to this table, so Detach can find and remove
			// exactly these items later.
			UkazNetApp.mainForm.NewStandI.MenuItems.Add(
					new GalvodexAddDocumentMenuI(this.name,this));
			UkazNetApp.mainForm.AddDocBMenu.MenuItems.Add(
				new GalvodexAddDocumentMenuI(this.name,this));
			UkazNetApp.mainForm.DetachDb2I.MenuItems.Add(
				new GalvodexDetachDbMenuI(this.name,this));

			DelUseDocsCmd=new OleDbCommand("delete from UserDocuments where documentTypeId=? and DocumentId=?",
				UkazNetApp.mainConn);
			DelUseDocsCmd.Parameters.Add("@documentTypeId",OleDbType.Integer);
			DelUseDocsCmd.Parameters.Add("@DocumentId",OleDbType.Integer);

			// The extra [id]<0 condition means only rows with negative ids are removed from the
			// table, such as those NewStand creates.
			DelFromDbCmd=new OleDbCommand("delete from "+this.tableName+" where [Id]=? and [id]<0",
				UkazNetApp.mainConn);
			DelFromDbCmd.Parameters.Add("@Id",OleDbType.Integer);

			// Stores the chosen file path in UImgPath, which RowChanged reads back into CurFile.
			this.InsertImgCmd=new OleDbCommand("Update "+this.tableName+" set UImgpath=? where [id]=?",UkazNetApp.mainConn);
			InsertImgCmd.Parameters.Add("@UOmgPath",OleDbType.VarChar);
			InsertImgCmd.Parameters.Add("@Id",OleDbType.Integer);
		}

		public void ShowTable()
		{
			ShowTable("","");
		}

		/// <summary>
		/// Where and Order are raw SQL fragments appended as they are, and both must be non-null
		/// because their Length is read.
		/// </summary>
		public virtual void ShowTable(string Where, string Order)
		{
			string QueryStr = QueryView;
			if (Where.Length > 0)
			{
				QueryStr = QueryStr + " where " + Where;
			}

			if (Order.Length > 0)
			{
				QueryStr = QueryStr + " order by " + Order;
			}
			ShowTable(QueryStr);
		}

		protected virtual void ShowTable(string SqlStr)
		{
			UkazNetApp.mainForm.SetWaitCursor();
			// Style setup and column widening run only when switching from another table. The
			// widened width stays in Style, so a later switch back adds space only if the grid has
			// grown wider.
			if (UkazNetApp.CurrentTable != this)
			{
				UkazNetApp.CurrentTable = this;
				dataGrid.TableStyles.Clear();
				dataGrid.TableStyles.Add(Style);
				int TableCount = this.dataGrid.TableStyles["GOST"].GridColumnStyles.Count;
				// The last column absorbs any spare width. With a grid 600 wide, a 17-pixel
				// scrollbar, a 35-pixel row header and three 75-wide columns, gridW = 583 and w =
				// 260, so the last column grows by 323 to 398.
				int gridW = this.dataGrid.Width - SystemInformation.VerticalScrollBarWidth;
				int w = this.dataGrid.TableStyles["GOST"].RowHeaderWidth;
				for (int i = 0; i < TableCount; i++)
					w = w + this.dataGrid.TableStyles["GOST"].GridColumnStyles[i].Width;
				if (w < gridW)
					this.dataGrid.TableStyles["GOST"].GridColumnStyles[TableCount - 1].Width 
						= this.dataGrid.TableStyles["GOST"].GridColumnStyles[TableCount - 1].Width + (gridW - w);
			}
			LastQuery = SqlStr;
			OleDbDataAdapter da=new OleDbDataAdapter(SqlStr,this.AcConn);
			// The name "GOST" matches Style.MappingName, so the grid applies the prepared column
			// styles to this table.
			DataTable data= new System.Data.DataTable("GOST");
				da.Fill(data);
				this.dataGrid.DataSource=data;

				CurrencyManager curMan = (CurrencyManager)this.dataGrid.BindingContext[this.dataGrid.DataSource, this.dataGrid.DataMember];

				((DataView)curMan.List).AllowNew = false;
				((DataView)curMan.List).AllowDelete = false;

				BindingManagerBase curMan1 = this.dataGrid.BindingContext[this.dataGrid.DataSource, this.dataGrid.DataMember];
				curMan1.PositionChanged+=new EventHandler(RowChanged);
				// The handler is attached after the data source is set, so it is called once
				// directly to draw the card for the initial row.
				RowChanged(null,null);
				UkazNetApp.mainForm.SetStatusbarMsg(name,data.Rows.Count);
				
			UkazNetApp.CurrentTable=this;
			UkazNetApp.mainForm.SetDefaultCursor();
		}

		/// <summary>
		/// Fills the document card for the shared grid's current row: the captions and values of
		/// InfoCmd, and CurFile from the document's UImgPath.
		/// </summary>
		public void RowChanged(object sender, EventArgs e)
		{
			CurrencyManager curMan = 
				(CurrencyManager)this.dataGrid.BindingContext[this.dataGrid.DataSource, this.dataGrid.DataMember];
			if(curMan.Count==0)
			{
				UkazNetApp.hDoc.body.innerHTML="";
				CurFile="";
				return;
			}
			// The id comes from the grid row, which has an [id] column because QueryView appends
			// it.
			int id=(int)((DataRowView)curMan.Current).Row["id"];
			InfoCmd.Parameters[0].Value=id;
			DataTable InfoData=new DataTable();
			new OleDbDataAdapter(InfoCmd).Fill(InfoData);
			html="<table>";
			// Each card row is HTML-encoded and CRLF is turned into <br>. For a column "Name" with
			// value "A&B", the output is "<tr><td><b>Name</b></td><td>A&amp;B</td></tr>".
			foreach(DataRow row in InfoData.Rows)
				foreach(DataColumn col in InfoData.Columns)
					html+="<tr><td><b>"+System.Net.WebUtility.HtmlEncode(col.ColumnName)+"</b></td><td>"
						+System.Net.WebUtility.HtmlEncode(row[col].ToString()).Replace("\r\n","<br>")+"</td></tr>";
			html+="</table>";
			// UImgPath is read by a separate query because InfoCmd selects only the ShowInDescr
			// fields.
			OleDbCommand FileCmd=new OleDbCommand("select [UImgPath] from "+this.tableName+" where [id]=?",this.AcConn);
			FileCmd.Parameters.Add("@id",OleDbType.Integer).Value=id;
			// Convert.ToString turns DBNull or null into "", which OpenUFile reports as "no
			// attached file".
			CurFile=Convert.ToString(FileCmd.ExecuteScalar());
			InsertBrowser();
		}

		public void InsertBrowser()
		{
			UkazNetApp.hDoc.body.innerHTML=html;
		}
		
		public void Refresh()
		{
			this.ShowTable(LastQuery);
		}
        #endregion
		/// <summary>
		/// Adds each selected grid row to the user table through the inherited AddRow, using this
		/// document type id. An exception stops the loop, and rows added before it stay added.
		/// </summary>
		public override void AddSelectded(int UserTableId)
		{
			UkazNetApp.mainForm.SetWaitCursor();
			try
			{
				CurrencyManager curMan = 
					(CurrencyManager)this.dataGrid.BindingContext[this.dataGrid.DataSource, this.dataGrid.DataMember];

				for(int i=0;i<curMan.Count;i++)
				{
					if(dataGrid.IsSelected(i))
					{
						DataRow  row=((DataRowView)curMan.List[i]).Row;
						AddRow(UserTableId,(int)row["id"],Id);
					}
				}
			}
			catch(Exception e)
			{
				MessageBox.Show(e.ToString());
				UkazNetApp.mainForm.SetDefaultCursor();
			}
			UkazNetApp.mainForm.SetDefaultCursor();
		}

		/// <summary>
		/// Opens CurFile, as cached by the last RowChanged, with the program associated with its
		/// file type. It always returns true.
		/// </summary>
		public override bool OpenUFile()
		{
			CurrencyManager curMan = 
				(CurrencyManager)this.dataGrid.BindingContext[this.dataGrid.DataSource, this.dataGrid.DataMember];
			if(curMan.Count==0)
			{
				UkazNetApp.hDoc.body.innerHTML="";
				return true;
			}
			DataRow row=((DataRowView)curMan.Current).Row;
			if(CurFile=="")
			{
				MessageBox.Show("Отсутствуют сведения о присоединенном файле");
				return true;
			}
				if(!File.Exists(CurFile))
			{
				MessageBox.Show("Файл удален или перемещен");
				return true;
			}
			System.Diagnostics.Process.Start(CurFile);
			return true;
		}

		public override bool EditUserInfo()
		{
			CurrencyManager curMan = 
				(CurrencyManager)this.dataGrid.BindingContext[this.dataGrid.DataSource, this.dataGrid.DataMember];
			if(curMan.Count==0)
			{
				UkazNetApp.hDoc.body.innerHTML="";
				return true;
			}
			DataRow row=((DataRowView)curMan.Current).Row;
			// Passes the row's first column as the title together with the table name and id, then
			// redraws the card so the result shows.
			EditComment.EditCommentN(row[0].ToString(),tableName,(int)row["id"]);
			RowChanged(null,null);
			return true;
		}

		/// <summary>
		/// Loads the current record into the shared panel, and on OK writes it back through
		/// UpdateCmd. Empty text is stored as DBNull, and the id goes into the parameter after the
		/// last control. With four controls, parameters 0–3 get the field values and parameter 4
		/// gets the id.
		/// </summary>
		public override bool Edit()
		{
			try
			{
				CurrencyManager curMan = 
					(CurrencyManager)this.dataGrid.BindingContext[this.dataGrid.DataSource, this.dataGrid.DataMember];
				if(curMan.Count==0)
				{
					UkazNetApp.hDoc.body.innerHTML="";
					return true;
				}
				DataRow row=((DataRowView)curMan.Current).Row;
				
				EditDoc f=new EditDoc();
				f.panel2.Controls.Add(this.thisTablePanel);
				f.Text=row[0].ToString();
				int id=(int)row["id"];
				OleDbDataAdapter InfoAdapter=new OleDbDataAdapter(InfoCmd);
				InfoCmd.Parameters[0].Value=id;
				DataTable InfoData=new DataTable();
				InfoAdapter.Fill(InfoData);
				// If the record no longer exists, Rows[0] throws, and the catch below shows the
				// exception.
				row=InfoData.Rows[0];
				for (int i = 0; i < InfoData.Columns.Count; i++)
				{
					thisTablePanel.FieldsControls[i].Text=row[i].ToString();
				}
				if(f.ShowDialog()==DialogResult.OK)
				{
					int i = 0;
					for (; i < thisTablePanel.FieldsControls.Length; i++)
					{
						Control c = thisTablePanel.FieldsControls[i];
						if (c.Text == "")
							UpdateCmd.Parameters[i].Value = DBNull.Value;
						else
							UpdateCmd.Parameters[i].Value = (object)c.Text;
					}
					UpdateCmd.Parameters[i].Value=(object)id;
					UpdateCmd.ExecuteNonQuery();
					RowChanged(null,null);
				}
				f.Dispose();
			}
			catch(Exception e)
			{
				MessageBox.Show(e.ToString());
			}
			return true;
		}

		/// <summary>
		/// The user is asked before anything is changed. UserDocuments links are removed before the
		/// table row, and row.Delete then removes the row from the bound view without a requery.
		/// </summary>
		public override bool Delete()
		{
			try
			{
				if(MessageBox.Show("Вы уверенны, что хотите удалить документ из базы?","",MessageBoxButtons.YesNo)
					!=DialogResult.Yes)
					return true;
				CurrencyManager curMan = 
					(CurrencyManager)this.dataGrid.BindingContext[this.dataGrid.DataSource, this.dataGrid.DataMember];
				if(curMan.Count==0)
				{
					UkazNetApp.hDoc.body.innerHTML="";
					return true;
				}
				DataRow row=((DataRowView)curMan.Current).Row;

				DelUseDocsCmd.Parameters[0].Value=this.Id;
				DelUseDocsCmd.Parameters[1].Value=(int)row["id"];
				DelFromDbCmd.Parameters[0].Value=(int)row["id"];
				DelUseDocsCmd.ExecuteNonQuery();
				DelFromDbCmd.ExecuteNonQuery();
				row.Delete();
			}
			catch(Exception e)
			{
				MessageBox.Show(e.ToString());
			}
			return true;
		}

		/// <summary>
		/// The file dialog comes first; cancelling leaves the database unchanged.
		/// </summary>
		public override bool AddImg()
		{
			try
			{
				if(UkazNetApp.mainForm.openImgDialog.ShowDialog()!=DialogResult.OK)
				{
					return true;
				}
				CurrencyManager curMan = 
					(CurrencyManager)this.dataGrid.BindingContext[this.dataGrid.DataSource, this.dataGrid.DataMember];
				if(curMan.Count==0)
				{
					UkazNetApp.hDoc.body.innerHTML="";
					return true;
				}
				DataRow row=((DataRowView)curMan.Current).Row;
				this.InsertImgCmd.Parameters[0].Value=UkazNetApp.mainForm.openImgDialog.FileName;
				this.InsertImgCmd.Parameters[1].Value=(int)row["id"];
				this.InsertImgCmd.ExecuteNonQuery();
				this.RowChanged(null,null);
			}
			catch(Exception e)
			{
				MessageBox.Show(e.ToString());
			}
			return true;
		}

		/// <summary>
		/// Inserts a new document with the next free negative id. If the smallest negative id is
		/// -5, the new id is -6; with no negative ids, it is -1. The grid is not refreshed here.
		/// </summary>
		public void NewStand()
		{
			Ukaz_Net_v2.EditDoc f=new EditDoc();
			thisTablePanel.Clear();
			f.panel2.Controls.Add(this.thisTablePanel);
			f.Text=name;
			if(f.ShowDialog()==DialogResult.OK)
			{
				try
				{
					OleDbCommand cmdId=new OleDbCommand("Select min([id]) from "+tableName+" where id<0",UkazNetApp.mainConn);
					object index=cmdId.ExecuteScalar();
					int id;
					// DBNull means no negative id exists yet; otherwise the scalar is cast to int,
					// so the id column must be integer.
					if(index==DBNull.Value)
						id=-1;
					else
						id=((int)index)-1;
					
					int i=0;
					// Parameter i takes control i's text, or DBNull when the text is empty; the id
					// goes into the parameter after the last field.
					for (; i < thisTablePanel.FieldsControls.Length; i++)
					{
						Control c = thisTablePanel.FieldsControls[i];
						if (c.Text == "")
							InsertCmd.Parameters[i].Value = DBNull.Value;
						else
							InsertCmd.Parameters[i].Value = (object)c.Text;
					}
					InsertCmd.Parameters[i].Value = (object)id;
					InsertCmd.ExecuteNonQuery();
                }
				catch(Exception e)
				{
					MessageBox.Show(e.ToString());
				}
			}
			f.Dispose();
		}

		/// <summary>
		/// Returning after the prompt is declined still runs the finally block, so the cursor is
		/// always restored.
		/// </summary>
		public override void DelSelectdedFromDb()
		{
			UkazNetApp.mainForm.SetWaitCursor();
			try
			{
				if(MessageBox.Show("Вы уверенны, что хотите удалить выделенные пользовательские документы из базы?","",MessageBoxButtons.YesNo)
					!=DialogResult.Yes)
					return;
				CurrencyManager curMan = 
					(CurrencyManager)this.dataGrid.BindingContext[this.dataGrid.DataSource, this.dataGrid.DataMember];
				// Rows are collected and deleted only after the loop, because deleting during the
				// loop would shift the indices of curMan.List while it is being walked.
				ArrayList rows=new ArrayList();
				for(int i=0;i<curMan.Count;i++)
				{
					if(dataGrid.IsSelected(i))
					{
						DataRow  row=((DataRowView)curMan.List[i]).Row;

						DelUseDocsCmd.Parameters[0].Value=this.Id;
						DelUseDocsCmd.Parameters[1].Value=(int)row["id"];
						DelFromDbCmd.Parameters[0].Value=(int)row["id"];
						DelUseDocsCmd.ExecuteNonQuery();
						DelFromDbCmd.ExecuteNonQuery();
						rows.Add(row);
					}
				}
				foreach(DataRow r in rows)
				{
					r.Delete();
				}
			}
			catch(Exception e)
			{
				MessageBox.Show(e.ToString());
			}
			finally
			{
				UkazNetApp.mainForm.SetDefaultCursor();
			}
		}

		/// <summary>
		/// Undoes what the constructor registered: grid binding, tree node, menu items, search tab
		/// and the Tables entry. It then sets Show to false for this type in DocumentTypes without
		/// deleting any document data.
		/// </summary>
		public void Detach()
		{
			try
			{
				if(MessageBox.Show("Вы уверенны, что хотите удалить каталог из базы?\r\n"+
					"Вся пользовательская информация будет потеряна.",
					"",MessageBoxButtons.YesNo)!=DialogResult.Yes)
					return;
				if(UkazNetApp.CurrentTable==this)
				{
					UkazNetApp.mainDataGrid.DataSource=null;
					UkazNetApp.CurrentTable=null;
					UkazNetApp.hDoc.body.innerHTML="";
				}
				// Each loop stops after its one Remove, since changing a collection during foreach
				// throws. These foreach loops cast every item, so each menu must contain only
				// items of the named type.
				foreach(UNode node in UkazNetApp.mainTreeView.Nodes)
					if((node is DBNode)&& (((DBNode)node).TableI==this))
					{
						UkazNetApp.mainTreeView.Nodes.Remove(node);
						break;
					}
				foreach(GalvodexAddDocumentMenuI adm in UkazNetApp.mainForm.AddDocBMenu.MenuItems)
					if(adm.TableI==this)
					{
						UkazNetApp.mainForm.AddDocBMenu.MenuItems.Remove(adm);
						break;
					}
				foreach(GalvodexAddDocumentMenuI adm in UkazNetApp.mainForm.NewStandI.MenuItems)
					if(adm.TableI==this)
					{
						UkazNetApp.mainForm.NewStandI.MenuItems.Remove(adm);
						break;
					}
				foreach(GalvodexDetachDbMenuI ddm in UkazNetApp.mainForm.DetachDb2I.MenuItems)
					if(ddm.TableI==this)
					{
						UkazNetApp.mainForm.DetachDb2I.MenuItems.Remove(ddm);
						break;
					}
				foreach(GalvodexTableTab tt in  UkazNetApp.aSearch.tableTab.TabPages)
					if(tt.TI==this)
					{
						UkazNetApp.aSearch.tableTab.TabPages.Remove(tt);
						break;
					}
				
				UkazNetApp.Tables.Remove(this.Id);

					OleDbCommand cmd=new OleDbCommand(
						"Update DocumentTypes set Show=? where DocumentTypeId=?"
						,UkazNetApp.mainConn);
					cmd.Parameters.Add("show",OleDbType.Boolean).Value=false;
					cmd.Parameters.Add("id",OleDbType.Integer).Value=this.Id;
					cmd.ExecuteNonQuery();
			}
			catch(Exception e)
			{
				MessageBox.Show(e.ToString());
			}
		}
    }
	/// <summary>
	/// A menu item that carries its owning table; Detach matches items by TableI, and its Click
	/// goes to ContextMenuApp.NewDocI_Click.
	/// </summary>
	public class GalvodexAddDocumentMenuI : MenuItem
	{
		public GalvodexTableInfo TableI;
		public GalvodexAddDocumentMenuI(string text,GalvodexTableInfo TableI) : base(text)
		{
			this.TableI=TableI;
			this.Click+=new EventHandler(ContextMenuApp.NewDocI_Click);
		}
	}

	/// <summary>
	/// Same pattern for the detach menu; its Click goes to ContextMenuApp.DetachDb2I_Click.
	/// </summary>
	public class GalvodexDetachDbMenuI : MenuItem
	{
		public GalvodexTableInfo TableI;
		public GalvodexDetachDbMenuI(string text,GalvodexTableInfo TableI) : base(text)
		{
			this.TableI=TableI;
			this.Click+=new EventHandler(ContextMenuApp.DetachDb2I_Click);
		}
	}

	/// <summary>
	/// The search tab gets one GroupBox per ShowInDescr field, each holding a search control named
	/// after the field.
	/// </summary>
	public class GalvodexTableTab : TabPage
	{
		public GalvodexTableInfo TI;
		public Control[] SearchControls;
		public GalvodexTableTab(GalvodexTableInfo TI, DataTable T) : base()
		{
			this.TI=TI;
			this.Text=this.TI.name;
			this.AutoScroll=true;
			this.SearchControls=new Control[T.Rows.Count];
			// The loop runs backwards because each box is docked Top, and WinForms stacks controls
			// added later above earlier ones; this keeps the fields top to bottom in ShowInDescr
			// order.
			for(int i=T.Rows.Count-1;i>=0;i--)
			{
				DataRow row=T.Rows[i];
				GroupBox box=new GroupBox();
				box.Text=row[1].ToString();
				box.Dock=DockStyle.Top;
				box.Size=new System.Drawing.Size(173,40);
				// The sign of ClassifId picks the control: negative gives a combo of distinct
				// values, positive gives a text box with a classifier picker for that id, and zero
				// gives a plain text box. The cast requires a non-null integer.
				if((int)row[2]<0)
				{
					SearchControls[i]=new GalvodexCombo(TI);
					box.Controls.Add(SearchControls[i]);
				}
				if((int)row[2]>0)
				{	
					SearchControls[i]=new TextBox();
					box.Controls.Add(SearchControls[i]);
					box.Controls.Add(new GalvodexClassifButton(TI,(int)row[2], (TextBox)SearchControls[i]));
				}
				if((int)row[2]==0)
				{
					SearchControls[i]=new TextBox();
					box.Controls.Add(SearchControls[i]);
				}
				// The field name becomes the control's Name, which GalvodexCombo uses as the
				// column in its distinct query.
				SearchControls[i].Name=row[0].ToString();
				SearchControls[i].Dock=DockStyle.Fill;
				this.Controls.Add(box);
				
			}
			UkazNetApp.aSearch.tableTab.TabPages.Add(this);
		}
	}

	public class GalvodexClassifButton : Button
	{
		public GalvodexTableInfo TI;
		public ClassifInfo CI;
		public TextBox textBox;

		public GalvodexClassifButton(GalvodexTableInfo TI,int ClassifId, TextBox textBox)
		{
			this.Text="...";
			this.Dock=DockStyle.Right;
			// The classifier is looked up once, when the button is created, by its ClassifId key.
			this.CI=(ClassifInfo)UkazNetApp.Classif.GetByIndex(UkazNetApp.Classif.IndexOfKey(ClassifId));
			this.textBox=textBox;
		}
		protected override void OnClick(EventArgs e)
		{
			base.OnClick (e);
			// Replaces the box's text with the value returned by ClassifTreeView.GetClassif.
			textBox.Text=ClassifTreeView.GetClassif(CI);
		}
	}

	public class GalvodexCombo : ComboBox
	{
		public GalvodexTableInfo TI;
		public bool firstShow=true;
		public GalvodexCombo(GalvodexTableInfo TI) : base()
		{
			this.TI=TI;
		}

		/// <summary>
		/// Values load only on the first successful drop-down; on failure firstShow stays true, so
		/// the next drop-down tries again.
		/// </summary>
		protected override void OnDropDown(EventArgs e)
		{
			if(firstShow)
			{

				UkazNetApp.aSearch.SetWaitCursor();
				try
				{
					// Selects the distinct values of the column named by this control's Name, on
					// mainConn.
					OleDbDataAdapter cmd=new OleDbDataAdapter(
						"SELECT distinct ["+this.Name+"] "+"FROM "+TI.tableName,UkazNetApp.mainConn);
					DataTable dt=new DataTable();
					cmd.Fill(dt);
					this.DataSource=dt;
					this.DisplayMember=dt.Columns[0].ColumnName;
					firstShow=false;
				}
				catch(Exception ex)
				{
					MessageBox.Show(ex.ToString());
				}
				finally
				{
					UkazNetApp.aSearch.SetDefaultCursor();
				}
			}
		}
	}

	public delegate void AddCatalogDelegate(int id);
}
