// Stand-in for System.Data.SqlServerCe.SqlCeDataReader (SQL Server CE, not available off the device):
// a forward-only reader over the rows of a SQLite query (Mono.Data.Sqlite).
using System;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
	/// <summary>
	/// Reads the rows of a query one by one.
	/// </summary>
	public class SqlCeDataReader : IDisposable
	{
		private SqliteDataReader mReader;

		internal SqlCeDataReader(SqliteDataReader reader)
		{
			mReader = reader;
		}

		public bool Read()
		{
			return mReader.Read();
		}

		public void Close()
		{
			mReader.Close();
		}

		public bool IsDBNull(int ordinal)
		{
			return mReader.IsDBNull(ordinal);
		}

		public int GetInt32(int ordinal)
		{
			return Convert.ToInt32(mReader.GetValue(ordinal));
		}

		public string GetString(int ordinal)
		{
			return Convert.ToString(mReader.GetValue(ordinal));
		}

		public bool GetBoolean(int ordinal)
		{
			return Convert.ToBoolean(mReader.GetValue(ordinal));
		}

		public DateTime GetDateTime(int ordinal)
		{
			return mReader.GetDateTime(ordinal);
		}

		public void Dispose()
		{
			mReader.Dispose();
		}
	}
}
