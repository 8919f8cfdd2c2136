namespace FenbeRex.Gps
{
	/// <summary>
	/// The latitude bands of the UTM grid, named by their letters.
	/// </summary>
	public enum UtmZone
	{
		/// <summary>Band C.</summary>
		C,
		/// <summary>Band D.</summary>
		D,
		/// <summary>Band E.</summary>
		E,
		/// <summary>Band F.</summary>
		F,
		/// <summary>Band G.</summary>
		G,
		/// <summary>Band H.</summary>
		H,
		/// <summary>Band J.</summary>
		J,
		/// <summary>Band K.</summary>
		K,
		/// <summary>Band L.</summary>
		L,
		/// <summary>Band M.</summary>
		M,
		/// <summary>Band N.</summary>
		N,
		/// <summary>Band P.</summary>
		P,
		/// <summary>Band Q.</summary>
		Q,
		/// <summary>Band R.</summary>
		R,
		/// <summary>Band S.</summary>
		S,
		/// <summary>Band T.</summary>
		T,
		/// <summary>Band U.</summary>
		U,
		/// <summary>Band V.</summary>
		V,
		/// <summary>Band W.</summary>
		W,
		/// <summary>Band X.</summary>
		X
	}
}
