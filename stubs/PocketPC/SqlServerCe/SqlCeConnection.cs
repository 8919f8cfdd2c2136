// Stand-in for System.Data.SqlServerCe.SqlCeConnection (SQL Server CE, not available off the device):
// an open connection to a database file, handed to SQLite through Mono.Data.Sqlite.
using System;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
	/// <summary>
	/// A connection to one database file ("Data Source=file").
	/// </summary>
	public class SqlCeConnection : IDisposable
	{
		internal SqliteConnection mConnection;

		public SqlCeConnection(string connectionString)
		{
			mConnection = new SqliteConnection(connectionString + ";FailIfMissing=True");
		}

		/// <summary>
		/// Opens the database; a missing file fails, as on the device (SqlCeEngine.CreateDatabase makes one).
		/// </summary>
		public void Open()
		{
			mConnection.Open();
		}

		public void Close()
		{
			mConnection.Close();
		}

		public void Dispose()
		{
			mConnection.Dispose();
		}
	}
}
