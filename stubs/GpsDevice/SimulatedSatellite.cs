// Part of the stand-in for a GPS device: one satellite of its simulated sky.
using System;

namespace GpsDevice
{
	/// <summary>
	/// A satellite whose elevation and azimuth follow a half-sidereal-day orbit, seen from the receiver.
	/// </summary>
	internal class SimulatedSatellite
	{
		/// <summary>A GPS satellite goes round twice a sidereal day.</summary>
		private const double OrbitSeconds = 43082.0;

		private int mPrn;
		private double mPhase;
		private double mAzimuthStart;
		private double mElevation;
		private double mAzimuth;
		private int mSignalToNoiseRatio;
		private bool mIsUsed;

		public SimulatedSatellite(int prn, double phase, double azimuthStart)
		{
			mPrn = prn;
			mPhase = phase;
			mAzimuthStart = azimuthStart;
		}

		/// <summary>Moves the satellite to where it stands at the given time.</summary>
		public void Update(DateTime utc)
		{
			double seconds = (utc - new DateTime(1970, 1, 1)).TotalSeconds;
			double turn = seconds / OrbitSeconds + mPhase;
			mElevation = 90.0 * Math.Sin(2 * Math.PI * (turn - Math.Floor(turn)));
			double azimuth = mAzimuthStart + (mPrn % 2 == 0 ? 1 : -1) * 360.0 * seconds / OrbitSeconds;
			mAzimuth = azimuth - 360.0 * Math.Floor(azimuth / 360.0);
			// the signal grows with the elevation and wavers a little
			mSignalToNoiseRatio = (int)Math.Round(25 + 20 * Math.Sin(mElevation * Math.PI / 180) + 2 * Math.Sin(seconds / 7.0 + mPrn));
		}

		public int Prn { get { return mPrn; } }
		public double Elevation { get { return mElevation; } }
		public double Azimuth { get { return mAzimuth; } }

		/// <summary>Above the horizon.</summary>
		public bool IsInView { get { return mElevation >= 0; } }

		/// <summary>Tracked (has a signal) from 3 degrees up.</summary>
		public bool IsTracked { get { return mElevation >= 3; } }

		public int SignalToNoiseRatio { get { return mSignalToNoiseRatio; } }

		/// <summary>Used in the fix (set by the receiver).</summary>
		public bool IsUsed
		{
			get { return mIsUsed; }
			set { mIsUsed = value; }
		}
	}
}
