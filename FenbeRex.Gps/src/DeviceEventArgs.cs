/*
 * Carries a Device to event handlers; only this assembly can construct it.
 */
using System;

namespace FenbeRex.Gps
{
	public class DeviceEventArgs : EventArgs
	{
		private Device pDevice;
		internal DeviceEventArgs(Device device)
		{
			pDevice = device;
		}

		public Device Device
		{
			get
			{
				return pDevice;
			}
		}
	}
}
