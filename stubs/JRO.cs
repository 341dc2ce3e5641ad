// Stand-in for JRO, the Jet Replication Objects COM library (Windows-only), of which the program
// calls only JetEngine.CompactDatabase. Under the Jet OLE DB stand-in a database is an SQLite
// file, so the compacted copy is made with SQLite's VACUUM INTO.
using System;
using System.Data.OleDb;
using System.IO;
using Mono.Data.Sqlite;

namespace JRO
{
	public interface IJetEngine
	{
		void CompactDatabase(string SourceConnection, string Destconnection);
	}

	public interface JetEngine : IJetEngine
	{
	}

	public class JetEngineClass : JetEngine
	{
		/// <summary>
		/// Writes a compacted copy of the source database to the destination file; as with Jet,
		/// an existing destination file is an error.
		/// </summary>
		public void CompactDatabase(string SourceConnection, string Destconnection)
		{
			string dest = OleDbConnection.DataSource(Destconnection);
			if (File.Exists(dest)) throw new IOException("Database '" + dest + "' already exists.");
			using (SqliteConnection c = OleDbConnection.OpenFile(OleDbConnection.DataSource(SourceConnection)))
			using (SqliteCommand cmd = new SqliteCommand("VACUUM INTO ?", c))
			{
				cmd.Parameters.Add(new SqliteParameter { Value = dest });
				cmd.ExecuteNonQuery();
			}
		}
	}
}
