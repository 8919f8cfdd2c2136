/*
 * Wraps a DeviceSettings value for event handlers, set once by the constructor and exposed
 * read-only.
 */
using System;

namespace FenbeRex.Gps
{
	public class DeviceSettingsEventArgs : EventArgs
	{
		public DeviceSettingsEventArgs(DeviceSettings deviceSettings)
		{
			pDeviceSettings = deviceSettings;
		}
		private DeviceSettings pDeviceSettings;

		public DeviceSettings DeviceSettings
		{
			get
			{
				return pDeviceSettings;
			}
		}
	}
}
