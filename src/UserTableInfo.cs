/*
 * Represents one user folder whose documents come from several document tables, and displays them
 * in one shared DataGrid. The constructor builds a four-column grid style for a table named GOST,
 * adds this folder to two main-form menus, and prepares a parameterized delete. ShowTable fills
 * one DataTable by running each stored document type's own UserTCmd for this folder, then binds
 * that table to the grid. The per-row actions find the current row's DocumentTypeId in
 * UkazNetApp.Tables and pass the work to that type's GalvodexTableInfo. DelFolder removes what the
 * constructor registered and then deletes the folder's database rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Data.OleDb;
using System.Windows.Forms;
using System.Data;

namespace Ukaz_Net_v2
{
    public class UserTableInfo:TableInfo
    {
        public String name;
        /// <summary>
        /// Key of this folder: userTableId in UserDocuments, [id] in UserTables, and the key
        /// removed from UkazNetApp.UserTables.
        /// </summary>
        public int Id;

        public OleDbConnection AcConn;
        public DataGrid dataGrid;
        public DataGridTableStyle Style;
        /// <summary>
        /// Prepared once in the constructor. Its three positional ? parameters are filled for each
        /// row in DelSelectded, in the order folder, document type, document id.
        /// </summary>
        public OleDbCommand DelUseDocsCmd;

        public UserTableInfo(String name,int Id, OleDbConnection AcConn, DataGrid dataGrid)
        {
            // These two capabilities are turned on here, so the folder accepts added documents and
            // can remove documents from itself.
            CanAdd = true;
            CanDelFromFolder = true;
            this.name = name;
            this.Id = Id;
            this.dataGrid = dataGrid;
            this.AcConn = AcConn;
            this.Style = new DataGridTableStyle();
            this.Style.AlternatingBackColor = System.Drawing.SystemColors.Info;
            // The DataGrid applies a table style only when its MappingName equals the bound
            // table's name. ShowTable therefore names its DataTable GOST.
            this.Style.MappingName = "GOST";

            MultilineColumn dataGridTextBoxColumn2 = new MultilineColumn();
            dataGridTextBoxColumn2.Format = "";
            dataGridTextBoxColumn2.FormatInfo = null;
            dataGridTextBoxColumn2.HeaderText = "База";
            // TableName, a02, a90 and a03 must be columns returned by the UserTCmd queries that
            // ShowTable fills from. Otherwise these columns stay empty.
            dataGridTextBoxColumn2.MappingName = "TableName";
            dataGridTextBoxColumn2.ReadOnly = true;
            dataGridTextBoxColumn2.Width = 75;

            this.Style.GridColumnStyles.Add(dataGridTextBoxColumn2);

            dataGridTextBoxColumn2 = new MultilineColumn();
            dataGridTextBoxColumn2.Format = "";
            dataGridTextBoxColumn2.FormatInfo = null;
            dataGridTextBoxColumn2.HeaderText = "Обозначение";
            dataGridTextBoxColumn2.MappingName = "a02";
            dataGridTextBoxColumn2.ReadOnly = true;
            dataGridTextBoxColumn2.Width = 75;

            this.Style.GridColumnStyles.Add(dataGridTextBoxColumn2);

            dataGridTextBoxColumn2 = new MultilineColumn();
            dataGridTextBoxColumn2.Format = "";
            dataGridTextBoxColumn2.FormatInfo = null;
            dataGridTextBoxColumn2.HeaderText = "Статус";
            dataGridTextBoxColumn2.MappingName = "a90";
            dataGridTextBoxColumn2.ReadOnly = true;
            dataGridTextBoxColumn2.Width = 75;

            this.Style.GridColumnStyles.Add(dataGridTextBoxColumn2);


            dataGridTextBoxColumn2 = new MultilineColumn();
            dataGridTextBoxColumn2.Format = "";
            dataGridTextBoxColumn2.FormatInfo = null;
            dataGridTextBoxColumn2.HeaderText = "Заглавие";
            dataGridTextBoxColumn2.MappingName = "a03";
            dataGridTextBoxColumn2.ReadOnly = true;
            dataGridTextBoxColumn2.Width = 75;
            this.Style.GridColumnStyles.Add(dataGridTextBoxColumn2);


            // DelFolder later finds these two menu items again by comparing their TableI with this
            // object.
            UkazNetApp.mainForm.AddToUserFolderI.MenuItems.Add(new UserTableMenuI(this.name, this));
            UkazNetApp.mainForm.CreateZkzI.MenuItems.Add(new CreateZkzMenuI(this.name, this));

            // OleDb binds parameters by position, not by name, so the order of these Add calls
            // must match the order of the ? marks.
            DelUseDocsCmd = new OleDbCommand(@"delete from UserDocuments where userTableId=? and documentTypeId=? and DocumentId=?", UkazNetApp.mainConn);
            DelUseDocsCmd.Parameters.Add("@userTableId", OleDbType.Integer);
            DelUseDocsCmd.Parameters.Add("@documentTypeId", OleDbType.Integer);
            DelUseDocsCmd.Parameters.Add("@DocumentId", OleDbType.Integer);

        }

        public void ShowTable()
        {
            UkazNetApp.mainForm.SetWaitCursor();
            // The first query lists the distinct document types stored in this folder, using the
            // folder Id as its only parameter.
            OleDbDataAdapter adapter = new OleDbDataAdapter("select distinct DocumentTypeid from UserDocuments where userTableId=?", UkazNetApp.mainConn);
            adapter.SelectCommand.Parameters.Add("parentid", OleDbType.Integer).Value = Id;
            DataTable tableDocType = new DataTable();
            DataTable tableTableDoc = new DataTable("GOST");
            try
            {
                adapter.Fill(tableDocType);
                foreach (DataRow r in tableDocType.Rows)
                {
                    // A type with no entry in UkazNetApp.Tables is skipped, so its documents are
                    // not listed.
                    if (UkazNetApp.Tables.IndexOfKey((int)r[0])>=0)
                    {
                        // The adapter is reused with each type's own command, and its first
                        // parameter is set to the folder Id. Every Fill appends to the same GOST
                        // table, so documents of all types end up in one list.
                        adapter.SelectCommand = ((GalvodexTableInfo)UkazNetApp.Tables.GetByIndex(UkazNetApp.Tables.IndexOfKey((int)r[0]))).UserTCmd;
                        adapter.SelectCommand.Parameters[0].Value = Id;
                        adapter.Fill(tableTableDoc);
                    }
                }
            }
            catch (Exception e)
            {
                // After an error the partly filled table is still bound and shown below.
                MessageBox.Show(e.ToString());
            }


            // The style and column widths are reset only when switching to this folder from
            // another table, so refreshing the same folder does not widen the last column again.
            if (UkazNetApp.CurrentTable != this)
            {
                UkazNetApp.CurrentTable = this;
                dataGrid.TableStyles.Clear();
                dataGrid.TableStyles.Add(Style);
                int count = dataGrid.TableStyles["GOST"].GridColumnStyles.Count;
                int srw = dataGrid.Width - SystemInformation.VerticalScrollBarWidth;
                int tcw = dataGrid.TableStyles["GOST"].RowHeaderWidth;
                for (int i = 0; i < count; i++)
                {
                    tcw += dataGrid.TableStyles["GOST"].GridColumnStyles[i].Width;
                }
                // The last column takes up any spare width. For example, a grid 600 wide with a
                // 17-wide scrollbar gives srw 583. A row header of 35 plus four columns of 75
                // gives tcw 335, so the last column grows by 248 to 323.
                if (tcw < srw)
                {
                    dataGrid.TableStyles["GOST"].GridColumnStyles[count - 1].Width += (srw - tcw);
                }
            }
            // The bound view is then made read-only for adding and deleting rows, so rows change
            // only through DelSelectded.
            dataGrid.DataSource = tableTableDoc;
            CurrencyManager currencyManager = (CurrencyManager)dataGrid.BindingContext[dataGrid.DataSource, dataGrid.DataMember];
            ((DataView)currencyManager.List).AllowNew = false;
            ((DataView)currencyManager.List).AllowDelete = false;
            BindingManagerBase bindingManager = dataGrid.BindingContext[dataGrid.DataSource, dataGrid.DataMember];
            bindingManager.PositionChanged += new System.EventHandler(RowChanged);
            // RowChanged is called directly once, so the preview matches the first row, or is
            // cleared, right after binding.
            RowChanged(null, null);
            UkazNetApp.mainForm.SetStatusbarMsg(name, tableTableDoc.Rows.Count);
            UkazNetApp.mainForm.SetDefaultCursor();
        }
        /// <summary>
        /// An empty grid clears the HTML preview. Otherwise the current row's DocumentTypeId
        /// chooses the GalvodexTableInfo that handles the row change.
        /// </summary>
        public void RowChanged(Object sender, EventArgs e)
        {
            BindingManagerBase bindingManager = dataGrid.BindingContext[dataGrid.DataSource, dataGrid.DataMember];
            if (bindingManager.Count == 0)
            {
                UkazNetApp.hDoc.body.innerHTML = "";
                return;
            }

            DataRow r = ((DataRowView)bindingManager.Current).Row;
            ((GalvodexTableInfo)UkazNetApp.Tables.GetByIndex(UkazNetApp.Tables.IndexOfKey((int)r["DocumentTypeId"]))).RowChanged(null, null);
        }

        /// <summary>
        /// Adds every selected grid row to folder UserTableId through the inherited AddRow, taking
        /// id and DocumentTypeId from each row. An exception stops the loop at that row, and rows
        /// already added stay added.
        /// </summary>
        public override void AddSelectded(int UserTableId)
        {
            UkazNetApp.mainForm.SetWaitCursor();

            try
            {
                CurrencyManager currencyManager = (CurrencyManager)dataGrid.BindingContext[dataGrid.DataSource, dataGrid.DataMember];
                for (int i = 0; i < currencyManager.Count; i++)
                {
                    if (dataGrid.IsSelected(i))
                    {
                        DataRow r = ((DataRowView)currencyManager.List[i]).Row;
                        AddRow(UserTableId, (int)r["id"], (int)r["DocumentTypeId"]);
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
                UkazNetApp.mainForm.SetDefaultCursor();
            }

            UkazNetApp.mainForm.SetDefaultCursor();
        }

        /// <summary>
        /// Removes every selected row from this folder, both in the database and in the grid.
        /// </summary>
        public override void DelSelectded()
        {
            UkazNetApp.mainForm.SetWaitCursor();
            try
            {
                CurrencyManager currencyManager = (CurrencyManager)dataGrid.BindingContext[dataGrid.DataSource, dataGrid.DataMember];
                ArrayList deleteRow = new ArrayList();
                for (int i = 0; i < currencyManager.Count; i++)
                {
                    if (dataGrid.IsSelected(i))
                    {
                        DataRow r = ((DataRowView)currencyManager.List[i]).Row;
                        DelUseDocsCmd.Parameters[0].Value = Id;
                        DelUseDocsCmd.Parameters[1].Value = (int)r["DocumentTypeId"];
                        DelUseDocsCmd.Parameters[2].Value = (int)r["id"];
                        // A failed delete is reported and the loop continues. Only rows whose
                        // database delete succeeded are queued for removal from the grid.
                        try
                        {
                            DelUseDocsCmd.ExecuteNonQuery();
                            deleteRow.Add(r);
                        }
                        catch (Exception e)
                        {
                            MessageBox.Show(e.ToString());
                        }
                    }
                }

                // Rows are deleted after the loop ends, because deleting inside it would shift the
                // positions that IsSelected and currencyManager.List are read at.
                foreach (DataRow r in deleteRow)
                {
                    r.Delete();
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
                UkazNetApp.mainForm.SetDefaultCursor();
            }

            UkazNetApp.mainForm.SetDefaultCursor();
        }

        /// <summary>
        /// This and the four methods below share one pattern: with no rows they return true and do
        /// nothing. Otherwise they pass the action to the table of the current row's document type
        /// and return true.
        /// </summary>
        public override bool Edit()
        {

            BindingManagerBase bindingManager = dataGrid.BindingContext[dataGrid.DataSource, dataGrid.DataMember];
            if (bindingManager.Count == 0)
                return true;

            DataRow r = ((DataRowView)bindingManager.Current).Row;
            ((GalvodexTableInfo)UkazNetApp.Tables.GetByIndex(UkazNetApp.Tables.IndexOfKey((int)r["DocumentTypeId"]))).Edit();
            return true;
        }
        public override bool Delete()
        {
            BindingManagerBase bindingManager = dataGrid.BindingContext[dataGrid.DataSource, dataGrid.DataMember];
            if (bindingManager.Count == 0)
                return true;

            DataRow r = ((DataRowView)bindingManager.Current).Row;
            ((GalvodexTableInfo)UkazNetApp.Tables.GetByIndex(UkazNetApp.Tables.IndexOfKey((int)r["DocumentTypeId"]))).Delete();

            return true;
        }

        public override bool AddImg()
        {
            BindingManagerBase bindingManager = dataGrid.BindingContext[dataGrid.DataSource, dataGrid.DataMember];
            if (bindingManager.Count == 0)
                return true;

            DataRow r = ((DataRowView)bindingManager.Current).Row;
            ((GalvodexTableInfo)UkazNetApp.Tables.GetByIndex(UkazNetApp.Tables.IndexOfKey((int)r["DocumentTypeId"]))).AddImg();
            return true;
        }
        public override bool OpenUFile()
        {
            BindingManagerBase bindingManager = dataGrid.BindingContext[dataGrid.DataSource, dataGrid.DataMember];
            if (bindingManager.Count == 0)
                return true;

            DataRow r = ((DataRowView)bindingManager.Current).Row;
            ((GalvodexTableInfo)UkazNetApp.Tables.GetByIndex(UkazNetApp.Tables.IndexOfKey((int)r["DocumentTypeId"]))).OpenUFile();
            return true;
        }
        public override bool EditUserInfo()
        {
            BindingManagerBase bindingManager = dataGrid.BindingContext[dataGrid.DataSource, dataGrid.DataMember];
            if (bindingManager.Count == 0)
                return true;

            DataRow r = ((DataRowView)bindingManager.Current).Row;
            ((GalvodexTableInfo)UkazNetApp.Tables.GetByIndex(UkazNetApp.Tables.IndexOfKey((int)r["DocumentTypeId"]))).EditUserInfo();

            return true;
        }

        
        /// <summary>
        /// Undoes this folder's registrations in order: the menu item, the tree node, the menu
        /// item, the grid binding and the UkazNetApp.UserTables entry. After that it deletes the
        /// database rows.
        /// </summary>
        public void DelFolder()
        {
            try
            {
                UkazNetApp.mainForm.SetWaitCursor();
                // Each loop stops right after Remove, because a collection cannot be changed while
                // foreach is still enumerating it.
                foreach (UserTableMenuI MI in UkazNetApp.mainForm.AddToUserFolderI.MenuItems)
                {
                    if (MI.TableI == this)
                    {
                        UkazNetApp.mainForm.AddToUserFolderI.MenuItems.Remove(MI);
                        break;
                    }
                }
                // Every child of userFoldersNode is cast to UserTableNode, so the loop throws on
                // any other node type.
                foreach (UserTableNode N in UkazNetApp.userFoldersNode.Nodes)
                {
                    if (N.userTableInfo == this)
                    {
                        UkazNetApp.userFoldersNode.Nodes.Remove(N);
                        break;
                    }
                }
                foreach (CreateZkzMenuI ReqMi in UkazNetApp.mainForm.CreateZkzI.MenuItems)
                {
                    if (ReqMi.TableI == this)
                    {
                        UkazNetApp.mainForm.CreateZkzI.MenuItems.Remove(ReqMi);
                        break;
                    }
                }
                // If this folder is on screen, the grid, the current table and the preview are
                // cleared, so nothing still points at it.
                if (UkazNetApp.CurrentTable==this)
                {
                    dataGrid.DataSource = null;
                    UkazNetApp.CurrentTable = null;
                    UkazNetApp.hDoc.body.innerHTML = "";
                }
                UkazNetApp.UserTables.Remove(Id);


                // Document links are deleted before the folder row. If the first delete fails, the
                // catch skips the second, although the folder has already disappeared from the
                // interface.
                OleDbCommand cmd= new OleDbCommand(@"delete from UserDocuments where userTableId=?", UkazNetApp.mainConn);
                cmd.Parameters.Add("UDID",OleDbType.Integer).Value=Id;
                cmd.ExecuteNonQuery();
                // The same command is reused: only its text changes, and its single parameter
                // still holds Id.
                cmd.CommandText = @"delete from UserTables where [id]=?";
                cmd.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
                UkazNetApp.mainForm.SetDefaultCursor();
            }

            UkazNetApp.mainForm.SetDefaultCursor();
        }

        /// <summary>
        /// Writes one line 'type;id' for each document in this folder to a file the user chooses.
        /// The file is overwritten and encoded in code page 1251. For example, type 3 with id 1502
        /// gives the line '3;1502'.
        /// </summary>
        public void CreateZakazFile()
        {
            System.IO.StreamWriter writer = null;
            try
            {
                UkazNetApp.mainForm.SetWaitCursor();

                // If the dialog is cancelled, the cursor is restored and nothing is written.
                if (UkazNetApp.mainForm.saveZkzFileDialog.ShowDialog() != DialogResult.OK)
                {
                    UkazNetApp.mainForm.SetDefaultCursor();
                    return;
                }

                writer = new System.IO.StreamWriter(UkazNetApp.mainForm.saveZkzFileDialog.FileName, false, System.Text.Encoding.GetEncoding(1251));
                OleDbDataAdapter adapter = new OleDbDataAdapter("select DocumentTypeid,DocumentId from UserDocuments where userTableId=?", UkazNetApp.mainConn);
                adapter.SelectCommand.Parameters.Add("parentid", OleDbType.Integer).Value = Id;
                DataTable table = new DataTable();
                adapter.Fill(table);
                foreach (DataRow r in table.Rows)
                {
                    writer.Write(r[0].ToString()+";"+r[1].ToString()+"\r\n");
                }
                writer.Close();
            }
            catch (Exception e)
            {
                // On an error the writer is closed, if it was created, so the file is not left
                // open.
                if (writer != null) writer.Close();
                MessageBox.Show(e.ToString());
                UkazNetApp.mainForm.SetDefaultCursor();
            }

            UkazNetApp.mainForm.SetDefaultCursor();
        }




    }


    /// <summary>
    /// A menu item that remembers its folder, so the shared handler
    /// ContextMenuApp.AddToUserFolderI_Click can tell which folder was clicked. DelFolder also uses
    /// TableI to find and remove it.
    /// </summary>
    public class UserTableMenuI : MenuItem
    {
        public UserTableInfo TableI;

        public UserTableMenuI(String text, UserTableInfo TableI)
            : base(text)
        {
            this.TableI = TableI;
            Click += new System.EventHandler(ContextMenuApp.AddToUserFolderI_Click);
        }
    }

    /// <summary>
    /// Like UserTableMenuI, but for the CreateZkzI menu: it carries the folder to
    /// ContextMenuApp.CreateZkzI_Click.
    /// </summary>
    public class CreateZkzMenuI : MenuItem
    {
        public UserTableInfo TableI;

        public CreateZkzMenuI(String text, UserTableInfo TableI)
            : base(text)
        {
            this.TableI = TableI;
            Click += new System.EventHandler(ContextMenuApp.CreateZkzI_Click);
        }
    }
}
