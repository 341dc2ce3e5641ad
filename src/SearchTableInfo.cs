/*
 * TableInfo keeps two commands on the shared main connection that add a document to a user table
 * in UserDocuments unless that exact link already exists. Its virtual actions do nothing and
 * return true. SearchTableInfo builds a combined search result grid: ShowTable reads the distinct
 * document types in SR, fills one GOST table from the SearchResCmd of each known type, and binds
 * it to the grid. Position changes and the row actions look up the current row's DocumentTypeId in
 * UkazNetApp.Tables and forward to that GalvodexTableInfo.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.Windows.Forms;

namespace Ukaz_Net_v2{
    /// <summary>
    /// Base for the table handlers; callers can invoke any action on any handler, because the
    /// defaults here do nothing and report success.
    /// </summary>
    public class TableInfo
    {
        /// <summary>
        /// Both flags default to false; SearchTableInfo turns on CanAdd.
        /// </summary>
        public bool CanAdd = false;
        public bool CanDelFromFolder = false;
        public OleDbCommand InsertUseDocsCmd;
        public OleDbCommand SelectUseDocsCmd;
        /// <summary>
        /// OleDb binds ? placeholders by position, so the order userTableId, documentTypeId,
        /// DocumentId must match the SQL, while the parameter names are not used for binding.
        /// </summary>
        public TableInfo()
        {
            InsertUseDocsCmd = new OleDbCommand("insert into UserDocuments(userTableId,documentTypeId,DocumentId) values(?,?,?)", UkazNetApp.mainConn);
            InsertUseDocsCmd.Parameters.Add("@userTableId",OleDbType.Integer);
			InsertUseDocsCmd.Parameters.Add("@documentTypeId", OleDbType.Integer);
            InsertUseDocsCmd.Parameters.Add("@DocumentId", OleDbType.Integer);

            SelectUseDocsCmd = new OleDbCommand("select count(*) from UserDocuments where userTableId=? and documentTypeId=? and DocumentId=?",  UkazNetApp.mainConn);
			SelectUseDocsCmd.Parameters.Add("@userTableId", OleDbType.Integer);
			SelectUseDocsCmd.Parameters.Add("@documentTypeId", OleDbType.Integer);
			SelectUseDocsCmd.Parameters.Add("@DocumentId", OleDbType.Integer);
        }
		/// <summary>
		/// Arguments come in as user table, document id, document type, but are stored type first
		/// and id second to match the placeholders.
		/// </summary>
		public void AddRow(int UserTableId,int DocumetId, int DocumenttypeId)
		{
			try{
				SelectUseDocsCmd.Parameters[0].Value = UserTableId;
				SelectUseDocsCmd.Parameters[1].Value = DocumenttypeId;
				SelectUseDocsCmd.Parameters[2].Value = DocumetId;
                // The cast expects count(*) as an int. Any existing matching row ends the call, so
                // this method never inserts a duplicate link.
                if ((int)SelectUseDocsCmd.ExecuteScalar() > 0) return;
				InsertUseDocsCmd.Parameters[0].Value = UserTableId;
				InsertUseDocsCmd.Parameters[1].Value = DocumenttypeId;
				InsertUseDocsCmd.Parameters[2].Value = DocumetId;
				InsertUseDocsCmd.ExecuteNonQuery();
			}
			catch(Exception e) {
				MessageBox.Show(e.ToString());
			}
		}
		public virtual void AddSelectded(int UserTableId) { }
        public virtual void DelSelectded() { }
        public virtual void DelSelectdedFromDb() { }
		public virtual bool EditUserInfo() { return true; }
		public virtual bool Edit()	{ return true; }
		public virtual bool Delete(){ return true;}
		public virtual bool AddFile(){return true;}	
		public virtual bool AddImg() { return true;} 
		public virtual bool OpenUFile() { return true;} 
	}

	public class SearchTableInfo : TableInfo 
	{
		public OleDbConnection  AcConn;
		public DataGrid dataGrid;
		public DataGridTableStyle Style;
        public SearchTableInfo(OleDbConnection AcConn, DataGrid dataGrid)
		{
            this.CanAdd = true;
			this.dataGrid = dataGrid;
			this.AcConn   = AcConn;
			// MappingName GOST must equal the DataTable name used in ShowTable, or the grid will
			// not apply these column styles.
			Style = new DataGridTableStyle(); 
            Style.AlternatingBackColor = SystemColors.Info;
            Style.MappingName = "GOST";
			// Four read-only columns, each 75 wide: base, designation (a02), status (a90) and
			// title (a03); ShowTable may widen the last one.
			MultilineColumn mc     = new MultilineColumn();
            mc.Format = "";
            mc.FormatInfo = null;
            mc.HeaderText = "База";
            mc.MappingName = "TableName";
            mc.ReadOnly = true;
            mc.Width = 75;
            Style.GridColumnStyles.Add(mc);
            mc             = new MultilineColumn();
            mc.Format      = "";
            mc.FormatInfo  = null;
			mc.HeaderText = "Обозначение";
			mc.MappingName = "a02";
            mc.ReadOnly    = true;
            mc.Width       = 75;
            Style.GridColumnStyles.Add(mc);
            mc             = new MultilineColumn();
            mc.Format      = "";
            mc.FormatInfo  = null;
            mc.HeaderText  = "Статус";
            mc.MappingName = "a90";
            mc.ReadOnly    = true;
            mc.Width       = 75;
            Style.GridColumnStyles.Add(mc);
            mc             = new MultilineColumn();
            mc.Format      = "";
            mc.FormatInfo  = null;
            mc.HeaderText  = "Заглавие";
            mc.MappingName = "a03";
            mc.ReadOnly    = true;
            mc.Width       = 75;
            Style.GridColumnStyles.Add(mc);
		}//конструктор
		
		public void ShowTable()
		{
            UkazNetApp.mainForm.SetWaitCursor();
			// The adapter first reads the distinct type ids, then is reused with each type's own
			// SearchResCmd; every Fill appends to the same dataTable, so all types end up in one
			// result set.
			OleDbDataAdapter 	SearchAdapter 	= new OleDbDataAdapter("select distinct DocumentTypeid from SR",UkazNetApp.mainConn);
			DataTable DocTypes = new DataTable();
            DataTable dataTable = new DataTable("GOST");
            try
            {
                SearchAdapter.Fill(DocTypes);
                foreach (DataRow dRow in DocTypes.Rows)
                {
                    // Types present in SR but missing from UkazNetApp.Tables are skipped without
                    // notice; the column must hold ints for the cast to work.
                    if (UkazNetApp.Tables.IndexOfKey((int)dRow[0]) >= 0)
                    {
                        SearchAdapter.SelectCommand = ((GalvodexTableInfo)(UkazNetApp.Tables.GetByIndex(UkazNetApp.Tables.IndexOfKey((int)dRow[0])))).SearchResCmd;
                        SearchAdapter.Fill(dataTable);
                    }
                }
            }
            catch (Exception e)
            {
                // An error stops the loop, but the grid is still bound below to whatever rows were
                // loaded before it.
                MessageBox.Show(e.ToString());
            }
            
            // Style and width setup run only when this handler becomes current, so a repeated
            // search does not redo them.
            if (UkazNetApp.CurrentTable != this)
            {
                
                UkazNetApp.CurrentTable = this;
				dataGrid.TableStyles.Clear();
				dataGrid.TableStyles.Add(Style);

				int  columnsCount = dataGrid.TableStyles["GOST"].GridColumnStyles.Count;
				int  gridWidth    = dataGrid.Width - SystemInformation.VerticalScrollBarWidth; 
                int  columnsWidth = dataGrid.TableStyles["GOST"].RowHeaderWidth;
				for (int i=0; i<columnsCount; i++) 
				{
					columnsWidth += dataGrid.TableStyles["GOST"].GridColumnStyles[i].Width; 
				}
				// For example, a 600 wide grid minus a 17 px scrollbar leaves 583. A 35 px row
				// header plus 4×75 gives 335, so the title column grows by 248 to 323.
				if (columnsWidth < gridWidth) 
				{
					dataGrid.TableStyles["GOST"].GridColumnStyles[columnsCount-1].Width += (gridWidth - columnsWidth); 
				}
			}
			dataGrid.DataSource = dataTable;
			// New and delete are turned off on the bound DataView, so the grid shows no blank new
			// row and cannot remove rows.
			CurrencyManager cm=(CurrencyManager)dataGrid.BindingContext[dataGrid.DataSource,dataGrid.DataMember];
			((DataView)cm.List).AllowNew = false;
			((DataView)cm.List).AllowDelete = false;

			BindingManagerBase bmb = dataGrid.BindingContext[dataGrid.DataSource, dataGrid.DataMember];
			bmb.PositionChanged += new EventHandler(RowChanged);
			// Called once directly to handle the row that is current right after binding.
			RowChanged(null,null);
            UkazNetApp.mainForm.SetStatusbarMsg("Результаты поиска", dataTable.Rows.Count);
            UkazNetApp.mainForm.SetDefaultCursor();
		}//show table

		/// <summary>
		/// Clears the HTML document body when there are no rows. Otherwise it passes the event,
		/// with null sender and args, to the handler for the current row's document type.
		/// </summary>
		protected void RowChanged(object sender, EventArgs e)
		{
			BindingManagerBase bmb = dataGrid.BindingContext[dataGrid.DataSource, dataGrid.DataMember];
            if (bmb.Count == 0)
            {
                UkazNetApp.hDoc.body.innerHTML = "";
                return;
            }
			// DocumentTypeId must be a key of UkazNetApp.Tables, and its entry must be a
			// GalvodexTableInfo. The same holds in every forwarding method below.
			DataRow dr = ((DataRowView)bmb.Current).Row;
			((GalvodexTableInfo)(UkazNetApp.Tables.GetByIndex(UkazNetApp.Tables.IndexOfKey((int)(dr["DocumentTypeId"]))))).RowChanged(null, null);
		}//rowChanged

		
		/// <summary>
		/// Walks every row index and adds each selected row to the given user table through AddRow,
		/// using the same index into the currency manager's list.
		/// </summary>
		public override void AddSelectded(int UserTableId)
		{
            UkazNetApp.mainForm.SetWaitCursor();
			
            try 
			{
                CurrencyManager cm = (CurrencyManager)dataGrid.BindingContext[dataGrid.DataSource, dataGrid.DataMember];
				for (int i=0;i<cm.Count;i++)
				{ 
					if (dataGrid.IsSelected(i))
					{
						DataRow dr = ((DataRowView)cm.List[i]).Row;
						AddRow(UserTableId, (int)dr["id"], (int)dr["DocumentTypeId"]);
					}
				}
			}
			catch(Exception e1)
			{
				MessageBox.Show(e1.ToString() );
                UkazNetApp.mainForm.SetDefaultCursor();
			}

            UkazNetApp.mainForm.SetDefaultCursor();
			
		}//добавить в избранное

		/// <summary>
		/// Edit, Delete, AddImg, OpenUFile and EditUserInfo share one pattern. On an empty result
		/// they return true at once; otherwise they forward to the handler for the current row's
		/// type and return true whatever it returns.
		/// </summary>
		public override bool Edit()
		{
			BindingManagerBase bmb = dataGrid.BindingContext[dataGrid.DataSource, dataGrid.DataMember];
            if (bmb.Count == 0)
            {
                return true;
            }
			DataRow dr = ((DataRowView)bmb.Current).Row;
			((GalvodexTableInfo)(UkazNetApp.Tables.GetByIndex(UkazNetApp.Tables.IndexOfKey((int)(dr["DocumentTypeId"]))))).Edit();
			return true;
		} //edit

		/// <summary>
		/// Any actual removal is done by the type handler; this grid's own view has AllowDelete
		/// off.
		/// </summary>
		public override bool Delete()
		{
			BindingManagerBase bmb = dataGrid.BindingContext[dataGrid.DataSource, dataGrid.DataMember];
			if (bmb.Count == 0) {return true;}
			DataRow dr = ((DataRowView)bmb.Current).Row;
			((GalvodexTableInfo)(UkazNetApp.Tables.GetByIndex(UkazNetApp.Tables.IndexOfKey((int)(dr["DocumentTypeId"]))))).Delete();
			return true;
		} //Delete

		public override bool AddImg()
		{
			BindingManagerBase bmb = dataGrid.BindingContext[dataGrid.DataSource, dataGrid.DataMember];
            if (bmb.Count == 0)
            {
                return true;
            }
			DataRow dr = ((DataRowView)bmb.Current).Row;
			((GalvodexTableInfo)(UkazNetApp.Tables.GetByIndex(UkazNetApp.Tables.IndexOfKey((int)(dr["DocumentTypeId"]))))).AddImg();
			return true;
		} //AddImg()
		
		public override bool OpenUFile()
		{
			BindingManagerBase bmb = dataGrid.BindingContext[dataGrid.DataSource, dataGrid.DataMember];
            if (bmb.Count == 0)
            {
                return true;
            }
			DataRow dr = ((DataRowView)bmb.Current).Row;
			((GalvodexTableInfo)(UkazNetApp.Tables.GetByIndex(UkazNetApp.Tables.IndexOfKey((int)(dr["DocumentTypeId"]))))).OpenUFile();
			return true;
		} //OpenUFile()

		public override bool EditUserInfo()
		{
			BindingManagerBase bmb = dataGrid.BindingContext[dataGrid.DataSource, dataGrid.DataMember];
            if (bmb.Count == 0)
            {
                return true;
            }
			// Uses only the current row, unlike AddSelectded, which walks all selected rows.
			DataRow dr = ((DataRowView)bmb.Current).Row;
			((GalvodexTableInfo)(UkazNetApp.Tables.GetByIndex(UkazNetApp.Tables.IndexOfKey((int)(dr["DocumentTypeId"]))))).EditUserInfo();
			return true;
		} //EditUserInfo


	}//SearchTableInfo
}//namespace
