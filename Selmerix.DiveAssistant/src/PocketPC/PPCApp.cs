using System;
using Selmerix.Registration;
using Selmerix.DiveTables.PocketPC;

namespace Selmerix.DiveAssistant.PocketPC
{
	/// <summary>
	/// The application: its folder, its registration and the settings kept between runs.
	/// </summary>
	public class PPCApp
	{
		private string mPath;
		private ProductRegistration mRegistration;

		public PPCApp()
		{
			// GetDirectoryName drops the trailing separator. It is added back so callers can
			// append a file name, e.g. Log.
			mPath = System.IO.Path.GetDirectoryName(typeof(PPCApp).Assembly.Location) + System.IO.Path.DirectorySeparatorChar;
			mRegistration = new ProductRegistration();
		}

		/// <summary>
		/// The program's folder, ending in a separator.
		/// </summary>
		public string Path
		{
			get { return mPath; }
		}

		public ProductRegistration registration
		{
			get { return mRegistration; }
		}

		/// <summary>
		/// What the dive log shows: "full" or "range".
		/// </summary>
		public string DiveLogShow
		{
			// Settings are stored as strings. "full" is returned when none has been saved.
			get { return PPCTableConnection.getSetting("DiveLogShow", "full"); }
			set { PPCTableConnection.setSetting("DiveLogShow", value); }
		}

		/// <summary>
		/// First dive number of the range shown.
		/// </summary>
		public string DiveLogShowMin
		{
			// Empty until a range has been saved.
			get { return PPCTableConnection.getSetting("DiveLogShowMin", ""); }
			set { PPCTableConnection.setSetting("DiveLogShowMin", value); }
		}

		/// <summary>
		/// Last dive number of the range shown.
		/// </summary>
		public string DiveLogShowMax
		{
			get { return PPCTableConnection.getSetting("DiveLogShowMax", ""); }
			set { PPCTableConnection.setSetting("DiveLogShowMax", value); }
		}
	}
}
