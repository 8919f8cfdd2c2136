/*
 * Drives the current diver's Weights screen through its own handlers, called by name, and checks
 * the rows its list view shows. The constructor builds a new screen over a plain owner form for
 * each test. Enter fills the type, conditions and weight fields and confirms them, so a New or an
 * item activation followed by Enter adds or edits a row. Column 1 holds the type, column 2 the
 * conditions and column 3 the weight, as the asserts show. The first test also restarts and reads
 * formMain's WeightList to check that the list view's state was kept.
 */
using System;
using System.Windows.Forms;
using Selmerix.DiveAssistant.PocketPC;
using Xunit;
using static Tests.DiveAssistant.DiveScreens;

namespace Tests.DiveAssistant
{
	/// <summary>
	/// The Weights screen's jobs, through its own handlers on a shown screen.
	/// </summary>
	public class WeightTests : DiveDatabase
	{
		private FormPPCWeight weights;

		public WeightTests()
		{
			PPCDiver diver = CurrentDiver("Anna");
			// xUnit makes a new instance for each test, so every test starts from an empty, newly
			// shown screen of the same diver.
			weights = new FormPPCWeight();
			// InitForm gets the owner and the diver before Show, so the handlers below act on a
			// screen that is already set up.
			weights.InitForm(new Form(), diver);
			weights.Show();
		}

		private ListView List
		{
			get { return Field<ListView>(weights, "listViewWeights"); }
		}

		/// <summary>
		/// Fills in the weight panel, picking the type from the list, and taps OK.
		/// </summary>
		private void Enter(string type, string conditions, string weight)
		{
			// The type is chosen by assigning its text as the selected item, so the text must
			// match an item of the combo box.
			Field<System.Windows.Forms.ComboBox>(weights, "comboBoxType").SelectedItem = type;
			Field<TextBox>(weights, "textBoxConditions").Text = conditions;
			Field<TextBox>(weights, "textBoxWeight").Text = weight;
			// Confirming through the OK handler is what turns the three fields into a row.
			Call(weights, "buttonOrganisationOK_Click", null, EventArgs.Empty);
		}

		[Fact]
		public void NewEditAndDeleteAWeightAreKept()
		{
			Call(weights, "menuItemNew_Click", null, EventArgs.Empty);
			Enter("Fresh", "5mm suit", "6");
			Call(weights, "menuItemNew_Click", null, EventArgs.Empty);
			Enter("Fresh", "drysuit", "8");
			// Rows are picked by their conditions text in column 2, and activating the selection
			// reopens it for editing.
			Select(List, 2, "5mm suit");
			Call(weights, "listViewWeights_ItemActivate", null, EventArgs.Empty);
			Enter("Salt", "5mm suit, steel tank", "4");
			// The edited row keeps its place at the top, so after the edit the types read Salt,
			// then Fresh for the drysuit row.
			Assert.Equal(new[] { "Salt", "Fresh" }, Column(List, 1));
			Select(List, 2, "drysuit");
			// The reply to the confirmation box is armed before the delete, because the box opens
			// inside that call.
			WhenOpen("MessageBoxForm", m => m.DialogResult = DialogResult.Yes);
			Call(weights, "menuItemTypeDelete_Click", null, EventArgs.Empty);
			// Only the edited row is left, with weight 4.
			Assert.Equal(new[] { "4" }, Column(List, 3));
			// After the restart the weight list is read from formMain rather than from the screen,
			// which checks that the state was kept.
			Restart();
			Assert.Equal(1, formMain.WeightList.Count);
			Weight kept = formMain.WeightList.getWeight(0);
			Assert.Equal(new[] { "Salt", "5mm suit, steel tank", "4" }, new[] { kept.Type, kept.Condition, kept.DiveWeight });
		}

		[Fact]
		public void ColumnClickSortsTheWeightsBothWays()
		{
			Call(weights, "menuItemNew_Click", null, EventArgs.Empty);
			Enter("Fresh", "drysuit", "8");
			Call(weights, "menuItemNew_Click", null, EventArgs.Empty);
			Enter("Salt", "shorty", "2");
			// Rows were added as Fresh, then Salt; the first click on column 1 gives Salt, Fresh
			// and the second gives Fresh, Salt, so the order turns over with each click.
			Call(weights, "listViewWeights_ColumnClick", null, new ColumnClickEventArgs(1));
			Assert.Equal(new[] { "Salt", "Fresh" }, Column(List, 1));
			Call(weights, "listViewWeights_ColumnClick", null, new ColumnClickEventArgs(1));
			Assert.Equal(new[] { "Fresh", "Salt" }, Column(List, 1));
		}
	}
}
