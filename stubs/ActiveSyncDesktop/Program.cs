// Stand-in for the desktop side of ActiveSync, the host program that synchronises the Pocket PC with the
// desktop (not rebuilt here). It synchronises the Dive Assistant's device database file with a desktop
// database file: device records changed since the last synchronisation go up, newer desktop records come
// down, and it records one SyncResult per record in the device database, replacing the previous results.
//
//	mono ActiveSyncDesktop.exe DEVICE-DATABASE DESKTOP-DATABASE
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using Mono.Data.Sqlite;

namespace Selmerix.ActiveSyncDesktop
{
	/// <summary>
	/// Synchronises every table with an ID and a LastUpdated column between the two database files.
	/// </summary>
	public class Program
	{
		private const string DateFormat = "yyyy-MM-dd HH:mm:ss.FFFFFFF";

		public static int Main(string[] args)
		{
			if (args.Length != 2 || !File.Exists(args[0]))
			{
				Console.Error.WriteLine("usage: mono ActiveSyncDesktop.exe DEVICE-DATABASE DESKTOP-DATABASE");
				Console.Error.WriteLine("(the device database must exist; the desktop database is created on the first synchronisation)");
				return 2;
			}
			SqliteConnection device = Open(args[0]);
			SqliteConnection desktop = Open(args[1]);
			try
			{
				int uploaded = 0, downloaded = 0, failed = 0;
				foreach (object[] result in Synchronise(device, desktop))
				{
					if (!(bool)result[2]) failed++;
					else if ((string)result[4] == "Upload") uploaded++;
					else downloaded++;
				}
				Console.WriteLine("Synchronised: {0} uploaded, {1} downloaded, {2} failed.", uploaded, downloaded, failed);
				return failed == 0 ? 0 : 1;
			}
			finally
			{
				device.Close();
				desktop.Close();
			}
		}

		private static SqliteConnection Open(string aFileName)
		{
			SqliteConnection connection = new SqliteConnection("Data Source=" + aFileName);
			connection.Open();
			return connection;
		}

		/// <summary>
		/// Synchronises the databases and records the results (Type, ID, Success, Action, Direction, Description)
		/// in the device's SyncResult table; returns them.
		/// </summary>
		public static ArrayList Synchronise(SqliteConnection device, SqliteConnection desktop)
		{
			DateTime lastSync = DateTime.MinValue;
			object setting = Scalar(device, "SELECT Value FROM Settings WHERE Name='LastSync'");
			if (setting != null && setting != DBNull.Value)
				lastSync = DateTime.Parse((string)setting, CultureInfo.InvariantCulture);
			DateTime syncTime = DateTime.Now;

			ArrayList results = new ArrayList();
			foreach (string table in SyncedTables(device))
			{
				CreateTable(device, desktop, table);
				Hashtable onDevice = LastUpdated(device, table);
				Hashtable onDesktop = LastUpdated(desktop, table);
				foreach (int id in onDevice.Keys)
				{
					DateTime deviceTime = (DateTime)onDevice[id];
					if (deviceTime > lastSync && (!onDesktop.ContainsKey(id) || deviceTime >= (DateTime)onDesktop[id]))
						results.Add(Copy(device, desktop, table, id, onDesktop.ContainsKey(id), "Upload"));
				}
				foreach (int id in onDesktop.Keys)
				{
					DateTime desktopTime = (DateTime)onDesktop[id];
					if (onDevice.ContainsKey(id) ? desktopTime > (DateTime)onDevice[id] : desktopTime > lastSync)
						results.Add(Copy(desktop, device, table, id, onDevice.ContainsKey(id), "Download"));
				}
			}

			Execute(device, "DELETE FROM SyncResult");
			foreach (object[] result in results)
				Execute(device, "INSERT INTO SyncResult (Type, ID, Success, Action, Direction, Description) VALUES (@p0, @p1, @p2, @p3, @p4, @p5)", result);
			Execute(device, "INSERT OR REPLACE INTO Settings (Name, Value) VALUES ('LastSync', @p0)",
				syncTime.ToString(DateFormat, CultureInfo.InvariantCulture));
			return results;
		}

		/// <summary>
		/// The device's tables that have an ID and a LastUpdated column.
		/// </summary>
		private static ArrayList SyncedTables(SqliteConnection device)
		{
			ArrayList tables = new ArrayList();
			foreach (object[] row in Rows(device, "SELECT name FROM sqlite_master WHERE type='table' ORDER BY rowid"))
			{
				string table = (string)row[0];
				ArrayList columns = ColumnNames(device, table);
				if (columns.Contains("ID") && columns.Contains("LastUpdated"))
					tables.Add(table);
			}
			return tables;
		}

		/// <summary>
		/// Gives the desktop database the device's table when it has none yet.
		/// </summary>
		private static void CreateTable(SqliteConnection device, SqliteConnection desktop, string table)
		{
			if (Scalar(desktop, "SELECT name FROM sqlite_master WHERE type='table' AND name=@p0", table) == null)
				Execute(desktop, (string)Scalar(device, "SELECT sql FROM sqlite_master WHERE type='table' AND name=@p0", table));
		}

		/// <summary>
		/// ID to LastUpdated of every record of a table.
		/// </summary>
		private static Hashtable LastUpdated(SqliteConnection connection, string table)
		{
			Hashtable times = new Hashtable();
			foreach (object[] row in Rows(connection, "SELECT ID, LastUpdated FROM " + table))
				times[Convert.ToInt32(row[0])] = row[1] is DateTime ? (DateTime)row[1] : DateTime.MinValue;
			return times;
		}

		/// <summary>
		/// Copies one record; the result row for SyncResult.
		/// </summary>
		private static object[] Copy(SqliteConnection from, SqliteConnection to, string table, int id, bool exists, string direction)
		{
			string action = exists ? "Update" : "Insert";
			try
			{
				ArrayList rows = Rows(from, "SELECT * FROM " + table + " WHERE ID=@p0", id);
				ArrayList names = ColumnNames(from, table);
				object[] values = (object[])rows[0];
				string[] parameters = new string[values.Length];
				for (int i = 0; i < values.Length; i++)
					parameters[i] = "@p" + i;
				Execute(to, "INSERT OR REPLACE INTO " + table + " (" + String.Join(", ", (string[])names.ToArray(typeof(string)))
					+ ") VALUES (" + String.Join(", ", parameters) + ")", values);
				return new object[] { table, id, true, action, direction, table + " " + id + (direction == "Upload" ? " sent to the desktop" : " received from the desktop") };
			}
			catch (Exception e)
			{
				return new object[] { table, id, false, action, direction, e.Message };
			}
		}

		private static ArrayList ColumnNames(SqliteConnection connection, string table)
		{
			ArrayList names = new ArrayList();
			foreach (object[] column in Rows(connection, "PRAGMA table_info(" + table + ")"))
				names.Add((string)column[1]);
			return names;
		}

		#region Queries

		private static SqliteCommand Command(SqliteConnection connection, string sql, object[] values)
		{
			SqliteCommand command = new SqliteCommand(sql, connection);
			for (int i = 0; i < values.Length; i++)
				command.Parameters.AddWithValue("@p" + i, values[i]);
			return command;
		}

		private static ArrayList Rows(SqliteConnection connection, string sql, params object[] values)
		{
			ArrayList rows = new ArrayList();
			using (SqliteDataReader reader = Command(connection, sql, values).ExecuteReader())
			{
				while (reader.Read())
				{
					object[] row = new object[reader.FieldCount];
					reader.GetValues(row);
					rows.Add(row);
				}
			}
			return rows;
		}

		private static object Scalar(SqliteConnection connection, string sql, params object[] values)
		{
			return Command(connection, sql, values).ExecuteScalar();
		}

		private static void Execute(SqliteConnection connection, string sql, params object[] values)
		{
			Command(connection, sql, values).ExecuteNonQuery();
		}

		#endregion
	}
}
