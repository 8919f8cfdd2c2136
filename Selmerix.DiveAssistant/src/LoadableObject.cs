using System;

namespace Selmerix.DiveAssistant
{
	/// <summary>
	/// An object stored in the database: loaded on first use (EnsureLoaded runs doLoad once), saved by Save
	/// (doSave inserts it while it is new, else updates it).
	/// </summary>
	public class LoadableObject
	{
		/// <summary>
		/// ID of the object (-1 while it has none).
		/// </summary>
		protected int mID = -1;
		private bool mIsDirty = false;
		/// <summary>
		/// Not yet in the database: doSave inserts it, and there is nothing to load.
		/// </summary>
		protected bool isNewObject = true;
		/// <summary>
		/// doLoad has run.
		/// </summary>
		protected bool isLoaded = false;

		public LoadableObject()
		{
		}

		/// <summary>
		/// Sets up the object with the ID it has in the database (-1 for a new object).
		/// </summary>
		protected virtual void Construct(int anID)
		{
			mID = anID;
			isNewObject = (anID == -1);
			isLoaded = false;
		}

		/// <summary>
		/// Set when a property was changed since load or save; setting it loads the object first, so a change
		/// made before the first read is not overwritten by the load.
		/// </summary>
		protected bool isDirty
		{
			get
			{
				return mIsDirty;
			}
			set
			{
				if (value)
					EnsureLoaded();
				mIsDirty = value;
			}
		}

		public int ID
		{
			get
			{
				return mID;
			}
			set
			{
				mID = value;
			}
		}

		/// <summary>
		/// Gives a new object the ID it will be inserted with.
		/// </summary>
		public void ProvideNewID(int anID)
		{
			mID = anID;
			isNewObject = true;
		}

		protected void EnsureLoaded()
		{
			if (isLoaded)
				return;
			// Set before doLoad, so a property read during the load does not start it again; a
			// load that throws is not retried.
			isLoaded = true;
			if (!isNewObject)
			{
				doLoad();
				isDirty = false;
			}
		}

		public void Save()
		{
			// Loads first, so saving an object never read writes its stored values back rather
			// than empty fields.
			EnsureLoaded();
			doSave();
			// From now on the row exists, so the next save updates it.
			isNewObject = false;
			isDirty = false;
		}

		protected virtual void doLoad()
		{
		}

		protected virtual void doSave()
		{
		}
	}
}
