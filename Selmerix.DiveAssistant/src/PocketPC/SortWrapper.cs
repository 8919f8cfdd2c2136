using System;
using System.Collections;
using System.Windows.Forms;

namespace Selmerix.DiveAssistant.PocketPC
{
	/// <summary>
	/// A list row with the column it is sorted by.
	/// </summary>
	public class SortWrapper
	{
		internal ListViewItem sortItem;
		internal int sortColumn;

		public SortWrapper(ListViewItem item, int column)
		{
			sortItem = item;
			sortColumn = column;
		}

		/// <summary>
		/// The text of the sort column.
		/// </summary>
		public string Text
		{
			// Throws if the row has fewer than sortColumn + 1 subitems.
			get { return sortItem.SubItems[sortColumn].Text; }
		}

		/// <summary>
		/// Orders rows by the text of their sort column.
		/// </summary>
		public class SortComparer : IComparer
		{
			bool ascending;

			public SortComparer(bool asc)
			{
				this.ascending = asc;
			}

			public int Compare(object x, object y)
			{
				// This is a plain text comparison, so "10" sorts before "9". A null text sorts
				// first.
				int result = String.Compare(((SortWrapper)x).Text, ((SortWrapper)y).Text);
				// Descending order only negates the result.
				return ascending ? result : -result;
			}
		}
	}
}
