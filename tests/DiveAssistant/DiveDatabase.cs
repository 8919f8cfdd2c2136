using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Selmerix.DiveAssistant.PocketPC;
using Selmerix.DiveTables.PocketPC;
using Xunit;

namespace Tests.DiveAssistant
{
	/// <summary>
	/// Each test gets a new database file, opened as the program opens it; the dive tests run one at a time.
	/// </summary>
	[Collection("Dive database")]
	public abstract class DiveDatabase : IDisposable
	{
		protected readonly string DbFile = Path.Combine(Path.GetTempPath(), "dive-" + Guid.NewGuid() + ".sdf");

		protected DiveDatabase()
		{
			// formMain and PPCTableConnection are static, so the shared collection keeps these
			// classes from running in parallel.
			formMain.OpenDatabase(DbFile);
		}

		/// <summary>
		/// Closes and opens the database again: what a restart of the program reads.
		/// </summary>
		protected void Restart()
		{
			PPCTableConnection.Close();
			formMain.OpenDatabase(DbFile);
		}

		public void Dispose()
		{
			// Closed first, since an open connection can keep the file from being deleted.
			PPCTableConnection.Close();
			File.Delete(DbFile);
		}

		protected static object Call(object target, string method, params object[] args)
		{
			return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, args);
		}

		protected static T Field<T>(object target, string name)
		{
			return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
		}

		/// <summary>
		/// Runs action on the first form of that type shown modally meanwhile (a dialog or message box), as a user would.
		/// </summary>
		protected static void WhenOpen(string typeName, Action<Form> action)
		{
			// A Forms timer ticks on the UI thread, so it fires while ShowDialog blocks; arm it
			// before the call that shows the form.
			Timer timer = new Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				foreach (Form f in Application.OpenForms)
					if (f.GetType().Name == typeName && f.Visible && f.Modal)
					{
						// Stops at the first match, so each call answers one form.
						timer.Stop();
						action(f);
						return;
					}
			};
			timer.Start();
		}

		/// <summary>
		/// Answers the diver dialog: enters the name and taps OK.
		/// </summary>
		protected static void EnterDiver(string name)
		{
			WhenOpen("formPPCDiver", delegate(Form f)
			{
				Field<TextBox>(f, "textBoxName").Text = name;
				Call(f, "buttonOK_Click", null, EventArgs.Empty);
			});
		}
	}
}
