// Stand-in for the Jet OLE DB provider (System.Data.OleDb with Microsoft.Jet.OLEDB.4.0), which
// is Windows-only and not implemented in Mono. A Jet database file (.mdb, .vk2, a saved main
// database) is an SQLite file here, and the work is handed on to Mono.Data.Sqlite. Only the
// members the program calls are present. Behaviour kept from Jet: Data Source is read from the
// connection string (quoted or not, backslashes as separators), a missing file is not created,
// `?` parameters bind in order, LIKE ignores case, integers come back as 32-bit, Fill appends to
// a filled table, and CREATE UNIQUE INDEX ... WITH PRIMARY is accepted.
using System.Collections;
using System.IO;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	public enum OleDbType { Boolean, Integer, VarChar, Date }

	public sealed class OleDbSchemaGuid
	{
		public static readonly Guid Tables = new Guid("c8b52229-5cf3-11ce-ade5-00aa0044773d");
	}

	/// <summary>Jet's LIKE ignores case in any alphabet; SQLite's only in ASCII.</summary>
	[SqliteFunction(Name = "like", Arguments = 2, FuncType = FunctionType.Scalar)]
	internal class JetLike : SqliteFunction
	{
		public override object Invoke(object[] args)
		{
			if (args[0] is DBNull || args[1] is DBNull) return DBNull.Value;
			string pattern = "^" + Regex.Escape(Convert.ToString(args[0])).Replace("%", ".*").Replace("_", ".") + "$";
			return Regex.IsMatch(Convert.ToString(args[1]), pattern, RegexOptions.IgnoreCase | RegexOptions.Singleline) ? 1 : 0;
		}
	}

	public class OleDbConnection
	{
		private readonly string path;
		internal SqliteConnection Inner;

		static OleDbConnection()
		{
			SqliteFunction.RegisterFunction(typeof(JetLike));
		}

		public OleDbConnection(string connectionString)
		{
			path = DataSource(connectionString);
		}

		/// <summary>The Data Source part of a Jet connection string, as a path of this machine.</summary>
		internal static string DataSource(string connectionString)
		{
			Match m = Regex.Match(connectionString, "Data Source=(\"[^\"]*\"|[^;]*)", RegexOptions.IgnoreCase);
			return m.Groups[1].Value.Trim('"').Replace('\\', '/');
		}

		internal static SqliteConnection OpenFile(string path)
		{
			if (!File.Exists(path)) throw new FileNotFoundException("Could not find file '" + path + "'.", path);
			SqliteConnection c = new SqliteConnection("Data Source=" + path + ";Version=3");
			c.Open();
			return c;
		}

		public ConnectionState State
		{
			get { return Inner == null ? ConnectionState.Closed : ConnectionState.Open; }
		}

		public void Open()
		{
			if (Inner != null) throw new InvalidOperationException("The connection is already open.");
			Inner = OpenFile(path);
		}

		public void Close()
		{
			if (Inner == null) return;
			Inner.Close();
			Inner.Dispose();
			Inner = null;
		}

		public DataTable GetOleDbSchemaTable(Guid schema, object[] restrictions)
		{
			OleDbDataAdapter da = new OleDbDataAdapter("select name as TABLE_NAME, 'TABLE' as TABLE_TYPE from sqlite_master where type='table'", this);
			DataTable dt = new DataTable();
			da.Fill(dt);
			return dt;
		}
	}

	public class OleDbParameter
	{
		public string ParameterName;
		public OleDbType OleDbType;
		public object Value;
	}

	public class OleDbParameterCollection
	{
		private readonly ArrayList list = new ArrayList();

		public OleDbParameter this[int index]
		{
			get { return (OleDbParameter)list[index]; }
		}

		public int Count
		{
			get { return list.Count; }
		}

		public OleDbParameter Add(string name, OleDbType type)
		{
			OleDbParameter p = new OleDbParameter();
			p.ParameterName = name;
			p.OleDbType = type;
			list.Add(p);
			return p;
		}

		public void Clear()
		{
			list.Clear();
		}
	}

	public class OleDbCommand
	{
		public string CommandText;
		public OleDbConnection Connection;
		public readonly OleDbParameterCollection Parameters = new OleDbParameterCollection();

		public OleDbCommand(string commandText, OleDbConnection connection)
		{
			CommandText = commandText;
			Connection = connection;
		}

		/// <summary>
		/// An SQLite command on the connection as it is open now, so a command outlives a close
		/// and reopen of its connection.
		/// </summary>
		internal SqliteCommand Build()
		{
			if (Connection.Inner == null) throw new InvalidOperationException("The connection is closed.");
			// Jet's long text type is stored as SQLite text; the primary flag of a unique index
			// has no SQLite form, the index itself is kept.
			string sql = Regex.Replace(CommandText, @"\bMEMO\b", "TEXT", RegexOptions.IgnoreCase);
			sql = Regex.Replace(sql, @"\bWITH\s+PRIMARY\s*$", "", RegexOptions.IgnoreCase);
			SqliteCommand c = new SqliteCommand(sql, Connection.Inner);
			for (int i = 0; i < Parameters.Count; i++)
			{
				OleDbParameter p = Parameters[i];
				SqliteParameter sp = new SqliteParameter();
				sp.DbType = p.OleDbType == OleDbType.Boolean ? DbType.Boolean
					: p.OleDbType == OleDbType.Integer ? DbType.Int32
					: p.OleDbType == OleDbType.Date ? DbType.DateTime : DbType.String;
				sp.Value = p.Value ?? DBNull.Value;
				c.Parameters.Add(sp);
			}
			return c;
		}

		/// <summary>Jet's integers are 32-bit; SQLite gives 64-bit ones.</summary>
		internal static object JetValue(object v)
		{
			return v is long ? (object)checked((int)(long)v) : v;
		}

		public int ExecuteNonQuery()
		{
			using (SqliteCommand c = Build()) return c.ExecuteNonQuery();
		}

		public object ExecuteScalar()
		{
			using (SqliteCommand c = Build()) return JetValue(c.ExecuteScalar());
		}
	}

	public class OleDbDataAdapter
	{
		public OleDbCommand SelectCommand;

		public OleDbDataAdapter(string selectCommandText, OleDbConnection connection)
		{
			SelectCommand = new OleDbCommand(selectCommandText, connection);
		}

		public OleDbDataAdapter(OleDbCommand selectCommand)
		{
			SelectCommand = selectCommand;
		}

		/// <summary>
		/// Appends the rows to the table, adding the columns it lacks; a column's type is taken from
		/// its first value that is not null.
		/// </summary>
		public int Fill(DataTable table)
		{
			ArrayList rows = new ArrayList();
			string[] names;
			Type[] types;
			using (SqliteCommand c = SelectCommand.Build())
			using (SqliteDataReader r = c.ExecuteReader())
			{
				names = new string[r.FieldCount];
				types = new Type[r.FieldCount];
				for (int i = 0; i < r.FieldCount; i++) names[i] = r.GetName(i);
				while (r.Read())
				{
					object[] values = new object[r.FieldCount];
					r.GetValues(values);
					for (int i = 0; i < values.Length; i++)
					{
						values[i] = OleDbCommand.JetValue(values[i]);
						if (types[i] == null && values[i] != DBNull.Value) types[i] = values[i].GetType();
					}
					rows.Add(values);
				}
				for (int i = 0; i < names.Length; i++)
				{
					if (types[i] == null) types[i] = r.GetFieldType(i) == typeof(long) ? typeof(int) : r.GetFieldType(i);
				}
			}
			DataColumn[] columns = new DataColumn[names.Length];
			for (int i = 0; i < names.Length; i++)
			{
				columns[i] = table.Columns.Contains(names[i]) ? table.Columns[names[i]] : table.Columns.Add(names[i], types[i]);
			}
			foreach (object[] values in rows)
			{
				DataRow row = table.NewRow();
				for (int i = 0; i < columns.Length; i++) row[columns[i]] = values[i];
				table.Rows.Add(row);
			}
			return rows.Count;
		}
	}
}
