/*
 * Checks catalogue printing and the remaining Файл, Правка and Справка items. Printing goes
 * through UkazNetApp.PrintDoc with its controller swapped for a PreviewPrintController, so pages
 * come back as images and their headers can be compared pixel by pixel. The help test puts an
 * xdg-open script first on PATH, so each opened target is logged to a file instead of launched.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using Xunit;

namespace Ukaz_Net_v2.Tests
{
	public class PrintTests
	{
		/// <summary>
		/// 120 rows, so the catalogue print runs over several pages.
		/// </summary>
		static void ManyRows(string main)
		{
			List<string> rows = new List<string>();
			for (int i = 1; i <= 120; i++) rows.Add(i + "|2020-01-01|ГОСТ " + i + "|Действует|Изделие " + i + "|");
			Db.Catalog(main, 1, "ГОСТ", "GOST", 0, rows.ToArray());
		}

		/// <summary>The dark pixels of the band under the top margin, where the header stands.</summary>
		static string HeaderInk(Image page, PageSettings settings)
		{
			Bitmap b = new Bitmap(page);
			// Scales the top margin from paper units to bitmap rows: a top margin of 100 on a
			// paper height of 1100, with an image 1100 pixels high, puts the band at row 100.
			int top = settings.Margins.Top * b.Height / settings.PaperSize.Height;
			System.Text.StringBuilder ink = new System.Text.StringBuilder();
			// Samples a 12-pixel band across the full width, one character per pixel, with '#'
			// where brightness is below 0.5.
			for (int y = top; y < top + 12; y++)
				for (int x = 0; x < b.Width; x++)
					ink.Append(b.GetPixel(x, y).GetBrightness() < 0.5 ? '#' : '.');
			return ink.ToString();
		}

		[Fact]
		public void CataloguePrintGivesEveryPageItsHeader()
		{
			using (App app = new App(ManyRows))
			{
				Ui.Run(() =>
				{
					app.Select("ГОСТ", "Показать все документы");
					PreviewPrintController preview = new PreviewPrintController();
					UkazNetApp.PrintDoc.PrintController = preview;
					UkazNetApp.PrintDoc.Print();
					PreviewPageInfo[] pages = preview.GetPreviewPageInfo();
					Assert.True(pages.Length >= 3, pages.Length + " pages");
					string header = HeaderInk(pages[0].Image, UkazNetApp.PrintDoc.DefaultPageSettings);
					Assert.Contains("#", header);
					// Every page must carry the same header ink as the first page, which is not
					// blank.
					foreach (PreviewPageInfo p in pages) Assert.Equal(header, HeaderInk(p.Image, UkazNetApp.PrintDoc.DefaultPageSettings));
					// Rows are measured in the grid's font, not in its header's.
					app.Grid.HeaderFont = new Font(app.Grid.Font.FontFamily, 24);
					UkazNetApp.PrintDoc.Print();
					// With only the header font enlarged, this count is the baseline; setting the
					// grid font itself to 24 must then give more pages.
					int smallFontPages = preview.GetPreviewPageInfo().Length;
					app.Grid.Font = app.Grid.HeaderFont;
					UkazNetApp.PrintDoc.Print();
					Assert.True(smallFontPages < preview.GetPreviewPageInfo().Length, smallFontPages + " pages");
				});
			}
		}

		[Fact]
		public void CataloguePrintAfterPreviewReachesThePrinter()
		{
			using (App app = new App(Db.Gost))
			{
				Ui.Run(() =>
				{
					app.Select("ГОСТ", "Показать все документы");
					// The wait keeps the preview open until PrintDoc's controller reports preview;
					// Ok answers the next dialog that Печать shows.
					Ui.Answer(f => { Ui.WaitFor(() => UkazNetApp.PrintDoc.PrintController.IsPreview); f.Close(); }, Ui.Ok);
					Ui.Menu(app.Form, "Файл", "Печать каталога", "Предварительный просмотр каталога").PerformClick();
					// Printing to a file makes the output checkable without a printer.
					UkazNetApp.PrintDoc.PrinterSettings.PrintToFile = true;
					UkazNetApp.PrintDoc.PrinterSettings.PrintFileName = Path.Combine(app.Dir, "catalog.ps");
					Ui.Menu(app.Form, "Файл", "Печать каталога", "Печать").PerformClick();
					Assert.True(File.Exists(Path.Combine(app.Dir, "catalog.ps")));
				});
			}
		}

		[Fact]
		public void PrintItemsAreEnabledOnlyWithData()
		{
			using (App app = new App(Db.Gost))
			{
				Ui.Run(() =>
				{
					MenuItem print = Ui.Menu(app.Form, "Файл", "Печать каталога");
					Ui.Popup(print);
					// Nothing is selected yet, so the grid has no data and both items are expected
					// to be disabled when the menu pops up.
					Assert.False(app.Form.PrintCatalogI.Enabled || app.Form.ViewCatalogI.Enabled);
					app.Select("ГОСТ", "Показать все документы");
					Ui.Popup(print);
					Assert.True(app.Form.PrintCatalogI.Enabled && app.Form.ViewCatalogI.Enabled);
				});
			}
		}

		[Fact]
		public void CopyPutsTheFocusedTextBoxSelectionOnTheClipboard()
		{
			using (App app = new App(Db.Gost))
			{
				Ui.Run(() =>
				{
					app.Select("ГОСТ", "Показать все документы");
					// The card is the TextBox nested in the AxWebBrowser control.
					TextBox card = Ui.Find<TextBox>(Ui.Find<AxSHDocVw.AxWebBrowser>(app.Form));
					app.Form.Activate();
					card.Focus();
					Ui.WaitFor(() => card.Focused);
					// Обозначение has 11 letters and opens the card text.
					card.Select(0, 11);
					Ui.Menu(app.Form, "Правка", "Копировать").PerformClick();
					Assert.Equal("Обозначение", Clipboard.GetText());
				});
			}
		}

		[Fact]
		public void HelpAndHomePageAreHandedToTheDesktop()
		{
			using (App app = new App())
			{
				string log = Path.Combine(app.Dir, "opened.txt");
				// The script appends each argument it is run with to opened.txt, one line per
				// call.
				File.WriteAllText(Path.Combine(app.Dir, "xdg-open"), "#!/bin/sh\necho \"$1\" >> " + log + "\n");
				Mono.Unix.Native.Syscall.chmod(Path.Combine(app.Dir, "xdg-open"), Mono.Unix.Native.FilePermissions.ACCESSPERMS);
				string path = Environment.GetEnvironmentVariable("PATH");
				// app.Dir comes first, so this xdg-open is found before any other.
				Environment.SetEnvironmentVariable("PATH", app.Dir + ":" + AppDomain.CurrentDomain.BaseDirectory + ":" + path);
				try
				{
					Ui.Run(() =>
					{
						UkazNetApp.RootPath = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/');
						Ui.Menu(app.Form, "Справка", "Справка").PerformClick();
						Ui.Menu(app.Form, "Справка", "Указатель стандартов в Интернете").PerformClick();
					});
					// The launches may finish after the menu handlers return, so the log is polled
					// for up to 10 seconds (100 × 100 ms) until both lines are in.
					for (int i = 0; i < 100 && (!File.Exists(log) || File.ReadAllLines(log).Length < 2); i++) Thread.Sleep(100);
					string[] opened = File.ReadAllLines(log);
					Assert.Contains(AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/') + "/readme.rtf", opened);
					Assert.Contains(opened, line => line.StartsWith("http://"));
				}
				finally
				{
					// PATH is process-wide, so it is restored even when an assertion fails.
					Environment.SetEnvironmentVariable("PATH", path);
				}
			}
		}

		[Fact]
		public void AboutShowsTheTitleAndVersion()
		{
			using (App app = new App())
			{
				string text = null;
				Ui.Answer(f => { text = Ui.Find<Label>(f).Text; f.DialogResult = DialogResult.OK; });
				Ui.Run(() => Ui.Menu(app.Form, "Справка", "О программе").PerformClick());
				Assert.Equal("Указатель стандартов.\r\nВерсия 1.0.0.0", text);
			}
		}
	}
}
