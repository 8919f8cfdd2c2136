// Stand-in for System.Data.SqlServerCe.SqlCeParameterCollection (SQL Server CE, not available off the device):
// the parameters go to the SQLite command through Mono.Data.Sqlite.
using System;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
	/// <summary>
	/// The parameters of a SqlCeCommand.
	/// </summary>
	public class SqlCeParameterCollection
	{
		private SqliteCommand mCommand;

		internal SqlCeParameterCollection(SqliteCommand command)
		{
			mCommand = command;
		}

		/// <summary>
		/// Gives the parameter @name its value (null is stored as NULL).
		/// </summary>
		public void AddWithValue(string parameterName, object value)
		{
			mCommand.Parameters.AddWithValue(parameterName, value == null ? DBNull.Value : value);
		}
	}
}
