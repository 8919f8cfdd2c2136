/*
 * Drives the Divers screen, shown with a bare parent form. Diver dialogs are answered through
 * EnterDiver or WhenOpen before the handler that opens them. The list is read back as names in
 * order, with '*' on the row whose image index is 0, the current diver. Restart then checks that
 * formMain.DiverList reads the same divers and current diver from the file.
 */
using System;
using System.Windows.Forms;
using Selmerix.DiveAssistant.PocketPC;
using Xunit;

namespace Tests.DiveAssistant
{
	/// <summary>
	/// The Divers screen's jobs, through its own handlers on a shown screen.
	/// </summary>
	public class DiversScreenTests : DiveDatabase
	{
		private Form main = new Form();
		private formPPCDivers screen;

		public DiversScreenTests()
		{
			screen = new formPPCDivers(main);
			screen.Show();
		}

		private ListView List
		{
			get { return Field<ListView>(screen, "listViewDivers"); }
		}

		private void AddDiver(string name)
		{
			EnterDiver(name);
			Call(screen, "menuItemNew_Click", null, EventArgs.Empty);
		}

		/// <summary>
		/// Column 2 holds the diver's name.
		/// </summary>
		private void Select(string name)
		{
			foreach (ListViewItem item in List.Items)
				item.Selected = item.SubItems[2].Text == name;
		}

		private string Names()
		{
			string names = "";
			foreach (ListViewItem item in List.Items)
				names += item.SubItems[2].Text + (item.ImageIndex == 0 ? "*" : "") + ";";
			return names;
		}

		[Fact]
		public void NewDiverIsListedOnceTheFirstBecomesCurrentAndCancelAddsNone()
		{
			AddDiver("Anna");
			AddDiver("Bob");
			// Cancel in the dialog must add no diver, so only Anna and Bob remain.
			WhenOpen("formPPCDiver", f => Call(f, "buttonCancel_Click", null, EventArgs.Empty));
			Call(screen, "menuItemNew_Click", null, EventArgs.Empty);
			Assert.Equal("Anna*;Bob;", Names());
			Restart();
			Assert.Equal(2, formMain.DiverList.Count);
			Assert.Equal("Anna", formMain.DiverList.getIdDiver(formMain.DiverList.getCurrentDiver()).DiverName);
		}

		[Fact]
		public void EditRenamesTheDiver()
		{
			AddDiver("Anna");
			Select("Anna");
			EnterDiver("Annie");
			Call(screen, "menuItemUpdate_Click", null, EventArgs.Empty);
			Assert.Equal("Annie*;", Names());
			Restart();
			Assert.Equal("Annie", formMain.DiverList.getDiver(0).DiverName);
		}

		[Fact]
		public void DeleteAfterConfirmationMakesAnotherDiverCurrent()
		{
			AddDiver("Anna");
			AddDiver("Bob");
			Select("Anna");
			// Answers the confirmation with Yes. Deleting the current diver, Anna, must leave Bob
			// as the current diver.
			WhenOpen("MessageBoxForm", f => f.DialogResult = DialogResult.Yes);
			Call(screen, "menuItemDelete_Click", null, EventArgs.Empty);
			Assert.Equal("Bob*;", Names());
			Restart();
			Assert.Equal(1, formMain.DiverList.Count);
			Assert.Equal(formMain.DiverList.getDiver(0).ID, formMain.DiverList.getCurrentDiver());
		}

		[Fact]
		public void SetAsCurrentIsKeptAndClosingTellsTheDiverChanged()
		{
			AddDiver("Anna");
			AddDiver("Bob");
			Select("Bob");
			Call(screen, "menuItemCurrent_Click", null, EventArgs.Empty);
			Assert.Equal("Anna;Bob*;", Names());
			screen.Close();
			// After closing with another diver made current, isSameDiver is false.
			Assert.False(screen.isSameDiver);
			Restart();
			Assert.Equal("Bob", formMain.DiverList.getIdDiver(formMain.DiverList.getCurrentDiver()).DiverName);
		}

		[Fact]
		public void ColumnClickSortsByNameBothWays()
		{
			AddDiver("Bob");
			AddDiver("Anna");
			AddDiver("Carl");
			// Bob is current as the first diver added. The first click sorts the names descending
			// and the second ascending, and the '*' stays with Bob.
			Call(screen, "listViewDivers_ColumnClick", null, new ColumnClickEventArgs(2));
			Assert.Equal("Carl;Bob*;Anna;", Names());
			Call(screen, "listViewDivers_ColumnClick", null, new ColumnClickEventArgs(2));
			Assert.Equal("Anna;Bob*;Carl;", Names());
		}
	}
}
