using System;
using System.IO;

namespace Selmerix.DiveAssistant.PocketPC
{
	/// <summary>
	/// The program's log file in its folder.
	/// </summary>
	public class Log
	{
		public const string LogName = "DiveAssistant.log";

		/// <summary>
		/// Appends a dated line naming the class and method.
		/// </summary>
		public static void WriteLog(string aClass, string aMethod, string aText)
		{
			// Any failure to write is ignored, so logging never stops the caller.
			try
			{
				// Path already ends in a separator, so the name can be joined directly.
				StreamWriter writer = File.AppendText(formMain.App.Path + LogName);
				writer.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + aClass + "." + aMethod + ": " + aText);
				writer.Close();
			}
			catch (Exception)
			{
				// nowhere else to report it
			}
		}
	}
}
