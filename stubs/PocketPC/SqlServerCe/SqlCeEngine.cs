// Stand-in for System.Data.SqlServerCe.SqlCeEngine (SQL Server CE, not available off the device):
// creates a new, empty database file, handed to SQLite through Mono.Data.Sqlite.
using System;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
	/// <summary>
	/// Creates the database file of a connection string ("Data Source=file").
	/// </summary>
	public class SqlCeEngine : IDisposable
	{
		private string mConnectionString;

		public SqlCeEngine(string connectionString)
		{
			mConnectionString = connectionString;
		}

		/// <summary>
		/// Creates the database file; fails if it exists already.
		/// </summary>
		public void CreateDatabase()
		{
			SqliteConnectionStringBuilder builder = new SqliteConnectionStringBuilder(mConnectionString);
			// An existing file throws IOException here, where SQL Server CE throws SqlCeException.
			if (File.Exists(builder.DataSource))
				throw new IOException("The database file already exists: " + builder.DataSource);
			using (SqliteConnection connection = new SqliteConnection(mConnectionString))
				connection.Open();
		}

		public void Dispose()
		{
		}
	}
}
