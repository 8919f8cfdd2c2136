// Part of the stand-in for a GPS device: the receiver it simulates (course, position, sky, fix, route).
using System;
using System.Collections.Generic;

namespace GpsDevice
{
	/// <summary>
	/// A receiver moving along a great circle at a steady speed and climb, with the satellites it sees,
	/// the dilution of precision of the ones it uses, and the route to an optional destination.
	/// </summary>
	internal class SimulatedReceiver
	{
		#region Constants
		public const double EarthRadius = 6371008.8;
		public const double MetersPerNauticalMile = 1852.0;
		/// <summary>User range error (one sigma, meters) the position errors are scaled from.</summary>
		private const double UserRangeError = 4.0;
		/// <summary>Radius of the arrival circle around the destination, nautical miles.</summary>
		private const double ArrivalRadius = 0.1;
		private static readonly int[] Prns = { 2, 4, 5, 7, 9, 12, 13, 15, 17, 18, 20, 21, 24, 26, 29, 31 };
		#endregion

		#region Private Members
		private double mLatitude;
		private double mLongitude;
		private double mSpeed;
		private double mCourse;
		private double mAltitude;
		private double mClimb;
		private double mGeoidSeparation;
		private double mMagneticVariation = double.NaN;
		private int mStationId = -1;
		private double mOriginLatitude;
		private double mOriginLongitude;
		private double mDestinationLatitude = double.NaN;
		private double mDestinationLongitude;
		private string mDestinationName;
		private DateTime mTime;
		private List<SimulatedSatellite> mSatellites = new List<SimulatedSatellite>();
		private int mUsedCount;
		private double mPositionDilution;
		private double mHorizontalDilution;
		private double mVerticalDilution;
		#endregion

		/// <param name="speed">knots</param>
		/// <param name="course">degrees true</param>
		/// <param name="altitude">meters above mean sea level</param>
		/// <param name="climb">meters per second</param>
		public SimulatedReceiver(double latitude, double longitude, double speed, double course, double altitude, double climb, DateTime utc)
		{
			mLatitude = mOriginLatitude = latitude;
			mLongitude = mOriginLongitude = longitude;
			mSpeed = speed;
			mCourse = course;
			mAltitude = altitude;
			mClimb = climb;
			for (int i = 0; i < Prns.Length; i++)
			{
				mSatellites.Add(new SimulatedSatellite(Prns[i], i * 0.618034, i * 137.508));
			}
			mTime = utc;
			UpdateSky();
		}

		#region Settings
		/// <summary>Height of the geoid above the WGS84 ellipsoid, meters.</summary>
		public double GeoidSeparation
		{
			get { return mGeoidSeparation; }
			set { mGeoidSeparation = value; }
		}

		/// <summary>Magnetic variation, degrees, east positive; NaN when unknown.</summary>
		public double MagneticVariation
		{
			get { return mMagneticVariation; }
			set { mMagneticVariation = value; }
		}

		/// <summary>Differential reference station id, or -1 without differential corrections.</summary>
		public int StationId
		{
			get { return mStationId; }
			set { mStationId = value; }
		}

		public void SetDestination(double latitude, double longitude, string name)
		{
			mDestinationLatitude = latitude;
			mDestinationLongitude = longitude;
			mDestinationName = name;
		}
		#endregion

		#region Motion
		/// <summary>Moves the receiver on to the given time.</summary>
		public void Advance(DateTime utc)
		{
			double seconds = (utc - mTime).TotalSeconds;
			mTime = utc;
			if (seconds > 0 && mSpeed != 0)
			{
				double angle = mSpeed * MetersPerNauticalMile / 3600.0 * seconds / EarthRadius;
				double lat1 = Radians(mLatitude);
				double course = Radians(mCourse);
				double lat2 = Math.Asin(Math.Sin(lat1) * Math.Cos(angle) + Math.Cos(lat1) * Math.Sin(angle) * Math.Cos(course));
				double lon2 = Radians(mLongitude) + Math.Atan2(Math.Sin(course) * Math.Sin(angle) * Math.Cos(lat1), Math.Cos(angle) - Math.Sin(lat1) * Math.Sin(lat2));
				double latitude = Degrees(lat2);
				double longitude = Normalize(Degrees(lon2) + 180.0) - 180.0;
				// the course along a great circle turns: it is the reverse of the bearing back
				mCourse = Normalize(Bearing(latitude, longitude, mLatitude, mLongitude) + 180.0);
				mLatitude = latitude;
				mLongitude = longitude;
			}
			if (seconds > 0)
			{
				mAltitude += mClimb * seconds;
			}
			UpdateSky();
		}

		public DateTime Time { get { return mTime; } }
		public double Latitude { get { return mLatitude; } }
		public double Longitude { get { return mLongitude; } }
		/// <summary>Knots.</summary>
		public double Speed { get { return mSpeed; } }
		/// <summary>Degrees true.</summary>
		public double Course { get { return mCourse; } }
		/// <summary>Meters above mean sea level.</summary>
		public double Altitude { get { return mAltitude; } }
		/// <summary>Meters per second, up positive.</summary>
		public double Climb { get { return mClimb; } }
		/// <summary>Meters per second, east positive.</summary>
		public double EastVelocity { get { return mSpeed * MetersPerNauticalMile / 3600.0 * Math.Sin(Radians(mCourse)); } }
		/// <summary>Meters per second, north positive.</summary>
		public double NorthVelocity { get { return mSpeed * MetersPerNauticalMile / 3600.0 * Math.Cos(Radians(mCourse)); } }
		#endregion

		#region Sky and fix
		private void UpdateSky()
		{
			List<SimulatedSatellite> candidates = new List<SimulatedSatellite>();
			foreach (SimulatedSatellite satellite in mSatellites)
			{
				satellite.Update(mTime);
				satellite.IsUsed = false;
				if (satellite.IsTracked && satellite.Elevation >= 10)
				{
					candidates.Add(satellite);
				}
			}
			candidates.Sort((a, b) => b.Elevation.CompareTo(a.Elevation));
			mUsedCount = Math.Min(candidates.Count, 12);
			// geometry matrix rows (east, north, up, clock) -> covariance (G'G)^-1
			double[,] normal = new double[4, 4];
			for (int k = 0; k < mUsedCount; k++)
			{
				SimulatedSatellite satellite = candidates[k];
				satellite.IsUsed = true;
				double el = Radians(satellite.Elevation);
				double az = Radians(satellite.Azimuth);
				double[] row = { Math.Cos(el) * Math.Sin(az), Math.Cos(el) * Math.Cos(az), Math.Sin(el), 1.0 };
				for (int i = 0; i < 4; i++)
				{
					for (int j = 0; j < 4; j++)
					{
						normal[i, j] += row[i] * row[j];
					}
				}
			}
			double[,] q = mUsedCount >= 4 ? Invert(normal) : null;
			if (q == null)
			{
				mUsedCount = Math.Min(mUsedCount, 3);
				mPositionDilution = mHorizontalDilution = mVerticalDilution = 99.9;
				return;
			}
			mHorizontalDilution = Math.Sqrt(q[0, 0] + q[1, 1]);
			mVerticalDilution = Math.Sqrt(q[2, 2]);
			mPositionDilution = Math.Sqrt(q[0, 0] + q[1, 1] + q[2, 2]);
		}

		/// <summary>Gauss-Jordan inverse of a 4 x 4 matrix, or null when it is singular.</summary>
		private static double[,] Invert(double[,] matrix)
		{
			double[,] a = (double[,])matrix.Clone();
			double[,] inverse = new double[4, 4];
			for (int i = 0; i < 4; i++)
			{
				inverse[i, i] = 1.0;
			}
			for (int column = 0; column < 4; column++)
			{
				int pivot = column;
				for (int row = column + 1; row < 4; row++)
				{
					if (Math.Abs(a[row, column]) > Math.Abs(a[pivot, column]))
					{
						pivot = row;
					}
				}
				if (Math.Abs(a[pivot, column]) < 1e-9)
				{
					return null;
				}
				for (int j = 0; j < 4; j++)
				{
					double t = a[column, j]; a[column, j] = a[pivot, j]; a[pivot, j] = t;
					t = inverse[column, j]; inverse[column, j] = inverse[pivot, j]; inverse[pivot, j] = t;
				}
				double divisor = a[column, column];
				for (int j = 0; j < 4; j++)
				{
					a[column, j] /= divisor;
					inverse[column, j] /= divisor;
				}
				for (int row = 0; row < 4; row++)
				{
					double factor = a[row, column];
					if (row != column && factor != 0)
					{
						for (int j = 0; j < 4; j++)
						{
							a[row, j] -= factor * a[column, j];
							inverse[row, j] -= factor * inverse[column, j];
						}
					}
				}
			}
			return inverse;
		}

		public List<SimulatedSatellite> Satellites { get { return mSatellites; } }
		public int UsedCount { get { return mUsedCount; } }
		public bool IsFixed { get { return mUsedCount >= 4; } }

		/// <summary>NMEA fix quality: 0 no fix, 1 GPS fix, 2 differential GPS fix.</summary>
		public int FixQuality
		{
			get { return !IsFixed ? 0 : (mStationId >= 0 ? 2 : 1); }
		}

		/// <summary>Seconds since the last differential correction (one arrives every 5 seconds).</summary>
		public int DifferentialAge
		{
			get { return 1 + mTime.Second % 5; }
		}

		public double PositionDilution { get { return mPositionDilution; } }
		public double HorizontalDilution { get { return mHorizontalDilution; } }
		public double VerticalDilution { get { return mVerticalDilution; } }

		/// <summary>Estimated horizontal position error (two sigma), meters.</summary>
		public double HorizontalError { get { return 2 * UserRangeError * mHorizontalDilution; } }
		/// <summary>Estimated vertical position error (two sigma), meters.</summary>
		public double VerticalError { get { return 2 * UserRangeError * mVerticalDilution; } }
		/// <summary>Estimated position error (two sigma), meters.</summary>
		public double PositionError { get { return 2 * UserRangeError * mPositionDilution; } }
		#endregion

		#region Route
		public bool HasDestination { get { return !double.IsNaN(mDestinationLatitude); } }
		public double DestinationLatitude { get { return mDestinationLatitude; } }
		public double DestinationLongitude { get { return mDestinationLongitude; } }
		public string DestinationName { get { return mDestinationName; } }

		/// <summary>Distance to the destination, nautical miles.</summary>
		public double DestinationRange
		{
			get { return Distance(mLatitude, mLongitude, mDestinationLatitude, mDestinationLongitude) / MetersPerNauticalMile; }
		}

		/// <summary>Initial bearing to the destination, degrees true.</summary>
		public double DestinationBearing
		{
			get { return Bearing(mLatitude, mLongitude, mDestinationLatitude, mDestinationLongitude); }
		}

		/// <summary>Speed towards the destination, knots.</summary>
		public double ClosingVelocity
		{
			get { return mSpeed * Math.Cos(Radians(mCourse - DestinationBearing)); }
		}

		/// <summary>
		/// Distance off the great circle from the start position to the destination, nautical miles;
		/// positive when the receiver is right of it (steer left).
		/// </summary>
		public double CrossTrackError
		{
			get
			{
				double travelled = Distance(mOriginLatitude, mOriginLongitude, mLatitude, mLongitude) / EarthRadius;
				double angle = Radians(Bearing(mOriginLatitude, mOriginLongitude, mLatitude, mLongitude) - Bearing(mOriginLatitude, mOriginLongitude, mDestinationLatitude, mDestinationLongitude));
				return Math.Asin(Math.Sin(travelled) * Math.Sin(angle)) * EarthRadius / MetersPerNauticalMile;
			}
		}

		/// <summary>Inside the arrival circle of the destination.</summary>
		public bool IsArrived { get { return DestinationRange <= ArrivalRadius; } }
		#endregion

		#region Spherical helpers
		public static double Radians(double degrees)
		{
			return degrees * Math.PI / 180.0;
		}

		public static double Degrees(double radians)
		{
			return radians * 180.0 / Math.PI;
		}

		/// <summary>Angle in [0, 360).</summary>
		public static double Normalize(double degrees)
		{
			return degrees - 360.0 * Math.Floor(degrees / 360.0);
		}

		/// <summary>Great-circle distance, meters.</summary>
		public static double Distance(double latitude1, double longitude1, double latitude2, double longitude2)
		{
			double dLat = Radians(latitude2 - latitude1);
			double dLon = Radians(longitude2 - longitude1);
			double h = Math.Pow(Math.Sin(dLat / 2), 2) + Math.Cos(Radians(latitude1)) * Math.Cos(Radians(latitude2)) * Math.Pow(Math.Sin(dLon / 2), 2);
			return 2 * EarthRadius * Math.Asin(Math.Min(1.0, Math.Sqrt(h)));
		}

		/// <summary>Initial great-circle bearing, degrees true.</summary>
		public static double Bearing(double latitude1, double longitude1, double latitude2, double longitude2)
		{
			double lat1 = Radians(latitude1);
			double lat2 = Radians(latitude2);
			double dLon = Radians(longitude2 - longitude1);
			return Normalize(Degrees(Math.Atan2(Math.Sin(dLon) * Math.Cos(lat2), Math.Cos(lat1) * Math.Sin(lat2) - Math.Sin(lat1) * Math.Cos(lat2) * Math.Cos(dLon))));
		}
		#endregion
	}
}
