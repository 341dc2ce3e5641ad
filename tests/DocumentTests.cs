/*
 * Checks adding, editing, deleting and commenting on catalogue documents, and attaching files to
 * them, through the Действия menu. The document form is filled through the field panel of the ГОСТ
 * table entry. Its FieldsControls are used here as Oboz, Status and Title at indexes 0 to 2. Each
 * answer queued with Ui.Answer handles one form, in the order the app shows them.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Ukaz_Net_v2.Tests
{
	public class DocumentTests
	{
		/// <summary>
		/// Indexed with 1, the DocumentTypeId that Db.Gost gives ГОСТ.
		/// </summary>
		static TableFieldsPanel Panel { get { return ((GalvodexTableInfo)UkazNetApp.Tables[1]).thisTablePanel; } }


		/// <summary>
		/// Returns a dialog answer that writes each non-null value into the field control at the
		/// same index and closes the form with OK; a null leaves that field as the form filled it.
		/// </summary>
		static Action<Form> Fill(params string[] values)
		{
			return f =>
			{
				for (int i = 0; i < values.Length; i++) if (values[i] != null) Panel.FieldsControls[i].Text = values[i];
				f.DialogResult = DialogResult.OK;
			};
		}

		[Fact]
		public void NewDocumentsTakeTheNextNegativeIds()
		{
			using (App app = new App(Db.Gost))
			{
				// Two new-document forms are answered in order, the first from the main menu item
				// and the second from the AddDocBMenu item.
				Ui.Answer(Fill("СТП 1", "Действует", "Первый"), Fill("СТП 2", "Действует", "Второй"));
				Ui.Run(() =>
				{
					Ui.Menu(app.Form, "Действия", "Новая запись в каталоге", "ГОСТ").PerformClick();
					app.Form.AddDocBMenu.MenuItems[0].PerformClick();
					app.Select("ГОСТ", "Добавленные пользователем документы");
					Assert.Equal(2, app.Rows);
				});
				// No negative ids existed before, so the first new document is expected to get -1
				// and the second -2.
				Assert.Equal("СТП 2", Db.Scalar(app.MainDb, "select Oboz from GOST where id=-2"));
				Assert.Equal("Первый", Db.Scalar(app.MainDb, "select Title from GOST where id=-1"));
			}
		}

		[Fact]
		public void NewDocumentComboListsValuesAndClassifierPicksAreJoinedByComma()
		{
			using (App app = new App(Db.Gost))
			{
				Action<Form> pick = f =>
				{
					TreeView tree = Ui.Find<TreeView>(f);
					tree.Nodes[0].Expand();
					tree.SelectedNode = tree.Nodes[0].Nodes[0];
					f.DialogResult = DialogResult.OK;
				};
				Ui.Answer(f =>
				{
					ComboBox combo = (ComboBox)Panel.FieldsControls[1];
					// OnDropDown is protected, so reflection raises it; the status combo is
					// expected to list the two distinct Status values of GostRows, Действует and
					// Отменен.
					combo.GetType().GetMethod("OnDropDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(combo, new object[] { EventArgs.Empty });
					Assert.Equal(2, combo.Items.Count);
					// The classifier button beside the ОКС field is pressed twice; each press
					// shows a tree dialog that pick answers by choosing the first child of the
					// first root, 21.060.
					Button classif = Ui.Find<Button>(Panel.FieldsControls[3].Parent);
					classif.PerformClick();
					classif.PerformClick();
					Fill("СТП 1")(f);
				}, pick, pick);
				Ui.Run(() => Ui.Menu(app.Form, "Действия", "Новая запись в каталоге", "ГОСТ").PerformClick());
				// Both picks of the same code are kept and joined by a comma.
				Assert.Equal("21.060,21.060", Db.Scalar(app.MainDb, "select Oks from GOST where id=-1"));
			}
		}

		[Fact]
		public void EditIsOnlyForUserDocumentsAndEmptiedFieldsBecomeNull()
		{
			using (App app = new App(main => { Db.Gost(main); Db.Exec(main, "insert into GOST(id,Oboz,Status,Title) values(-1,'СТП 1','Действует','Старый')"); }))
			{
				Ui.Answer(f =>
				{
					Assert.Equal("Старый", Panel.FieldsControls[2].Text);
					// Status is emptied and is expected to be stored as null, not as an empty
					// string.
					Fill(null, "", "Новый")(f);
				});
				Ui.Run(() =>
				{
					MenuItem actions = Ui.Menu(app.Form, "Действия");
					app.Select("ГОСТ", "Показать все документы");
					Ui.Popup(actions);
					// Editing and deleting are expected to be enabled only for user documents
					// (negative ids), while a comment can be edited on any document.
					Assert.False(app.Form.EditDocI.Enabled);
					Assert.False(app.Form.DeleteDocI.Enabled);
					Assert.True(app.Form.EditCommentI.Enabled);
					app.Select("ГОСТ", "Добавленные пользователем документы");
					Ui.Popup(actions);
					Assert.True(app.Form.EditDocI.Enabled);
					app.Form.EditDocI.PerformClick();
					Assert.Contains("Заглавие  Новый", app.Card);
				});
				Assert.Equal(DBNull.Value, Db.Scalar(app.MainDb, "select Status from GOST where id=-1"));
			}
		}

		[Fact]
		public void DeleteRemovesTheDocumentFromCatalogueAndFoldersAfterYes()
		{
			using (App app = new App(main =>
			{
				Db.Gost(main);
				Db.Exec(main, "insert into GOST(id,Oboz) values(-1,'СТП 1')", "insert into UserTables(Name) values('Папка')", "insert into UserDocuments values(1,1,-1)");
			}))
			{
				// No to the first delete question keeps the row; Yes to the second removes it.
				Ui.Answer(Ui.No, Ui.Yes);
				Ui.Run(() =>
				{
					app.Select("ГОСТ", "Добавленные пользователем документы");
					app.Form.DeleteDocI.PerformClick();
					Assert.Equal(1, app.Rows);
					app.Form.DeleteDocI.PerformClick();
					Assert.Equal(0, app.Rows);
				});
				Assert.Equal(0L, Db.Scalar(app.MainDb, "select count(*) from GOST where id=-1"));
				// The UserDocuments link to document -1 is expected to go with it.
				Assert.Equal(0L, Db.Scalar(app.MainDb, "select count(*) from UserDocuments"));
			}
		}

		[Fact]
		public void CommentIsKeptInUCommAndShownInTheCard()
		{
			using (App app = new App(Db.Gost))
			{
				// The comment dialog is answered by filling its first TextBox and pressing OK.
				Ui.Answer(f => { Ui.Find<TextBox>(f).Text = "Проверить"; f.DialogResult = DialogResult.OK; });
				Ui.Run(() =>
				{
					app.Select("ГОСТ", "Показать все документы");
					app.Form.EditCommentI.PerformClick();
					Assert.Contains("Комментарий  Проверить", app.Card);
				});
				Assert.Equal("Проверить", Db.Scalar(app.MainDb, "select UComm from GOST where id=1"));
			}
		}

		[Fact]
		public void AttachedFileIsStoredAndItsAbsenceReported()
		{
			using (App app = new App(Db.Gost))
			{
				string file = Path.Combine(app.Dir, "scan.txt");
				File.WriteAllText(file, "scan");
				Ui.Answer(Ui.Ok, Ui.Ok);
				Ui.Run(() =>
				{
					app.Select("ГОСТ", "Показать все документы");
					app.Form.OpenCFileI.PerformClick();
					// UImgPath is not yet set, so opening the file reports that none is attached.
					Assert.Equal("Отсутствуют сведения о присоединенном файле", Ui.LastMessage());
					app.Form.openImgDialog.FileName = file;
					app.Form.AddFileI.PerformClick();
					// The file is deleted after it is attached, so the second open reports a
					// missing file while its path stays in UImgPath.
					File.Delete(file);
					app.Form.OpenCFileI.PerformClick();
					Assert.Equal("Файл удален или перемещен", Ui.LastMessage());
				});
				Assert.Equal(file, Db.Scalar(app.MainDb, "select UImgPath from GOST where id=1"));
			}
		}
	}
}
