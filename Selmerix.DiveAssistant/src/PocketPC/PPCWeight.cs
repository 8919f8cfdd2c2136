using System;

namespace Selmerix.DiveAssistant.PocketPC
{
	/// <summary>
	/// A weight of a diver on the Pocket PC.
	/// </summary>
	public class PPCWeight : Weight
	{
		public PPCWeight(int anID, int aDiverId)
		{
			Construct(anID);
			// Set after Construct so a new weight has its owner. doLoad replaces it when a row
			// exists.
			mDiverId = aDiverId;
		}
	}
}
