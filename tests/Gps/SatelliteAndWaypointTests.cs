/*
 * Checks that a receiver's satellite collection finds a satellite by its pseudo-random code,
 * giving null when none matches, and that waypoints built from or parsed from a position keep its
 * coordinates.
 */
using System.Globalization;
using FenbeRex.Gps;
using Xunit;

namespace Tests.Gps
{
	public class SatelliteAndWaypointTests
	{
		[Fact]
		public void SatelliteCollectionFindsASatelliteByItsPseudoRandomCode()
		{
			Receiver receiver = new Receiver();
			try
			{
				// Only the sixth satellite gets code 12, so the lookup must return that same
				// instance, and code 13 must match none.
				receiver.Satellites[5].PseudoRandomCode = 12;
				Assert.Same(receiver.Satellites[5], receiver.Satellites.ItemByPrc(12));
				Assert.Null(receiver.Satellites.ItemByPrc(13));
			}
			finally
			{
				receiver.Dispose();
			}
		}

		[Fact]
		public void AWaypointMadeFromAPositionIsAtThatPosition()
		{
			// Position converts to string: the waypoint must take it as its place, not as its name.
			Waypoint oslo = new Waypoint(new Position(new Latitude(59.9139), new Longitude(10.7522)), "Oslo");
			Assert.Equal("Oslo", oslo.Name);
			Assert.Equal(59.9139, oslo.Latitude.DecimalDegrees, 6);
			Assert.Equal(10.7522, oslo.Longitude.DecimalDegrees, 6);

			// The text holds only coordinates, so the parsed waypoint gets no name.
			Waypoint parsed = Waypoint.Parse(new Position(new Latitude(-33.8688), new Longitude(151.2093)).ToString("g", CultureInfo.CurrentCulture));
			Assert.Null(parsed.Name);
			Assert.Equal(-33.8688, parsed.Latitude.DecimalDegrees, 4);
		}
	}
}
