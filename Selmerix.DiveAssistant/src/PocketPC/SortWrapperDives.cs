using System;
using System.Collections;
using System.Windows.Forms;

namespace Selmerix.DiveAssistant.PocketPC
{
	/// <summary>
	/// Wraps a row of the dive list for sorting by one column:
	/// ID and No as numbers, Date as a date, the others as text.
	/// </summary>
	public class SortWrapperDives : SortWrapper
	{
		public SortWrapperDives(ListViewItem Item, int iColumn)
			: base(Item, iColumn)
		{
		}

		/// <summary>
		/// Compares two wrapped dive rows by their column.
		/// </summary>
		public class SortComparerDives : IComparer
		{
			bool ascending;

			public SortComparerDives(bool asc)
			{
				this.ascending = asc;
			}

			public int Compare(object x, object y)
			{
				SortWrapperDives xItem = (SortWrapperDives) x;
				SortWrapperDives yItem = (SortWrapperDives) y;
				string xText = xItem.Text;
				string yText = yItem.Text;
				int result;
				try
				{
					// The column is taken from x alone, so both wrappers must share the same
					// sortColumn.
					switch (xItem.sortColumn)
					{
						case 0:
						case 1:
							// Numeric comparison, so 9 sorts before 10, unlike text.
							result = int.Parse(xText).CompareTo(int.Parse(yText));
							break;
						case 3:
							// Parsed with the current culture, the same culture used to format the
							// cell.
							result = DateTime.Parse(xText).CompareTo(DateTime.Parse(yText));
							break;
						default:
							result = String.Compare(xText, yText);
							break;
					}
				}
				catch (FormatException)
				{
					// If either cell fails to parse, for example an empty cell, the pair falls
					// back to text order.
					result = String.Compare(xText, yText);
				}
				return this.ascending ? result : -result;
			}
		}
	}
}
