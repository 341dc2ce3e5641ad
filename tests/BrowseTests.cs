/*
 * Drives the main window through its tree and checks what the grid, status bar and card show for
 * the catalogue that Db.Gost seeds: three ГОСТ rows and a three-level ОКС classifier on the Oks
 * field. Each test builds its own App with a fresh folder and main.mdb, and does all UI work
 * inside Ui.Run on the shared UI thread. The last test adds a second catalogue whose user form has
 * too few fields, and checks only the message and the tree that result.
 */
using System.Windows.Forms;
using Xunit;

namespace Ukaz_Net_v2.Tests
{
	public class BrowseTests
	{
		[Fact]
		public void ShowAllDocumentsFillsGridStatusAndCard()
		{
			using (App app = new App(Db.Gost))
			{
				Ui.Run(() =>
				{
					// The menu handler acts on ContextMenuApp.CurNode, so it is set before the
					// click; App.Status joins the status bar's two panels with a space, giving
					// "ГОСТ 3".
					ContextMenuApp.CurNode = app.Node("ГОСТ", "Показать все документы");
					app.Form.OpenI.PerformClick();
					Assert.Equal(3, app.Rows);
					Assert.Equal("ГОСТ 3", app.Status);
					Assert.Equal(new[] { "Обозначение", "Статус", "Заглавие" },
						new[] { app.Grid.TableStyles[0].GridColumnStyles[0].HeaderText, app.Grid.TableStyles[0].GridColumnStyles[1].HeaderText, app.Grid.TableStyles[0].GridColumnStyles[2].HeaderText });
					Assert.Contains("ГОСТ 1", app.Card);
				});
			}
		}

		[Fact]
		public void CardFollowsTheCurrentRowAndEmptiesWithAnEmptyGrid()
		{
			using (App app = new App(Db.Gost))
			{
				Ui.Run(() =>
				{
					app.Select("ГОСТ", "Показать все документы");
					// Row 1 is ГОСТ 2 (Гайки) from Db.GostRows, so the card is expected to follow
					// it and drop row 0's title Болты.
					app.Grid.CurrentRowIndex = 1;
					Assert.Contains("Заглавие  Гайки", app.Card);
					Assert.DoesNotContain("Болты", app.Card);
					app.Select("ГОСТ", "Добавленные пользователем документы");
					Assert.Equal(0, app.Rows);
					// With no rows the card is expected to be cleared to an empty string instead
					// of keeping the last document.
					Assert.Equal("", app.Card);
				});
			}
		}

		[Fact]
		public void ClassifierCodesLoadByLevelAndSelectTheirDocuments()
		{
			using (App app = new App(Db.Gost))
			{
				Ui.Run(() =>
				{
					// Expanding the catalogue node loads the ОКС level below it; its first child
					// is the OKS row with parentid 0.
					app.Node("ГОСТ").Expand();
					UNode oks = app.Node("ГОСТ", "ОКС");
					Assert.Equal("21 Механические системы", oks.Nodes[0].Text);
					oks.Expand();
					oks.Nodes[0].Expand();
					// Codes match by prefix through the condition "like '@CId%'" in
					// classificators: 21.060 matches all three Oks values in GostRows, while
					// 21.060.10 matches only ГОСТ 2.
					app.Select("ГОСТ", "ОКС", "21 Механические системы", "21.060 Крепежные изделия");
					Assert.Equal(3, app.Rows);
					app.Select("ГОСТ", "ОКС", "21 Механические системы", "21.060 Крепежные изделия", "21.060.10 Болты");
					Assert.Equal(1, app.Rows);
					Assert.Equal("ГОСТ 2", app.Cell(0, "Oboz"));
				});
			}
		}

		[Fact]
		public void UserAddedDocumentsAreTheNegativeIdsOnly()
		{
			// Db.Gost gives the catalogue positive ids only, so the extra row with id -1 is the
			// one user-added document.
			using (App app = new App(main => { Db.Gost(main); Db.Exec(main, "insert into GOST(id,Oboz) values(-1,'СТП 1')"); }))
			{
				Ui.Run(() =>
				{
					app.Select("ГОСТ", "Добавленные пользователем документы");
					Assert.Equal(1, app.Rows);
					Assert.Equal("СТП 1", app.Cell(0, "Oboz"));
				});
			}
		}

		[Fact]
		public void CatalogueWithoutThreeUserFormFieldsIsReportedAndSkipped()
		{
			using (App app = new App(main =>
			{
				Db.Gost(main);
				Db.Catalog(main, 2, "СНиП", "SNIP", 0);
				// Only Title is taken out of the user form, which leaves two fields with
				// showInUserForm set; the catalogue is expected to be left out, so ГОСТ is
				// followed directly by Пользовательские папки.
				Db.Exec(main, "update SNIPfields set showInUserForm=0 where FieldName='Title'");
			}))
			{
				Ui.Run(() =>
				{
					Assert.Contains("Ошибка инициализации таблицыСНиП", Ui.LastMessage());
					Assert.Equal("ГОСТ", UkazNetApp.mainTreeView.Nodes[0].Text);
					Assert.Equal("Пользовательские папки", UkazNetApp.mainTreeView.Nodes[1].Text);
				});
			}
		}
	}
}
