/*
 * Checks that formMain reloads its lists when the Divers screen closes with a different current
 * diver. Anna and Bob each get one dive, and Anna's lists are loaded. Bob is then made current
 * inside the modal Divers screen before it closes.
 */
using System;
using System.Windows.Forms;
using Selmerix.DiveAssistant.PocketPC;
using Xunit;

namespace Tests.DiveAssistant
{
	public class FormMainTests : DiveDatabase
	{
		private static PPCDiver NewDiverWithDive(string name, int diveNo)
		{
			PPCDiver diver = new PPCDiver(-1);
			diver.ProvideNewID(PPCDivers.getNextId());
			diver.DiverName = name;
			diver.Save();
			formMain.DiverList.addDiver(diver);
			PPCDive dive = new PPCDive(-1, diver.ID);
			dive.ProvideNewID(PPCDives.getNextId());
			dive.DiveNo = diveNo;
			dive.Save();
			return diver;
		}

		[Fact]
		public void DiversScreenClosedWithAnotherCurrentDiverReloadsTheLists()
		{
			PPCDiver anna = NewDiverWithDive("Anna", 1);
			PPCDiver bob = NewDiverWithDive("Bob", 7);
			formMain.DiverList.setCurrentDiver(anna.ID);
			formMain.LoadDiverLists();
			formMain main = new formMain();
			WhenOpen("formPPCDivers", delegate(Form f)
			{
				Call(f, "SetAsCurrent", bob.ID);
				f.Close();
			});
			Call(main, "buttonDivers_Click", null, EventArgs.Empty);
			// Bob's dive number 7, not Anna's 1, must now head formMain.DiveList.
			Assert.Equal(7, formMain.DiveList.getDive(0).DiveNo);
		}
	}
}
