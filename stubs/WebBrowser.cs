// Stand-in for the Internet Explorer browser control (AxSHDocVw.AxWebBrowser, SHDocVw) and its
// HTML document (mshtml), which are Windows-only COM components. No renderer is rebuilt: the
// control shows the body's HTML as plain text (tags taken out, a line for each table row or line
// break) in a read-only text box; "about:blank" empties it; ExecWB selects, copies, prints, sets
// up the page for and previews that text through WinForms' own printing.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace SHDocVw
{
	public enum OLECMDID
	{
		OLECMDID_PRINT = 6,
		OLECMDID_PRINTPREVIEW = 7,
		OLECMDID_PAGESETUP = 8,
		OLECMDID_COPY = 12,
		OLECMDID_SELECTALL = 17
	}

	public enum OLECMDEXECOPT
	{
		OLECMDEXECOPT_DONTPROMPTUSER = 2
	}
}

namespace mshtml
{
	public interface IHTMLElement
	{
		string innerHTML { get; set; }
	}

	/// <summary>The browser's document; its body is the document itself.</summary>
	public class HTMLDocumentClass : IHTMLElement
	{
		private readonly AxSHDocVw.AxWebBrowser browser;
		private string html = "";

		internal HTMLDocumentClass(AxSHDocVw.AxWebBrowser browser)
		{
			this.browser = browser;
		}

		public IHTMLElement body
		{
			get { return this; }
		}

		public string innerHTML
		{
			get { return html; }
			set
			{
				html = value ?? "";
				browser.ShowText(html);
			}
		}
	}

	public class HTMLInputElementClass
	{
	}
}

namespace AxSHDocVw
{
	public class AxWebBrowser : Control, ISupportInitialize
	{
		private readonly TextBox view = new TextBox();
		private readonly mshtml.HTMLDocumentClass document;
		private readonly PrintDocument printDocument = new PrintDocument();
		private string[] printLines;
		private int printLine;

		public AxWebBrowser()
		{
			document = new mshtml.HTMLDocumentClass(this);
			view.Multiline = true;
			view.ReadOnly = true;
			view.ScrollBars = ScrollBars.Vertical;
			view.BackColor = SystemColors.Window;
			view.Dock = DockStyle.Fill;
			Controls.Add(view);
			printDocument.BeginPrint += delegate { printLines = view.Lines; printLine = 0; };
			printDocument.PrintPage += PrintPage;
		}

		public AxHost.State OcxState { get; set; }

		public object Document
		{
			get { return document; }
		}

		public void BeginInit() { }

		public void EndInit() { }

		public void Navigate(string URL, ref object Flags, ref object TargetFrameName, ref object PostData, ref object Headers)
		{
			document.innerHTML = "";
		}

		internal void ShowText(string html)
		{
			string text = Regex.Replace(html, @"<br\s*/?>|</tr>|</p>|</div>|</h\d>", "\r\n", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, @"</td>", "  ", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, @"<[^>]*>", "");
			view.Text = WebUtility.HtmlDecode(text).TrimEnd();
		}

		public void ExecWB(SHDocVw.OLECMDID cmdID, SHDocVw.OLECMDEXECOPT cmdexecopt, ref object pvaIn, ref object pvaOut)
		{
			switch (cmdID)
			{
				case SHDocVw.OLECMDID.OLECMDID_SELECTALL:
					view.SelectAll();
					break;
				case SHDocVw.OLECMDID.OLECMDID_COPY:
					view.Copy();
					break;
				case SHDocVw.OLECMDID.OLECMDID_PRINT:
					// A preview leaves its own controller on the document: print through the printer's.
					printDocument.PrintController = new StandardPrintController();
					printDocument.Print();
					break;
				case SHDocVw.OLECMDID.OLECMDID_PAGESETUP:
					using (PageSetupDialog d = new PageSetupDialog())
					{
						d.Document = printDocument;
						d.ShowDialog();
					}
					break;
				case SHDocVw.OLECMDID.OLECMDID_PRINTPREVIEW:
					using (PrintPreviewDialog d = new PrintPreviewDialog())
					{
						d.Document = printDocument;
						d.ShowDialog();
					}
					break;
			}
		}

		private void PrintPage(object sender, PrintPageEventArgs e)
		{
			RectangleF area = e.MarginBounds;
			float y = area.Top;
			for (; printLine < printLines.Length; printLine++)
			{
				SizeF size = e.Graphics.MeasureString(printLines[printLine], Font, (int)area.Width);
				if (y + size.Height > area.Bottom && y > area.Top) break;
				// Into a box down to the bottom margin: a printer's surface places text lower than
				// the measure, and a box of the line's height clips it away.
				e.Graphics.DrawString(printLines[printLine], Font, Brushes.Black, new RectangleF(area.Left, y, area.Width, area.Bottom - y));
				y += size.Height;
			}
			e.HasMorePages = printLine < printLines.Length;
		}
	}
}
