using System;
using System.IO;
using System.Data.SqlServerCe;

namespace Selmerix.DiveTables.PocketPC
{
	/// <summary>
	/// The one connection to the device database. The data classes read and write their tables through it.
	/// </summary>
	public class PPCTableConnection
	{
		/// <summary>
		/// File name of the database in the program's folder.
		/// </summary>
		public const string DatabaseName = "DiveAssistant.sdf";

		/// <summary>
		/// Shared by every caller. It is null until Open runs and again after Close, and
		/// CreateCommand builds each command on whatever it holds at that moment.
		/// </summary>
		private static SqlCeConnection mConnection;

		#region Connection

		/// <summary>
		/// Opens the database file, closing any open before. A new file gets the schema shipped with the program.
		/// </summary>
		public static void Open(string aFileName)
		{
			Close();
			// Checked before CreateDatabase because afterwards the file always exists. isNew then
			// decides whether the schema script runs.
			bool isNew = !File.Exists(aFileName);
			if (isNew)
				using (SqlCeEngine engine = new SqlCeEngine("Data Source=" + aFileName))
					engine.CreateDatabase();
			mConnection = new SqlCeConnection("Data Source=" + aFileName);
			mConnection.Open();
			if (isNew)
			{
				// The whole embedded script is sent through one Execute call, so it has to run as
				// a single command text.
				StreamReader schema = new StreamReader(typeof(PPCTableConnection).Assembly.GetManifestResourceStream("Selmerix.DiveTables.PocketPC.DiveAssistant.sql"));
				Execute(schema.ReadToEnd());
				schema.Close();
			}
		}

		public static void Close()
		{
			if (mConnection != null)
				mConnection.Close();
			mConnection = null;
		}

		#endregion

		#region Queries

		private static SqlCeCommand CreateCommand(string sql, object[] values)
		{
			SqlCeCommand command = new SqlCeCommand(sql, mConnection);
			// Parameters are named by position: values[0] becomes @p0 and values[1] becomes @p1,
			// so the sql text must use exactly these names.
			for (int i = 0; i < values.Length; i++)
				command.Parameters.AddWithValue("@p" + i, values[i]);
			return command;
		}

		/// <summary>
		/// Runs a query; values fill the parameters @p0, @p1, ... The caller closes the reader.
		/// </summary>
		public static SqlCeDataReader RunQuery(string sql, params object[] values)
		{
			return CreateCommand(sql, values).ExecuteReader();
		}

		/// <summary>
		/// Runs an INSERT, UPDATE or DELETE; values fill the parameters @p0, @p1, ...
		/// </summary>
		public static int Execute(string sql, params object[] values)
		{
			using (SqlCeCommand command = CreateCommand(sql, values))
				return command.ExecuteNonQuery();
		}

		/// <summary>
		/// The next free ID of a table.
		/// </summary>
		public static int getNextId(string aTableName)
		{
			using (SqlCeCommand command = CreateCommand("SELECT MAX(ID) FROM " + aTableName, new object[0]))
			{
				object max = command.ExecuteScalar();
				// MAX over an empty table gives DBNull, so the first ID is 1. A table whose
				// highest ID is 7 gives 8.
				return (max == null || max == DBNull.Value) ? 1 : Convert.ToInt32(max) + 1;
			}
		}

		#endregion

		#region Columns

		public static int getInt(SqlCeDataReader aReader, int aColumn)
		{
			// A NULL column reads as 0, "", DateTime.MinValue or false, so callers cannot tell
			// NULL apart from those values.
			return aReader.IsDBNull(aColumn) ? 0 : aReader.GetInt32(aColumn);
		}

		public static string getString(SqlCeDataReader aReader, int aColumn)
		{
			return aReader.IsDBNull(aColumn) ? "" : aReader.GetString(aColumn);
		}

		public static DateTime getDateTime(SqlCeDataReader aReader, int aColumn)
		{
			return aReader.IsDBNull(aColumn) ? DateTime.MinValue : aReader.GetDateTime(aColumn);
		}

		public static bool getBool(SqlCeDataReader aReader, int aColumn)
		{
			return !aReader.IsDBNull(aColumn) && aReader.GetBoolean(aColumn);
		}

		#endregion

		#region Settings

		/// <summary>
		/// A setting kept between runs, or aDefault when it was never set.
		/// </summary>
		public static string getSetting(string aName, string aDefault)
		{
			SqlCeDataReader reader = RunQuery("SELECT Value FROM Settings WHERE Name=@p0", aName);
			try
			{
				// Only a missing row yields aDefault. A row whose Value is NULL yields "".
				return reader.Read() ? getString(reader, 0) : aDefault;
			}
			finally
			{
				reader.Close();
			}
		}

		public static void setSetting(string aName, string aValue)
		{
			// The UPDATE is tried first. Zero rows touched means the name is not stored yet, so it
			// is inserted.
			if (Execute("UPDATE Settings SET Value=@p1 WHERE Name=@p0", aName, aValue) == 0)
				Execute("INSERT INTO Settings (Name, Value) VALUES (@p0, @p1)", aName, aValue);
		}

		#endregion
	}
}
