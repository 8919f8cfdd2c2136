/*
 * Drives the Dive Sites screen and its modal Locations dialog through their own handlers. A
 * current diver, Anna, is made, and the screen is initialised with that diver and
 * formMain.LocationList, then shown. Locations are added through the dialog before dive sites are
 * filed under them. The list shows the sites of the location chosen in the screen's location box,
 * so tests choose a location before reading it. Restart then checks that formMain.LocationList
 * reads the changes back from the file.
 */
using System;
using System.Windows.Forms;
using Selmerix.DiveAssistant.PocketPC;
using Xunit;
using static Tests.DiveAssistant.DiveScreens;

namespace Tests.DiveAssistant
{
	/// <summary>
	/// The Dive Sites screen's jobs with its Locations dialog, through their own handlers on a shown screen.
	/// </summary>
	public class DiveSitesTests : DiveDatabase
	{
		private FormPPCDiveSites sites;

		public DiveSitesTests()
		{
			PPCDiver diver = CurrentDiver("Anna");
			sites = new FormPPCDiveSites();
			// InitForm is called before Show, with the shared location list that the tests later
			// re-read after Restart.
			sites.InitForm(diver, formMain.LocationList, new Form());
			sites.Show();
		}

		private ListView List
		{
			get { return Field<ListView>(sites, "listViewDiveSites"); }
		}

		private System.Windows.Forms.ComboBox Locations
		{
			get { return Field<System.Windows.Forms.ComboBox>(sites, "comboBoxLocations"); }
		}

		/// <summary>
		/// The location button; in Locations: New, the name, OK, then what more does, then closing it.
		/// </summary>
		private void NewLocation(string name, Action<Form> more = null)
		{
			// All the dialog steps run inside the WhenOpen callback, because buttonLocations_Click
			// returns only after f.Close.
			WhenOpen("formPPCLocations", delegate(Form f)
			{
				Call(f, "menuItemNew2_Click", null, EventArgs.Empty);
				Field<TextBox>(f, "textBoxLocation").Text = name;
				Call(f, "buttonOK_Click", null, EventArgs.Empty);
				if (more != null)
					more(f);
				f.Close();
			});
			Call(sites, "buttonLocations_Click", null, EventArgs.Empty);
		}

		private void NewSite(string location, string name)
		{
			// New opens the edit panel. The site's location is named in the panel's own location
			// box, not the screen's.
			Call(sites, "menuItemNew2_Click", null, EventArgs.Empty);
			Field<System.Windows.Forms.ComboBox>(sites, "comboBoxPanelLocations").Text = location;
			Field<TextBox>(sites, "textBoxDiveSite").Text = name;
			Field<TextBox>(sites, "textBoxDescription").Text = "wall";
			Call(sites, "buttonOK_Click", null, EventArgs.Empty);
		}

		[Fact]
		public void LocationsAddsALocationThatTheScreenListsAndKeeps()
		{
			NewLocation("Malta");
			// On return from the dialog, the new location is offered in the screen's location box.
			Assert.Equal(new[] { "Malta" }, Items(Locations));
			Restart();
			Assert.Equal("Malta", formMain.LocationList.getLocation(0).location);
		}

		[Fact]
		public void LocationsRenamesAndDeletesALocation()
		{
			NewLocation("Malta");
			NewLocation("Gozo", delegate(Form f)
			{
				ListView list = Field<ListView>(f, "listViewLocations");
				// Column 1 of the dialog's list holds the name. A double-tap opens the entry,
				// which is then renamed to Comino.
				Select(list, 1, "Malta");
				Call(f, "listViewLocations_ItemActivate", null, EventArgs.Empty);
				Field<TextBox>(f, "textBoxLocation").Text = "Comino";
				Call(f, "buttonOK_Click", null, EventArgs.Empty);
				Select(list, 1, "Gozo");
				// Armed before Delete, this answers the confirmation with Yes, so Gozo, added just
				// before, is removed.
				WhenOpen("MessageBoxForm", m => m.DialogResult = DialogResult.Yes);
				Call(f, "menuItemDelete_Click", null, EventArgs.Empty);
			});
			// Only Comino is left: Malta was renamed and Gozo deleted.
			Assert.Equal(new[] { "Comino" }, Items(Locations));
			Restart();
			Assert.Equal(1, formMain.LocationList.Count);
		}

		[Fact]
		public void ChoosingALocationListsItsDiveSites()
		{
			NewLocation("Gozo");
			NewLocation("Malta");
			NewSite("Gozo", "Blue Hole");
			NewSite("Malta", "Um el Faroud");
			// Choosing a location must show its own sites and none of the other location's.
			Locations.SelectedItem = "Malta";
			Assert.Equal(new[] { "Um el Faroud" }, Column(List, 2));
			Locations.SelectedItem = "Gozo";
			Assert.Equal(new[] { "Blue Hole" }, Column(List, 2));
		}

		[Fact]
		public void NewEditAndDeleteADiveSiteAreKept()
		{
			NewLocation("Gozo");
			Locations.SelectedItem = "Gozo";
			NewSite("Gozo", "Blue Hole");
			NewSite("Gozo", "Inland Sea");
			Select(List, 2, "Blue Hole");
			// The edit goes through the same panel and buttonOK_Click that New uses. The
			// description 'wall', set by NewSite, must survive it.
			Call(sites, "listViewDiveSites_ItemActivate", null, EventArgs.Empty);
			Field<TextBox>(sites, "textBoxDiveSite").Text = "Blue Hole Arch";
			Call(sites, "buttonOK_Click", null, EventArgs.Empty);
			Select(List, 2, "Inland Sea");
			WhenOpen("MessageBoxForm", m => m.DialogResult = DialogResult.Yes);
			Call(sites, "menuItemDelete_Click", null, EventArgs.Empty);
			Assert.Equal(new[] { "Blue Hole Arch" }, Column(List, 2));
			Restart();
			// Gozo is the only location, so it sits at index 0.
			PPCLocation gozo = formMain.LocationList.getLocation(0);
			Assert.Equal(1, gozo.DiveSitesCount);
			Assert.Equal("Blue Hole Arch", gozo.getDiveSite(0).Name);
			Assert.Equal("wall", gozo.getDiveSite(0).Description);
		}

		[Fact]
		public void EditingADiveSitesLocationMovesItThere()
		{
			NewLocation("Gozo");
			NewLocation("Malta");
			Locations.SelectedItem = "Gozo";
			NewSite("Gozo", "Blue Hole");
			Select(List, 2, "Blue Hole");
			Call(sites, "listViewDiveSites_ItemActivate", null, EventArgs.Empty);
			Field<System.Windows.Forms.ComboBox>(sites, "comboBoxPanelLocations").Text = "Malta";
			Call(sites, "buttonOK_Click", null, EventArgs.Empty);
			// Once moved to Malta, the site leaves the Gozo list at once and shows under Malta.
			Assert.Empty(Column(List, 2));
			Locations.SelectedItem = "Malta";
			Assert.Equal(new[] { "Blue Hole" }, Column(List, 2));
		}

		[Fact]
		public void ColumnClickSortsTheDiveSitesBothWays()
		{
			NewLocation("Gozo");
			Locations.SelectedItem = "Gozo";
			NewSite("Gozo", "Anchor Bay");
			NewSite("Gozo", "Zenobia");
			// The first click on the name column sorts descending and the second ascending.
			Call(sites, "listViewDiveSites_ColumnClick", null, new ColumnClickEventArgs(2));
			Assert.Equal(new[] { "Zenobia", "Anchor Bay" }, Column(List, 2));
			Call(sites, "listViewDiveSites_ColumnClick", null, new ColumnClickEventArgs(2));
			Assert.Equal(new[] { "Anchor Bay", "Zenobia" }, Column(List, 2));
		}
	}
}
