// Stand-in for the vendor's registration check of the Selmerix Dive Assistant (a licence service
// that can't be had here). It always answers "not registered": no key, setting or file changes that,
// so the unregistered limits of the program stay in force.
using System;

namespace Selmerix.Registration
{
	/// <summary>
	/// The product's registration state.
	/// </summary>
	public class ProductRegistration
	{
		public ProductRegistration()
		{
		}

		/// <summary>
		/// Whether this copy is registered: never, here.
		/// </summary>
		public bool isRegistered()
		{
			return false;
		}
	}
}
