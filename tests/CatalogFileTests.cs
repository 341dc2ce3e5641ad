/*
 * Exercises the catalogue file menu items end to end: attaching a .vk2 file, updating an attached
 * catalogue from one, adding an old-format database, detaching, importing an old main database,
 * and compacting, saving and loading the main database. Catalogue files are SQLite files that
 * Db.Vk2 builds in the App's folder. Each dialog's FileName is set before the click, and queued Ui
 * answers close the dialogs the app shows, in order. Results are read from the UI inside Ui.Run,
 * or from main.mdb with Db.Scalar once the UI work is done.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace Ukaz_Net_v2.Tests
{
	public class CatalogFileTests
	{

		/// <summary>Runs a catalogue file menu item on a file and waits for its worker to end.</summary>
		static void Run(MenuItem item, FileDialog dialog, string file)
		{
			// Ok is queued first so that it presses Open or Save in the file dialog the click
			// shows, which is how that dialog takes FileName.
			Ui.Answer(Ui.Ok);
			dialog.FileName = file;
			// Clearing PW lets the wait tell this run's progress window from one left by an
			// earlier run; the wait ends only once the new window is disposed and the main form is
			// enabled again.
			ProgressWin.PW = null;
			item.PerformClick();
			Ui.WaitFor(() => ProgressWin.PW != null && ProgressWin.PW.IsDisposed && UkazNetApp.mainForm.Enabled);
		}

		/// <summary>
		/// Builds a СНиП catalogue file with document type id 2 and table SNIP in the App's folder;
		/// each row uses the Db.Rows layout id|ModifDate|Oboz|Status|Title|Oks.
		/// </summary>
		static string Snip(App app, string file, params string[] rows)
		{
			return Db.Vk2(app.Dir, file, 2, "СНиП", "SNIP", rows);
		}

		[Fact]
		public void AttachedCatalogueShowsEverywhereAndIsNotAttachedTwice()
		{
			using (App app = new App())
			{
				// The row with id -3 is negative and is expected to be left out, so only СНиП 1
				// shows after attaching.
				string file = Snip(app, "snip.vk2", "1|2020-01-01|СНиП 1|Действует|Кровли|", "-3|2020-01-01|СНиП 3|Действует|Полы|");
				Ui.Answer(Ui.Ok);
				Ui.Run(() =>
				{
					Run(app.Form.AttachNewCatalogI, app.Form.openNewKatalog, file);
					app.Select("СНиП", "Показать все документы");
					Assert.Equal(1, app.Rows);
					// Attaching is expected to list the catalogue in the new-record menu, the
					// detach submenu and the advanced search tabs, not only in the tree.
					Assert.Equal("СНиП", app.Form.NewStandI.MenuItems[0].Text);
					Assert.Equal("СНиП", app.Form.DetachDb2I.MenuItems[0].Text);
					Assert.Equal("СНиП", UkazNetApp.aSearch.tableTab.TabPages[0].Text);
					// Attaching the same file a second time must be refused with the message
					// checked below.
					Run(app.Form.AttachNewCatalogI, app.Form.openNewKatalog, file);
					Assert.Equal("Ошибка при подключении. База СНиП уже подключена.", Ui.LastMessage());
				});
			}
		}

		[Fact]
		public void UpdateInsertsNewerOverwritesKeepsOlderAndMovesRemovedRows()
		{
			using (App app = new App(main =>
			{
				Db.Catalog(main, 2, "СНиП", "SNIP", 0, "1|2020-01-01|СНиП 1|Действует|Кровли|", "2|2020-01-01|СНиП 2|Действует|Окна|",
					"4|2020-01-01|СНиП 4|Действует|Двери|", "-1|2020-01-01|СТП 1|Действует|Свой|");
				Db.Exec(main, "update SNIP set Ucomm='Заметка' where id=4");
			}))
			{
				// Traced by id: 1 is newer in the file (2021 against 2020), so it is overwritten
				// to Отменен; 2 is older (2019) and keeps Действует; 3 is new and is inserted; 4
				// arrives as -4 and is expected to end up at id -2, the id after the existing -1,
				// with the removal note appended to its Ucomm after CRLF.
				string update = Snip(app, "new.vk2", "1|2021-01-01|СНиП 1|Отменен|Кровли|", "2|2019-01-01|СНиП 2|Отменен|Окна|",
					"3|2021-01-01|СНиП 3|Действует|Полы|", "-4|2021-01-01|СНиП 4|Отменен|Двери|");
				Ui.Answer(Ui.Ok);
				Ui.Run(() => Run(app.Form.UpdateCatalogI, app.Form.openCatalogForUpdateDialog, update));
				Assert.Equal("Обновление каталога СНиП завершено", Ui.LastMessage());
				Assert.Equal("Отменен", Db.Scalar(app.MainDb, "select Status from SNIP where id=1"));
				Assert.Equal("Действует", Db.Scalar(app.MainDb, "select Status from SNIP where id=2"));
				Assert.Equal("Полы", Db.Scalar(app.MainDb, "select Title from SNIP where id=3"));
				Assert.Equal("Заметка\r\nСтандарт удален из базы SELLERO", Db.Scalar(app.MainDb, "select Ucomm from SNIP where id=-2"));
				// No row is left under the old positive id 4.
				Assert.Equal(0L, Db.Scalar(app.MainDb, "select count(*) from SNIP where id=4"));
			}
		}

		[Fact]
		public void UpdateOfACatalogueNotAttachedIsRefused()
		{
			using (App app = new App())
			{
				// The main database has no СНиП catalogue, so the update must stop with the
				// not-attached message.
				string update = Snip(app, "new.vk2", "1|2021-01-01|СНиП 1|Отменен|Кровли|");
				Ui.Answer(Ui.Ok);
				Ui.Run(() => Run(app.Form.UpdateCatalogI, app.Form.openCatalogForUpdateDialog, update));
				Assert.Equal("Ошибка при обновлении. Каталог СНиП не подключен.", Ui.LastMessage());
			}
		}

		[Fact]
		public void OldFormatCatalogueReplacesRowsAndFoldsAdditionalInfo()
		{
			using (App app = new App(main =>
			{
				Db.Catalog(main, 2, "СНиП", "SNIP", 0, "1|2020-01-01|СНиП 1|Действует|Кровли|", "-1|2020-01-01|СТП 1|Действует|Свой|");
				// Adds the izmemenia column that the folded extra info lands in, and sets Show to
				// 0 for every document type.
				Db.Exec(main, "alter table SNIP add izmemenia Text", "update DocumentTypes set Show=0");
			}))
			{
				// The old format has a Manifest that names an AddInfoTableName, a fields table,
				// the documents, and SNIPAdd rows that hold name and value per DocumentId.
				string old = Path.Combine(app.Dir, "old.mdb");
				Db.Exec(old, "create table Manifest(Name Text, TableName Text, DocumentTypeId Int, Description Text, AddInfoTableName Text)",
					"insert into Manifest values('СНиП','SNIP',2,'','SNIPAdd')",
					"create table SNIPFields(FieldName Text, ShowInDescr Int)", "insert into SNIPFields values('Oboz',1),('Title',2)",
					"create table SNIP(id Int, Oboz Text, Title Text)", "insert into SNIP values(5,'СНиП 5','Крыши'),(6,'СНиП 6','Стены'),(7,'СНиП 7','Полы')",
					"create table SNIPAdd(DocumentId Int, name Text, value Text)", "insert into SNIPAdd values(5,'Изм. 1','2001'),(5,'Изм. 2','2005'),(7,'Изм. 1','2010')");
				Ui.Answer(Ui.Ok);
				Ui.Run(() =>
				{
					Run(app.Form.AddOldDbI, app.Form.OpenOldDbDialog, old);
					app.Select("СНиП", "Показать все документы");
					// 4 rows: the three old-format documents replace the positive row with id 1,
					// and the user row -1 stays.
					Assert.Equal(4, app.Rows);
					Run(app.Form.AddOldDbI, app.Form.OpenOldDbDialog, old);
					Assert.Equal("Ошибка при подключении. База СНиП уже подключена.", Ui.LastMessage());
					// The old format leaves ModifDate empty; an update still applies to those rows.
					Run(app.Form.UpdateCatalogI, app.Form.openCatalogForUpdateDialog, Snip(app, "new.vk2", "5|2021-01-01|СНиП 5|Отменен|Крыши|"));
					Assert.Equal("Обновление каталога СНиП завершено", Ui.LastMessage());
				});
				Assert.Equal("Отменен", Db.Scalar(app.MainDb, "select Status from SNIP where id=5"));
				// Each SNIPAdd row is folded as name, two spaces, value, with CRLF between the
				// rows of one document and none after the last; id 6 has no extra rows and stays
				// null.
				Assert.Equal("Изм. 1  2001\r\nИзм. 2  2005", Db.Scalar(app.MainDb, "select izmemenia from SNIP where id=5"));
				Assert.Equal(DBNull.Value, Db.Scalar(app.MainDb, "select izmemenia from SNIP where id=6"));
				Assert.Equal("Изм. 1  2010", Db.Scalar(app.MainDb, "select izmemenia from SNIP where id=7"));
				Assert.Equal(0L, Db.Scalar(app.MainDb, "select count(*) from SNIP where id=1"));
			}
		}

		[Fact]
		public void DetachedCatalogueLeavesEverywhereAndComesBackOnAttach()
		{
			using (App app = new App(Db.Gost))
			{
				// A .vk2 copy of the same ГОСТ catalogue, used at the end to attach it back.
				string file = Db.Vk2(app.Dir, "gost.vk2", 1, "ГОСТ", "GOST", Db.GostRows);
				// No answers the first detach question, so the tree is expected to stay as it was;
				// Yes confirms the second detach, made from the detach submenu.
				Ui.Answer(Ui.No, Ui.Yes);
				Ui.Run(() =>
				{
					ContextMenuApp.CurNode = app.Node("ГОСТ");
					app.Form.DetachDBI.PerformClick();
					Assert.Equal("ГОСТ", UkazNetApp.mainTreeView.Nodes[0].Text);
					app.Form.DetachDb2I.MenuItems[0].PerformClick();
					Assert.Equal("Пользовательские папки", UkazNetApp.mainTreeView.Nodes[0].Text);
					// ГОСТ was the only catalogue, so all three places that listed it are expected
					// to be empty after detaching.
					Assert.Equal(0, app.Form.NewStandI.MenuItems.Count + app.Form.DetachDb2I.MenuItems.Count + UkazNetApp.aSearch.tableTab.TabPages.Count);
				});
				// Detaching is expected to set Show to false in DocumentTypes rather than remove
				// the row.
				Assert.Equal(false, Db.Scalar(app.MainDb, "select Show from DocumentTypes where DocumentTypeId=1"));
				Ui.Run(() =>
				{
					Run(app.Form.AttachNewCatalogI, app.Form.openNewKatalog, file);
					Assert.Equal("ГОСТ", UkazNetApp.mainTreeView.Nodes[0].Text);
				});
			}
		}

		[Fact]
		public void DetachOnUserAddedDocumentsDeletesTheSelectedOnes()
		{
			using (App app = new App(main => { Db.Gost(main); Db.Exec(main, "insert into GOST(id,Oboz) values(-1,'СТП 1'),(-2,'СТП 2')"); }))
			{
				Ui.Answer(Ui.Yes);
				Ui.Run(() =>
				{
					app.Select("ГОСТ", "Добавленные пользователем документы");
					// With -1 and -2 present, the final sum of -1 shows that the row at index 1
					// was -2 and that -1 was kept.
					app.Grid.Select(1);
					ContextMenuApp.CurNode = app.Node("ГОСТ", "Добавленные пользователем документы");
					app.Form.DetachDBI.PerformClick();
					Assert.Equal(1, app.Rows);
				});
				Assert.Equal(-1L, Db.Scalar(app.MainDb, "select sum(id) from GOST where id<0"));
			}
		}

		[Fact]
		public void ImportTakesCommentLinesAndFavouritesOnce()
		{
			using (App app = new App(Db.Gost))
			{
				// An old main database with per-document comment lines in UserAddInfo and
				// favourites in UserDocs.
				string old = Path.Combine(app.Dir, "oldmain.mdb");
				Db.Exec(old, "create table UserAddInfo(id Int, name Text, value Text, DocumentTypeId Int)",
					"insert into UserAddInfo values(0,'Срок','1999',1),(1,'Срок','2025',1),(1,'Цена','100',1),(3,'Срок','2030',1)",
					"create table UserDocs(Id Int, DocumentTypeId Int)", "insert into UserDocs values(2,1),(3,1)");
				Ui.Answer(Ui.Ok, Ui.Ok);
				Ui.Run(() =>
				{
					app.Form.OpenOldMainDbDialog.FileName = old;
					app.Form.ImportI.PerformClick();
					// The second import is expected to change nothing: the favourites stay at 2
					// and the comment lines are not doubled.
					app.Form.ImportI.PerformClick();
					app.Select("Пользовательские папки", "Избранное");
					Assert.Equal(2, app.Rows);
				});
				// Id 1's two lines are each written as name, two spaces, value and end in CRLF.
				Assert.Equal("Срок  2025\r\nЦена  100\r\n", Db.Scalar(app.MainDb, "select UComm from GOST where id=1"));
				Assert.Equal("Срок  2030\r\n", Db.Scalar(app.MainDb, "select UComm from GOST where id=3"));
			}
		}

		[Fact]
		public void CompactedSavedAndLoadedDatabaseKeepsItsData()
		{
			using (App app = new App(Db.Gost))
			{
				string saved = Path.Combine(app.Dir, "copy.GALVODEX");
				Ui.Answer(Ui.Ok, Ui.Ok);
				Ui.Run(() =>
				{
					// Compacting is expected to keep the three ГОСТ rows.
					app.Form.CompressDbI.PerformClick();
					app.Select("ГОСТ", "Показать все документы");
					Assert.Equal(3, app.Rows);
					app.Form.mainSaveDialog.FileName = saved;
					app.Form.saveFileI.PerformClick();
					Assert.Equal("База успешно сохранена", Ui.LastMessage());
				});
				// GOST is emptied after saving, so the row count after loading can only come from
				// the saved copy.
				Db.Exec(app.MainDb, "delete from GOST");
				// Ok presses Open in the load dialog, and Yes and Ok answer the two message boxes
				// that follow.
				Ui.Answer(Ui.Ok, Ui.Yes, Ui.Ok);
				Ui.Run(() =>
				{
					app.Form.mainLoadDialog.FileName = saved;
					app.Form.LoadMainI.PerformClick();
				});
				// Loading is expected to end the program, so the main form is hidden; the loaded
				// data shows only after a restart from the same folder.
				Ui.Run(() => Assert.False(app.Form.Visible));
				app.Close();
				app.Start();
				Ui.Run(() =>
				{
					app.Select("ГОСТ", "Показать все документы");
					Assert.Equal(3, app.Rows);
				});
			}
		}
	}
}
