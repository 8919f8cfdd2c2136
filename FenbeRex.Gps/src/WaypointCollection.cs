using System;
using System.Collections;

namespace FenbeRex.Gps
{
	/// <summary>
	/// The waypoints held in a GPS device, as downloaded by a <see cref="Receiver" />.
	/// </summary>
	public sealed class WaypointCollection : CollectionBase
	{
		#region Local Variables

		private Receiver pReceiver;

		#endregion

		#region Construction

		internal WaypointCollection(Receiver receiver)
		{
			pReceiver = receiver;
		}

		#endregion

		#region Properties

		/// <summary>Gets the <see cref="Waypoint" /> at the specified index.</summary>
		public Waypoint this[int index]
		{
			get { return (Waypoint)InnerList[index]; }
		}

		#endregion

		#region Methods

		/// <summary>
		/// Asks the device to send its waypoints; they arrive in the collection as they are downloaded.
		/// </summary>
		/// <param name="clear">If <c>true</c> the waypoints downloaded before are removed first.</param>
		public void Refresh(bool clear)
		{
			if (clear)
				InnerList.Clear();
			// This only requests the transfer; the collection fills afterwards, as the waypoints
			// are downloaded.
			pReceiver.GarminBinaryInterpreter.Send(GarminCommandType.TransferWaypoints);
		}

		/// <summary>
		/// Returns the waypoint with the specified name, adding a new one if the collection holds none.
		/// </summary>
		/// <param name="ident">The name of the waypoint in the device.</param>
		internal Waypoint GetExistingOrNewItem(string ident)
		{
			// Names are compared case-sensitively, and a waypoint is added only when none matches,
			// so adding through this method keeps names unique.
			foreach (Waypoint waypoint in InnerList)
			{
				if (waypoint.Name == ident)
					return waypoint;
			}
			Waypoint item = new Waypoint(ident);
			InnerList.Add(item);
			return item;
		}

		#endregion
	}
}
