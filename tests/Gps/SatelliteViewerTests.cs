using System;
using System.Drawing;
using System.Linq;
using FenbeRex.Gps;
using FenbeRex.Gps.Controls;
using Xunit;

namespace Tests.Gps
{
	/// <summary>
	/// The SatelliteViewer drawn into a bitmap for a Receiver (fed by the stand-in device through ReceiverTests' helpers).
	/// </summary>
	[Collection("Receiver")]
	public class SatelliteViewerTests
	{
		static Bitmap Draw(SatelliteViewer viewer)
		{
			// The viewer is drawn at its own size, so pixel coordinates match the control.
			Bitmap bitmap = new Bitmap(viewer.Width, viewer.Height);
			viewer.DrawToBitmap(bitmap, new Rectangle(0, 0, viewer.Width, viewer.Height));
			return bitmap;
		}

		[Fact]
		public void DrawsEachSatelliteOfAStartedReceiverAtItsAzimuthAndElevationInTheColourOfItsSignal()
		{
			// ReceiverTests serves as the helper here; disposing it kills the device. Both classes
			// share the Receiver collection, so xUnit runs them one at a time and they never share
			// COM3.
			using (ReceiverTests device = new ReceiverTests())
			using (SatelliteViewer viewer = new SatelliteViewer { Size = new Size(300, 300) })
			{
				// Course 0 means north is at the top, so azimuths need no rotation.
				device.StartDevice("--course 0");
				Receiver receiver = device.StartReceiver("COM3");
				ReceiverTests.WaitFor(() => receiver.Satellites.TrackedCount > 3);
				viewer.Receiver = receiver;
				Bitmap bitmap = Draw(viewer);

				// heading north: a satellite at azimuth A is drawn A degrees clockwise from the top, the horizon at the rim
				var drawn = receiver.Satellites.Cast<Satellite>().Where(s => s.Azimuth.DecimalDegrees > 0 && s.Elevation.DecimalDegrees > 0).Select(s => new
				{
					Satellite = s,
					Point = new PointF(
						150 + (float)(Math.Sin(s.Azimuth.DecimalDegrees * Math.PI / 180) * (90 - s.Elevation.DecimalDegrees) * 150 / 90),
						150 - (float)(Math.Cos(s.Azimuth.DecimalDegrees * Math.PI / 180) * (90 - s.Elevation.DecimalDegrees) * 150 / 90))
				}).ToList();
				// the satellite standing farthest from the others (and their numbers below them)
				var lone = drawn.OrderByDescending(a => drawn.Where(b => b != a).Min(b => Math.Min(Math.Abs(b.Point.X - a.Point.X) + Math.Abs(b.Point.Y - a.Point.Y), Math.Abs(b.Point.X - a.Point.X) + Math.Abs(b.Point.Y + 20 - a.Point.Y)))).First();
				// Indexed by the rating cast to int, so the order must be no, poor, moderate,
				// good.
				Color[] fill = { viewer.NoSignalFillColor, viewer.PoorSignalFillColor, viewer.ModerateSignalFillColor, viewer.GoodSignalFillColor };
				Assert.Equal(fill[(int)lone.Satellite.SignalToNoiseRatio.Rating].ToArgb(), bitmap.GetPixel((int)lone.Point.X, (int)lone.Point.Y).ToArgb());
			}
		}

		[Fact]
		public void ShowsAcquiringWhileTheReceiverWaitsForData()
		{
			using (Receiver receiver = new Receiver())
			using (SatelliteViewer viewer = new SatelliteViewer { Size = new Size(300, 300) })
			{
				// left of the center, just below the east-west line, where "Acquiring, please wait..." is written
				Func<Bitmap, int> written = bitmap => Enumerable.Range(95, 45).Sum(x => Enumerable.Range(151, 4).Count(y => bitmap.GetPixel(x, y).ToArgb() != viewer.BackColor.ToArgb()));
				Assert.Equal(0, written(Draw(viewer)));
				viewer.Receiver = receiver;
				Assert.True(receiver.IsWaitingForData);
				Assert.True(written(Draw(viewer)) > 20);
			}
		}
	}
}
