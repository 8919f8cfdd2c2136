using System;
using System.Reflection;
using System.Windows.Forms;
using Selmerix.DiveAssistant.PocketPC;

namespace Tests.DiveAssistant
{
	/// <summary>
	/// What the dive log, dive sites, weights and sync results tests read off the screens, beside DiveDatabase.
	/// </summary>
	public static class DiveScreens
	{
		/// <summary>
		/// Adds a diver, makes the diver current and loads the diver's lists, as the Divers screen leaves them.
		/// </summary>
		public static PPCDiver CurrentDiver(string name)
		{
			// The ID comes from PPCDivers.getNextId before Save, so the saved row, the list entry
			// and setCurrentDiver below all use the same ID.
			PPCDiver diver = new PPCDiver(-1);
			diver.ProvideNewID(PPCDivers.getNextId());
			diver.DiverName = name;
			diver.Save();
			formMain.DiverList.addDiver(diver);
			formMain.DiverList.setCurrentDiver(diver.ID);
			// This runs after setCurrentDiver, so the lists it loads are those of the new diver.
			formMain.LoadDiverLists();
			return diver;
		}

		/// <summary>
		/// Selects the row of a list whose column shows the text.
		/// </summary>
		public static void Select(ListView list, int column, string text)
		{
			// Every row is assigned, so a row selected earlier is cleared unless it matches, and
			// several rows can match.
			foreach (ListViewItem item in list.Items)
				item.Selected = item.SubItems[column].Text == text;
		}

		/// <summary>
		/// The texts of one column of a list, top to bottom.
		/// </summary>
		public static string[] Column(ListView list, int column)
		{
			string[] texts = new string[list.Items.Count];
			for (int i = 0; i < texts.Length; i++)
				texts[i] = list.Items[i].SubItems[column].Text;
			return texts;
		}

		/// <summary>
		/// The entries of a combo box.
		/// </summary>
		public static string[] Items(System.Windows.Forms.ComboBox combo)
		{
			string[] items = new string[combo.Items.Count];
			combo.Items.CopyTo(items, 0);
			return items;
		}

		/// <summary>
		/// The message a message box shows.
		/// </summary>
		public static string MessageText(Form messageBox)
		{
			// Reads the private field msgbox_text. GetField returns null on a form without that
			// field, and GetValue then throws NullReferenceException.
			return (string)messageBox.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(messageBox);
		}
	}
}
