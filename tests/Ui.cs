using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Mono.Data.Sqlite;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Ukaz_Net_v2.Tests
{
	/// <summary>
	/// Runs the tests' WinForms work on one thread, and answers the program's modal dialogs and
	/// message boxes in the order the test queued the answers; an unexpected one is cancelled.
	/// The text of every dialog shown is kept in Messages.
	/// </summary>
	public static class Ui
	{
		static Control invoker;
		static readonly Queue<Action<Form>> answers = new Queue<Action<Form>>();
		static readonly List<Form> answered = new List<Form>();
		public static readonly List<string> Messages = new List<string>();

		/// <summary>OK; a file dialog takes its file name only through its Open or Save button.</summary>
		public static readonly Action<Form> Ok = f =>
		{
			foreach (Control c in f.Controls)
				if (c is Button && (c.Text == "Open" || c.Text == "Save")) { ((Button)c).PerformClick(); return; }
			f.DialogResult = DialogResult.OK;
		};
		public static readonly Action<Form> Yes = f => f.DialogResult = DialogResult.Yes;
		public static readonly Action<Form> No = f => f.DialogResult = DialogResult.No;
		public static readonly Action<Form> Cancel = f => f.DialogResult = DialogResult.Cancel;

		static void StartThread()
		{
			ManualResetEvent ready = new ManualResetEvent(false);
			Thread t = new Thread(() =>
			{
				invoker = new Control();
				invoker.CreateControl();
				System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
				timer.Interval = 50;
				timer.Tick += delegate { AnswerDialogs(); };
				timer.Start();
				ready.Set();
				// Application.Exit (Выход, loading a database) ends a loop; the thread serves on.
				while (true) Application.Run();
			});
			t.SetApartmentState(ApartmentState.STA);
			t.IsBackground = true;
			t.Start();
			ready.WaitOne();
		}

		static Exception answerError;
		static readonly Dictionary<Form, DateTime> seen = new Dictionary<Form, DateTime>();

		static void AnswerDialogs()
		{
			answered.RemoveAll(f => !f.Visible);
			foreach (Form f in new List<Form>(EachOpenForm()))
			{
				if (!f.Modal || !f.Visible || answered.Contains(f)) continue;
				// Mono's file dialog reads its folder on a thread of its own that fails if the
				// dialog is gone before it is done.
				if (!seen.ContainsKey(f)) seen[f] = DateTime.Now;
				if (f.GetType().FullName.Contains("CommonDialog") && DateTime.Now - seen[f] < TimeSpan.FromSeconds(1)) continue;
				seen.Remove(f);
				answered.Add(f);
				// A dialog shown again right after it closed is a new question.
				EventHandler hidden = null;
				hidden = delegate
				{
					if (f.Visible) return;
					answered.Remove(f);
					f.VisibleChanged -= hidden;
				};
				f.VisibleChanged += hidden;
				lock (Messages) Messages.Add(Text(f));
				Action<Form> answer;
				lock (answers) answer = answers.Count > 0 ? answers.Dequeue() : Cancel;
				f.BeginInvoke((MethodInvoker)delegate
				{
					try { answer(f); }
					catch (Exception e)
					{
						answerError = answerError ?? e;
						f.DialogResult = DialogResult.Cancel;
					}
				});
			}
		}

		static IEnumerable<Form> EachOpenForm()
		{
			foreach (Form f in Application.OpenForms) yield return f;
		}

		/// <summary>A message box's message, or another dialog's caption.</summary>
		public static string Text(Form f)
		{
			FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
			return text != null ? (string)text.GetValue(f) : f.Text;
		}

		public static void Answer(params Action<Form>[] steps)
		{
			lock (answers) foreach (Action<Form> a in steps) answers.Enqueue(a);
		}

		public static string LastMessage()
		{
			lock (Messages) return Messages.Count == 0 ? null : Messages[Messages.Count - 1];
		}

		public static void Reset()
		{
			lock (answers) answers.Clear();
			lock (Messages) Messages.Clear();
		}

		/// <summary>Runs the action on the UI thread and passes on what it throws.</summary>
		public static void Run(Action action)
		{
			lock (answers) if (invoker == null) StartThread();
			Exception error = null;
			IAsyncResult r = invoker.BeginInvoke((MethodInvoker)delegate
			{
				try { action(); }
				catch (Exception e) { error = e; }
			});
			if (!r.AsyncWaitHandle.WaitOne(120000)) throw new TimeoutException("The UI thread did not finish.");
			error = error ?? answerError;
			answerError = null;
			if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
		}

		/// <summary>On the UI thread: pumps messages until the condition holds.</summary>
		public static void WaitFor(Func<bool> condition)
		{
			DateTime end = DateTime.Now.AddSeconds(60);
			while (!condition())
			{
				if (DateTime.Now > end) throw new TimeoutException("The condition did not come true.");
				Application.DoEvents();
				Thread.Sleep(10);
			}
		}

		/// <summary>The main menu item reached through the captions given.</summary>
		public static MenuItem Menu(Form form, params string[] path)
		{
			Menu m = form.Menu;
			foreach (string text in path)
			{
				Menu next = null;
				foreach (MenuItem i in m.MenuItems) if (i.Text == text) next = i;
				if (next == null) throw new ArgumentException("No menu item " + text);
				m = next;
			}
			return (MenuItem)m;
		}

		/// <summary>Raises a menu's Popup, as opening it does.</summary>
		public static MenuItem Popup(MenuItem m)
		{
			m.GetType().GetMethod("OnPopup", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(m, new object[] { EventArgs.Empty });
			return m;
		}

		/// <summary>Clicks the button with that caption.</summary>
		public static void Press(Control root, string text)
		{
			foreach (Control c in root.Controls)
			{
				if (c is Button && c.Text == text) ((Button)c).PerformClick();
				else Press(c, text);
			}
		}

		public static T Find<T>(Control root) where T : Control
		{
			foreach (Control c in root.Controls)
			{
				if (c is T) return (T)c;
				T inner = Find<T>(c);
				if (inner != null) return inner;
			}
			return null;
		}
	}

	/// <summary>
	/// The program started as Main starts it, in a folder of its own holding what the build puts
	/// beside the exe; prepare may first add to that folder's main.mdb.
	/// </summary>
	public class App : IDisposable
	{
		public MainForm Form;
		public readonly string Dir;

		public App(Action<string> prepare = null)
		{
			Dir = Path.Combine(Path.GetTempPath(), "ukaz-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(Dir, "temp"));
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "mainBlank.mdb"), Path.Combine(Dir, "mainBlank.mdb"));
			if (prepare != null)
			{
				File.Copy(Path.Combine(Dir, "mainBlank.mdb"), MainDb);
				prepare(MainDb);
			}
			Start();
		}

		public void Start()
		{
			Ui.Reset();
			Ui.Run(() =>
			{
				UkazNetApp.RootPath = Dir;
				UkazNetApp.aSearch.tableTab.TabPages.Clear();
				Form = new MainForm();
				Form.Show();
			});
		}

		public void Close()
		{
			Ui.Run(() =>
			{
				if (!Form.IsDisposed) Form.Close();
				Form.Dispose();
				UkazNetApp.mainConn.Close();
			});
		}

		public void Dispose()
		{
			Close();
			Ui.Reset();
		}

		public string MainDb { get { return Path.Combine(Dir, "main.mdb"); } }

		public DataGrid Grid { get { return UkazNetApp.mainDataGrid; } }

		/// <summary>The text the card shows.</summary>
		public string Card { get { return Ui.Find<TextBox>(Ui.Find<AxSHDocVw.AxWebBrowser>(Form)).Text; } }

		public string Status
		{
			get
			{
				StatusBar s = Ui.Find<StatusBar>(Form);
				return s.Panels[0].Text + " " + s.Panels[1].Text;
			}
		}

		public UNode Node(params string[] path)
		{
			TreeNodeCollection nodes = UkazNetApp.mainTreeView.Nodes;
			TreeNode n = null;
			foreach (string text in path)
			{
				n = null;
				foreach (TreeNode c in nodes) if (c.Text == text) n = c;
				if (n == null) throw new ArgumentException("No tree node " + text);
				nodes = n.Nodes;
			}
			return (UNode)n;
		}

		/// <summary>Selects a tree node, as a click on it does.</summary>
		public void Select(params string[] path)
		{
			UkazNetApp.mainTreeView.SelectedNode = Node(path);
		}

		public int Rows { get { return ((System.Data.DataTable)Grid.DataSource).Rows.Count; } }

		public object Cell(int row, string column)
		{
			return ((System.Data.DataTable)Grid.DataSource).DefaultView[row][column];
		}
	}

	/// <summary>Jet databases for the tests (SQLite files under the Jet stand-in).</summary>
	public static class Db
	{
		public static void Exec(string file, params string[] sql)
		{
			using (SqliteConnection c = new SqliteConnection("Data Source=" + file + ";Version=3"))
			{
				c.Open();
				foreach (string s in sql)
					using (SqliteCommand cmd = new SqliteCommand(s, c)) cmd.ExecuteNonQuery();
			}
		}

		public static object Scalar(string file, string sql)
		{
			using (SqliteConnection c = new SqliteConnection("Data Source=" + file + ";Version=3"))
			{
				c.Open();
				using (SqliteCommand cmd = new SqliteCommand(sql, c)) return cmd.ExecuteScalar();
			}
		}

		/// <summary>
		/// A catalogue's fields table: three columns in the grid and the user form (Oboz, Status,
		/// Title), the OKS code with classifier classifId, and the user's comment in the card.
		/// </summary>
		public static string[] Fields(string table, string descrColumn, int classifId)
		{
			return new string[] {
				"create table [" + table + "fields](FieldName Text, FieldText Text, " + descrColumn + " Text, ShowInGrid int, ShowInDescr int, ClassifId int, showInUserForm int)",
				"insert into [" + table + "fields] values('Oboz','Обозначение','',1,1,-1,1),('Status','Статус','',2,2,-1,2),('Title','Заглавие','',3,3,0,3),"
					+ "('Oks','ОКС','',0,4," + classifId + ",0),('Ucomm','Комментарий','',0,5,0,0)"
			};
		}

		/// <summary>The catalogue's rows: "id|ModifDate|Oboz|Status|Title|Oks" each.</summary>
		public static string[] Rows(string table, params string[] rows)
		{
			List<string> sql = new List<string>();
			sql.Add("create table [" + table + "](id Int, ModifDate DateTime, Oboz Text, Status Text, Title Text, Oks Text, Ucomm Text, UImgPath Text)");
			foreach (string r in rows)
			{
				string[] v = r.Split('|');
				sql.Add("insert into [" + table + "](id,ModifDate,Oboz,Status,Title,Oks) values(" + v[0] + ",'" + v[1] + " 00:00:00','" + v[2] + "','" + v[3] + "','" + v[4] + "','" + v[5] + "')");
			}
			return sql.ToArray();
		}

		/// <summary>A catalogue file (.vk2).</summary>
		public static string Vk2(string dir, string file, int id, string name, string table, params string[] rows)
		{
			string path = Path.Combine(dir, file);
			Exec(path, "create table Manifest(Name Text, TableName Text, DocumentTypeId Int, Description Text, version Int)",
				"insert into Manifest values('" + name + "','" + table + "'," + id + ",'','1')");
			Exec(path, Fields(table, "FieldDeskr", 0));
			Exec(path, Rows(table, rows));
			return path;
		}

		/// <summary>Puts a catalogue into a main database, as attaching its file leaves it.</summary>
		public static void Catalog(string main, int id, string name, string table, int classifId, params string[] rows)
		{
			Exec(main, "insert into DocumentTypes values(" + id + ",'" + name + "','" + table + "','',1)");
			Exec(main, Fields(table, "FieldDescr", classifId));
			Exec(main, Rows(table, rows));
		}

		public static readonly string[] GostRows = {
			"1|2020-01-01|ГОСТ 1|Действует|Болты|21.060",
			"2|2020-01-01|ГОСТ 2|Отменен|Гайки|21.060.10",
			"3|2020-01-01|ГОСТ 3|Действует|Шайбы|21.060.30" };

		/// <summary>A main database with the catalogue ГОСТ (id 1) and the classifier ОКС on its Oks field.</summary>
		public static void Gost(string main)
		{
			Exec(main, "insert into classificators values(1,'OKS','ОКС','[@Field] like ''@CId%''')",
				"insert into ClassificatorsRel values(1,'Oks',1)",
				"create table OKS(ID Int, Name Text, ClId Text, parentid Int)",
				"insert into OKS values(1,'21 Механические системы','21',0),(2,'21.060 Крепежные изделия','21.060',1),(3,'21.060.10 Болты','21.060.10',2)");
			Catalog(main, 1, "ГОСТ", "GOST", 1, GostRows);
		}
	}
}
