/*
 * Connects the main form's menu items and toolbar buttons to static handlers. Each handler acts on
 * one of four things: the current tree node, the current table, the control that has keyboard
 * focus, or the main database file. Most handlers pass the work on to objects held by UkazNetApp,
 * such as CurrentTable, mainConn and Tables. CurNode is not assigned in this class; the handlers
 * only read it and cast it to a node type. Saving, loading and importing the database close or
 * reuse the shared mainConn and reopen it in finally blocks. Attaching or updating a catalog runs
 * on a worker thread while a ProgressWin is shown.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Data;
using System.Data.OleDb;
using AxSHDocVw;
using System.Text;
using System.Threading;
using System.IO;

namespace Ukaz_Net_v2
{
  public class ContextMenuApp {
    /// <summary>
    /// The node the node-based handlers act on. OpenI calls Show on it, DelFolderI casts it to
    /// UserTableNode, and DetachDbI casts it to UserCrDocsNode or else DBNode, so a node of another
    /// type throws InvalidCastException.
    /// </summary>
    public static UNode CurNode;

    /// <summary>
    /// GetFocus returns the native handle of the focused window for this thread. That window may be
    /// a child that WinForms does not wrap as a Control, which is why GetParent is declared to
    /// climb the parent chain.
    /// </summary>
    [DllImport("user32.dll")] public static extern System.IntPtr GetFocus();
    [DllImport("user32", SetLastError = true)]
    public static extern IntPtr GetParent(IntPtr hwnd);

    /// <summary>
    /// Must run once after mainForm exists; every further call subscribes every handler again,
    /// since += adds delegates. AddFolderI and AddFolderI2 share one handler, and AttachNewCatalogI
    /// is routed to AddNewDbI_Click.
    /// </summary>
    public static void InitContextMenuApp() {
      UkazNetApp.mainForm.AddFolderI.Click += new EventHandler(AddFolderI_Click);
      UkazNetApp.mainForm.AddFolderI2.Click += new EventHandler(AddFolderI_Click);

      UkazNetApp.mainForm.DelFromUserFolderI.Click += new EventHandler(DelFromUserFolderI_Click);
      UkazNetApp.mainForm.searchInGridI.Click += new EventHandler(searchInGridI_Click);
      UkazNetApp.mainForm.ASearchI.Click += new EventHandler(aSearchI_Click);
      UkazNetApp.mainForm.EditDocI.Click += new EventHandler(EditDocI_Click);
      UkazNetApp.mainForm.DeleteDocI.Click += new EventHandler(DelDocI_Click);
      UkazNetApp.mainForm.EditCommentI.Click += new EventHandler(EditCommentI_Click);
      UkazNetApp.mainForm.AddFileI.Click += new EventHandler(AddFileI_Click);
      UkazNetApp.mainForm.OpenCFileI.Click += new EventHandler(OpenCFileI_Click);

      UkazNetApp.mainForm.AddOldDbI.Click += new EventHandler(AddOldDbI_Click);
      UkazNetApp.mainForm.DelFolderI.Click += new EventHandler(DelFolderI_Click);
      UkazNetApp.mainForm.OpenI.Click += new EventHandler(OpenI_Click);

      UkazNetApp.mainForm.CompressDbI.Click += new EventHandler(CompressDbI_Click);

      UkazNetApp.mainForm.saveFileI.Click += new EventHandler(SaveFileI_Click);
      UkazNetApp.mainForm.LoadMainI.Click += new EventHandler(LoadFileI_Click);
      UkazNetApp.mainForm.ExitI.Click += new EventHandler(ExitI_Click);

      UkazNetApp.mainForm.SelectAllI.Click += new EventHandler(SelectAllI_Click);
      UkazNetApp.mainForm.CopyI.Click += new EventHandler(CopyI_Click);

      UkazNetApp.mainForm.ImportI.Click += new EventHandler(ImportI_Click);
      UkazNetApp.mainForm.AttachNewCatalogI.Click += new System.EventHandler(AddNewDbI_Click);
      UkazNetApp.mainForm.UpdateCatalogI.Click += new System.EventHandler(UpdateCatalogI_Click);

      // Toolbar clicks go to one dispatcher, which reuses the menu handlers.
      UkazNetApp.mainForm.toolBar1.ButtonClick += new ToolBarButtonClickEventHandler(toolBar1_ButtonClick);
      UkazNetApp.mainForm.DetachDBI.Click += new EventHandler(DetachDbI_Click);
    }
    /// <summary>
    /// Writes a compacted copy of RootPath\main.mdb to the chosen file using JRO CompactDatabase.
    /// The source connection is closed first, and any file already at the target path is deleted
    /// first, because compaction needs a free source and a new destination.
    /// </summary>
    public static void SaveFileI_Click(object sender, System.EventArgs e) {
      if (UkazNetApp.mainForm.mainSaveDialog.ShowDialog() != DialogResult.OK)
        return;
      try {
        UkazNetApp.mainForm.SetWaitCursor();
        UkazNetApp.mainConn.Close();
        JRO.IJetEngine j = new JRO.JetEngineClass();
        if (File.Exists(UkazNetApp.mainForm.mainSaveDialog.FileName)) File.Delete(UkazNetApp.mainForm.mainSaveDialog.FileName);

        // Engine Type=5 in the destination string selects the Jet 4.0 file format for the copy.
        j.CompactDatabase("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + UkazNetApp.RootPath + "\\main.mdb;Jet OLEDB:Database Password=YOUR_DB_PASSWORD",
          "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + UkazNetApp.mainForm.mainSaveDialog.FileName + ";Jet OLEDB:Database Password=YOUR_DB_PASSWORD; Jet OLEDB:Engine Type=5");
        MessageBox.Show("База успешно сохранена");
      }
      catch (Exception err) {
        MessageBox.Show("Ошибка сохранения базы\r\n" + err.Message);
      }
      finally {
        // Runs whether compaction succeeded or failed, so mainConn is usable again afterwards. The
        // State check avoids calling Open on an already open connection. A cancelled dialog
        // returns before the try, when the connection was never closed.
        if ( UkazNetApp.mainConn.State == ConnectionState.Closed ) UkazNetApp.mainConn.Open();
        UkazNetApp.mainForm.SetDefaultCursor();
      }
    }
    /// <summary>
    /// Replaces main.mdb with the chosen file in stages. The chosen file is copied to temp\1.mdb,
    /// the current main.mdb is moved aside to temp\main1.mdb as a backup, and then the staged copy
    /// is moved into place. If that last move fails, the backup is moved back and the staged copy
    /// is deleted before the exception reaches the outer catch. RootPath\temp must already exist.
    /// </summary>
    public static void LoadFileI_Click(object sender, System.EventArgs e) {
      if (UkazNetApp.mainForm.mainLoadDialog.ShowDialog() != DialogResult.OK)
        return;
      try {
        // Answering No returns through finally. mainConn is still open at that point, so nothing
        // is reopened.
        DialogResult res = MessageBox.Show("Все изменения, сделанные в текущей базе данных будут потеряны.\r\n Продолжить загрузку?", "", MessageBoxButtons.YesNo);
        if (res != DialogResult.Yes) return;

        UkazNetApp.mainForm.SetWaitCursor();
        UkazNetApp.mainConn.Close();
        // Removes leftovers from an earlier interrupted load, because File.Copy and File.Move
        // throw when the destination already exists.
        if (File.Exists(UkazNetApp.RootPath + "\\temp\\1.mdb")) File.Delete(UkazNetApp.RootPath + "\\temp\\1.mdb");
        if (File.Exists(UkazNetApp.RootPath + "\\temp\\main1.mdb")) File.Delete(UkazNetApp.RootPath + "\\temp\\main1.mdb");
        File.Copy(UkazNetApp.mainForm.mainLoadDialog.FileName, UkazNetApp.RootPath + "\\temp\\1.mdb");
        File.Move(UkazNetApp.RootPath + "\\main.mdb", UkazNetApp.RootPath + "\\temp\\main1.mdb");
        try {
          File.Move(UkazNetApp.RootPath + "\\temp\\1.mdb", UkazNetApp.RootPath + "\\main.mdb");
        }
        catch (Exception err) {
          File.Move(UkazNetApp.RootPath + "\\temp\\main1.mdb", UkazNetApp.RootPath + "\\main.mdb");
          File.Delete(UkazNetApp.RootPath + "\\temp\\1.mdb");
          throw err;
        }
        File.Delete(UkazNetApp.RootPath + "\\temp\\main1.mdb");
        MessageBox.Show("База загружена. Для вступления изменений в силу необходимо закрыть Указатель стандартов и запустить заново.");
        // The finally block still runs before the exit and reopens mainConn, which now opens the
        // newly loaded main.mdb.
        Application.Exit();
      }
      catch (Exception err) {
        MessageBox.Show(err.Message);
      }
      finally {
        if ( UkazNetApp.mainConn.State == ConnectionState.Closed ) UkazNetApp.mainConn.Open();
        UkazNetApp.mainForm.SetDefaultCursor();
      }
    }
    /// <summary>
    /// Imports user data from an older database that the user chooses. First, for each catalog
    /// table, comment rows from the old UserAddInfo are merged into the UComm column of the
    /// matching document rows through mainConn. Then a folder with a fixed name is found or
    /// created, and every old UserDocs entry is added to it unless it is already there.
    /// </summary>
    public static void ImportI_Click(object sender, System.EventArgs e) {
      OleDbConnection conn = null;
      try {
        if (UkazNetApp.mainForm.OpenOldMainDbDialog.ShowDialog() != DialogResult.OK)
          return;
        conn = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=\"" + UkazNetApp.mainForm.OpenOldMainDbDialog.FileName+ "\";Jet OLEDB:Database Password=YOUR_DB_PASSWORD");
        conn.Open();
        UkazNetApp.mainForm.SetWaitCursor();

        //update galvodex commens
        OleDbDataAdapter da = new OleDbDataAdapter("select [id],[name],[value] from UserAddInfo where DocumentTypeId=? order by [id]",conn);
        // OleDb binds ? placeholders by position, so the parameter name is irrelevant. Its value
        // is replaced with each table's Id before Fill.
        da.SelectCommand.Parameters.Add("id", OleDbType.Integer);
        DataTable dt;
        OleDbCommand cmd, cmdS;
        int id;
        string value;
        StringBuilder sb;
        DataRow lastRow;
        // Rows arrive ordered by document id, so rows for one document are contiguous. sb collects
        // "name  value\r\n" lines for the current id and is flushed when the id changes; the last
        // group is flushed after the loop. Example: rows (5,a,x), (5,b,y), (7,c,z). Id 5 gets "a
        // x\r\nb  y\r\n" when row 7 is reached, and id 7 gets "c  z\r\n" after the loop.
        foreach (GalvodexTableInfo vtOld in UkazNetApp.Tables.Values){
          dt = new DataTable();
          da.SelectCommand.Parameters[0].Value = vtOld.Id;
          da.Fill(dt);
          cmd= new OleDbCommand("update "+vtOld.tableName+" set[UComm]=? where[Id]=?", UkazNetApp.mainConn);
          cmd.Parameters.Add("@Value",OleDbType.VarChar);
          cmd.Parameters.Add("@DocumentId",OleDbType.Integer);
          cmdS=new OleDbCommand("select [UComm] from "+vtOld.tableName+" where  [Id]=?", UkazNetApp.mainConn);
          cmdS.Parameters.Add("@DocumentId",OleDbType.Integer);
          
          // Tables without comment rows in the old database are skipped.
          if (dt.Rows.Count <= 0) continue;
          id = (int)dt.Rows[0][0];
          cmdS.Parameters[0].Value = id;
          // ExecuteScalar returns null when the document row is missing; Convert.ToString makes
          // that "", and the update then touches no row.
          value = Convert.ToString(cmdS.ExecuteScalar());
          sb = new StringBuilder("");
          lastRow = dt.Rows[dt.Rows.Count -1];
          foreach (DataRow r in dt.Rows) {
            if (id == (int) r[0]){
              sb.Append(r[1].ToString());
              sb.Append("  ");
              sb.Append(r[2].ToString());
              sb.Append("\r\n");
            } else {
              cmdS.Parameters[0].Value = id;
              value = Convert.ToString(cmdS.ExecuteScalar());
              // Merge rule: an empty UComm receives the collected text. A non-empty UComm is
              // rewritten only if it does not already contain that text, and then it becomes the
              // new text, a blank line, and the old text. So importing twice changes nothing.
              // Example: "old" plus "a  x\r\n" gives "a  x\r\n\r\nold".
              if (value == ""){
                cmd.Parameters[0].Value = sb.ToString();
                cmd.Parameters[1].Value = id;
                cmd.ExecuteNonQuery();
              } else if (value.IndexOf(sb.ToString())<0){
                sb.Append("\r\n");
                sb.Append(value);
                cmd.Parameters[0].Value = sb.ToString();
                cmd.Parameters[1].Value = id;
                cmd.ExecuteNonQuery();
              }
              // Starts the next group with the current row, whose id now becomes the group id.
              sb = new StringBuilder(r[1].ToString());
              sb.Append("  ");
              sb.Append(r[2].ToString());
              sb.Append("\r\n");
              id = (int)r[0];
            }
          }
          // Flushes the final group. Because rows are ordered, lastRow's id is the id of that
          // group.
          id = (int) lastRow[0];
          cmdS.Parameters[0].Value = id;
          value = Convert.ToString(cmdS.ExecuteScalar());
          if (value == "") {
            cmd.Parameters[0].Value = sb.ToString();
            cmd.Parameters[1].Value = id;
            cmd.ExecuteNonQuery();
          } else if (value.IndexOf(sb.ToString())<0) {
            sb.Append("\r\n");
            sb.Append(value);
            cmd.Parameters[0].Value = sb.ToString();
            cmd.Parameters[1].Value = id;
            cmd.ExecuteNonQuery();
          }

        }

        // Looks up the fixed-name folder. When it is missing, it is inserted, its id is taken as
        // max([id]), and it is registered in UkazNetApp.UserTables and under userFoldersNode so it
        // appears in the tree at once.
        cmd = new OleDbCommand("select count(*) from UserTables where [name]='Избранное'", UkazNetApp.mainConn);
        int favU = 0;
        if ((int)cmd.ExecuteScalar() > 0) {
          cmd.CommandText = "select [id] from UserTables where [name]='Избранное'";
          favU = (int)cmd.ExecuteScalar();
        }
        else {
          cmd.CommandText = "Insert Into UserTables([Name]) values('Избранное')";
          cmd.ExecuteNonQuery();
          cmd.CommandText = "select max([id]) from UserTables";
          favU = (int)cmd.ExecuteScalar();
          UserTableInfo us = new UserTableInfo("Избранное", favU, UkazNetApp.mainConn, UkazNetApp.mainDataGrid);
          UkazNetApp.UserTables.Add(favU, us);
          UserTableNode nd = new UserTableNode(us.name, us);
          UkazNetApp.userFoldersNode.Nodes.Add(nd);

        }


        // Reuses the adapter on the old connection. Its parameters are cleared because the new
        // query has no placeholders.
        dt = new DataTable();
        da.SelectCommand.Parameters.Clear();
        da.SelectCommand.CommandText="Select [Id],[DocumentTypeId] from UserDocs";
        da.Fill(dt);

        OleDbCommand iCmd = new OleDbCommand("insert into UserDocuments(userTableId,documentTypeId,DocumentId) values(?,?,?)", UkazNetApp.mainConn);
        iCmd.Parameters.Add("@userTableId", OleDbType.Integer);
        iCmd.Parameters.Add("@documentTypeId", OleDbType.Integer);
        iCmd.Parameters.Add("@DocumentId", OleDbType.Integer);
        
        OleDbCommand cCmd = new OleDbCommand("select count(*) from UserDocuments where userTableId=? and documentTypeId=? and DocumentId=?", UkazNetApp.mainConn);
        cCmd.Parameters.Add("@userTableId", OleDbType.Integer);
        cCmd.Parameters.Add("@documentTypeId", OleDbType.Integer);
        cCmd.Parameters.Add("@DocumentId", OleDbType.Integer);

        
        // Each old UserDocs row supplies (DocumentTypeId, Id), and a matching (folder, type,
        // document) row is inserted only when the count query finds none, so repeated imports add
        // no duplicates.
        foreach(DataRow r in  dt.Rows) {
          cCmd.Parameters[0].Value = favU;
          cCmd.Parameters[1].Value = r[1];
          cCmd.Parameters[2].Value = r[0];
          if ((int) cCmd.ExecuteScalar() == 0) {
            iCmd.Parameters[0].Value = favU;
            iCmd.Parameters[1].Value = r[1];
            iCmd.Parameters[2].Value = r[0];
            iCmd.ExecuteNonQuery();
          }
          
        }
      }
      catch (Exception err) {
        MessageBox.Show(err.ToString());
      }
      finally {
        // Only the import connection is closed. mainConn stays open because this handler never
        // closed it.
        if (conn != null) conn.Close();
        UkazNetApp.mainForm.SetDefaultCursor();
      }

    }

    /// <summary>
    /// Climbs the native parent chain from a handle until it reaches a window that WinForms wraps
    /// as a Control. It returns null when the handle is zero, which happens when nothing is focused
    /// or the top of the chain is passed without a match.
    /// </summary>
    public static Control GetFrameworkControl(IntPtr hControl) {
      Control ctrl = null;
      if (hControl.ToInt32() != 0) {
        ctrl = Control.FromHandle(hControl);
        if (ctrl == null) ctrl = GetFrameworkControl(GetParent(hControl));
      }
      return ctrl;
    }
    /// <summary>
    /// Chooses the select-all action by the type of the focused control. Text boxes select their
    /// text directly, the browser gets the SELECTALL command, and a DataGrid gets a simulated
    /// Ctrl+A. Any other control is ignored.
    /// </summary>
    public static void SelectAllI_Click(object sender, System.EventArgs e) {
      IntPtr p = GetFocus();
      Control c = GetFrameworkControl(p);
      if (c is TextBoxBase) ((TextBoxBase)c).SelectAll();
      else if (c is AxWebBrowser) {
        // ExecWB takes its input and output arguments by ref; one null variable serves as both,
        // since this command needs neither.
        object o = null;
        ((AxWebBrowser)c).ExecWB(SHDocVw.OLECMDID.OLECMDID_SELECTALL, SHDocVw.OLECMDEXECOPT.OLECMDEXECOPT_DONTPROMPTUSER, ref o, ref o);
      }
      else if (c is DataGrid) {
        SendKeys.SendWait("^(A)");
      }
    }

    /// <summary>
    /// Uses the same dispatch as SelectAllI_Click, but with the copy action: Copy(), the COPY
    /// command, or a simulated Ctrl+C.
    /// </summary>
    public static void CopyI_Click(object sender, System.EventArgs e) {
      IntPtr p = GetFocus();
      Control c = GetFrameworkControl(p);
      if (c is TextBoxBase) ((TextBoxBase)c).Copy();
      else if (c is AxWebBrowser) {
        object o = null;
        ((AxWebBrowser)c).ExecWB(SHDocVw.OLECMDID.OLECMDID_COPY, SHDocVw.OLECMDEXECOPT.OLECMDEXECOPT_DONTPROMPTUSER, ref o,ref o);
      } else if (c is DataGrid) {
        SendKeys.SendWait("^(C)");
      }
    }

    /// <summary>
    /// The static ProgressWin.PW is assigned and the window is shown before Start, so both are in
    /// place when the worker thread begins. The click handler returns at once while the attach
    /// runs.
    /// </summary>
    public static void AddOldDbI_Click(object sender, System.EventArgs e) {
      if (UkazNetApp.mainForm.OpenOldDbDialog.ShowDialog() != DialogResult.OK)
        return;
      ProgressWin w = new ProgressWin();
      ProgressWin.PW = w;
      w.Show();
      Thread tr = new Thread(new ThreadStart(UkazNetApp.AttachOldCatalog));
      tr.Start();

    }
    /// <summary>
    /// Same pattern as AddOldDbI_Click, running AttachNewCatalog on the worker thread.
    /// </summary>
    public static void AddNewDbI_Click(object sender, System.EventArgs e) {
      if (UkazNetApp.mainForm.openNewKatalog.ShowDialog() != DialogResult.OK)
        return;
      ProgressWin w = new ProgressWin();
      ProgressWin.PW = w;
      w.Show();
      Thread tr = new Thread(new ThreadStart(UkazNetApp.AttachNewCatalog));
      tr.Start();
    }
    /// <summary>
    /// Same pattern again, running UpdateCatalog on the worker thread.
    /// </summary>
    public static void UpdateCatalogI_Click(object sender, System.EventArgs e) {
      if (UkazNetApp.mainForm.openCatalogForUpdateDialog.ShowDialog() != DialogResult.OK)
        return;
      ProgressWin w = new ProgressWin();
      ProgressWin.PW = w;
      w.Show();
      Thread tr = new Thread(new ThreadStart(UkazNetApp.UpdateCatalog));
      tr.Start();
    }

    /// <summary>
    /// For a UserCrDocsNode, its selected documents are deleted from the database; any other
    /// CurNode is cast to DBNode and its table is detached.
    /// </summary>
    public static void DetachDbI_Click(object sender, System.EventArgs e) {
      if (CurNode is UserCrDocsNode) ((UserCrDocsNode)CurNode).tableInfo.DelSelectdedFromDb();
      else ((DBNode)CurNode).TableI.Detach();
    }

    public static void ExitI_Click(object sender, System.EventArgs e) {
      Application.Exit();
    }
    public static void CompressDbI_Click(object sender, System.EventArgs e) {
      UkazNetApp.CompressDb();
    }
    public static void OpenI_Click(object sender, System.EventArgs e) {
      CurNode.Show();
    }
    public static void AddFileI_Click(object sender, System.EventArgs e) {
      UkazNetApp.CurrentTable.AddImg();
    }
    public static void AddFolderI_Click(object sender, System.EventArgs e) {
      AddFolder.Add();
    }
    /// <summary>
    /// The sender must be a UserTableMenuI; its TableI.Id names the folder that receives the
    /// current table's selected rows.
    /// </summary>
    public static void AddToUserFolderI_Click(object sender, System.EventArgs e) {
      UkazNetApp.CurrentTable.AddSelectded(((UserTableMenuI)sender).TableI.Id);
    }
    public static void NewDocI_Click(object sender, System.EventArgs e) {
      ((GalvodexAddDocumentMenuI)sender).TableI.NewStand();
    }

    public static void DetachDb2I_Click(object sender, System.EventArgs e) {
      ((GalvodexDetachDbMenuI)sender).TableI.Detach();
    }
    public static void CreateZkzI_Click(object sender, System.EventArgs e) {
      ((CreateZkzMenuI)sender).TableI.CreateZakazFile();
    }
    public static void DelFolderI_Click(object sender, System.EventArgs e) {
      ((UserTableNode)CurNode).userTableInfo.DelFolder();
    }
    public static void EditDocI_Click(object sender, System.EventArgs e) {
      UkazNetApp.CurrentTable.Edit();
    }
    public static void DelDocI_Click(object sender, System.EventArgs e) {
      UkazNetApp.CurrentTable.Delete();
    }
    public static void EditCommentI_Click(object sender, System.EventArgs e) {
      UkazNetApp.CurrentTable.EditUserInfo();
    }
    public static void searchInGridI_Click(object sender, System.EventArgs e) {
      UkazNetApp.sSearch = new SSearch();
      UkazNetApp.sSearch.Show();
    }
    /// <summary>
    /// The advanced search opens modally, and only when at least one catalog table is loaded. It
    /// reuses the shared aSearch instance, whereas searchInGridI_Click creates a new modeless
    /// SSearch on every click.
    /// </summary>
    public static void aSearchI_Click(object sender, System.EventArgs e) {
      if (UkazNetApp.Tables.Values.Count == 0) return;
      UkazNetApp.aSearch.ShowDialog();
    }
    public static void DelFromUserFolderI_Click(object sender, System.EventArgs e) {
      UkazNetApp.CurrentTable.DelSelectded();
    }
    public static void OpenCFileI_Click(object sender, System.EventArgs e) {
      UkazNetApp.CurrentTable.OpenUFile();
    }

    /// <summary>
    /// Maps each toolbar button to its menu handler, passing null sender and args, which those
    /// handlers do not read.
    /// </summary>
    public static void toolBar1_ButtonClick(object sender, ToolBarButtonClickEventArgs e) {
        if (e.Button == UkazNetApp.mainForm.CopyB) CopyI_Click(null, null);
        if (e.Button == UkazNetApp.mainForm.AddCatalogB) AddNewDbI_Click(null, null);
        if (e.Button == UkazNetApp.mainForm.SSearchB) searchInGridI_Click(null, null);
        if (e.Button == UkazNetApp.mainForm.ASearchB) aSearchI_Click(null, null);
    }
  }
}
