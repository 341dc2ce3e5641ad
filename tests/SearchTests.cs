/*
 * Checks the quick search window UkazNetApp.sSearch and the advanced search dialog. Find types
 * into the quick search box and presses Найти далее. The advanced search tests fill one search
 * field on each catalogue tab through a queued answer, then act on the merged result grid.
 */
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace Ukaz_Net_v2.Tests
{
	public class SearchTests
	{
		static void Find(string text)
		{
			Ui.Find<TextBox>(UkazNetApp.sSearch).Text = text;
			Ui.Press(UkazNetApp.sSearch, "Найти далее");
		}

		[Fact]
		public void FindMovesToTheNextMatchingCellAndWrapsPastTheLastRow()
		{
			using (App app = new App(Db.Gost))
			{
				Ui.Run(() =>
				{
					app.Select("ГОСТ", "Показать все документы");
					Ui.Menu(app.Form, "Правка", "Поиск в каталоге").PerformClick();
					Assert.True(UkazNetApp.sSearch.Visible);
					// Starting at row 2, column 0, болты is matched regardless of case in the
					// Title of row 0 after wrapping; гост is next found in row 1, column 0.
					app.Grid.CurrentCell = new DataGridCell(2, 0);
					Find("болты");
					Assert.Equal(new DataGridCell(0, 2), app.Grid.CurrentCell);
					Find("гост");
					Assert.Equal(new DataGridCell(1, 0), app.Grid.CurrentCell);
					Find("нет такого");
					Assert.Equal("Cтрока не найдена", Ui.LastMessage());
					Ui.Press(UkazNetApp.sSearch, "Отмена");
					Assert.False(UkazNetApp.sSearch.Visible);
				});
			}
		}

		static void Search(Form f, int tab, int field, string text)
		{
			// Casts the dialog to ASearch and writes the text into one search field of one
			// catalogue tab.
			ASearch a = (ASearch)f;
			((GalvodexTableTab)a.tableTab.TabPages[tab]).SearchControls[field].Text = text;
		}

		[Fact]
		public void AdvancedSearchListsTheHitsOfEveryCatalogueAndActsOnTheirOwn()
		{
			using (App app = new App(main =>
			{
				Db.Gost(main);
				Db.Catalog(main, 2, "СНиП", "SNIP", 0, "7|2020-01-01|СНиП 7|Действует|Болты и гайки|");
			}))
			{
				// Both tabs search for болт in field 2, which hits ГОСТ 1 (Болты) and СНиП 7; the
				// second answer fills the comment dialog.
				Ui.Answer(f => { Search(f, 0, 2, "болт"); Search(f, 1, 2, "болт"); Ui.Press(f, "Найти"); },
					f => { Ui.Find<TextBox>(f).Text = "Из поиска"; f.DialogResult = DialogResult.OK; });
				Ui.Run(() =>
				{
					app.Form.ASearchI.PerformClick();
					Assert.Equal(2, app.Rows);
					Assert.Equal("Результаты поиска 2", app.Status);
					Assert.Equal("СНиП", app.Cell(1, "TableName"));
					app.Grid.CurrentRowIndex = 1;
					Assert.Contains("Болты и гайки", app.Card);
					// The comment is expected to be saved into the hit's SNIP row, not into GOST.
					app.Form.EditCommentI.PerformClick();
				});
				Assert.Equal("Из поиска", Db.Scalar(app.MainDb, "select UComm from SNIP where id=7"));
			}
		}

		[Fact]
		public void AdvancedSearchWithNoConditionKeepsTheResults()
		{
			// An earlier result is seeded in SR, and ГОСТ 2 is expected to be listed from it.
			using (App app = new App(main => { Db.Gost(main); Db.Exec(main, "insert into SR values(1,2)"); }))
			{
				Ui.Answer(f => { Ui.Press(f, "Найти"); f.DialogResult = DialogResult.Cancel; }, Ui.Ok);
				Ui.Run(() =>
				{
					app.Form.ASearchI.PerformClick();
					// Messages[0] is the search dialog's own caption, so the warning is the second
					// dialog text recorded.
					Assert.Equal("Не заданы условия поиска", Ui.Messages[1]);
					app.Select("Результаты поиска");
					Assert.Equal("ГОСТ 2", app.Cell(0, "a02"));
				});
			}
		}
	}
}
