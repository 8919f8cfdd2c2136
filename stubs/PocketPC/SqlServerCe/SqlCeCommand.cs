// Stand-in for System.Data.SqlServerCe.SqlCeCommand (SQL Server CE, not available off the device):
// runs its SQL text on the SQLite connection through Mono.Data.Sqlite.
using System;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
	/// <summary>
	/// One SQL statement with its parameters (@name).
	/// </summary>
	public class SqlCeCommand : IDisposable
	{
		private SqliteCommand mCommand;
		private SqlCeParameterCollection mParameters;

		public SqlCeCommand(string commandText, SqlCeConnection connection)
		{
			mCommand = new SqliteCommand(commandText, connection.mConnection);
			mParameters = new SqlCeParameterCollection(mCommand);
		}

		public SqlCeParameterCollection Parameters
		{
			get { return mParameters; }
		}

		public int ExecuteNonQuery()
		{
			return mCommand.ExecuteNonQuery();
		}

		public object ExecuteScalar()
		{
			return mCommand.ExecuteScalar();
		}

		public SqlCeDataReader ExecuteReader()
		{
			return new SqlCeDataReader(mCommand.ExecuteReader());
		}

		public void Dispose()
		{
			mCommand.Dispose();
		}
	}
}
