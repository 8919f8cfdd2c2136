using System;
using System.Drawing;
using System.Windows.Forms;

namespace Selmerix.Components
{
	/// <summary>
	/// A button that shows only an image; a tap raises Click.
	/// </summary>
	public class ImageButton : System.Windows.Forms.Control
	{
		private Image mImage;

		public ImageButton()
		{
		}

		/// <summary>
		/// Image drawn on the button.
		/// </summary>
		public Image Image
		{
			get { return mImage; }
			set
			{
				mImage = value;
				this.Invalidate();
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// The image is stretched over the whole control regardless of aspect ratio; without
			// one, only the base painting runs.
			if (mImage != null)
				e.Graphics.DrawImage(mImage, new Rectangle(0, 0, this.Width, this.Height));
			base.OnPaint(e);
		}
	}
}
