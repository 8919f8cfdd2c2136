// Stand-in for Microsoft.WindowsCE.Forms.InputPanel, the Pocket PC's on-screen keyboard (SIP).
// A desktop has no on-screen keyboard: the panel starts closed; setting Enabled opens or closes it
// and raises EnabledChanged, as on the device.
using System;
using System.ComponentModel;
using System.Drawing;

namespace Microsoft.WindowsCE.Forms
{
	/// <summary>
	/// The on-screen keyboard.
	/// </summary>
	public class InputPanel : Component
	{
		private bool mEnabled = false;

		public InputPanel()
		{
		}

		public event EventHandler EnabledChanged;

		/// <summary>
		/// Whether the keyboard is open.
		/// </summary>
		public bool Enabled
		{
			get { return mEnabled; }
			set
			{
				if (mEnabled == value)
					return;
				mEnabled = value;
				if (EnabledChanged != null)
					EnabledChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Where the keyboard sits on a 240 x 320 screen when open (the bottom 80 pixels above the menu bar).
		/// </summary>
		public Rectangle Bounds
		{
			get { return new Rectangle(0, 188, 240, 80); }
		}
	}
}
