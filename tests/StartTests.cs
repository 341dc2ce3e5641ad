/*
 * Checks a first start from an empty folder, and exit: main.mdb is made, the tree holds only the
 * two fixed roots, and window bounds set before closing come back after a restart.
 */
using System.Drawing;
using System.IO;
using Xunit;

namespace Ukaz_Net_v2.Tests
{
	public class StartTests
	{
		[Fact]
		public void FirstStartMakesMainDbBuildsTheTreeAndKeepsTheBounds()
		{
			using (App app = new App())
			{
				Assert.True(File.Exists(app.MainDb));
				Ui.Run(() =>
				{
					Assert.Equal(new[] { "Пользовательские папки", "Результаты поиска" },
						new[] { UkazNetApp.mainTreeView.Nodes[0].Text, UkazNetApp.mainTreeView.Nodes[1].Text });
					app.Form.SetBounds(40, 50, 700, 500);
				});
				// With no catalogues, an advanced search is expected to show no dialog at all.
				Ui.Run(() => app.Form.ASearchI.PerformClick());
				Assert.Empty(Ui.Messages);
				app.Close();
				app.Start();
				Ui.Run(() => Assert.Equal(new Rectangle(40, 50, 700, 500), app.Form.Bounds));
			}
		}

		[Fact]
		public void ExitEndsTheProgram()
		{
			using (App app = new App())
			{
				Ui.Run(() => Ui.Menu(app.Form, "Файл", "Выход").PerformClick());
				Ui.Run(() => Assert.False(app.Form.Visible));
			}
		}
	}
}
