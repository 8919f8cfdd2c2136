namespace FenbeRex.Gps
{
	/// <summary>
	/// Represents the method that handles the events of a device.
	/// </summary>
	public delegate void DeviceEventHandler(object sender, DeviceEventArgs e);
}
