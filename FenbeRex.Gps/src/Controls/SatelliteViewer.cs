/*
 * Draws a circular sky plot for a GPS receiver: a compass rose rotated for the chosen orientation,
 * a bearing arrow, and a marker for each satellite, placed by azimuth and elevation and colored by
 * signal-to-noise rating. CalculateSatellite turns each satellite's azimuth and elevation into an
 * offset from the control's center and caches it in SatelliteX and SatelliteY by satellite index;
 * OnPaint only reads those caches. The cache is rebuilt whenever the center, bearing, orientation,
 * receiver, or a satellite's azimuth or elevation changes. Each paint is composed on an off-screen
 * bitmap that the resize handler replaces, then copied to the screen in one call. Pens and brushes
 * are cached per color, rebuilt when a color property changes, and released in Dispose.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;

namespace FenbeRex.Gps.Controls
{
	public class SatelliteViewer : System.Windows.Forms.Control
	{
		/// <summary>
		/// Multiplier that turns degrees into the radians Math.Sin and Math.Cos expect (pi / 180).
		/// </summary>
		private const double RadiansPerDegree = 0.017453292519943295;

		/// <summary>
		/// Source of satellites and bearing; set only through the Receiver property so its events
		/// are hooked and unhooked in step.
		/// </summary>
		private Receiver oReceiver;

		#region "Constructors"

		#region "Dispose"
		/// <summary>
		/// When disposing is true, releases every cached GDI+ pen and brush and the off-screen
		/// bitmap before the base control cleans up.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Free other state (managed objects).
				oFixLinePen.Dispose();
				oCompassBrush.Dispose();
				oPrcBrush.Dispose();
				oBearingArrowPen.Dispose();
				oBearingLinePen.Dispose();
				oCompassOutlinePen.Dispose();
				oNoSignalOutlinePen.Dispose();
				oNoSignalBrush.Dispose();
				oPoorSignalOutlinePen.Dispose();
				oPoorSignalBrush.Dispose();
				oModerateSignalOutlinePen.Dispose();
				oModerateSignalBrush.Dispose();
				oGoodSignalOutlinePen.Dispose();
				oGoodSignalBrush.Dispose();
				if (OffScreenBitmap != null)
					OffScreenBitmap.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		/// <summary>
		/// Hooks the Resize event so the geometry fields, region and off-screen bitmap follow the
		/// control's size.
		/// </summary>
		[System.Diagnostics.DebuggerStepThrough()]
		private void InitializeComponent()
		{
			this.Resize += new System.EventHandler(this.SatelliteViewer_Resize);
		}

		/// <summary>
		/// Geometry cached from the last resize. For a 200x200 control, the quarters are 50 and the
		/// halves are 99, which places the inner ring at (50,50) with size 99.
		/// </summary>
		private int QuarterWidth;
		private int QuarterHeight;
		private int HalfWidth;
		private int HalfHeight;

		/// <summary>
		/// Paint target for each frame. The resize handler replaces it, and OnPaint creates it
		/// lazily if it is missing.
		/// </summary>
		private System.Drawing.Bitmap OffScreenBitmap;
		/// <summary>
		/// Computes the same geometry as the resize handler, then builds one pen or brush per color
		/// field from its initial value. Both fonts start as the control's own Font. The final
		/// resize call rebuilds the region and bitmap before the first paint.
		/// </summary>
		public SatelliteViewer()
		{
			try
			{
				InitializeComponent();
				oCompassFont = this.Font;
				oPseudoRandomCodeFont = this.Font;

				QuarterWidth = this.Width / 4;
				QuarterHeight = this.Height / 4;
				HalfWidth = (this.Width / 2) - 1;
				HalfHeight = (this.Height / 2) - 1;

				pCenterX = Convert.ToSingle(this.Width / 2d);
				pCenterY = Convert.ToSingle(this.Height / 2d);

				oFixLinePen = new System.Drawing.Pen(oFixLineColor);
				oBearingArrowPen = new System.Drawing.Pen(oBearingArrowColor);
				oCompassBrush = new System.Drawing.SolidBrush(oCompassColor);
				oPrcBrush = new System.Drawing.SolidBrush(oPseudoRandomCodeColor);
				oBearingLinePen = new System.Drawing.Pen(oBearingLineColor);
				oCompassOutlinePen = new System.Drawing.Pen(oCompassOutlineColor);
				oNoSignalOutlinePen = new System.Drawing.Pen(oNoSignalOutlineColor);
				oNoSignalBrush = new System.Drawing.SolidBrush(oNoSignalFillColor);
				oPoorSignalOutlinePen = new System.Drawing.Pen(oPoorSignalOutlineColor);
				oPoorSignalBrush = new System.Drawing.SolidBrush(oPoorSignalFillColor);
				oModerateSignalOutlinePen = new System.Drawing.Pen(oModerateSignalOutlineColor);
				oModerateSignalBrush = new System.Drawing.SolidBrush(oModerateSignalFillColor);
				oGoodSignalOutlinePen = new System.Drawing.Pen(oGoodSignalOutlineColor);
				oGoodSignalBrush = new System.Drawing.SolidBrush(oGoodSignalFillColor);

				SatelliteViewer_Resize(null, null);
			}
			catch
			{
				throw;
			}
		}
		#endregion

		#region "Properties"
		#region "CompassFont"
		private System.Drawing.Font oCompassFont;
		[System.ComponentModel.DefaultValue("Microsoft Sans Serif, 8.25pt")]
		public System.Drawing.Font CompassFont
		{
			get
			{
				return oCompassFont;
			}
			set
			{
				if (oCompassFont != null && oCompassFont.Equals(value))
					return;
				oCompassFont = value;
				Invalidate();
			}
		}
		#endregion

		#region "CenterX"
		/// <summary>
		/// Control-space X of the plot center, half the width. Changing it moves every cached
		/// satellite offset, since offsets scale by CenterX / 90.
		/// </summary>
		private double pCenterX;
		internal double CenterX
		{
			get
			{
				return pCenterX;
			}
			set
			{
				// An unchanged value returns early, which skips a full recalculation of all
				// satellites on resizes that keep the width.
				if (pCenterX == value)
					return;
				try
				{
					pCenterX = value;
					if (oReceiver == null)
						return;
					foreach (Satellite oSatellite in oReceiver.Satellites)
					{
						CalculateSatellite(oSatellite);
					}
				}
				catch (Exception)
				{
					// Two threads may try to write this at the same time
				}
			}
		}
		#endregion

		#region "CenterY"
		/// <summary>
		/// Control-space Y of the plot center; it scales the vertical satellite offsets by CenterY
		/// / 90, just as CenterX scales the horizontal ones.
		/// </summary>
		private double pCenterY;
		internal double CenterY
		{
			get
			{
				return pCenterY;
			}
			set
			{
				if (pCenterY == value)
					return;
				try
				{
					pCenterY = value;
					if (oReceiver == null)
						return;
					foreach (Satellite oSatellite in oReceiver.Satellites)
					{
						CalculateSatellite(oSatellite);
					}
				}
				catch (Exception)
				{
					// Two threads may try to write this at the same time
				}
			}
		}
		#endregion

		#region "Font"
		public override System.Drawing.Font Font
		{
			get
			{
				return base.Font;
			}
			set
			{
				base.Font = value;
			}
		}
		#endregion

		#region "Orientation"
		/// <summary>
		/// NorthUp keeps north at the top; BearingUp rotates the plot so the current Bearing points
		/// up. Both OnPaint and CalculateSatellite switch on this value.
		/// </summary>
		private OrientationMode lOrientation = OrientationMode.BearingUp;
		[System.ComponentModel.DefaultValue(OrientationMode.BearingUp)]
		public OrientationMode Orientation
		{
			get
			{
				return lOrientation;
			}
			set
			{
				if (lOrientation == value)
					return;
				lOrientation = value;
				// Satellite offsets depend on orientation, so the cache must be rebuilt before the
				// repaint. Otherwise the markers would keep the old rotation while the rose turns.
				if (Receiver != null)
				{
					foreach (Satellite oSatellite in Receiver.Satellites)
					{
						CalculateSatellite(oSatellite);
					}
				}
				this.Invalidate();
			}
		}
		#endregion

		#region "Text"
		/// <summary>
		/// Hides the inherited Text: the getter always returns null and the setter discards the
		/// value, so the control never shows a caption.
		/// </summary>
		public new string Text
		{
			get
			{
				return null;
			}
			set
			{
			}
		}
		#endregion

		#region "RegionBorder"
		/// <summary>
		/// Pixels the circular clip region extends past each edge of the control. It is used only
		/// when RegionShape is Circular.
		/// </summary>
		private int lRegionBorder = 5;
		[System.ComponentModel.DefaultValue(5)]
		public int RegionBorder
		{
			get
			{
				return lRegionBorder;
			}
			set
			{
				if (lRegionBorder == value)
					return;
				// The region is built from this value, so it is rebuilt at once instead of waiting
				// for the next resize.
				lRegionBorder = value;
				UpdateRegionShape();
			}
		}
		#endregion

		#region "RegionShape"
		private RegionShapeMode lRegionShape = RegionShapeMode.Circular;
		[System.ComponentModel.DefaultValue("Square")]
		public RegionShapeMode RegionShape
		{
			get
			{
				return lRegionShape;
			}
			set
			{
				if (lRegionShape == value)
					return;
				lRegionShape = value;
				UpdateRegionShape();
			}
		}
		#endregion

		#region "PseudoRandomCodeFont"
		private System.Drawing.Font oPseudoRandomCodeFont;
		[System.ComponentModel.DefaultValue("Microsoft Sans Serif, 8.25pt")]
		public System.Drawing.Font PseudoRandomCodeFont
		{
			get
			{
				return oPseudoRandomCodeFont;
			}
			set
			{
				if (oPseudoRandomCodeFont != null && oPseudoRandomCodeFont.Equals(value))
					return;
				oPseudoRandomCodeFont = value;
				Invalidate();
			}
		}
		#endregion

		#region "Bearing"
		/// <summary>
		/// Current travel bearing in degrees. In BearingUp mode it rotates both the compass rose
		/// and the satellite positions.
		/// </summary>
		private double oBearing = 0;
		[System.ComponentModel.DefaultValue("0")]
		public double Bearing
		{
			get
			{
				return oBearing;
			}
			set
			{
				if (oBearing == value)
					return;
				// The cache is rebuilt on every change, even in NorthUp mode where
				// CalculateSatellite ignores oBearing, so the cache stays valid if the orientation
				// is switched later.
				oBearing = value;
				if (oReceiver != null)
				{
					foreach (Satellite oSatellite in oReceiver.Satellites)
					{
						CalculateSatellite(oSatellite);
					}
				}
				this.Invalidate();
			}
		}
		#endregion

		#region "DestinationBearing"
		/// <summary>
		/// Target bearing in degrees. It affects only the arrow in BearingUp mode, so a change
		/// needs a repaint but no satellite recalculation.
		/// </summary>
		private double oDestinationBearing = 0;
		[System.ComponentModel.DefaultValue("0")]
		public double DestinationBearing
		{
			get
			{
				return oDestinationBearing;
			}
			set
			{
				if (oDestinationBearing == value)
					return;
				oDestinationBearing = value;
				this.Invalidate();
			}
		}
		#endregion

		#region "IsCompassVisible"
		private bool bIsCompassVisible = true;
		[System.ComponentModel.DefaultValue(true)]
		public bool IsCompassVisible
		{
			get
			{
				return bIsCompassVisible;
			}
			set
			{
				if (bIsCompassVisible == value)
					return;
				bIsCompassVisible = value;
				this.Invalidate();
			}
		}
		#endregion

		#region "IsSatellitePrcVisible"
		private bool bIsSatellitePrcVisible = true;
		[System.ComponentModel.DefaultValue(true)]
		public bool IsSatellitePrcVisible
		{
			get
			{
				return bIsSatellitePrcVisible;
			}
			set
			{
				if (bIsSatellitePrcVisible == value)
					return;
				bIsSatellitePrcVisible = value;
				this.Invalidate();
			}
		}
		#endregion

		#region "NoSignalFillColor"
		private System.Drawing.Color oNoSignalFillColor = System.Drawing.Color.FromArgb(128, 128, 128);
		[System.ComponentModel.DefaultValue("200, 128, 128")]
		public System.Drawing.Color NoSignalFillColor
		{
			get
			{
				return oNoSignalFillColor;
			}
			set
			{
				if (oNoSignalFillColor.Equals(value))
					return;
				oNoSignalFillColor = value;
				// Each color setter disposes the old GDI+ object before making a new one from the
				// new color. This keeps exactly one live pen or brush per color field, and Dispose
				// relies on that.
				oNoSignalBrush.Dispose();
				oNoSignalBrush = new System.Drawing.SolidBrush(oNoSignalFillColor);
				this.Invalidate();
			}
		}
		#endregion

		#region "ForeColor"
		public override System.Drawing.Color ForeColor
		{
			get
			{
				return base.ForeColor;
			}
			set
			{
				// Copies the foreground color into the compass and code color fields so both
				// follow ForeColor.
				base.ForeColor = value;
				oCompassColor = value;
				oPseudoRandomCodeColor = value;
				this.Invalidate();
			}
		}
		#endregion

		#region "NoSignalOutlineColor"
		private System.Drawing.Color oNoSignalOutlineColor = System.Drawing.Color.FromArgb(0, 0, 0);
		[System.ComponentModel.DefaultValue("200, 0, 0")]
		public System.Drawing.Color NoSignalOutlineColor
		{
			get
			{
				return oNoSignalOutlineColor;
			}
			set
			{
				if (oNoSignalOutlineColor.Equals(value))
					return;
				oNoSignalOutlineColor = value;
				oNoSignalOutlinePen.Dispose();
				oNoSignalOutlinePen = new System.Drawing.Pen(oNoSignalOutlineColor);
				this.Invalidate();
			}
		}
		#endregion

		#region "BearingArrowColor"
		private System.Drawing.Color oBearingArrowColor = System.Drawing.Color.FromArgb(0, 0, 64);
		[System.ComponentModel.DefaultValue("64, 0, 0, 64")]
		public System.Drawing.Color BearingArrowColor
		{
			get
			{
				return oBearingArrowColor;
			}
			set
			{
				if (oBearingArrowColor.Equals(value))
					return;
				oBearingArrowColor = value;
				oBearingArrowPen.Dispose();
				oBearingArrowPen = new System.Drawing.Pen(oBearingArrowColor);
				this.Invalidate();
			}
		}
		#endregion

		#region "BearingLineColor"
		private System.Drawing.Color oBearingLineColor = System.Drawing.Color.FromArgb(128, 0, 0);
		[System.ComponentModel.DefaultValue("200, 128, 0, 0")]
		public System.Drawing.Color BearingLineColor
		{
			get
			{
				return oBearingLineColor;
			}
			set
			{
				if (oBearingLineColor.Equals(value))
					return;
				oBearingLineColor = value;
				oBearingLinePen.Dispose();
				oBearingLinePen = new System.Drawing.Pen(oBearingLineColor);
				this.Invalidate();
			}
		}
		#endregion

		#region "CompassOutlineColor"
		private System.Drawing.Color oCompassOutlineColor = System.Drawing.Color.FromArgb(0, 0, 0);
		[System.ComponentModel.DefaultValue("128, 0, 0, 0")]
		public System.Drawing.Color CompassOutlineColor
		{
			get
			{
				return oCompassOutlineColor;
			}
			set
			{
				if (oCompassOutlineColor.Equals(value))
					return;
				oCompassOutlineColor = value;
				oCompassOutlinePen.Dispose();
				oCompassOutlinePen = new System.Drawing.Pen(oCompassOutlineColor);
				this.Invalidate();
			}
		}
		#endregion

		#region "CompassColor"
		private System.Drawing.Color oCompassColor = System.Drawing.Color.FromArgb(0, 0, 0);
		[System.ComponentModel.DefaultValue("200, 0, 0")]
		public System.Drawing.Color CompassColor
		{
			get
			{
				return oCompassColor;
			}
			set
			{
				if (oCompassColor.Equals(value))
					return;
				oCompassColor = value;
				oCompassBrush.Dispose();
				oCompassBrush = new System.Drawing.SolidBrush(CompassColor);
				this.Invalidate();
			}
		}
		#endregion

		#region "PseudoRandomCodeColor"
		private System.Drawing.Color oPseudoRandomCodeColor = System.Drawing.Color.FromArgb(0, 0, 0);
		[System.ComponentModel.DefaultValue("200, 0, 0, 0")]
		public System.Drawing.Color PseudoRandomCodeColor
		{
			get
			{
				return oPseudoRandomCodeColor;
			}
			set
			{
				if (oPseudoRandomCodeColor.Equals(value))
					return;
				oPseudoRandomCodeColor = value;
				oPrcBrush.Dispose();
				oPrcBrush = new System.Drawing.SolidBrush(PseudoRandomCodeColor);
				this.Invalidate();
			}
		}
		#endregion

		#region "PoorSignalFillColor"
		private System.Drawing.Color oPoorSignalFillColor = System.Drawing.Color.FromArgb(255, 0, 0);
		[System.ComponentModel.DefaultValue("200, 255, 0")]
		public System.Drawing.Color PoorSignalFillColor
		{
			get
			{
				return oPoorSignalFillColor;
			}
			set
			{
				if (oPoorSignalFillColor.Equals(value))
					return;
				oPoorSignalFillColor = value;
				oPoorSignalBrush.Dispose();
				oPoorSignalBrush = new System.Drawing.SolidBrush(oPoorSignalFillColor);
				this.Invalidate();
			}
		}
		#endregion

		#region "PoorSignalOutlineColor"
		private System.Drawing.Color oPoorSignalOutlineColor = System.Drawing.Color.FromArgb(0, 0, 0);
		[System.ComponentModel.DefaultValue("200, 0, 0, 0")]
		public System.Drawing.Color PoorSignalOutlineColor
		{
			get
			{
				return oPoorSignalOutlineColor;
			}
			set
			{
				if (oPoorSignalOutlineColor.Equals(value))
					return;
				oPoorSignalOutlineColor = value;
				oPoorSignalOutlinePen.Dispose();
				oPoorSignalOutlinePen = new System.Drawing.Pen(oPoorSignalOutlineColor);
				this.Invalidate();
			}
		}
		#endregion

		#region "ModerateSignalFillColor"
		private System.Drawing.Color oModerateSignalFillColor = System.Drawing.Color.FromArgb(255, 255, 0);
		[System.ComponentModel.DefaultValue("200, 255, 255")]
		public System.Drawing.Color ModerateSignalFillColor
		{
			get
			{
				return oModerateSignalFillColor;
			}
			set
			{
				if (oModerateSignalFillColor.Equals(value))
					return;
				oModerateSignalFillColor = value;
				oModerateSignalBrush.Dispose();
				oModerateSignalBrush = new System.Drawing.SolidBrush(oModerateSignalFillColor);
				this.Invalidate();
			}
		}
		#endregion

		#region "ModerateSignalOutlineColor"
		private System.Drawing.Color oModerateSignalOutlineColor = System.Drawing.Color.FromArgb(0, 0, 0);
		[System.ComponentModel.DefaultValue("200, 0, 0")]
		public System.Drawing.Color ModerateSignalOutlineColor
		{
			get
			{
				return oModerateSignalOutlineColor;
			}
			set
			{
				if (oModerateSignalOutlineColor.Equals(value))
					return;
				oModerateSignalOutlineColor = value;
				oModerateSignalOutlinePen.Dispose();
				oModerateSignalOutlinePen = new System.Drawing.Pen(oModerateSignalOutlineColor);
				this.Invalidate();
			}
		}
		#endregion

		#region "GoodSignalFillColor"
		private System.Drawing.Color oGoodSignalFillColor = System.Drawing.Color.FromArgb(0, 255, 0);
		[System.ComponentModel.DefaultValue("200, 0, 255")]
		public System.Drawing.Color GoodSignalFillColor
		{
			get
			{
				return oGoodSignalFillColor;
			}
			set
			{
				if (oGoodSignalFillColor.Equals(value))
					return;
				oGoodSignalFillColor = value;
				oGoodSignalBrush.Dispose();
				oGoodSignalBrush = new System.Drawing.SolidBrush(oGoodSignalFillColor);
				this.Invalidate();
			}
		}
		#endregion

		#region "GoodSignalOutlineColor"
		private System.Drawing.Color oGoodSignalOutlineColor = System.Drawing.Color.FromArgb(0, 0, 0);
		[System.ComponentModel.DefaultValue("200, 0, 0")]
		public System.Drawing.Color GoodSignalOutlineColor
		{
			get
			{
				return oGoodSignalOutlineColor;
			}
			set
			{
				if (oGoodSignalOutlineColor.Equals(value))
					return;
				oGoodSignalOutlineColor = value;
				oGoodSignalOutlinePen.Dispose();
				oGoodSignalOutlinePen = new System.Drawing.Pen(oGoodSignalOutlineColor);
				this.Invalidate();
			}
		}
		#endregion

		#region "FixLineColor"
		private System.Drawing.Color oFixLineColor = System.Drawing.Color.FromArgb(0, 255, 0);
		[System.ComponentModel.DefaultValue("200, 0, 255")]
		public System.Drawing.Color FixLineColor
		{
			get
			{
				return oFixLineColor;
			}
			set
			{
				if (oFixLineColor.Equals(value))
					return;
				oFixLineColor = value;
				oFixLinePen.Dispose();
				oFixLinePen = new System.Drawing.Pen(oFixLineColor);
				this.Invalidate();
			}
		}
		#endregion

		#region "Receiver"
		/// <summary>
		/// Replacing the receiver first unhooks all nine handlers from the old one, so it can no
		/// longer trigger recalculation or repaints here. A null value leaves the viewer detached
		/// and drawing only the rose.
		/// </summary>
		public Receiver Receiver
		{
			get
			{
				return oReceiver;
			}
			set
			{
				if (oReceiver != null)
				{
					oReceiver.Connected -= new System.EventHandler(SatelliteViewer_NeedRedraw);
					oReceiver.Disconnected -= new System.EventHandler(SatelliteViewer_NeedRedraw);
					oReceiver.SatelliteAzimuthChanged -= new FenbeRex.Gps.SatelliteEventHandler(oReceiver_SatelliteAzimuthChanged);
					// Elevation changes are routed to the azimuth handler because a satellite's
					// position depends on both angles and must be recalculated either way.
					oReceiver.SatelliteElevationChanged -= new FenbeRex.Gps.SatelliteEventHandler(oReceiver_SatelliteAzimuthChanged);
					// Fix, code and signal changes alter only how a marker looks, not where it
					// sits, so these route to a plain repaint.
					oReceiver.SatelliteFixLost -= new FenbeRex.Gps.SatelliteEventHandler(oReceiver_SatelliteChanged);
					oReceiver.SatelliteFixObtained -= new FenbeRex.Gps.SatelliteEventHandler(oReceiver_SatelliteChanged);
					oReceiver.SatellitePseudoRandomCodeChanged -= new FenbeRex.Gps.SatelliteEventHandler(oReceiver_SatelliteChanged);
					oReceiver.SatelliteSignalToNoiseRatioChanged -= new FenbeRex.Gps.SatelliteEventHandler(oReceiver_SatelliteChanged);
					oReceiver.BearingChanged -= new FenbeRex.Gps.AzimuthEventHandler(oReceiver_BearingChanged);
				}
				oReceiver = value;
				if (value == null)
					return;
				oReceiver.Connected += new System.EventHandler(SatelliteViewer_NeedRedraw);
				oReceiver.Disconnected += new System.EventHandler(SatelliteViewer_NeedRedraw);
				oReceiver.SatelliteAzimuthChanged += new FenbeRex.Gps.SatelliteEventHandler(oReceiver_SatelliteAzimuthChanged);
				oReceiver.SatelliteElevationChanged += new FenbeRex.Gps.SatelliteEventHandler(oReceiver_SatelliteAzimuthChanged);
				oReceiver.SatelliteFixLost += new FenbeRex.Gps.SatelliteEventHandler(oReceiver_SatelliteChanged);
				oReceiver.SatelliteFixObtained += new FenbeRex.Gps.SatelliteEventHandler(oReceiver_SatelliteChanged);
				oReceiver.SatellitePseudoRandomCodeChanged += new FenbeRex.Gps.SatelliteEventHandler(oReceiver_SatelliteChanged);
				oReceiver.SatelliteSignalToNoiseRatioChanged += new FenbeRex.Gps.SatelliteEventHandler(oReceiver_SatelliteChanged);
				oReceiver.BearingChanged += new FenbeRex.Gps.AzimuthEventHandler(oReceiver_BearingChanged);
				// Fills the offset cache for every satellite the new receiver already reports,
				// because no change event will arrive for them until their values move.
				foreach (Satellite oSatellite in oReceiver.Satellites)
				{
					CalculateSatellite(oSatellite);
				}
				// Runs the resize logic to refresh geometry, region and bitmap, and to request a
				// repaint with the new data.
				SatelliteViewer_Resize(null, null);
			}

		}
		#endregion
		#endregion

		#region "Overrides"
		/// <summary>
		/// Recomputes the cached geometry, then sets CenterX and CenterY through their setters so
		/// the satellite cache is rebuilt for the new size. The rounding differs: CenterX and
		/// CenterY keep the half-pixel (a width of 201 gives 100.5), while HalfWidth uses integer
		/// division minus one (99).
		/// </summary>
		private void SatelliteViewer_Resize(object sender, System.EventArgs e)
		{
			try
			{
				QuarterWidth = this.Width / 4;
				HalfWidth = (this.Width / 2) - 1;
				QuarterHeight = this.Height / 4;
				HalfHeight = (this.Height / 2) - 1;
				CenterX = Convert.ToSingle(this.Width / 2d);
				CenterY = Convert.ToSingle(this.Height / 2d);
				UpdateRegionShape();

				// Bitmap throws on a zero dimension, so a collapsed control keeps its old bitmap
				// and skips the repaint.
				if (ClientSize.Width > 0 & ClientSize.Height > 0)
				{
					if (OffScreenBitmap != null)
						OffScreenBitmap.Dispose();
					OffScreenBitmap = new System.Drawing.Bitmap(ClientSize.Width, ClientSize.Height);
					Invalidate();
				}
			}
			catch (Exception ex)
			{
				// Any failure from geometry, region or bitmap creation is rethrown wrapped, with
				// the original as the inner exception.
				throw new Exception("Unable to resize: ", ex);
			}
		}

		/// <summary>
		/// Square clears the region so the whole rectangle shows. Circular clips the control to an
		/// ellipse grown by RegionBorder on every side: with a border of 5 on a 200x200 control,
		/// the ellipse spans -5 to 205, which keeps the edge of the drawn outline ring visible.
		/// </summary>
		private void UpdateRegionShape()
		{
			if (lRegionShape == RegionShapeMode.Square)
			{
				this.Region = null;
				return;
			}
			// The circle of the compass, widened by the border so its outline is not cut
			System.Drawing.Drawing2D.GraphicsPath oRegionPath = new System.Drawing.Drawing2D.GraphicsPath();
			oRegionPath.AddEllipse(-lRegionBorder, -lRegionBorder, Width + 2 * lRegionBorder, Height + 2 * lRegionBorder);
			this.Region = new System.Drawing.Region(oRegionPath);
		}
		#endregion

		/// <summary>
		/// Extension point called at the end of each paint with a Graphics for the off-screen
		/// bitmap. An override draws over everything, and its output reaches the screen in the same
		/// copy.
		/// </summary>
		public virtual void OnPaintAdornments(System.Windows.Forms.PaintEventArgs pe)
		{
		}

		/// <summary>
		/// Centers text on a point but shifts it back inside the control when it would overflow.
		/// For example, 20-pixel-wide text centered at x=5 would start at -5 and is moved to 0; on
		/// a 200-wide control, centering at x=195 would end at 205 and is moved to start at 180.
		/// The vertical check works the same way against Height.
		/// </summary>
		private void DrawCenteredText(System.Drawing.Graphics g, string text, System.Drawing.Font font, System.Drawing.Brush brush, double centerX, double centerY)
		{
			// Measure size of the text so we can center it
			SizeF textSize = g.MeasureString(text, font);

			double X = centerX - (textSize.Width / 2);

			// Bound it so it doesn't draw off the edge of the control
			if (X < 0)
			{
				X = 0;
			}

			if (X + textSize.Width > this.Width)
			{
				X = this.Width - textSize.Width;
			}

			// Center it vertically
			double Y = centerY - (textSize.Height / 2);

			// Bound it so it doesn't draw off the edge of the control
			if (Y < 0)
			{
				Y = 0;
			}

			if (Y + textSize.Height > this.Height)
			{
				Y = this.Height - textSize.Height;
			}

			// Draw the text at the bounded position
			g.DrawString(text, font, brush, (float)X, (float)Y);
		}

		/// <summary>
		/// Left empty because OnPaint clears and fills the whole bitmap itself. A separate
		/// background erase would only draw over the screen before the bitmap copy.
		/// </summary>
		protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs e)
		{
		}

		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			// Nothing can be drawn into a zero-sized bitmap, so paints of a collapsed control are
			// skipped.
			if (ClientSize.Width < 1 | ClientSize.Height < 1)
				return;
			if (OffScreenBitmap == null)
				OffScreenBitmap = new System.Drawing.Bitmap(ClientSize.Width, ClientSize.Height);

			System.Drawing.Graphics gfDC = System.Drawing.Graphics.FromImage(OffScreenBitmap);

			// fHeadingOffset is the angle added to every compass direction. With sin for X and cos
			// for Y, 180 puts direction 0 at the top (cos 180 = -1, and screen Y grows downward)
			// and direction 90 on the right. BearingUp adds Bearing, so with a bearing of 90 east
			// lands at 180 and shows at the top.
			double fHeadingOffset = 0;
			double fX = 0;
			double fY = 0;
			double fEndX = 0;
			double fEndY = 0;
			double fTextHeadingOffset = 0;

			switch (Orientation)
			{
				case OrientationMode.NorthUp:
					fHeadingOffset = 180;
					break;
				case OrientationMode.BearingUp:
					fHeadingOffset = Convert.ToSingle(180 + Bearing);
					break;
			}

			//'Circle backdrop
			gfDC.Clear(this.BackColor);

			// The outer ring marks the horizon. The inner ring, half the size, sits where
			// CalculateSatellite puts a satellite at 45 degrees elevation, since its radius is (90
			// - 45) / 90 of the half-size.
			gfDC.DrawEllipse(oCompassOutlinePen, 0, 0, Width - 1, Height - 1);
			gfDC.DrawEllipse(oCompassOutlinePen, QuarterWidth, QuarterHeight, HalfWidth, HalfHeight);


			//'North and south line
			fX = Convert.ToSingle(System.Math.Sin((fHeadingOffset - 0) * RadiansPerDegree) * CenterX);
			// Each axis line runs across the full ellipse, from the point at angle offset to the
			// point at offset - 180. Its labels are placed 5 pixels inside the rim, so
			// DrawCenteredText rarely has to clamp them.
			fY = Convert.ToSingle(System.Math.Cos((fHeadingOffset - 0) * RadiansPerDegree) * CenterY);
			fEndX = Convert.ToSingle(System.Math.Sin((fHeadingOffset - 180) * RadiansPerDegree) * CenterX);
			fEndY = Convert.ToSingle(System.Math.Cos((fHeadingOffset - 180) * RadiansPerDegree) * CenterY);
			gfDC.DrawLine(oCompassOutlinePen, (int)(CenterX + fX), (int)(CenterY + fY), (int)(CenterX + fEndX), (int)(CenterY + fEndY));
			if (IsCompassVisible == true)
			{
				fX = Convert.ToSingle(System.Math.Sin((fHeadingOffset - 0) * RadiansPerDegree) * (CenterX - 5));
				fY = Convert.ToSingle(System.Math.Cos((fHeadingOffset - 0) * RadiansPerDegree) * (CenterY - 5));
				fEndX = Convert.ToSingle(System.Math.Sin((fHeadingOffset - 180) * RadiansPerDegree) * (CenterX - 5));
				fEndY = Convert.ToSingle(System.Math.Cos((fHeadingOffset - 180) * RadiansPerDegree) * (CenterY - 5));
				// Falls back to a fixed font if a caller set CompassFont to null, so the labels
				// can still be measured and drawn.
				if (oCompassFont == null)
					oCompassFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular);
				DrawCenteredText(gfDC, "N", oCompassFont, oCompassBrush, (CenterX + fX), (CenterY + fY));
				DrawCenteredText(gfDC, "S", oCompassFont, oCompassBrush, (CenterX + fEndX), (CenterY + fEndY));
			}
			//'East and west, ignore pass to North Bound
			fX = Convert.ToSingle(System.Math.Sin((fHeadingOffset - 90) * RadiansPerDegree) * CenterX);
			fY = Convert.ToSingle(System.Math.Cos((fHeadingOffset - 90) * RadiansPerDegree) * CenterY);
			fEndX = Convert.ToSingle(System.Math.Sin((fHeadingOffset - 270) * RadiansPerDegree) * CenterX);
			fEndY = Convert.ToSingle(System.Math.Cos((fHeadingOffset - 270) * RadiansPerDegree) * CenterY);
			gfDC.DrawLine(oCompassOutlinePen, (int)(CenterX + fX), (int)(CenterY + fY), (int)(CenterX + fEndX), (int)(CenterY + fEndY));
			if (IsCompassVisible == true)
			{
				fX = Convert.ToSingle(System.Math.Sin((fHeadingOffset - 90) * RadiansPerDegree) * (CenterX - 5));
				fY = Convert.ToSingle(System.Math.Cos((fHeadingOffset - 90) * RadiansPerDegree) * (CenterY - 5));
				fEndX = Convert.ToSingle(System.Math.Sin((fHeadingOffset - 270) * RadiansPerDegree) * (CenterX - 5));
				fEndY = Convert.ToSingle(System.Math.Cos((fHeadingOffset - 270) * RadiansPerDegree) * (CenterY - 5));
				DrawCenteredText(gfDC, "E", oCompassFont, oCompassBrush, (CenterX + fX), (CenterY + fY));
				DrawCenteredText(gfDC, "W", oCompassFont, oCompassBrush, (CenterX + fEndX), (CenterY + fEndY));
			}
			//'NorthEast and southwest, ignore pass to North Bound
			fX = Convert.ToSingle(System.Math.Sin((fHeadingOffset - 45) * RadiansPerDegree) * (CenterX - 0));
			fY = Convert.ToSingle(System.Math.Cos((fHeadingOffset - 45) * RadiansPerDegree) * (CenterY - 0));
			fEndX = Convert.ToSingle(System.Math.Sin((fHeadingOffset - 225) * RadiansPerDegree) * (CenterX - 0));
			fEndY = Convert.ToSingle(System.Math.Cos((fHeadingOffset - 225) * RadiansPerDegree) * (CenterY - 0));
			gfDC.DrawLine(oCompassOutlinePen, (int)(CenterX + fX), (int)(CenterY + fY), (int)(CenterX + fEndX), (int)(CenterY + fEndY));
			if (IsCompassVisible == true)
			{
				fX = Convert.ToSingle(System.Math.Sin((fHeadingOffset - 45) * RadiansPerDegree) * (CenterX - 5));
				fY = Convert.ToSingle(System.Math.Cos((fHeadingOffset - 45) * RadiansPerDegree) * (CenterY - 5));
				fEndX = Convert.ToSingle(System.Math.Sin((fHeadingOffset - 225) * RadiansPerDegree) * (CenterX - 5));
				fEndY = Convert.ToSingle(System.Math.Cos((fHeadingOffset - 225) * RadiansPerDegree) * (CenterY - 5));
				DrawCenteredText(gfDC, "NE", oCompassFont, oCompassBrush, (CenterX + fX), (CenterY + fY));
				DrawCenteredText(gfDC, "SW", oCompassFont, oCompassBrush, (CenterX + fEndX), (CenterY + fEndY));
			}
			//'SouthEast and northwest, ignore pass to North Bound
			fX = Convert.ToSingle(System.Math.Sin((fHeadingOffset - 135) * RadiansPerDegree) * CenterX);
			fY = Convert.ToSingle(System.Math.Cos((fHeadingOffset - 135) * RadiansPerDegree) * CenterY);
			fEndX = Convert.ToSingle(System.Math.Sin((fHeadingOffset - 315) * RadiansPerDegree) * CenterX);
			fEndY = Convert.ToSingle(System.Math.Cos((fHeadingOffset - 315) * RadiansPerDegree) * CenterY);
			gfDC.DrawLine(oCompassOutlinePen, (int)(CenterX + fX), (int)(CenterY + fY), (int)(CenterX + fEndX), (int)(CenterY + fEndY));
			if (IsCompassVisible == true)
			{
				fX = Convert.ToSingle(System.Math.Sin((fHeadingOffset - 135) * RadiansPerDegree) * (CenterX - 5));
				fY = Convert.ToSingle(System.Math.Cos((fHeadingOffset - 135) * RadiansPerDegree) * (CenterY - 5));
				fEndX = Convert.ToSingle(System.Math.Sin((fHeadingOffset - 315) * RadiansPerDegree) * (CenterX - 5));
				fEndY = Convert.ToSingle(System.Math.Cos((fHeadingOffset - 315) * RadiansPerDegree) * (CenterY - 5));
				DrawCenteredText(gfDC, "SE", oCompassFont, oCompassBrush, (CenterX + fX), (CenterY + fY));
				DrawCenteredText(gfDC, "NW", oCompassFont, oCompassBrush, (CenterX + fEndX), (CenterY + fEndY));
			}
			// In BearingUp mode the direction of travel is always straight up, so a fixed line
			// from the center to the top edge marks it.
			if (Orientation == OrientationMode.BearingUp)
				gfDC.DrawLine(oBearingLinePen, (int)(CenterX), (int)CenterY, (int)CenterX, 0);

			// With no receiver there is nothing more to plot, but adornments still run and the
			// frame is still copied, so the rose stays visible.
			if (Receiver == null)
			{
				OnPaintAdornments(new System.Windows.Forms.PaintEventArgs(gfDC, e.ClipRectangle));
				e.Graphics.DrawImage(OffScreenBitmap, 0, 0);
				gfDC.Dispose();
				return;
			}

			//'Bearing Indicator
			switch (Orientation)
			{
				// NorthUp points the arrow at the current Bearing (offset 180 - Bearing: a bearing
				// of 90 gives 90, which is the right side). BearingUp points it at the destination
				// relative to travel: 180 + Bearing - DestinationBearing is 180, straight up, when
				// the two are equal.
				case OrientationMode.NorthUp:
					fTextHeadingOffset = fHeadingOffset - oBearing;
					break;
				case OrientationMode.BearingUp:
					fTextHeadingOffset = fHeadingOffset - oDestinationBearing;
					break;
			}

			// The arrow shaft ends 10 pixels inside the rim. Its two barbs run back to points 3
			// degrees either side at 20 pixels inside the rim, which forms the head.
			fX = Convert.ToSingle(System.Math.Sin(fTextHeadingOffset * RadiansPerDegree) * (CenterX - 10));
			fY = Convert.ToSingle(System.Math.Cos(fTextHeadingOffset * RadiansPerDegree) * (CenterY - 10));
			gfDC.DrawLine(oBearingArrowPen, (int)(CenterX), (int)(CenterY), (int)(CenterX + fX), (int)(CenterY + fY));
			fEndX = Convert.ToSingle(System.Math.Sin((fTextHeadingOffset - 3) * RadiansPerDegree) * (CenterX - 20));
			fEndY = Convert.ToSingle(System.Math.Cos((fTextHeadingOffset - 3) * RadiansPerDegree) * (CenterY - 20));
			gfDC.DrawLine(oBearingArrowPen, (int)(CenterX + fX), (int)(CenterY + fY), (int)(CenterX + fEndX), (int)(CenterY + fEndY));
			fEndX = Convert.ToSingle(System.Math.Sin((fTextHeadingOffset + 3) * RadiansPerDegree) * (CenterX - 20));
			fEndY = Convert.ToSingle(System.Math.Cos((fTextHeadingOffset + 3) * RadiansPerDegree) * (CenterY - 20));
			gfDC.DrawLine(oBearingArrowPen, (int)(CenterX + fX), (int)(CenterY + fY), (int)(CenterX + fEndX), (int)(CenterY + fEndY));

			// IsWaitingForData draws a centered status message over the rose while the receiver
			// has no data yet.
			if (oReceiver.IsWaitingForData)
				DrawCenteredText(gfDC, "Acquiring, please wait...", oCompassFont, oCompassBrush, CenterX, CenterY);


			//'Satellite Dots
			foreach (Satellite oSatellite in this.Receiver.Satellites)
			{
				// Index selects the cached offsets; it must fall within 0..32, the bounds of the
				// offset arrays.
				int SatelliteIndex = oSatellite.Index;

				//'Draw Fix Line
				if (oSatellite.Azimuth.DecimalDegrees > 0 & oSatellite.IsFixObtained)
					gfDC.DrawLine(oFixLinePen, (int)(CenterX + SatelliteX[SatelliteIndex]), (int)(CenterY + SatelliteY[SatelliteIndex]), (int)CenterX, (int)CenterY);
			}

			//'Draw Satellites
			foreach (Satellite oSatellite in oReceiver.Satellites)
			{
				int SatelliteIndex = oSatellite.Index;

				double fSatX = this.CenterX + SatelliteX[SatelliteIndex];
				double fSatY = this.CenterY + SatelliteY[SatelliteIndex];

				// Only satellites with azimuth and elevation both above zero get a marker; a value
				// of exactly 0 is treated as no position.
				if (oSatellite.Azimuth.DecimalDegrees > 0 & oSatellite.Elevation.DecimalDegrees > 0)
				{
					System.Drawing.Brush oBrush = null;
					System.Drawing.Pen oPen = null;

					// Rating selects the fill and outline pair. Any rating outside the four named
					// ones is drawn with the Good colors.
					switch (oSatellite.SignalToNoiseRatio.Rating)
					{
						case SignalToNoiseRatioRating.None:
							oBrush = oNoSignalBrush;
							oPen = oNoSignalOutlinePen;
							break;
						case SignalToNoiseRatioRating.Poor:
							oBrush = oPoorSignalBrush;
							oPen = oPoorSignalOutlinePen;
							break;
						case SignalToNoiseRatioRating.Moderate:
							oBrush = oModerateSignalBrush;
							oPen = oModerateSignalOutlinePen;
							break;
						case SignalToNoiseRatioRating.Good:
							oBrush = oGoodSignalBrush;
							oPen = oGoodSignalOutlinePen;
							break;
						default:
							oBrush = oGoodSignalBrush;
							oPen = oGoodSignalOutlinePen;
							break;
					}

					// Marker size scales with the control. On a 200x200 control the ellipse is 8x8
					// (200 / 23.7 = 8.44, rounded to 8), and each side panel is 4 wide and 14 tall
					// (200 / 14.8125 = 13.50, rounded to 14). The panels span x-8 to x-4 and x+4
					// to x+8, so they flank the circle, which spans x-4 to x+4.
					int RectangleHeight = Convert.ToInt32(this.Height / 14.8125);
					int RectangleWidth = Convert.ToInt32(this.Width / 23.7);
					int EllipseSize = Convert.ToInt32(this.Width / 23.7);

					//'Draw the Point, with a diameter of ObjSizeX
					gfDC.FillEllipse(oBrush, (int)(fSatX - (RectangleWidth / 2d)), (int)(fSatY - (EllipseSize / 2d)),
						RectangleWidth, EllipseSize);
					gfDC.FillRectangle(oBrush, (int)(fSatX - RectangleWidth), (int)(fSatY - (RectangleHeight / 2d)), RectangleWidth / 2, RectangleHeight);
					gfDC.FillRectangle(oBrush, (int)(fSatX + (RectangleWidth / 2d)), (int)(fSatY - (RectangleHeight / 2d)), RectangleWidth / 2, RectangleHeight);

					//'Draw an outlined circle
					gfDC.DrawEllipse(oPen, (int)(fSatX - (RectangleWidth / 2d)), (int)(fSatY - (EllipseSize / 2d)),
						RectangleWidth, EllipseSize);
					gfDC.DrawRectangle(oPen, (int)(fSatX - RectangleWidth), (int)(fSatY - (RectangleHeight / 2d)), RectangleWidth / 2, RectangleHeight);
					gfDC.DrawRectangle(oPen, (int)(fSatX + (RectangleWidth / 2d)), (int)(fSatY - (RectangleHeight / 2d)), RectangleWidth / 2, RectangleHeight);

					//'Draw the PseudoRandomCode in the middle of the circle
					if (IsSatellitePrcVisible == true)
					{
						if (oPseudoRandomCodeFont == null)
							oPseudoRandomCodeFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular);
						// The code label is centered one panel height below the marker, so it sits
						// beneath the marker rather than on it. The invariant culture keeps the
						// digits the same on every system.
						DrawCenteredText(gfDC, oSatellite.PseudoRandomCode.ToString(CultureInfo.InvariantCulture), oPseudoRandomCodeFont, oPrcBrush, fSatX, fSatY + RectangleHeight);
					}
				}
			}
			OnPaintAdornments(new System.Windows.Forms.PaintEventArgs(gfDC, e.ClipRectangle));
			// The finished frame reaches the screen in one copy, and the Graphics for the bitmap
			// is released each paint while the bitmap itself is kept.
			e.Graphics.DrawImage(OffScreenBitmap, 0, 0);
			gfDC.Dispose();
		}

		/// <summary>
		/// Connection changes alter no position, but they change what OnPaint shows, such as the
		/// acquiring message, so a repaint is enough.
		/// </summary>
		private void SatelliteViewer_NeedRedraw(object Sender, System.EventArgs e)
		{
			this.Invalidate();
		}

		~SatelliteViewer()
		{
			oReceiver = null;
		}

		/// <summary>
		/// Maps a satellite to a pixel offset from the center. The radius is 90 - elevation
		/// degrees, scaled so that 90 degrees of radius reaches the rim. Example, NorthUp on a
		/// 200x200 control with azimuth 90 and elevation 30: the angle is 90 degrees, sin 1 and cos
		/// 0, the radius is 60, so X = 60 * 100 / 90 = 66.7 to the right and Y = 0. Elevation 90
		/// lands at the center; azimuth 0 gives cos 180 = -1, which is above the center.
		/// </summary>
		private void CalculateSatellite(Satellite satellite)
		{
			double fAngle = 0;
			switch (Orientation)
			{
				case OrientationMode.NorthUp:
					fAngle = Convert.ToSingle((180 - satellite.Azimuth.DecimalDegrees) * RadiansPerDegree);
					break;
				case OrientationMode.BearingUp:
					// BearingUp adds Bearing so positions rotate with the rose. With a bearing of
					// 90, a satellite at azimuth 90 gets angle 180 and is drawn straight above the
					// center.
					fAngle = Convert.ToSingle(((180 + oBearing) - satellite.Azimuth.DecimalDegrees) * RadiansPerDegree);
					break;
			}

			double fRadius = Convert.ToSingle(90 - satellite.Elevation.DecimalDegrees);
			SatelliteX[satellite.Index] = Convert.ToSingle(System.Math.Sin(fAngle) * fRadius * (CenterX / 90));
			SatelliteY[satellite.Index] = Convert.ToSingle(System.Math.Cos(fAngle) * fRadius * (CenterY / 90));
		}

		#region "Event Handlers"
		private double[] SatelliteAzimuth = new double[33];
		private double[] SatelliteElevation = new double[33];
		/// <summary>
		/// Cached offsets from the center in pixels, indexed by satellite index and written only by
		/// CalculateSatellite.
		/// </summary>
		private double[] SatelliteX = new double[33];
		private double[] SatelliteY = new double[33];
		/// <summary>
		/// Recalculates just the satellite that moved, then repaints.
		/// </summary>
		private void oReceiver_SatelliteAzimuthChanged(object sender, FenbeRex.Gps.SatelliteEventArgs e)
		{
			CalculateSatellite(e.Satellite);
			Invalidate();
		}

		private void oReceiver_SatelliteChanged(object sender, FenbeRex.Gps.SatelliteEventArgs e)
		{
			Invalidate();
		}

		private void oReceiver_BearingChanged(object sender, FenbeRex.Gps.AzimuthEventArgs e)
		{
			// Setting Bearing recalculates every satellite and repaints when the value changes.
			// The extra Invalidate also repaints when the new bearing equals the old one.
			this.Bearing = Convert.ToSingle(e.Azimuth.DecimalDegrees);
			this.Invalidate();
		}
		#endregion

		#region "Privates"
		/// <summary>
		/// Cached drawing objects: each color property owns exactly one of these, and Dispose
		/// releases them all.
		/// </summary>
		private System.Drawing.SolidBrush oCompassBrush;
		private System.Drawing.SolidBrush oPrcBrush;
		private System.Drawing.Pen oBearingArrowPen;
		private System.Drawing.Pen oBearingLinePen;
		private System.Drawing.Pen oCompassOutlinePen;
		private System.Drawing.Pen oNoSignalOutlinePen;
		private System.Drawing.SolidBrush oNoSignalBrush;
		private System.Drawing.Pen oPoorSignalOutlinePen;
		private System.Drawing.SolidBrush oPoorSignalBrush;
		private System.Drawing.Pen oModerateSignalOutlinePen;
		private System.Drawing.SolidBrush oModerateSignalBrush;
		private System.Drawing.Pen oGoodSignalOutlinePen;
		private System.Drawing.SolidBrush oGoodSignalBrush;
		private System.Drawing.Pen oFixLinePen;
		#endregion
	}
}
