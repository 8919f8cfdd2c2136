/*
 * Exercises the persistence classes directly against the fresh database that DiveDatabase opens
 * for each test. Each test saves objects through ProvideNewID and Save, then reads them back
 * through new list or object instances, sometimes after Restart to prove the rows reached the
 * file. Ids come from the classes' getNextId, so the order of the saves fixes which ids the later
 * lookups use.
 */
using System;
using Selmerix.DiveAssistant;
using Selmerix.DiveAssistant.PocketPC;
using Selmerix.DiveTables.PocketPC;
using Xunit;

namespace Tests.DiveAssistant
{
	/// <summary>
	/// The rules the screens rest on: table-backed lists, load once, insert versus update, next ids, settings.
	/// </summary>
	public class DataLayerTests : DiveDatabase
	{
		/// <summary>
		/// A new dive is built with -1 as its id and only gets a real one from ProvideNewID. The
		/// next id is read before each Save, so every call gets a row of its own.
		/// </summary>
		private static PPCDive SaveDive(int diverId, int diveNo)
		{
			PPCDive dive = new PPCDive(-1, diverId);
			dive.ProvideNewID(PPCDives.getNextId());
			dive.DiveNo = diveNo;
			dive.Save();
			return dive;
		}

		[Fact]
		public void ListLoadsOnlyItsDiversRowsInOrder()
		{
			// Diver 1's dives are saved as numbers 3 and then 1, with diver 2's dive between them,
			// so the list has to filter by diver and order by DiveNo.
			SaveDive(1, 3);
			SaveDive(2, 2);
			SaveDive(1, 1);
			PPCDives dives = new PPCDives(1);
			Assert.Equal(2, dives.Count);
			Assert.Equal(1, dives.getDive(0).DiveNo);
			Assert.Equal(3, dives.getDive(1).DiveNo);
			// The next number is one above diver 1's highest, 3 + 1 = 4, and diver 2's dive is not
			// counted.
			Assert.Equal(4, dives.getNextDiveNo());
		}

		[Fact]
		public void ObjectLoadsOnceAndSaveInsertsThenUpdatesAChangeMadeBeforeTheFirstRead()
		{
			PPCDiver diver = new PPCDiver(-1);
			diver.ProvideNewID(PPCDivers.getNextId());
			diver.DiverName = "Anna";
			diver.Save();
			diver.DiverName = "Annie";
			diver.Save();
			// Two saves of one object leave a single row, because the second Save updated it. With
			// the highest id at 1, the next id is 2.
			Assert.Equal(2, PPCDivers.getNextId());

			PPCDiver loaded = new PPCDiver(1);
			Assert.Equal("Annie", loaded.DiverName);
			// The object already read keeps the name it loaded; only a newly built object sees the
			// direct SQL change.
			PPCTableConnection.Execute("UPDATE Diver SET DiverName='Changed'");
			Assert.Equal("Annie", loaded.DiverName);
			Assert.Equal("Changed", new PPCDiver(1).DiverName);
			// This object is changed before anything reads it, yet its Save must still update row
			// 1 rather than insert, as the reload shows.
			PPCDiver unread = new PPCDiver(1);
			unread.DiverName = "Bea";
			unread.Save();
			Assert.Equal("Bea", new PPCDiver(1).DiverName);
		}

		[Fact]
		public void NextIdFollowsTheHighestId()
		{
			Assert.Equal(1, PPCWeights.getNextId());
			PPCWeight weight = new PPCWeight(-1, 1);
			// Ids need not run on from each other: with the highest id at 5, the next is 6, not 2.
			weight.ProvideNewID(5);
			weight.Save();
			Assert.Equal(6, PPCWeights.getNextId());
		}

		[Fact]
		public void DiveLogRangeIsKeptBetweenRuns()
		{
			// After Restart these values are read back from the database, and the maximum, never
			// set, reads back empty.
			formMain.App.DiveLogShow = "range";
			formMain.App.DiveLogShowMin = "3";
			Restart();
			Assert.Equal("range", formMain.App.DiveLogShow);
			Assert.Equal("3", formMain.App.DiveLogShowMin);
			Assert.Equal("", formMain.App.DiveLogShowMax);
		}

		[Fact]
		public void EmergencyCardIsSavedReloadedAndChanged()
		{
			Emergency card = new Emergency(4);
			// No card is stored for id 4 yet, so the blood type starts null and the first Save has
			// to insert the card.
			Assert.Null(card.BloodType);
			card.BloodType = "A+";
			card.InsuranceEnd = new DateTime(2027, 1, 31);
			card.Save();
			Emergency again = new Emergency(4);
			Assert.Equal("A+", again.BloodType);
			again.BloodType = "0-";
			again.Save();
			// After Restart, both the changed blood type and the unchanged insurance date must
			// come from the file.
			Restart();
			Assert.Equal("0-", new Emergency(4).BloodType);
			Assert.Equal(new DateTime(2027, 1, 31), new Emergency(4).InsuranceEnd);
		}

		[Fact]
		public void QualificationsAreADiversOwn()
		{
			// One qualification is saved for each of divers 1 and 2. Because ids come from
			// getNextId, diver 2's qualification gets id 2.
			foreach (int diverId in new int[] {1, 2})
			{
				Qualification q = new Qualification();
				q.ProvideNewID(Qualifications.getNextId());
				q.DiverId = diverId;
				q.QualificationName = "Open Water " + diverId;
				q.Expires = true;
				q.Save();
			}
			Qualifications mine = new Qualifications(2);
			Assert.Equal(1, mine.Count);
			// getIdQualification looks up by id, here 2, while getQualification after Restart
			// looks up by position, 0, in the diver's own list.
			Qualification own = mine.getIdQualification(2);
			Assert.Equal("Open Water 2", own.QualificationName);
			own.Organisation = "PADI";
			own.Save();
			Restart();
			Qualification reloaded = new Qualifications(2).getQualification(0);
			Assert.Equal("PADI", reloaded.Organisation);
			Assert.True(reloaded.Expires);
		}
	}
}
