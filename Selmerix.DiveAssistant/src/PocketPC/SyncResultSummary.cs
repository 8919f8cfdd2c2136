/*
 * Holds success and failure counts for uploads and downloads of one sync result Type. SyncResults
 * creates one per distinct Type and increments the counters as it reads each row.
 */
using System;

namespace Selmerix.DiveAssistant.PocketPC
{
	/// <summary>
	/// Counts of the sync results of one Type.
	/// </summary>
	public class SyncResultSummary
	{
		/// <summary>
		/// Fixed by the constructor; it is the key SyncResults uses to find this summary.
		/// </summary>
		private string      mType;
		private int         mUploadSuccess;
		private int         mDownloadSuccess;
		private int         mUploadFail;
		private int         mDownloadFail;

		public SyncResultSummary(string aType)
		{
			// The four counters start at 0 and only grow through their setters.
			mType = aType;
		}

        #region Properties
        public string Type
        {
            get { return mType; }
        }

        public int UploadSuccess
        {
            get { return mUploadSuccess; }
            set { mUploadSuccess = value; }
        }

        public int DownloadSuccess
        {
            get { return mDownloadSuccess; }
            set { mDownloadSuccess = value; }
        }

        public int UploadFail
        {
            get { return mUploadFail; }
            set { mUploadFail = value; }
        }

        public int DownloadFail
        {
            get { return mDownloadFail; }
            set { mDownloadFail = value; }
        }
        #endregion
	}
}
