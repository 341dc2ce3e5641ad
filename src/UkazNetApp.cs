/*
 * Static hub of a WinForms catalogue viewer built on one Jet database, main.mdb, in the working
 * directory. InitApp stores the form's grid, tree and browser, creates main.mdb from a blank
 * template if it is missing, and opens the shared connection. It then loads classifiers, catalogue
 * tables and user folders into sorted lists and builds the tree from them. The rest of the class
 * works on that shared state: it sizes grid rows, does a wrap-around text search in the grid,
 * compacts the database, and copies catalogue rows from an external password-protected .mdb in
 * three ways (attach old format, attach new format, update). The attach methods finish by
 * rebuilding the tree through AddCatalog on the form's thread.
 */
namespace Ukaz_Net_v2
{
	using System;
	using System.Windows.Forms;
	using AxSHDocVw;
	using System.Data.OleDb;

	using JRO;

	using System.IO;
	using mshtml;

	using System.Data;
	using System.Collections;
	using System.Drawing.Printing;
	using System.ComponentModel;
	using System.Drawing;
	using System.Reflection;
	using System.Text;

	public class UkazNetApp
	{
		public static MainForm mainForm;
		/// <summary>
		/// Read once when the type is initialised, so main.mdb, mainBlank.mdb and the temp folder
		/// all follow the working directory as it was then, not any later change to it.
		/// </summary>
		public static string RootPath = Directory.GetCurrentDirectory();
		/// <summary>
		/// Catalogue tables keyed by int DocumentTypeId, holding only DocumentTypes rows with show
		/// set; the SortedList keeps ascending id order, which is the order ShowClassif adds them
		/// to the tree.
		/// </summary>
		public static SortedList Tables;
		/// <summary>
		/// Classifiers keyed by the ClassificatorId value as the provider returns it; ShowClassif
		/// resolves each ClassificatorsRel row against these keys.
		/// </summary>
		public static SortedList Classif;
		public static SortedList UserTables;
		public static TableInfo CurrentTable;
		public static DataGrid mainDataGrid;
		public static TreeView mainTreeView;
		public static AxWebBrowser mainBrowser;
		/// <summary>
		/// The single connection to main.mdb used by every method here; CompressDb closes it and
		/// reopens it, and the attach and update methods write through it.
		/// </summary>
		public static OleDbConnection mainConn;
		public static UNode userFoldersNode;
		public static HTMLDocumentClass hDoc;
		public static SearchResNode searchResNode;
		public static SearchTableInfo searchTableInfo;
		public static GalvodexTableInfo CurGalvodexTable;
		public static SSearch sSearch = new Ukaz_Net_v2.SSearch();
		public static ASearch aSearch = new Ukaz_Net_v2.ASearch();
		/// <summary>
		/// One print document shared by the preview, print and page-setup dialogs once
		/// InitPrintDocument has run.
		/// </summary>
		public static DataGridPrintDocument PrintDoc = new DataGridPrintDocument();

		public UkazNetApp()
		{

		}

		/// <summary>
		/// Names are pasted between [ and ] in SQL text, and a bracket inside one would end the
		/// delimiter early, so such names are refused with ArgumentException; any other string, the
		/// empty one included, comes back unchanged.
		/// </summary>
		private static string CheckName(string name)
		{
			if (name.IndexOfAny(new char[]{'[',']'})>=0)
			{
				throw new ArgumentException("Недопустимое имя объекта базы данных: "+name);
			}
			return name;
		}

		/// <summary>
		/// Must run before the other members, since they read the static fields it sets; any
		/// failure is shown in a message box and rethrown to the caller.
		/// </summary>
		public static void InitApp(DataGrid mainDataGrid,TreeView mainTreeView,AxWebBrowser mainBrowser,MainForm mainForm)
		{
			try
			{
				UkazNetApp.mainBrowser=mainBrowser;
				UkazNetApp.mainDataGrid=mainDataGrid;
				UkazNetApp.mainTreeView=mainTreeView;
				UkazNetApp.mainForm=mainForm;
				hDoc=(mshtml.HTMLDocumentClass)mainBrowser.Document;


				// On first run the blank template is copied in; an existing main.mdb is never
				// replaced.
				if (!File.Exists(RootPath+"\\main.mdb"))
				{
					File.Copy(RootPath+"\\mainBlank.mdb",RootPath+"\\main.mdb");
				}
				mainConn=new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source="+RootPath+"\\main.mdb"+";Jet OLEDB:Database Password=DB_PASSWORD_PLACEHOLDER");
				try
				{
					mainConn.Open();
				}
				catch (System.Exception e)
				{
					// A failure to open is shown here and then rethrown, so the outer handler
					// shows it a second time before the exception leaves InitApp.
					MessageBox.Show(e.ToString());	
					throw e;
				}

				searchResNode=new SearchResNode("Результаты поиска");				
				searchTableInfo=new SearchTableInfo(mainConn,mainDataGrid);
				// InitClassif must come before ShowClassif, which looks each relation's classifier
				// up in Classif, and both table lists must be filled before ShowClassif walks
				// them.
				InitClassif();
				InitTablesList();
				InitUserTablesList();
				ShowClassif();

				ContextMenuApp.InitContextMenuApp();
				InitPrintDocument();
			}
			catch (System.Exception ex)
			{			
				MessageBox.Show(ex.ToString());
				throw ex;
			}
		}

		/// <summary>
		/// Rebuilds Tables from every DocumentTypes row with show true, replacing any earlier list;
		/// a row that fails to construct or repeats an id is reported and skipped, and the rest
		/// still load.
		/// </summary>
		public static void InitTablesList()
		{
			OleDbDataAdapter da=new OleDbDataAdapter("select [Name],[TableName],DocumentTypeId,[Description] from DocumentTypes where show=?",mainConn);
			da.SelectCommand.Parameters.Add("show",OleDbType.Boolean).Value=true;
			DataTable dt=new DataTable();
			da.Fill(dt);
			Tables=new SortedList();
			int id;
			GalvodexTableInfo t;
			foreach (DataRow dr in dt.Rows)
			{
				// Read outside the try, so a DocumentTypeId that is not an int aborts the whole
				// list instead of skipping that row.
				id=(int)dr[2];
				try
				{
					t=new GalvodexTableInfo(dr[0].ToString(),dr[1].ToString(),(int)dr[2],dr[3].ToString(),mainConn,mainDataGrid);
					// SortedList.Add throws on a duplicate key; the catch below reports it and
					// moves to the next row.
					Tables.Add(id,t);
				}
				catch (System.Exception e)
				{
					MessageBox.Show("Ошибка инициализации таблицы"+dr[0].ToString()+"\r\n"+e.ToString());
				}
			}
			dt.Dispose();
		}

		/// <summary>
		/// Same pattern as InitTablesList for the UserTables rows, keyed by Id, with no show
		/// filter.
		/// </summary>
		public static void InitUserTablesList()
		{
			OleDbDataAdapter da=new OleDbDataAdapter("select [Id],[Name] from UserTables",mainConn);
			DataTable dt=new DataTable();
			da.Fill(dt);
			UserTables=new SortedList();
			int id;
			UserTableInfo t;
			foreach (DataRow dr in dt.Rows)
			{
				id=(int)dr[0];
				try
				{
					t=new UserTableInfo(dr[1].ToString(),(int)dr[0],mainConn,mainDataGrid);
					UserTables.Add(id,t);
				}
				catch (System.Exception e)
				{
					MessageBox.Show("Ошибка инициализации таблицы "+dr[1].ToString()+"\r\n"+e.ToString());
				}
			}
			dt.Dispose();
		}

		/// <summary>
		/// Rebuilds Classif from all classifier rows; there is no per-row handler, so a duplicate
		/// id or a failed cast propagates out to InitApp.
		/// </summary>
		public static void InitClassif()
		{
			OleDbDataAdapter da=new OleDbDataAdapter("SELECT classificators.ClassificatorId, classificators.tablename, classificators.name, SqlQuery FROM classificators",mainConn);
			DataTable dt=new DataTable();
			da.Fill(dt);
			Classif=new SortedList();
			foreach (DataRow dr in dt.Rows)
			{
				Classif.Add(dr[0],new ClassifInfo((int)dr[0],dr[2].ToString(),dr[1].ToString(),dr[3].ToString()));
			}
		}

		/// <summary>
		/// Appends to the tree without clearing it, so callers that rebuild must clear mainTreeView
		/// first, as AddCatalog does. For each catalogue it adds a node with a show-all child, one
		/// child per linked classifier and a user-documents child; then come the user folders and
		/// the search results node.
		/// </summary>
		public static void ShowClassif()
		{
			OleDbDataAdapter da=new OleDbDataAdapter("select ClassificatorId,FieldName from ClassificatorsRel "+
														" where  DocumentTypeId=?",mainConn);
			// One adapter and one parameter serve every table; only the value is reset per table
			// before each Fill.
			da.SelectCommand.Parameters.Add("DocumentTypeId",OleDbType.Integer);
			DBNode dbNode;
			DataTable dt;
			foreach (GalvodexTableInfo ti in Tables.GetValueList())
			{
				dbNode=new DBNode(ti.name,ti);
				dbNode.Nodes.Add(new ShowAllNode("Показать все документы",ti));
				dt=new DataTable();
				da.SelectCommand.Parameters[0].Value=ti.Id;
				da.Fill(dt);
				foreach (DataRow dr in dt.Rows)
				{
					// IndexOfKey gives -1 for an id missing from Classif and GetByIndex(-1)
					// throws, so a relation to an unregistered classifier stops the whole tree
					// build. The relation's FieldName is passed on with the classifier.
					dbNode.Nodes.Add(new ClassifNode(((ClassifInfo)UkazNetApp.Classif.GetByIndex(UkazNetApp.Classif.IndexOfKey(dr[0]))).Name,ti, (ClassifInfo)UkazNetApp.Classif.GetByIndex(UkazNetApp.Classif.IndexOfKey((int)dr[0])),null,dr[1].ToString(),0));
				}
				dbNode.Nodes.Add(new UserCrDocsNode("Добавленные пользователем документы",ti));
				mainTreeView.Nodes.Add(dbNode);
			}
			UserTableNode utn;
			// userFoldersNode is replaced with this new node on every call.
			UNode un=new UNode("Пользовательские папки");
			un.CanAddFolder=true;
			userFoldersNode=un;
			foreach (UserTableInfo uti in UserTables.GetValueList())
			{
				utn=new UserTableNode(uti.name,uti);
				un.Nodes.Add(utn);
			}
			mainTreeView.Nodes.Add(un);
			// The same searchResNode instance is added again on each rebuild; it is created only
			// once, in InitApp.
			mainTreeView.Nodes.Add(searchResNode);
		}

		/// <summary>
		/// Needs mainForm and mainDataGrid, so it runs at the end of InitApp.
		/// </summary>
		public static void InitPrintDocument()
		{
			mainForm.printPreviewDialog1.Document=PrintDoc;
			mainForm.printDialog1.Document=PrintDoc;
			mainForm.pageSetupDialog1.Document=PrintDoc;
			PrintDoc.dataGrid=mainDataGrid;
		}

		/// <summary>
		/// Draws only the header onto each page's Graphics.
		/// </summary>
		public static void printDoc_PrintPage(Object sender, PrintPageEventArgs e)
		{		
			PrintDoc.DrawHeader(e.Graphics);
		}

		/// <summary>
		/// Sets each grid row's height to fit the wrapped text of its first column. DataSource must
		/// be a DataTable and the grid must have at least one table style. Row objects are not
		/// public, so they are fetched through reflection.
		/// </summary>
		public static void AutoSizeGrid(DataGrid dataGrid)
		{
			int RowCount=((DataTable)dataGrid.DataSource).Rows.Count;
			Graphics g = Graphics.FromHwnd(dataGrid.Handle);
			StringFormat format = StringFormat.GenericTypographic;	
			SizeF tSize;
			// Calls the grid's non-public DataGridRows getter; the flags make the lookup reach
			// non-public instance members.
			MethodInfo mi = dataGrid.GetType().GetMethod("get_DataGridRows",BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy);
			// cast back to correct type
			Array arr = (Array)mi.Invoke(dataGrid, null);
			ArrayList al=new ArrayList();
			foreach (object obj in arr)
			{
				// Only entries whose ToString ends with DataGridRelationshipRow are kept, and the
				// loop below pairs al[i] with data row i.
				if (obj.ToString().EndsWith("DataGridRelationshipRow"))
				{
					al.Add(obj);
				}
			}
			// Text is wrapped at the width of the last column style.
			int w=dataGrid.TableStyles[0].GridColumnStyles[dataGrid.TableStyles[0].GridColumnStyles.Count-1].Width;
			for (int i=0;i<RowCount;i++)
			{
				tSize=g.MeasureString(dataGrid[i,0].ToString(), dataGrid.Font, w, format);            
				int h=Convert.ToInt32(tSize.Height);
				// Convert.ToInt32 rounds the measured height, then 6 pixels of padding are added:
				// a measured 30.4 becomes 30, so the row gets 36.
				h+=6;
				// The row's Height property is set through reflection for the same reason the rows
				// were fetched that way.
				PropertyInfo hp=al[i].GetType().GetProperty("Height");
				hp.SetValue(al[i],h,null);
			}
			g.Dispose();
		}

		/// <summary>
		/// Case-insensitive substring search over every cell, starting at the current cell and
		/// wrapping past the last row to the top. A hit becomes the current cell with its text
		/// selected. Empty text or no data source returns at once, and the cursor is reset in
		/// finally on every path.
		/// </summary>
		public static void SearchInGrid(string search)
		{
			try
			{
				mainForm.SetWaitCursor();
				if (UkazNetApp.mainDataGrid.DataSource==null) 
				{
					return;
				}
				if (search=="") {return;}
				search=search.ToLower();
				// Its Count is the number of rows; all row indexes below are taken modulo Count so
				// the scan can run past the end and wrap.
				BindingManagerBase bm=(CurrencyManager)UkazNetApp.mainDataGrid.BindingContext[UkazNetApp.mainDataGrid.DataSource,UkazNetApp.mainDataGrid.DataMember];
				int rn=UkazNetApp.mainDataGrid.CurrentCell.RowNumber;
				// maxRn sets how many rows the main loop visits; the row index wraps through %
				// bm.Count.
				int maxRn=UkazNetApp.mainDataGrid.CurrentCell.RowNumber+bm.Count;
				int cn=UkazNetApp.mainDataGrid.CurrentCell.ColumnNumber;
				int cc=0;

				// The text box comes from the style named GOST while column counts come from
				// TableStyles[0]; both must describe the same columns of text-box type.
				DataGridTableStyle ts=UkazNetApp.mainDataGrid.TableStyles["GOST"];
				
				DataGridTextBoxColumn currentColumn = (DataGridTextBoxColumn) ts.GridColumnStyles[UkazNetApp.mainDataGrid.CurrentCell.ColumnNumber];
				// Selected text means the current cell is a previous hit, so the search starts at
				// the next column; cc records that shift so it can be undone later.
				if (currentColumn.TextBox.SelectionLength>0) 
				{
					cn++;
					cc++;
				}			
				// Stepping past the last column moves to column 0 of the next row.
				if (cn==UkazNetApp.mainDataGrid.TableStyles[0].GridColumnStyles.Count) 
				{
					cn=0;
					rn++;
				}
				int tcn=cn;
			
				// Only the first row visited starts at column tcn; tcn is reset to 0 after it, so
				// later rows are scanned in full.
				for (;rn<maxRn;rn++)
				{
					for (;tcn<UkazNetApp.mainDataGrid.TableStyles[0].GridColumnStyles.Count;tcn++)
					{
						if (UkazNetApp.mainDataGrid[(rn)%bm.Count,tcn].ToString().ToLower().IndexOf(search)>=0)
						{
							DataGridCell cell=new DataGridCell((rn)%bm.Count,tcn);
							UkazNetApp.mainDataGrid.CurrentCell=cell;

							DataGridTextBoxColumn tbCol = (DataGridTextBoxColumn) ts.GridColumnStyles[UkazNetApp.mainDataGrid.CurrentCell.ColumnNumber];
							tbCol.TextBox.SelectAll();
							// Focus goes back to the search window; because the hit stays
							// selected, the next call starts just after it.
							UkazNetApp.sSearch.Focus();
							return;
						}
					}
					tcn=0;
				}	
				// After the loop rn%Count is the starting row again. This pass covers the starting
				// row's columns before the start column. Example: 3 columns, 4 rows, selected hit
				// at (1,2): the start wraps to (2,0), rows 2, 3 and 0 are scanned, then cn becomes
				// -1 and is set to 2, so columns 0 and 1 of row 1 are checked and (1,2) itself is
				// skipped.
				cn-=cc;
				if (cn<0)
				{
					cn=UkazNetApp.mainDataGrid.TableStyles[0].GridColumnStyles.Count-1;
				}
				if (cn>=0)
				{
					for (int c=0;c<cn;c++)
					{
						if (UkazNetApp.mainDataGrid[(rn)%bm.Count,c].ToString().ToLower().IndexOf(search)>=0)
						{
							DataGridCell cell=new DataGridCell((rn)%bm.Count,c);
							UkazNetApp.mainDataGrid.CurrentCell=cell;

							DataGridTextBoxColumn tbCol = (DataGridTextBoxColumn) ts.GridColumnStyles[UkazNetApp.mainDataGrid.CurrentCell.ColumnNumber];
							tbCol.TextBox.SelectAll();
							UkazNetApp.sSearch.Focus();
							return;
						}
					}
				}
				// Shown only after every cell except a previously selected start cell has been
				// checked.
				MessageBox.Show("Cтрока не найдена" );
			}
			catch (System.Exception ex)
			{
				MessageBox.Show(ex.ToString());
			}
			finally
			{
				mainForm.SetDefaultCursor();
			}
		}

		/// <summary>
		/// Compacts main.mdb through JRO into temp\1.mdb, then swaps the result into place while
		/// keeping the old file as temp\main1.mdb until the swap succeeds. The temp folder must
		/// already exist. Errors are shown as a message, and the shared connection is reopened in
		/// finally whether or not the compaction worked.
		/// </summary>
		public static void CompressDb()
		{
			try
			{
				mainForm.SetWaitCursor();
				// The shared connection is closed so the file is not held open during compaction.
				mainConn.Close();
				JRO.JetEngine je=new JetEngineClass();

				// Old output or backup files would make CompactDatabase or File.Move fail, so they
				// are removed first.
				if (File.Exists(RootPath+"\\temp\\1.mdb"))
				{
					File.Delete(RootPath+"\\temp\\1.mdb");
				}
				if (File.Exists(RootPath+"\\temp\\main1.mdb"))
				{
					File.Delete(RootPath+"\\temp\\main1.mdb");
				}
			
				// Engine Type=5 asks for a Jet 4.x format file; the target uses the same password
				// as the source.
				je.CompactDatabase(
					"Provider=Microsoft.Jet.OLEDB.4.0;Data Source="+RootPath+"\\main.mdb"+";Jet OLEDB:Database Password=DB_PASSWORD_PLACEHOLDER",
					"Provider=Microsoft.Jet.OLEDB.4.0;Data Source="+RootPath+"\\temp\\1.mdb"+";Jet OLEDB:Database Password=DB_PASSWORD_PLACEHOLDER"+"; Jet OLEDB:Engine Type=5"
					);
				// The original is moved aside first; if moving the compacted copy into place
				// fails, the original is moved back and the error goes on to the outer handler.
				File.Move(RootPath+"\\main.mdb",RootPath+"\\temp\\main1.mdb");
				try
				{
					File.Move(RootPath+"\\temp\\1.mdb",RootPath+"\\main.mdb");
				}
				catch (System.Exception ex)
				{
					File.Move(RootPath+"\\temp\\main1.mdb",RootPath+"\\main.mdb");
					throw ex;
				}
				File.Delete(RootPath+"\\temp\\main1.mdb");
			}
			catch (System.Exception ex)
			{
				MessageBox.Show(ex.Message.ToString());
			}
			finally
			{
				mainConn.Open();
				mainForm.SetDefaultCursor();
			}
		}
		/// <summary>
		/// Lets the attach methods run AddCatalog through mainForm.Invoke, on the thread that owns
		/// the form's handle, where the tree may be changed.
		/// </summary>
		public static  AddCatalogDelegate ac=new AddCatalogDelegate(AddCatalog);
		
		/// <summary>
		/// Registers one catalogue already marked show in DocumentTypes, then clears and rebuilds
		/// the whole tree. If no such row exists, Rows[0] throws. A duplicate id makes Tables.Add
		/// throw. Either error is shown and rethrown.
		/// </summary>
		public static void AddCatalog(int Id)
		{
			try
			{
				
				OleDbDataAdapter da=new OleDbDataAdapter("select [Name],[TableName],DocumentTypeId,[Description] from DocumentTypes where show=? and DocumentTypeId=?",mainConn);
				da.SelectCommand.Parameters.Add("show",OleDbType.Boolean).Value=true;
				da.SelectCommand.Parameters.Add("DocumentTypeId",OleDbType.Integer).Value=Id;				
				DataTable dt=new DataTable();
				da.Fill(dt);
				DataRow dr=dt.Rows[0];
				int id=(int)dr[2];
				GalvodexTableInfo t=new GalvodexTableInfo(dr[0].ToString(),dr[1].ToString(),(int)dr[2],dr[3].ToString(),mainConn,mainDataGrid);
				Tables.Add(id,t);
				dt.Dispose();
				// ShowClassif only appends, so the tree is cleared before the rebuild to avoid
				// duplicate nodes.
				mainTreeView.Nodes.Clear();
				ShowClassif();
			}
			catch (Exception ex)
			{
				MessageBox.Show("Ошибка инициализации таблицы\r\n"+ex.ToString());
				throw ex;
			}
		}
		
		/// <summary>
		/// Copies a catalogue from the file chosen in OpenOldDbDialog into the matching table
		/// already in main.mdb, replacing its non-negative rows. When the manifest names an info
		/// table, each document's name/value rows are merged into one text per document. The
		/// catalogue is then marked shown and added to the tree; the form stays disabled until
		/// finally.
		/// </summary>
		public static void AttachOldCatalog()
		{
			OleDbConnection tempConn=null;
			try
			{
				mainForm.Enabled=false;
				tempConn=new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=\""+mainForm.OpenOldDbDialog.FileName+"\";Jet OLEDB:Database Password=DB_PASSWORD_PLACEHOLDER");
				tempConn.Open();
				mainForm.SetWaitCursor();
				// Only the first manifest row is used; an empty manifest throws and is reported by
				// the catch below.
				OleDbDataAdapter daManifest=new OleDbDataAdapter("select [Name],[TableName],[DocumentTypeId],[Description],[AddInfoTableName] from Manifest",tempConn);
				DataTable dtManifest=new DataTable();
				daManifest.Fill(dtManifest);
				DataRow drManifest=dtManifest.Rows[0];
				int id=(int)drManifest["DocumentTypeId"];
				string TableName=CheckName(drManifest["TableName"].ToString());
				string AddInfoTableName=CheckName(drManifest["AddInfoTableName"].ToString());
				// Attaching an id already in Tables is refused; the return still runs finally,
				// which closes the source file and re-enables the form.
				if (Tables.IndexOfKey(id)>=0) 
				{
					MessageBox.Show("Ошибка при подключении. База "+drManifest["Name"]+" уже подключена.");
					mainForm.SetDefaultCursor();
					return;
				}
				ProgressWin.SetLable("Подключение каталога "+drManifest["Name"]);
				// The field list comes from the source file's <TableName>Fields table, and the
				// same names are used on the target table in main.mdb.
				daManifest.SelectCommand.CommandText="SELECT   [FieldName] FROM ["+TableName+"Fields] where ShowInDescr>0";
				dtManifest=new DataTable();
				daManifest.Fill(dtManifest);
				string insertCatalogCommandText="insert into ["+TableName+"]([";
				string insertCatalogCommandValues=" Values(";
				string selectCatalogCommandText="select [";
				// OleDb binds ? by position, so parameters are added in the same order as the
				// column list; their names play no part in binding. Layout: fields 0..n-1, id at
				// n, and the merged info text at n+1 when there is an info table.
				OleDbCommand insertCatalogCommand=new OleDbCommand("",mainConn);
				foreach (DataRow dr in dtManifest.Rows)
				{
					string fieldName=CheckName(dr[0].ToString());
					insertCatalogCommandText+=fieldName+"],[";
					insertCatalogCommandValues+="?,";
					selectCatalogCommandText+=fieldName+"],[";
					insertCatalogCommand.Parameters.Add(dr[0].ToString(),OleDbType.VarChar);				
				}
				if (AddInfoTableName!="")
				{
					insertCatalogCommandText+="id],[izmemenia])"+insertCatalogCommandValues+"?,?)";
					insertCatalogCommand.Parameters.Add("@id",OleDbType.Integer);
					insertCatalogCommand.Parameters.Add("izmemenia",OleDbType.VarChar);
				}
				else
				{	
					insertCatalogCommandText+="id])"+insertCatalogCommandValues+"?)";
					insertCatalogCommand.Parameters.Add("@id",OleDbType.Integer);
				}
				insertCatalogCommand.CommandText=insertCatalogCommandText;
			

				// Only rows with id >= 0 are removed, so rows given negative ids by UpdateCatalog
				// stay in place.
				OleDbCommand c=new OleDbCommand("Delete from ["+TableName+"] where [id]>=0",mainConn);
				c.ExecuteNonQuery();
				// The source select lists the fields then id, so its column positions match the
				// insert parameters 0..n.
				daManifest.SelectCommand.CommandText=selectCatalogCommandText+"id] from ["+TableName+"] order by [id]";
				daManifest.SelectCommand.Connection=tempConn;
				dtManifest=new DataTable();
				daManifest.Fill(dtManifest);
				int rows=0;
				int maxRows=dtManifest.Rows.Count;
				StringBuilder izmsb=new StringBuilder("");
				int currentAddInfoRow=0;
				int currentAddInfoId=0;
				int c1;
				DataTable dtIzm=new DataTable();
				if (AddInfoTableName!="")
				{
					// Info rows are ordered by DocumentId so they can be merged with the catalogue
					// rows, which are ordered by id, in one forward pass.
					daManifest.SelectCommand.CommandText="select [DocumentId],[name],[value] from ["+AddInfoTableName+"] order by DocumentId";
					daManifest.Fill(dtIzm);
					currentAddInfoId=(int)dtIzm.Rows[0][0];
				}
				foreach (DataRow dr in dtManifest.Rows)
				{
					for (c1=0;c1<dtManifest.Columns.Count;c1++)
					{
						insertCatalogCommand.Parameters[c1].Value=dr[c1];
					}
					if (AddInfoTableName!="")
					{
						// Info rows whose DocumentId matches no catalogue row are passed over.
						while (currentAddInfoRow<dtIzm.Rows.Count && (int)dtIzm.Rows[currentAddInfoRow][0]<(int)dr["id"])
						{
							currentAddInfoRow++;
							currentAddInfoId=currentAddInfoRow<dtIzm.Rows.Count?(int)dtIzm.Rows[currentAddInfoRow][0]:-1;
						}
						// Example: info rows (5,A,1),(5,B,2),(7,C,3). Catalogue id 5 gets "A  1",
						// a line break, then "B  2", and the pointer moves on to id 7. Catalogue
						// id 6 finds no match and gets DBNull.
						if ((int)dr["id"]==currentAddInfoId)
						{
							izmsb=new StringBuilder(dtIzm.Rows[currentAddInfoRow][1].ToString());
							izmsb.Append("  ");
							izmsb.Append(dtIzm.Rows[currentAddInfoRow][2].ToString());
							currentAddInfoRow++;
							if (currentAddInfoRow!=dtIzm.Rows.Count)
							{
								while ((int)dtIzm.Rows[currentAddInfoRow][0]==currentAddInfoId)
								{
									izmsb.Append("\r\n");
									izmsb.Append(dtIzm.Rows[currentAddInfoRow][1].ToString());
									izmsb.Append("  ");
									izmsb.Append(dtIzm.Rows[currentAddInfoRow][2].ToString());
									currentAddInfoRow++;
									if (currentAddInfoRow==dtIzm.Rows.Count) {break;}
								}
							}					
							// The info parameter sits just past the source columns, at index
							// Columns.Count.
							insertCatalogCommand.Parameters[dtManifest.Columns.Count].Value=izmsb.ToString();
							if (currentAddInfoRow!=dtIzm.Rows.Count) 
							{
								currentAddInfoId=(int)dtIzm.Rows[currentAddInfoRow][0];
							}
							else
							{
								currentAddInfoId=-1;
							}
						}
						else
						{
							// Without this, a row with no info would keep the previous document's
							// text in the reused parameter.
							insertCatalogCommand.Parameters[dtManifest.Columns.Count].Value=DBNull.Value;
						}
					}
					insertCatalogCommand.ExecuteNonQuery();
					rows++;
					// Integer percentage; the loop body runs only when maxRows > 0, so the
					// division never hits zero.
					ProgressWin.SetProgress(rows*100/maxRows);
				}
				// The catalogue's DocumentTypes row is expected to exist already; only its Show
				// flag is set, and AddCatalog then reads that row back.
				OleDbCommand c1DT=new OleDbCommand("Update DocumentTypes set Show=? where DocumentTypeId=?",mainConn);
				c1DT.Parameters.Add("show",OleDbType.Boolean).Value=true;
				c1DT.Parameters.Add("id",OleDbType.Integer).Value=id;
				c1DT.ExecuteNonQuery();
				mainForm.Invoke(ac,new object[]{id});
				mainForm.SetDefaultCursor();
			}
			catch (System.Exception ex)
			{
				MessageBox.Show("Ошибка при подключении.\r\n"+ex.ToString());
			}
			finally
			{
				if (tempConn!=null) tempConn.Close();
				
				ProgressWin.CloseProgressWin();
				mainForm.SetDefaultCursor();
				mainForm.Enabled=true;
			}
		}

		/// <summary>
		/// Attaches a new-format catalogue from openNewKatalog's file. If DocumentTypes has no row
		/// for the id, the target table, its fields table and the DocumentTypes row are created in
		/// main.mdb. Otherwise the existing row is only marked shown. In both cases the
		/// non-negative rows are replaced with the source rows that have id &gt; 0.
		/// </summary>
		public static void AttachNewCatalog()
		{
			OleDbConnection tempConn=null;
			try
			{
				
				mainForm.Enabled=false;
				tempConn=new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=\""+mainForm.openNewKatalog.FileName+"\";Jet OLEDB:Database Password=DB_PASSWORD_PLACEHOLDER");
				tempConn.Open();
				mainForm.SetWaitCursor();
				OleDbDataAdapter daManifest=new OleDbDataAdapter("select [Name],[TableName],[DocumentTypeId],[Description] from Manifest",tempConn);
				DataTable dtManifest=new DataTable();
				daManifest.Fill(dtManifest);
				DataRow drManifest=dtManifest.Rows[0];
				int id=(int)drManifest["DocumentTypeId"];
				string TableName=CheckName(drManifest["TableName"].ToString());
				string Name=drManifest["Name"].ToString();
				string desc=drManifest["Description"].ToString();

				if (Tables.IndexOfKey(id)>=0) 
				{
					MessageBox.Show("Ошибка при подключении. База "+drManifest["Name"]+" уже подключена.");
					mainForm.SetDefaultCursor();
					return;
				}
				dtManifest=mainConn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables,null);
				ProgressWin.SetLable("Подключение каталога "+Name);
				// Ucomm and UImgPath are left out of the copied fields, so they are never filled
				// from the source; the create statement adds them separately.
				daManifest.SelectCommand.CommandText="SELECT   [FieldName] FROM ["+TableName+"Fields] where ShowInDescr>0"+
													" and [FieldName]<>'Ucomm' and [FieldName]<>'UImgPath'";
				dtManifest=new DataTable();
				daManifest.Fill(dtManifest);
				string insertCatalogCommandText="insert into ["+TableName+"]([";
				string insertCatalogCommandValues=" Values(";
				string selectCatalogCommandText="select [";
				OleDbCommand insertCatalogCommand=new OleDbCommand("",mainConn);
				foreach (DataRow dr in dtManifest.Rows)
				{
					string fieldName=CheckName(dr[0].ToString());
					insertCatalogCommandText+=fieldName+"],[";
					insertCatalogCommandValues+="?,";
					selectCatalogCommandText+=fieldName+"],[";
					insertCatalogCommand.Parameters.Add(dr[0].ToString(),OleDbType.VarChar);				
				}
				// Parameter order: fields, then id, then ModifDate, matching the source select
				// built at the select line below.
				insertCatalogCommandText+="id],[ModifDate])"+insertCatalogCommandValues+"?,?)";
				insertCatalogCommand.Parameters.Add("@id",OleDbType.Integer);
				insertCatalogCommand.Parameters.Add("modDate",OleDbType.Date);
				insertCatalogCommand.CommandText=insertCatalogCommandText;
				
				OleDbCommand c1=new OleDbCommand("Select count(*) from DocumentTypes where DocumentTypeId=?",mainConn);
				c1.Parameters.Add("id",OleDbType.Integer).Value=id;
				// No DocumentTypes row means a first attach, so any stale table of that name is
				// dropped; a drop error, for example when the table does not exist, is ignored.
				if ((int)c1.ExecuteScalar()==0) 
				{
					OleDbCommand createCommand=new OleDbCommand("Drop table ["+TableName+"]",mainConn);
					try
					{
						createCommand.ExecuteNonQuery();
					}
					catch {}
					createCommand.CommandText="Create Table ["+TableName+"](id Int,modifDate DateTime null,";
					foreach (DataRow dr in dtManifest.Rows)
					{
						createCommand.CommandText+="["+CheckName(dr[0].ToString())+"] MEMO NULL,";
					}
					// The trailing comma is cut before the fixed columns are appended. Example:
					// fields A and B give "Create Table [T](id Int,modifDate DateTime null,[A]
					// MEMO NULL,[B] MEMO NULL,Ucomm memo null,UImgPath memo null)".
					createCommand.CommandText=createCommand.CommandText.Substring(0, createCommand.CommandText.Length-1)+
						",Ucomm memo null,UImgPath memo null)";
					createCommand.ExecuteNonQuery();
					// A unique primary index on id, so a duplicate id from the source makes the
					// insert throw.
					createCommand.CommandText="CREATE  UNIQUE  INDEX ["+TableName+"idI] ON ["+TableName+"] ([id] ASC) WITH  PRIMARY";
					createCommand.ExecuteNonQuery();
				}
				OleDbCommand c=new OleDbCommand("Delete from ["+TableName+"] where [id]>=0",mainConn);
				c.ExecuteNonQuery();
				// Source rows with id <= 0 are not copied.
				daManifest.SelectCommand.CommandText=selectCatalogCommandText+"id],[ModifDate] from ["+TableName+"] where [id]>0 order by [id]";
				daManifest.SelectCommand.Connection=tempConn;
				dtManifest=new DataTable();
				daManifest.Fill(dtManifest);
				int rows=0;
				int maxRows=dtManifest.Rows.Count;
				int c1D;
				foreach (DataRow dr in dtManifest.Rows)
				{
					for (c1D=0;c1D<dtManifest.Columns.Count;c1D++)
					{
						insertCatalogCommand.Parameters[c1D].Value=dr[c1D];
					}
					insertCatalogCommand.ExecuteNonQuery();
					rows++;
					ProgressWin.SetProgress(rows*100/maxRows);
				}
				// The count still reads 0 on a first attach, because the DocumentTypes row is only
				// inserted further down in this branch.
				if ((int)c1.ExecuteScalar()==0) 
				{
					OleDbCommand c5=new OleDbCommand("Drop table ["+TableName+"fields]",mainConn);
					try
					{
						c5.ExecuteNonQuery();
					}
					catch {}
					c5.CommandText="Create table ["+TableName+"fields](FieldName Text NULL,FieldText TEXT NULL,FieldDescr TEXT NULL,ShowInGrid int NULL,ShowInDescr int NULL,ClassifId int NULL,showInUserForm int NULL)";
					c5.ExecuteNonQuery();
					daManifest.SelectCommand.CommandText="Select FieldName ,FieldText ,FieldDeskr ,ShowInGrid ,ShowInDescr ,ClassifId ,showInUserForm from ["+TableName+"fields]";
					dtManifest=new DataTable();
					daManifest.Fill(dtManifest);
					
					// The source fields rows are copied by position into the seven columns, in the
					// order of the select above.
					c5.CommandText="Insert Into ["+TableName+"fields](FieldName ,FieldText ,FieldDescr ,ShowInGrid ,ShowInDescr ,ClassifId ,showInUserForm) Values(?,?,?,?,?,?,?) ";
					c5.Parameters.Add("FieldName",OleDbType.VarChar);
					c5.Parameters.Add("FieldText",OleDbType.VarChar);					
					c5.Parameters.Add("FieldDescr",OleDbType.VarChar);
					c5.Parameters.Add("ShowInGrid",OleDbType.Integer);
					c5.Parameters.Add("ShowInDescr",OleDbType.Integer);
					c5.Parameters.Add("ClassifId",OleDbType.Integer);
					c5.Parameters.Add("showInUserForm",OleDbType.Integer);
					int c2;
					foreach (DataRow dr in dtManifest.Rows)
					{
						for (c2=0;c2<7;c2++)
						{
							c5.Parameters[c2].Value=dr[c2];
						}
						c5.ExecuteNonQuery();
						rows++;
					}

					// Inserted with Show true, so AddCatalog can find the row when it is invoked
					// below.
					c5.CommandText="Insert Into DocumentTypes(DocumentTypeId,Name ,TableName ,Description ,Show) Values(?,?,?,?,?) ";
					c5.Parameters.Clear();
					c5.Parameters.Add("dtid",OleDbType.Integer).Value=id;
					c5.Parameters.Add("Name",OleDbType.VarChar).Value=Name;
					c5.Parameters.Add("TableName",OleDbType.VarChar).Value=TableName;
					c5.Parameters.Add("Desc",OleDbType.VarChar).Value=desc;
					c5.Parameters.Add("show",OleDbType.Boolean).Value=true;
					c5.ExecuteNonQuery();
				}
				else
				{
					OleDbCommand c1DT=new OleDbCommand("Update DocumentTypes set Show=? where DocumentTypeId=?",mainConn);
					c1DT.Parameters.Add("show",OleDbType.Boolean).Value=true;
					c1DT.Parameters.Add("id",OleDbType.Integer).Value=id;
					c1DT.ExecuteNonQuery();
				}
				mainForm.Invoke(ac,new object[]{id});
				mainForm.SetDefaultCursor();
			}
			catch (System.Exception ex)
			{
				MessageBox.Show("Ошибка при подключении.\r\n"+ex.ToString());
			}
			finally
			{
				if (tempConn!=null) tempConn.Close();
				
				ProgressWin.CloseProgressWin();
				mainForm.SetDefaultCursor();
				mainForm.Enabled=true;
			}
		}

		/// <summary>
		/// Refreshes an attached catalogue from the file chosen in openCatalogForUpdateDialog. A
		/// source row with a positive id is inserted when missing locally, or overwrites the local
		/// row when the local ModifDate is older. A negative source id marks the document with the
		/// matching positive id as removed.
		/// </summary>
		public static void UpdateCatalog()
		{
			string dbName="";
			OleDbConnection tempConn=null;
			try
			{				
				mainForm.Enabled=false;
				tempConn=new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=\""+mainForm.openCatalogForUpdateDialog.FileName+"\";Jet OLEDB:Database Password=DB_PASSWORD_PLACEHOLDER");
				tempConn.Open();
				mainForm.SetWaitCursor();
				OleDbDataAdapter daManifest=new OleDbDataAdapter("select [Name],[TableName],[DocumentTypeId],[Description],[version] from Manifest",tempConn);
				DataTable dtManifest=new DataTable();
				daManifest.Fill(dtManifest);
				DataRow drManifest=dtManifest.Rows[0];
				int id=(int)drManifest["DocumentTypeId"];
				string TableName=CheckName(drManifest["TableName"].ToString());
				dbName=(string)drManifest["Name"];
				// Updating needs the catalogue to be attached already, unlike the attach methods,
				// which refuse attached ones.
				if (Tables.IndexOfKey(id)<0) 
				{
					MessageBox.Show("Ошибка при обновлении. Каталог "+drManifest["Name"]+" не подключен.");
					mainForm.SetDefaultCursor();
					return;
				}
				ProgressWin.SetLable("Обновление каталога "+drManifest["Name"]);
				// Ucomm and UImgPath are excluded, so the insert and update below never overwrite
				// them and local values survive an update.
				daManifest.SelectCommand.CommandText="SELECT   [FieldName] FROM ["+TableName+"Fields] where ShowInDescr>0"+
												" and [FieldName]<>'Ucomm' and [FieldName]<>'UImgPath'";
				dtManifest=new DataTable();
				daManifest.Fill(dtManifest);
				string insertCatalogCommandText="insert into ["+TableName+"]([";
				string insertCatalogCommandValues=" Values(";
				string selectCatalogCommandText="select [";
				string updateCatalogCommandText="Update ["+TableName+"] set ";
				OleDbCommand updateCatalogCommand=new OleDbCommand("",mainConn);
				OleDbCommand insertCatalogCommand=new OleDbCommand("",mainConn);
				foreach (DataRow dr in dtManifest.Rows)
				{
					string fieldName=CheckName(dr[0].ToString());
					insertCatalogCommandText+=fieldName+"],[";
					insertCatalogCommandValues+="?,";
					selectCatalogCommandText+=fieldName+"],[";
					updateCatalogCommandText+="["+fieldName+"]=?,";
					insertCatalogCommand.Parameters.Add(dr[0].ToString(),OleDbType.VarChar);
					updateCatalogCommand.Parameters.Add(dr[0].ToString(),OleDbType.VarChar);
				}
				dtManifest=new DataTable();
				// Here ModifDate comes before id, the reverse of AttachNewCatalog, matching the
				// update's SET ... ModifDate=? WHERE id=? order.
				insertCatalogCommandText+="ModifDate],[id])"+insertCatalogCommandValues+"?,?)";
				insertCatalogCommand.Parameters.Add("modDate",OleDbType.Date);
				insertCatalogCommand.Parameters.Add("@id",OleDbType.Integer);
				updateCatalogCommandText+="[ModifDate]=? where [id]=?";
				updateCatalogCommand.Parameters.Add("modDate",OleDbType.Date);
				updateCatalogCommand.Parameters.Add("@id",OleDbType.Integer);
				updateCatalogCommand.CommandText=updateCatalogCommandText;
				insertCatalogCommand.CommandText=insertCatalogCommandText;
			

				// ExecuteScalar returns null when no row has that id, and DBNull when the row
				// exists but the column is empty; the branches below rely on that difference.
				OleDbCommand c=new OleDbCommand("Select [modifdate] from ["+TableName+"] where [id]=?",mainConn);
				c.Parameters.Add("@id",OleDbType.Integer);
				OleDbCommand c2=new OleDbCommand("Select [UCOMM] from ["+TableName+"] where [id]=?",mainConn);
				c2.Parameters.Add("@id",OleDbType.Integer);
				OleDbCommand c3=new OleDbCommand("update ["+TableName+"] set [id]=?,[Ucomm]=? where [id]=?",mainConn);
				c3.Parameters.Add("@id1",OleDbType.Integer);
				c3.Parameters.Add("@uc",OleDbType.VarChar);
				c3.Parameters.Add("@id",OleDbType.Integer);
				daManifest.SelectCommand.CommandText=selectCatalogCommandText+"ModifDate],[id] from ["+TableName+"] order by [id]";
				daManifest.SelectCommand.Connection=tempConn;
				dtManifest=new DataTable();
				daManifest.Fill(dtManifest);
				int rows=0;
				int maxRows=dtManifest.Rows.Count;
				// Despite its name this is the last selected column, [id]; ModifDate sits one
				// position before it.
				int modifDateColIndex=dtManifest.Columns.Count-1;
				object cVal;
				OleDbCommand cDelMin;
				object minId;
				int tempint;
				foreach (DataRow dr in dtManifest.Rows)
				{
					c.Parameters[0].Value=(int)dr[modifDateColIndex];
					cVal=c.ExecuteScalar();
					
					// A negative source id means the document with the positive id was removed at
					// the source.
					if ((int)dr[modifDateColIndex]<0)
					{
						c.Parameters[0].Value=-((int)dr[modifDateColIndex]);
						cVal=c.ExecuteScalar();
						if (cVal!=null)
						{
							// The local row gets a new negative id one below the current minimum,
							// or -1 if there is none. Example: local ids -1 and -3 give -4, so
							// source id -12 turns local row 12 into -4. Being below zero keeps it
							// out of the id >= 0 deletes run by the attach methods.
							cDelMin=new OleDbCommand("Select min([id]) from ["+TableName+"] where id<0",mainConn);
							minId=cDelMin.ExecuteScalar();
							if (minId==DBNull.Value)
							{
								tempint=-1;
							}
							else
							{
								tempint=(int)minId-1;			
							}
							c2.Parameters[0].Value=-((int)dr[modifDateColIndex]);
							object t3=c2.ExecuteScalar();
							string curAddInfo;
							// A DBNull Ucomm gives an empty string through ToString.
							if (t3==null)
							{
								curAddInfo="";
							}
							else
							{
								curAddInfo=t3.ToString();
							}
							c3.Parameters[0].Value=tempint;
							// The removal note is appended to the existing Ucomm text, not written
							// over it.
							c3.Parameters[1].Value=curAddInfo+"\r\nСтандарт удален из базы SELLERO";
							c3.Parameters[2].Value=-((int)dr[modifDateColIndex]);
							c3.ExecuteNonQuery();
						}
					}
					else
					{
						c.Parameters[0].Value=(int)dr[modifDateColIndex];
						cVal=c.ExecuteScalar();
						// No local row with this id, so the whole source row is inserted, id
						// included.
						if (cVal==null)
						{
							for (int k=0;k<dtManifest.Columns.Count;k++)
							{
								insertCatalogCommand.Parameters[k].Value=dr[k];
							}
							insertCatalogCommand.ExecuteNonQuery();
						}
						else
						{
							// A row with no ModifDate, as the old-format attach leaves it, counts as
							// older than any source row.
							DateTime dt=cVal==DBNull.Value?DateTime.MinValue:(DateTime)cVal;
							// Overwrites only when the source ModifDate is later than the local
							// one; equal or older source rows are left alone.
							if (dt<(DateTime)dr[modifDateColIndex-1])
							{
								for (int k=0;k<dtManifest.Columns.Count;k++)
								{
									updateCatalogCommand.Parameters[k].Value=dr[k];
								}
								updateCatalogCommand.ExecuteNonQuery();
							}
						}
					}
					rows++;
					ProgressWin.SetProgress(rows*100/maxRows);
				}
				// The tree is not rebuilt here; only rows inside an already attached table change.
				MessageBox.Show("Обновление каталога "+dbName+" завершено");
			}
			catch (System.Exception ex)
			{
				MessageBox.Show("Ошибка при обновлении.\r\n"+ex.ToString());
			}
			finally
			{
				if (tempConn!=null) tempConn.Close();
				
				ProgressWin.CloseProgressWin();
				mainForm.SetDefaultCursor();
				mainForm.Enabled=true;
			}
		}
	}
}
