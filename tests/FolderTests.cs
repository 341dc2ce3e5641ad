/*
 * Checks user folders: creating them, putting catalogue rows into them and taking rows out,
 * deleting them, and writing a folder's order file. Folders are rows of UserTables and their
 * contents are rows of UserDocuments, which the prepare actions seed directly. Each change is
 * expected to show in the tree under Пользовательские папки, in the AddToUserFolderI and
 * CreateZkzI submenus, and in main.mdb.
 */
using System.IO;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace Ukaz_Net_v2.Tests
{
	public class FolderTests
	{
		/// <summary>
		/// Answers a name dialog by typing the name into its first TextBox and pressing OK.
		/// </summary>
		static void Named(Form f, string name)
		{
			Ui.Find<TextBox>(f).Text = name;
			f.DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Finds the add-to-folder submenu item with that caption, or returns null if no folder of
		/// that name is listed.
		/// </summary>
		static MenuItem AddTo(App app, string folder)
		{
			foreach (MenuItem m in app.Form.AddToUserFolderI.MenuItems) if (m.Text == folder) return m;
			return null;
		}

		[Fact]
		public void AddedFolderShowsInTreeAndMenusAndAnEmptyNameAddsNothing()
		{
			using (App app = new App(Db.Gost))
			{
				// The first dialog gets an empty name and its warning is closed with Ok; the third
				// answer names the folder Болты.
				Ui.Answer(f => Named(f, ""), Ui.Ok, f => Named(f, "Болты"));
				Ui.Run(() =>
				{
					app.Form.AddFolderI2.PerformClick();
					Assert.Equal("Не задано имя папки", Ui.LastMessage());
					ContextMenuApp.CurNode = app.Node("Пользовательские папки");
					app.Form.AddFolderI.PerformClick();
					Assert.Equal("Болты", app.Node("Пользовательские папки", "Болты").Text);
					Assert.Single(app.Form.AddToUserFolderI.MenuItems);
					Assert.Equal("Болты", app.Form.CreateZkzI.MenuItems[0].Text);
				});
				Assert.Equal(1L, Db.Scalar(app.MainDb, "select count(*) from UserTables"));
			}
		}

		[Fact]
		public void SelectedRowsGoIntoAFolderOnceAndLeaveIt()
		{
			using (App app = new App(main => { Db.Gost(main); Db.Exec(main, "insert into UserTables(Name) values('Папка')"); }))
			{
				Ui.Run(() =>
				{
					app.Select("ГОСТ", "Показать все документы");
					app.Grid.Select(0);
					app.Grid.Select(2);
					// Rows 0 and 2 (ids 1 and 3) are added twice and the second click adds
					// nothing, so the folder lists 2 rows; the final sum of 3 shows that id 1 was
					// the one taken out.
					AddTo(app, "Папка").PerformClick();
					AddTo(app, "Папка").PerformClick();
					app.Select("Пользовательские папки", "Папка");
					Assert.Equal(2, app.Rows);
					Assert.Equal("ГОСТ", app.Cell(0, "TableName"));
					Assert.Equal("ГОСТ 3", app.Cell(1, "a02"));
					app.Grid.Select(0);
					app.Form.DelFromUserFolderI.PerformClick();
					Assert.Equal(1, app.Rows);
				});
				Assert.Equal(3L, Db.Scalar(app.MainDb, "select sum(DocumentId) from UserDocuments"));
			}
		}

		[Fact]
		public void DeletedFolderLeavesTreeMenusAndRows()
		{
			using (App app = new App(main => { Db.Gost(main); Db.Exec(main, "insert into UserTables(Name) values('Папка')", "insert into UserDocuments values(1,1,1)"); }))
			{
				Ui.Run(() =>
				{
					ContextMenuApp.CurNode = app.Node("Пользовательские папки", "Папка");
					app.Form.DelFolderI.PerformClick();
					Assert.Empty(app.Node("Пользовательские папки").Nodes);
					Assert.Empty(app.Form.AddToUserFolderI.MenuItems);
					Assert.Empty(app.Form.CreateZkzI.MenuItems);
				});
				// Deleting the folder is expected to remove its UserDocuments rows as well.
				Assert.Equal(0L, Db.Scalar(app.MainDb, "select count(*) from UserDocuments"));
			}
		}

		[Fact]
		public void OrderFileListsTheFolderDocumentsInWindows1251()
		{
			using (App app = new App(main => { Db.Gost(main); Db.Exec(main, "insert into UserTables(Name) values('Папка')", "insert into UserDocuments values(1,1,1),(1,1,3)"); }))
			{
				string file = Path.Combine(app.Dir, "order.ord");
				Ui.Answer(Ui.Ok);
				Ui.Run(() =>
				{
					app.Form.saveZkzFileDialog.FileName = file;
					app.Form.CreateZkzI.MenuItems[0].PerformClick();
				});
				// The order file holds one line per folder document, two values joined by a
				// semicolon, with CRLF endings, in code page 1251.
				Assert.Equal("1;1\r\n1;3\r\n", File.ReadAllText(file, Encoding.GetEncoding(1251)));
			}
		}
	}
}
