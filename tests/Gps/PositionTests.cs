/*
 * Checks the geodesy value types: parsing and formatting of angles, latitudes, longitudes,
 * azimuths and UTM text under the invariant culture, and folding of out-of-range degrees. It also
 * checks distance, bearing, speed and time between positions, the intersection of two paths,
 * translation by bearing and distance, a Molodensky datum shift and UTM conversion including its
 * exceptional zones. Expected values are either worked out by hand or taken from known reference
 * examples, and are compared to a number of decimals or within a range. Failure cases must throw
 * GpsException, or ArgumentException for bad UTM zones. At builds a Position from decimal degrees.
 */
using System;
using System.Globalization;
using FenbeRex.Gps;
using Xunit;

namespace Tests.Gps
{
	public class PositionTests
	{
		static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

		static Position At(double latitude, double longitude)
		{
			return new Position(new Latitude(latitude), new Longitude(longitude));
		}

		[Fact]
		public void ParsesAndFormatsAnglesLatitudesLongitudesAndPositions()
		{
			// 12°30'36" is 12 + 30/60 + 36/3600 = 12 + 0.5 + 0.01 = 12.51.
			Assert.Equal(12.51, Angle.Parse("12 30 36", Invariant).DecimalDegrees, 9);
			Assert.Equal("12° 30' 36\"", new Angle(12.51).ToString("h° m' s\"", Invariant));

			Latitude latitude = Latitude.Parse("33 52 07.68 S", Invariant);
			// 33 + 52/60 + 7.68/3600 = 33.8688, and the S hemisphere makes it negative.
			Assert.Equal(-33.8688, latitude.DecimalDegrees, 6);
			Assert.Equal(LatitudeHemisphere.South, latitude.Hemisphere);
			// 52'07.68" is 52.128 minutes, which "m.m" rounds to 52.1.
			Assert.Equal("33 52.1 S", latitude.ToString("h m.m i", Invariant));
			// A packed "dddmmss" latitude: 040°26'46" is 40 + 26/60 + 46/3600 ≈ 40.446111.
			Assert.Equal(40.4461111, Latitude.Parse("0402646N", Invariant).DecimalDegrees, 6);

			Longitude longitude = Longitude.Parse("79 58 56 W", Invariant);
			// 79 + 58/60 + 56/3600 ≈ 79.982222, and W makes it negative.
			Assert.Equal(-79.9822222, longitude.DecimalDegrees, 6);
			// "hhh" pads the degrees to three digits, giving 079.
			Assert.Equal("079°58'56\"W", longitude.ToString("hhh°mm'ss\"i", Invariant));

			Position position = Position.Parse("40.446111N,79.982222W", Invariant);
			Assert.Equal(40.446111, position.Latitude.DecimalDegrees, 6);
			Assert.Equal(-79.982222, position.Longitude.DecimalDegrees, 6);
			// "h.hhh" keeps three decimals and "i" adds the hemisphere letter, for both parts of
			// the position.
			Assert.Equal("40.446N,79.982W", position.ToString("h.hhhi", Invariant));

			// Composite formatting and interpolation pass no format, and no provider without one
			Assert.Equal(latitude.ToString("g", Invariant), string.Format(Invariant, "{0}", latitude));
			// The format text after the colon in an interpolation reaches ToString.
			Assert.Equal("12° 30'", $"{new Angle(12.51):h° m'}");
		}

		[Fact]
		public void ParsesAndFormatsAzimuthsWithCardinalDirections()
		{
			// Each of the 16 compass points covers 22.5°, so NNE is 22.5° and south west is 225°.
			Assert.Equal(22.5, Azimuth.Parse("NNE", Invariant).DecimalDegrees, 9);
			Assert.Equal(225.0, Azimuth.Parse("south west", Invariant).DecimalDegrees, 9);
			// SSW covers 202.5 ± 11.25, which is 191.25 to 213.75, so 200 falls in it; likewise
			// 123 falls in ESE's range of 101.25 to 123.75.
			Assert.Equal(CardinalDirection.SouthSouthWest, Azimuth.Parse("200", Invariant).CardinalDirection);
			Assert.Equal("ESE", new Azimuth(123.0).ToString("c", Invariant));
			Assert.Equal(270.0, new Azimuth(CardinalDirection.West).DecimalDegrees, 9);
		}

		[Fact]
		public void LatitudesAndLongitudesFoldIntoTheirRangeOnTheRightSide()
		{
			// -200 plus 360 is 160, which lies past the pole, so it folds to 180 - 160 = 20.
			Assert.Equal(20.0, new Latitude(-200.0).DecimalDegrees, 9);
			Assert.Equal(60.0, Latitude.Normalize(-300.0), 9);
			// 190 folds to 190 - 360 = -170, and -270 folds to -270 + 360 = 90.
			Assert.Equal(-170.0, new Longitude(190.0).DecimalDegrees, 9);
			Assert.Equal(90.0, Longitude.Normalize(-270.0), 9);
			// Zero degrees and 30 minutes is 0.5°, which counts as North.
			Assert.Equal(LatitudeHemisphere.North, new Latitude(0, 30.0).Hemisphere);
			Assert.Equal(0.5, new Longitude(0, 30.0).DecimalDegrees, 9);
		}

		[Fact]
		public void AnglesUnderOneDegreeKeepTheirSignAndEqualAzimuthsHashAlike()
		{
			Angle angle = new Angle(-0.5);
			// -0.5 is -0°30'; setting the seconds to 36 gives -0°30'36" = -0.51, so the sign
			// survives a zero degree part.
			angle.Seconds = 36;
			Assert.Equal(-0.51, angle.DecimalDegrees, 9);

			Azimuth bearing = new Azimuth(10.00001);
			// Azimuths that differ by 0.00001° compare equal, and their hash codes match, as
			// Equals requires.
			Assert.True(bearing.Equals(new Azimuth(10.00002)));
			Assert.Equal(bearing.GetHashCode(), new Azimuth(10.00002).GetHashCode());
		}

		[Fact]
		public void InvalidPositionTextFailsWithGpsException()
		{
			Assert.Throws<GpsException>(() => Position.Parse("nowhere", Invariant));
		}

		[Fact]
		public void DistanceBearingSpeedAndTravelTimeBetweenHeathrowAndKennedy()
		{
			Position heathrow = At(51.4775, -0.461389);
			Position kennedy = At(40.639722, -73.778889);

			// Published great-circle distance LHR-JFK on the WGS 84 ellipsoid: 5,554 km (3,451 mi).
			double kilometers = heathrow.DistanceTo(kennedy).ToMeters().Value / 1000;
			// The range allows ±11 km around the expected 5,554 km.
			Assert.InRange(kilometers, 5543, 5565);
			Assert.InRange(heathrow.InitialBearingTo(kennedy).DecimalDegrees, 287.5, 288.5);

			// The speed is the distance over 7 hours; at about 5,554 km that is roughly 220 m/s.
			Assert.Equal(kilometers * 1000 / (7 * 3600), heathrow.SpeedTo(kennedy, TimeSpan.FromHours(7)).ToMetersPerSecond().Value, 6);
			// 500 knots = 257.2 m/s
			double hours = heathrow.TimeTo(kennedy, new Speed(500, SpeedUnit.Knots)).TotalHours;
			// 500 knots is 926 km/h, so about 5,554 / 926 ≈ 6.0 hours.
			Assert.Equal(kilometers / (500 * 1.852), hours, 4);
		}

		[Fact]
		public void IntersectionOfTwoBearings()
		{
			// Published example (movable-type.co.uk, "Intersection of two paths"): 50.9078°N, 4.5084°E.
			Position intersection = Position.IntersectionOf(At(51.8853, 0.2545), new Azimuth(108.547), At(49.0034, 2.5735), new Azimuth(32.435));
			Assert.Equal(50.9078, intersection.Latitude.DecimalDegrees, 3);
			Assert.Equal(4.5084, intersection.Longitude.DecimalDegrees, 3);
		}

		[Fact]
		public void TranslatesAPositionByBearingAndDistance()
		{
			// Published example (movable-type.co.uk, "Destination point"): 53°19'14"N 001°43'47"W, 096°01'18", 124.8 km
			// gives 53°11'18"N 000°08'00"E.
			Position start = new Position(new Latitude(53, 19, 14), new Longitude(1, 43, 47, LongitudeHemisphere.West));
			Position end = start.TranslateTo(new Azimuth(96, 1, 18), new Distance(124.8, DistanceUnit.Kilometers));
			// 53°11'18" is 53.18833 and 0°08'00"E is 0.13333.
			Assert.Equal(53.18833, end.Latitude.DecimalDegrees, 3);
			Assert.Equal(0.13333, end.Longitude.DecimalDegrees, 3);
		}

		[Fact]
		public void MolodenskyShiftWithAUserDefinedTransform()
		{
			// A local datum whose origin lies 100 m east of WGS 1984's (dY = -100 m to WGS 1984):
			// at 0°N 0°E the shift to it is 100 m along the equator, 100 / 6378137 rad = 0.000898315°.
			MolodenskyTransform local = new MolodenskyTransform("Local", "LOC", DatumType.Wgs1984, 0, -100, 0, 0, 0, 0, 1);
			MolodenskyTransform wgs1984 = Geodesy.GetMolodenskyTransform(MolodenskyTransformType.Wgs1984);

			// TranslateTo takes the datum the position is in, then the datum to shift to.
			Position shifted = At(0.0, 0.0).TranslateTo(wgs1984, local);
			Assert.Equal(0.0, shifted.Latitude.DecimalDegrees, 9);
			Assert.Equal(0.000898315, shifted.Longitude.DecimalDegrees, 9);

			// Shifting back by the reverse pair returns to longitude 0.
			Position back = shifted.TranslateTo(local, wgs1984);
			Assert.Equal(0.0, back.Longitude.DecimalDegrees, 9);
			// The UserDefined type has no parameters of its own, so shifting by the type alone
			// throws.
			Assert.Throws<GpsException>(() => At(0.0, 0.0).TranslateTo(MolodenskyTransformType.UserDefined, MolodenskyTransformType.Wgs1984));
		}

		[Fact]
		public void UtmBothWays()
		{
			// Published (Wikipedia, "Universal Transverse Mercator"): the CN Tower, 43°38'33.24"N 79°23'13.7"W, is 17T 630084 4833438.
			Position tower = new Position(new Latitude(43, 38, 33.24), new Longitude(79, 23, 13.7, LongitudeHemisphere.West));
			UtmPosition utm = tower.ToUtmPosition();
			Assert.Equal("17T", utm.Zone);
			// Easting and northing are accepted within about half a metre of the expected values.
			Assert.InRange(utm.Easting.Value, 630083.5, 630085);
			Assert.InRange(utm.Northing.Value, 4833437.5, 4833439);

			// Converting back must reproduce the tower's degrees to 7 decimals.
			Position back = new UtmPosition("17T", utm.Easting.Value, utm.Northing.Value).ToPosition();
			Assert.Equal(tower.Latitude.DecimalDegrees, back.Latitude.DecimalDegrees, 7);
			Assert.Equal(tower.Longitude.DecimalDegrees, back.Longitude.DecimalDegrees, 7);

			// The single-string constructor parses the zone, the easting and the northing from one
			// text.
			Position sydney = new UtmPosition("56H 334369 6250948").ToPosition();
			Assert.Equal(-33.8688, sydney.Latitude.DecimalDegrees, 4);
			Assert.Equal(151.2093, sydney.Longitude.DecimalDegrees, 4);
		}

		[Fact]
		public void UtmUsesTheNorwayAndSvalbardZones()
		{
			Assert.Equal("32V", At(60.39299, 5.32415).ToUtmPosition().Zone);   // Bergen: 31V on the regular grid
			Assert.Equal("33X", At(78.2232, 15.6267).ToUtmPosition().Zone);    // Longyearbyen
			Assert.Equal("31X", At(78.0, 8.0).ToUtmPosition().Zone);           // 32X does not exist
			Assert.Equal("31U", At(51.0, 3.5).ToUtmPosition().Zone);           // south of the Norway exception
		}

		[Fact]
		public void UtmTextRoundTripsInZonesLettered_N_And_E()
		{
			// Lettered N near the equator; the round trip shows that a zone letter which is also a
			// compass letter is not read as a hemisphere.
			UtmPosition equator = At(1.2921, 36.8219).ToUtmPosition();
			string text = equator.ToString("g", Invariant);
			Assert.Equal("37N 257634.502 142920.034", text);
			Assert.True(UtmPosition.Parse(text, Invariant).Equals(equator, 2));
			// Longitude -45 lies in zone floor((-45 + 180) / 6) + 1 = 23, whose central meridian
			// is -45, so the easting is exactly 500000.
			Assert.StartsWith("23E 500000.000 ", At(-60.5, -45.0).ToUtmPosition().ToString("g", Invariant));
		}

		[Fact]
		public void UtmPositionCollectionTotals()
		{
			UtmPositionCollection route = new UtmPositionCollection();
			// 1000 m east, then 1000 m north, give a total of about 2000 m.
			route.Add(new UtmPosition("32V", 597960, 6643286));
			route.Add(new UtmPosition("32V", 598960, 6643286));
			route.Add(new UtmPosition("32V", 598960, 6644286));

			double meters = route.TotalDistance.ToMeters().Value;
			Assert.InRange(meters, 1990, 2010);
			// The minimum time at 2 m/s is the total divided by 2, in seconds; the minimum speed
			// over 1 hour is the total divided by 3600, in m/s.
			Assert.Equal(meters / 2, route.MinimumTime(new Speed(2, SpeedUnit.MetersPerSecond)).TotalSeconds, 3);
			Assert.Equal(meters / 3600, route.MinimumSpeed(TimeSpan.FromHours(1)).ToMetersPerSecond().Value, 6);
		}

		[Fact]
		public void IntersectionAndTranslationKeepTheirAnglesInRange()
		{
			// Expected values from the n-vector method (movable-type.co.uk, "Intersection of two paths").
			// The bearing from the first point to the second (270°) is far larger than the first bearing (30°):
			Position intersection = Position.IntersectionOf(At(0.0, 10.0), new Azimuth(30), At(0.0, 0.0), new Azimuth(60));
			Assert.Equal(8.4578, intersection.Latitude.DecimalDegrees, 3);
			Assert.Equal(14.9250, intersection.Longitude.DecimalDegrees, 3);
			// Across the antimeridian going west:
			intersection = Position.IntersectionOf(At(0.0, -175.0), new Azimuth(315), At(10.0, -175.0), new Azimuth(270));
			Assert.Equal(9.8511, intersection.Latitude.DecimalDegrees, 3);
			// The intersection lies across the antimeridian, at 175°E rather than -185.
			Assert.Equal(175.0, intersection.Longitude.DecimalDegrees, 3);

			// Along the equator an arc of 6371 km * pi / 180 is one degree of longitude.
			Position west = At(0.0, -179.5).TranslateTo(new Azimuth(270), new Distance(6371 * Math.PI / 180, DistanceUnit.Kilometers));
			Assert.Equal(0.0, west.Latitude.DecimalDegrees, 6);
			// -179.5 minus one degree is -180.5, which folds to 179.5 on the latitude it started
			// from.
			Assert.Equal(179.5, west.Longitude.DecimalDegrees, 6);
		}

		[Fact]
		public void UtmZonesInBandM_UnitsAndCompositeFormatting()
		{
			// Units written as "m" or "meters" are accepted, and "g" prints the numbers with three
			// decimals.
			UtmPosition utm = UtmPosition.Parse("36M 500000m 9447000 meters", Invariant);
			Assert.Equal("36M 500000.000 9447000.000", utm.ToString("g", Invariant));
			Assert.Equal("36M 500000.000 9447000.000", string.Format(Invariant, "{0}", utm));

			// A zone without a letter, or with Y, which is not a UTM band letter, throws, and the
			// zone stays 36M.
			Assert.Throws<ArgumentException>(() => utm.Zone = "37");
			Assert.Throws<ArgumentException>(() => utm.Zone = "37Y");
			Assert.Equal(UtmZone.M, utm.ZoneLetter);
			Assert.Equal("36M", utm.Zone);

			// There is no assertion; the test passes as long as hashing does not throw.
			At(0.0, 3.0).ToUtmPosition().GetHashCode();   // on the equator the northing is 0
		}

		[Fact]
		public void TimeToAtZeroSpeedFails()
		{
			// A speed of zero throws GpsException instead of giving a time.
			Assert.Throws<GpsException>(() => At(1.0, 1.0).TimeTo(At(2.0, 2.0), new Speed(0, SpeedUnit.Knots)));
		}
	}
}
