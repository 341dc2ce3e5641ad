/*
 * Defines the nodes of the application's main tree view. The base UNode carries capability flags,
 * which start false, and a Show method that does nothing. Each subclass constructor stores the
 * object that can display its data, turns on the flags that node supports, and overrides Show to
 * pass display on to that object. ClassifNode builds its query by substituting text, and
 * SearchResNode shows the shared search table kept on UkazNetApp. DBNode keeps an empty Show and
 * does not turn on CanShow.
 */
using System;
using System.Windows.Forms;
using System.Data.OleDb;

namespace Ukaz_Net_v2
{
    public class UNode : TreeNode
    {
        public bool expand = false;

        public bool CanShow = false;
        public bool CanDel = false;
        public bool CanAddFolder = false;
        public bool CanAddNew = false;
        public bool CanDelFromDb = false;

        public UNode(String text)
            : base(text)
        {

        }

        /// <summary>
        /// The default does nothing, so a plain UNode shows no data.
        /// </summary>
        public virtual void Show()
        {

        }


    }

    public class ClassifNode : UNode
    {
        public ClassifInfo Cl;
        public string ClId;
        public string fieldName;
        public GalvodexTableInfo tableInfo;
        public int Id;


        /// <summary>
        /// Only CanShow is turned on, so this node can display data but offers no add or delete
        /// actions.
        /// </summary>
        public ClassifNode(String text, GalvodexTableInfo tableInfo, ClassifInfo Cl, string ClId, string fieldName, int Id)
            : base(text)
        {
            this.tableInfo = tableInfo;
            this.Cl = Cl;
            this.ClId = ClId;
            this.fieldName = fieldName;
            this.Id = Id;
            CanShow = true;
        }

        public override void Show()
        {
            // A null ClId leaves the grid unchanged. Otherwise both placeholders are replaced as
            // plain text: for example, a query '@Field=@CId' with fieldName 'x' and ClId '5'
            // becomes 'x=5'.
            if (ClId != null)
            {
                tableInfo.ShowTable(Cl.SQLQuery.Replace("@Field", fieldName).Replace("@CId", ClId), "");
            }
        }
    }

    public class ShowAllNode : UNode
    {
        public GalvodexTableInfo TableI;
        public ShowAllNode(String text,GalvodexTableInfo tableI)
            : base(text)
        {
            TableI = tableI;
            CanShow = true;
        }
        public override void Show()
        {
            TableI.ShowTable();
        }
    }
    
    public class DBNode : UNode
    {
        public GalvodexTableInfo TableI;

        public DBNode(String text, GalvodexTableInfo tableI)
            : base(text)
        {
            TableI = tableI;
            // CanShow stays false here, which matches the empty Show below.
            CanAddNew = true;
            CanDelFromDb = true;
        }
        public override void Show()
        {
            
        }

    }

    public class UserTableNode : UNode
    {
        public UserTableInfo userTableInfo;

        public UserTableNode(String text, UserTableInfo userTableInfo)
            : base(text)
        {
            this.userTableInfo=userTableInfo;
            CanShow = true;
            CanDel = true;
            CanAddFolder = true;
        }

        public override void Show()
        {
            userTableInfo.ShowTable();
        }

    }


    public class SearchResNode : UNode
    {
     

        public SearchResNode(String text)
            : base(text)
        {
            CanShow = true;
        }

        public override void Show()
        {
            UkazNetApp.searchTableInfo.ShowTable();
        }


        /// <summary>
        /// If another node is selected, this node is made the selection. If it is already selected,
        /// assigning it again would not change the selection, so Show is called directly to reload
        /// the search results.
        /// </summary>
        public void Refesh()
        {
            if (UkazNetApp.mainTreeView.SelectedNode != this)
            {
                UkazNetApp.mainTreeView.SelectedNode = this;
            }
            else
            {
                Show();
            }
        }


    }
    
    public class UserCrDocsNode : UNode
    {
        public GalvodexTableInfo tableInfo;
        public UserCrDocsNode(String text,GalvodexTableInfo tableInfo)
            : base(text)
        {
            this.tableInfo = tableInfo;
            CanShow = true;
            CanDelFromDb = true;
        }
        public override void Show()
        {
            // The condition [id]<0 is passed as the first argument, with an empty second argument.
            tableInfo.ShowTable(" [id]<0 ", "");
        }
    }

}
