using System;

namespace FenbeRex.Gps
{
	/// <summary>
	/// The basic constructors of the Waypoint class, which the others call.
	/// </summary>
	public partial class Waypoint
	{
		#region Constructors

		/// <summary>
		/// Creates a new waypoint at a position.
		/// </summary>
		/// <param name="position">The position of the waypoint.</param>
		public Waypoint(Position position)
			: base(position.Latitude, position.Longitude, position.Ellipsoid.Type)
		{
		}

		/// <summary>
		/// Creates a new waypoint with a name, at 0°N 0°E until its position is set.
		/// </summary>
		/// <param name="name">The name of the waypoint.</param>
		public Waypoint(string name)
			: base()
		{
			// Goes through the setter, so a non-null name leaves the new waypoint dirty; a null
			// name matches the null field and keeps it clean.
			this.Name = name;
		}

		#endregion
	}
}
