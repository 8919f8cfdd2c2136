using System;
using System.Globalization;

namespace FenbeRex.Gps
{
	/// <summary>
	/// Represents one of the satellites a receiver reports: its pseudo-random code (PRC), place in the sky and signal.
	/// </summary>
	public class Satellite
	{
		#region Private Members

		private int pIndex;
		private int pPseudoRandomCode;
		/// <summary>
		/// Both angles start at zero degrees, so setting a zero value before any other raises no
		/// change event.
		/// </summary>
		private Azimuth pAzimuth = new Azimuth(0.0);
		private Angle pElevation = new Angle(0.0);
		private SignalToNoiseRatio pSignalToNoiseRatio;
		private bool pIsFixObtained;

		#endregion

		#region Events

		/// <summary>Occurs when the azimuth of the satellite has changed.</summary>
		public event SatelliteEventHandler AzimuthChanged;
		/// <summary>Occurs when the elevation of the satellite has changed.</summary>
		public event SatelliteEventHandler ElevationChanged;
		/// <summary>Occurs when the satellite is no longer used for the fix.</summary>
		public event SatelliteEventHandler FixLost;
		/// <summary>Occurs when the satellite comes to be used for the fix.</summary>
		public event SatelliteEventHandler FixObtained;
		/// <summary>Occurs when the pseudo-random code of the satellite has changed.</summary>
		public event SatelliteEventHandler PseudoRandomCodeChanged;
		/// <summary>Occurs when the signal-to-noise ratio of the satellite has changed.</summary>
		public event SatelliteEventHandler SignalToNoiseRatioChanged;

		#endregion

		#region Constructors

		/// <summary>
		/// Creates a new satellite at the given place in its collection.
		/// </summary>
		/// <param name="index">The place of the satellite in its collection (0 to 15).</param>
		public Satellite(int index)
		{
			pIndex = index;
		}

		#endregion

		#region Properties

		/// <summary>Gets the place of the satellite in its collection.</summary>
		public int Index
		{
			get
			{
				return pIndex;
			}
		}

		/// <summary>Gets or sets the pseudo-random code (PRC) that identifies the satellite; 0 when the place is vacant.</summary>
		public int PseudoRandomCode
		{
			get
			{
				return pPseudoRandomCode;
			}
			set
			{
				// Setting the same code again raises no event, so handlers only see real changes.
				if (pPseudoRandomCode == value)
					return;
				pPseudoRandomCode = value;
				// The field is updated before the event, so handlers reading e.Satellite see the
				// new value.
				if (PseudoRandomCodeChanged != null) PseudoRandomCodeChanged(this, new SatelliteEventArgs(this));
			}
		}

		/// <summary>Gets or sets the direction of the satellite, measured clockwise from true north.</summary>
		public Azimuth Azimuth
		{
			get
			{
				return pAzimuth;
			}
			set
			{
				// This compares degrees, not instances, so a new Azimuth with the same degrees
				// keeps the old instance and raises nothing.
				if (pAzimuth.DecimalDegrees == value.DecimalDegrees)
					return;
				pAzimuth = value;
				if (AzimuthChanged != null) AzimuthChanged(this, new SatelliteEventArgs(this));
			}
		}

		/// <summary>Gets or sets the height of the satellite above the horizon (0 to 90 degrees).</summary>
		public Angle Elevation
		{
			get
			{
				return pElevation;
			}
			set
			{
				if (pElevation.DecimalDegrees == value.DecimalDegrees)
					return;
				pElevation = value;
				if (ElevationChanged != null) ElevationChanged(this, new SatelliteEventArgs(this));
			}
		}

		/// <summary>Gets or sets the strength of the satellite's signal.</summary>
		public SignalToNoiseRatio SignalToNoiseRatio
		{
			get
			{
				return pSignalToNoiseRatio;
			}
			set
			{
				if (pSignalToNoiseRatio.Value == value.Value)
					return;
				pSignalToNoiseRatio = value;
				if (SignalToNoiseRatioChanged != null) SignalToNoiseRatioChanged(this, new SatelliteEventArgs(this));
			}
		}

		/// <summary>Gets or sets whether the satellite is used for the current fix.</summary>
		public bool IsFixObtained
		{
			get
			{
				return pIsFixObtained;
			}
			set
			{
				if (pIsFixObtained == value)
					return;
				pIsFixObtained = value;
				// Exactly one of FixObtained or FixLost fires per change. The flag starts false,
				// so an early false raises neither.
				if (pIsFixObtained)
				{
					if (FixObtained != null) FixObtained(this, new SatelliteEventArgs(this));
				}
				else
				{
					if (FixLost != null) FixLost(this, new SatelliteEventArgs(this));
				}
			}
		}

		#endregion

		#region Equality

		/// <summary>
		/// Determines whether this satellite has the given pseudo-random code.
		/// </summary>
		/// <param name="prc">The pseudo-random code to compare.</param>
		public bool Equals(int prc)
		{
			// This overload compares only the code and does not override object.Equals, so
			// collections still compare satellites by reference.
			return pPseudoRandomCode == prc;
		}

		#endregion

		/// <summary>
		/// Returns the satellite in the order of a GSV sentence: PRC, elevation, azimuth and signal-to-noise ratio.
		/// </summary>
		public override string ToString()
		{
			// The casts cut angles toward zero, and the invariant culture gives the same text in
			// every locale: elevation 45.9 and azimuth 270.4 are written as 45 and 270.
			return pPseudoRandomCode.ToString(CultureInfo.InvariantCulture) + ","
				+ ((int)pElevation.DecimalDegrees).ToString(CultureInfo.InvariantCulture) + ","
				+ ((int)pAzimuth.DecimalDegrees).ToString(CultureInfo.InvariantCulture) + ","
				+ pSignalToNoiseRatio.Value.ToString(CultureInfo.InvariantCulture);
		}
	}
}
