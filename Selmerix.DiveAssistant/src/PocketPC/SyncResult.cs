/*
 * Holds the outcome of one sync operation as a success flag, an integer ID and four strings, each
 * behind a plain get/set property with no validation or derived state.
 */
using System;

namespace Selmerix.DiveAssistant.PocketPC
{
	/// <summary>
	/// Provides a reportable structure for the results of sync operations
	/// </summary>
	public class SyncResult
	{
		private bool        mSuccess;
		private int         mID;
		private string      mDescription;
		private string      mType;
		private string      mAction;
		private string      mDirection;

		/// <summary>
		/// Sets nothing, so Success starts false, ID zero and every string null until a caller
		/// assigns them.
		/// </summary>
		public SyncResult()
		{
		
		}

        #region Properties
        public bool Success
        {
            get { return mSuccess; }
            set { mSuccess = value; }
        }

        public int ID
        {
            get { return mID; }
            set { mID = value; }
        }

        public string Description
        {
            get { return mDescription; }
            set { mDescription = value; }
        }

        public string Type
        {
            get { return mType; }
            set { mType = value; }
        }

        public string Action
        {
            get { return mAction; }
            set { mAction = value; }
        }

        /// <summary>
        /// Like Type and Action, this accepts any string, including null; no set of allowed values
        /// is enforced here.
        /// </summary>
        public string Direction
        {
            get { return mDirection; }
            set { mDirection = value; }
        }
        #endregion

	}
}
