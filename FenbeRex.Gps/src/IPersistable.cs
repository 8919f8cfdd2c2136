namespace FenbeRex.Gps
{
	/// <summary>
	/// An object that is kept on a device and knows whether it has changed since it was last saved there.
	/// </summary>
	public interface IPersistable
	{
		/// <summary>Gets whether the object has changed since it was last saved or loaded.</summary>
		bool IsDirty { get; }

		/// <summary>Saves the object to its device.</summary>
		void Save();
	}
}
