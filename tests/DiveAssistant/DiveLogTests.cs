/*
 * Drives the Dive Log screen as a user would. Each test starts with a current diver named Anna and
 * a shown log. It arms WhenOpen to fill in the dive dialog before calling the menu handler that
 * opens the dialog modally, then reads the results off the screen's list and labels. Many tests
 * then Restart and check formMain's lists, to show that the change reached the database. The log
 * is closed and reopened after the current diver changes or the database is reopened.
 */
using System;
using System.Windows.Forms;
using Selmerix.DiveAssistant.PocketPC;
using Xunit;
using static Tests.DiveAssistant.DiveScreens;

namespace Tests.DiveAssistant
{
	/// <summary>
	/// The Dive Log screen's jobs, through its own handlers on a shown screen.
	/// </summary>
	public class DiveLogTests : DiveDatabase, IDisposable
	{
		/// <summary>
		/// The screen under test. OpenLog replaces it, and Dispose closes whichever one is current.
		/// </summary>
		private formPPCDiveLog log;

		/// <summary>
		/// The diver is made current and its lists are loaded before the log is built.
		/// </summary>
		public DiveLogTests()
		{
			CurrentDiver("Anna");
			OpenLog();
		}

		private void OpenLog()
		{
			// A bare Form is passed as the screen's parent argument.
			log = new formPPCDiveLog(new Form());
			log.Show();
		}

		/// <summary>
		/// The log is closed before the base Dispose closes the database and deletes its file.
		/// </summary>
		public new void Dispose()
		{
			log.Close();
			base.Dispose();
		}

		private ListView Dives
		{
			get { return Field<ListView>(log, "listViewDives"); }
		}

		/// <summary>
		/// New in the menu; the dive dialog filled in and answered with OK (or the handler given).
		/// </summary>
		private void NewDive(string location, DateTime date, string answer = "menuItemOK_Click")
		{
			// WhenOpen is armed before the handler call, because the dialog is modal and the
			// handler returns only once the dialog has closed.
			WhenOpen("formPPCDive", delegate(Form f)
			{
				Field<DateTimePicker>(f, "dateTimePickerDate").Value = date;
				Field<System.Windows.Forms.ComboBox>(f, "comboBoxLocation").Text = location;
				Call(f, answer, null, EventArgs.Empty);
			});
			Call(log, "menuItemNew1_Click", null, EventArgs.Empty);
		}

		[Fact]
		public void NewDiveIsListedCountedAndKeptButNotWhenCancelled()
		{
			// The cancelled dive must leave no trace: only Malta is listed, as dive number 1, and
			// the total reads 1.
			NewDive("Reef", new DateTime(2024, 4, 1), "menuItemCancel_Click");
			NewDive("Malta", new DateTime(2024, 5, 1));
			Assert.Equal(new[] { "1" }, Column(Dives, 1));
			Assert.Equal(new[] { "Malta" }, Column(Dives, 2));
			Assert.Equal("1", Field<Label>(log, "labelTotalDives").Text);
			Restart();
			// After Restart, formMain.DiveList is read again from the file: one dive, dated as it
			// was entered.
			Assert.Equal(1, formMain.DiveList.Count);
			Assert.Equal(new DateTime(2024, 5, 1), formMain.DiveList.getDive(0).DiveDate);
		}

		[Fact]
		public void DoubleTapEditsTheDive()
		{
			NewDive("Malta", new DateTime(2024, 5, 1));
			// The selection picks the row, and the double-tap handler opens the dialog for it.
			Select(Dives, 2, "Malta");
			WhenOpen("formPPCDive", delegate(Form f)
			{
				Field<System.Windows.Forms.ComboBox>(f, "comboBoxLocation").Text = "Gozo";
				Call(f, "menuItemOK_Click", null, EventArgs.Empty);
			});
			Call(log, "listViewDives_ItemActivate_1", null, EventArgs.Empty);
			Assert.Equal(new[] { "Gozo" }, Column(Dives, 2));
			Restart();
			Assert.Equal("Gozo", formMain.DiveList.getDive(0).Location);
		}

		[Fact]
		public void DeleteRemovesTheSelectedDive()
		{
			NewDive("Malta", new DateTime(2024, 5, 1));
			NewDive("Gozo", new DateTime(2024, 5, 2));
			Select(Dives, 2, "Malta");
			// Deleting Malta leaves Gozo alone, and the total label drops to 1.
			Call(log, "menuDelete_Click", null, EventArgs.Empty);
			Assert.Equal(new[] { "Gozo" }, Column(Dives, 2));
			Assert.Equal("1", Field<Label>(log, "labelTotalDives").Text);
			Restart();
			Assert.Equal(1, formMain.DiveList.Count);
		}

		[Fact]
		public void CloneCopiesTheSelectedDive()
		{
			NewDive("Malta", new DateTime(2024, 5, 1));
			Select(Dives, 2, "Malta");
			Call(log, "menuDuplicate_Click", null, EventArgs.Empty);
			Assert.Equal(new[] { "Malta", "Malta" }, Column(Dives, 2));
			// The copy must differ from the original in the first column, while the location stays
			// the same.
			Assert.NotEqual(Dives.Items[0].Text, Dives.Items[1].Text);
			Restart();
			Assert.Equal(2, formMain.DiveList.Count);
		}

		[Fact]
		public void CloneToDiverPutsTheCopyInTheOtherDiversLogAndWithNoDiveSelectedNone()
		{
			// Anna's dive is made first. CurrentDiver then adds Bob and makes him current. Anna is
			// made current again with her lists reloaded, so the reopened log shows her dive.
			NewDive("Malta", new DateTime(2024, 5, 1));
			PPCDiver anna = formMain.DiverList.getDiver(0);
			CurrentDiver("Bob");
			formMain.DiverList.setCurrentDiver(anna.ID);
			formMain.LoadDiverLists();
			log.Close();
			OpenLog();
			Select(Dives, 2, "Malta");
			Call(log, "menuItemCloneDiver_Click", null, EventArgs.Empty);
			// The diver choice for cloning lists Bob alone, leaving out the current diver, Anna.
			Assert.Equal(new[] { "Bob" }, Items(Field<System.Windows.Forms.ComboBox>(log, "comboBoxDivers")));
			// 'none' matches no row, so nothing is selected and OK must copy nothing. The second
			// OK, with Malta selected, makes the one copy.
			Select(Dives, 2, "none");
			Call(log, "buttonCloneDiverOK_Click", null, EventArgs.Empty);
			Select(Dives, 2, "Malta");
			Call(log, "menuItemCloneDiver_Click", null, EventArgs.Empty);
			Call(log, "buttonCloneDiverOK_Click", null, EventArgs.Empty);
			log.Close();
			Restart();
			// The test takes getDiver(1) as Bob, whose log must hold the single copy.
			formMain.DiverList.setCurrentDiver(formMain.DiverList.getDiver(1).ID);
			formMain.LoadDiverLists();
			OpenLog();
			Assert.Equal(new[] { "Malta" }, Column(Dives, 2));
		}

		[Fact]
		public void ShowRangeListsTheDiveNumbersFromToAndIsKeptAfterRestart()
		{
			for (int i = 0; i < 4; i++)
				NewDive("Malta", new DateTime(2024, 5, 1 + i));
			Call(log, "menuItemSettings_Click", null, EventArgs.Empty);
			// The range boxes stay disabled until Show Range is chosen.
			Assert.False(Field<TextBox>(log, "textBoxFrom").Enabled);
			Field<RadioButton>(log, "radioButtonShowRange").Checked = true;
			Assert.True(Field<TextBox>(log, "textBoxFrom").Enabled);
			Field<TextBox>(log, "textBoxFrom").Text = "2";
			Field<TextBox>(log, "textBoxTo").Text = "3";
			Call(log, "buttonOK_Click", null, EventArgs.Empty);
			// The range from 2 to 3 includes both ends.
			Assert.Equal(new[] { "2", "3" }, Column(Dives, 1));
			log.Close();
			Restart();
			OpenLog();
			Assert.Equal(new[] { "2", "3" }, Column(Dives, 1));
			Call(log, "menuItemSettings_Click", null, EventArgs.Empty);
			Field<RadioButton>(log, "radioButtonShowAll").Checked = true;
			Call(log, "buttonOK_Click", null, EventArgs.Empty);
			// Show All brings back all 4 dives.
			Assert.Equal(4, Dives.Items.Count);
		}

		[Fact]
		public void StatisticsCountTheDivesTheirFirstAndLastDateAndTheDivesPerLocation()
		{
			// Dates are entered out of order, so the first and last dates must come from the dates
			// themselves, not the order of entry. Malta gets two dives and Gozo one.
			NewDive("Malta", new DateTime(2024, 5, 1));
			NewDive("Gozo", new DateTime(2024, 6, 1));
			NewDive("Malta", new DateTime(2024, 4, 1));
			string[] shown = null;
			ListView locations = null;
			WhenOpen("formPPCStatistics", delegate(Form f)
			{
				shown = new[] { Field<Label>(f, "labelTotalDives").Text, Field<Label>(f, "labelFirstDive").Text, Field<Label>(f, "labelLastDive").Text };
				locations = Field<ListView>(f, "listViewLocations");
				f.Close();
			});
			Call(log, "menuItemStatistics_Click", null, EventArgs.Empty);
			Assert.Equal(new[] { "3", new DateTime(2024, 4, 1).ToShortDateString(), new DateTime(2024, 6, 1).ToShortDateString() }, shown);
			Assert.Equal(new[] { "Malta", "Gozo" }, Column(locations, 0));
			Assert.Equal(new[] { "2", "1" }, Column(locations, 1));
		}

		[Fact]
		public void StatisticsOfTheNextDiveLogReturnToThatLog()
		{
			// Each of two log screens opens statistics in turn. Closing the statistics must show
			// again only the log that opened them, not the first log, which is already closed.
			formPPCDiveLog first = log;
			WhenOpen("formPPCStatistics", f => f.Close());
			Call(log, "menuItemStatistics_Click", null, EventArgs.Empty);
			log.Close();
			OpenLog();
			WhenOpen("formPPCStatistics", f => f.Close());
			Call(log, "menuItemStatistics_Click", null, EventArgs.Empty);
			Assert.False(first.Visible);
			Assert.True(log.Visible);
		}

		[Fact]
		public void ColumnClickSortsNumbersAsNumbersAndDatesAsDates()
		{
			// Dives 1 to 8 fall on March 1 to 8, dive 9 on December 1 and dive 10 on February 1.
			for (int i = 1; i <= 8; i++)
				NewDive("Malta", new DateTime(2024, 3, i));
			NewDive("Malta", new DateTime(2024, 12, 1));
			NewDive("Malta", new DateTime(2024, 2, 1));
			// The first click on the number column puts 10 first, a descending number order;
			// compared as text, 9 would come before 10.
			Call(log, "listViewDives_ColumnClick", null, new ColumnClickEventArgs(1));
			Assert.Equal("10", Column(Dives, 1)[0]);
			// On the date column, dive 9 (December) must come first and dive 10 (February) last,
			// the dates' descending order.
			Call(log, "listViewDives_ColumnClick", null, new ColumnClickEventArgs(3));
			Assert.Equal("9", Column(Dives, 1)[0]);
			Assert.Equal("10", Column(Dives, 1)[9]);
		}

		[Fact]
		public void UnregisteredNewRefusesTheSixteenthDive()
		{
			// Fifteen dives reach the limit of an unregistered copy. The sixteenth New must show
			// the message and add nothing.
			for (int i = 0; i < 15; i++)
				NewDive("Malta", new DateTime(2024, 5, 1));
			string message = null;
			WhenOpen("MessageBoxForm", delegate(Form f)
			{
				message = MessageText(f);
				// Setting DialogResult closes the modal message box, so the handler call returns.
				f.DialogResult = DialogResult.OK;
			});
			Call(log, "menuItemNew1_Click", null, EventArgs.Empty);
			Assert.Contains("limited to 15 dive entries", message);
			Assert.Equal(15, formMain.DiveList.Count);
		}
	}
}
