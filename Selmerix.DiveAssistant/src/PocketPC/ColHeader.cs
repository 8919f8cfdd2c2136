using System;
using System.Windows.Forms;

namespace Selmerix.DiveAssistant.PocketPC
{
	/// <summary>
	/// A list column header that remembers the direction its column was last sorted in.
	/// </summary>
	public class ColHeader : ColumnHeader
	{
		/// <summary>
		/// Flipped before each sort, so the first click sorts opposite to the value given in the
		/// constructor.
		/// </summary>
		public bool ascending;

		public ColHeader(string text, int width, HorizontalAlignment align, bool asc)
		{
			this.Text = text;
			this.Width = width;
			this.TextAlign = align;
			this.ascending = asc;
		}
	}
}
