namespace FenbeRex.Gps
{
	/// <summary>
	/// The 8-bit Garmin waypoint symbols, named for a device's list.
	/// </summary>
	public enum WaypointSymbolGarmin8Bit
	{
		/// <summary>Anchor.</summary>
		Anchor = 0,
		/// <summary>Bell.</summary>
		Bell = 1,
		/// <summary>Diamond green.</summary>
		DiamondGreen = 2,
		/// <summary>Diamond red.</summary>
		DiamondRed = 3,
		/// <summary>Diver down flag1.</summary>
		DiverDownFlag1 = 4,
		/// <summary>Diver down flag2.</summary>
		DiverDownFlag2 = 5,
		/// <summary>Dollar.</summary>
		Dollar = 6,
		/// <summary>Fish.</summary>
		Fish = 7,
		/// <summary>Fuel.</summary>
		Fuel = 8,
		/// <summary>Horn.</summary>
		Horn = 9,
		/// <summary>House.</summary>
		House = 10,
		/// <summary>Knife.</summary>
		Knife = 11,
		/// <summary>Light.</summary>
		Light = 12,
		/// <summary>Mug.</summary>
		Mug = 13,
		/// <summary>Skull.</summary>
		Skull = 14,
		/// <summary>Square green.</summary>
		SquareGreen = 15,
		/// <summary>Square red.</summary>
		SquareRed = 16,
		/// <summary>Buoy.</summary>
		Buoy = 17,
		/// <summary>Dot.</summary>
		Dot = 18,
		/// <summary>Wreck.</summary>
		Wreck = 19,
		/// <summary>Transparent.</summary>
		Transparent = 20,
		/// <summary>Man overboard.</summary>
		ManOverboard = 21,
		/// <summary>Buoy amber.</summary>
		BuoyAmber = 22,
		/// <summary>Buoy black.</summary>
		BuoyBlack = 23,
		/// <summary>Buoy blue.</summary>
		BuoyBlue = 24,
		/// <summary>Buoy green.</summary>
		BuoyGreen = 25,
		/// <summary>Buoy green and red.</summary>
		BuoyGreenAndRed = 26,
		/// <summary>Buoy green and white.</summary>
		BuoyGreenAndWhite = 27,
		/// <summary>Buoy orange.</summary>
		BuoyOrange = 28,
		/// <summary>Buoy red.</summary>
		BuoyRed = 29,
		/// <summary>Buoy red and green.</summary>
		BuoyRedAndGreen = 30,
		/// <summary>Buoy red and white.</summary>
		BuoyRedAndWhite = 31,
		/// <summary>Buoy violet.</summary>
		BuoyViolet = 32,
		/// <summary>Buoy white.</summary>
		BuoyWhite = 33,
		/// <summary>Buoy white and green.</summary>
		BuoyWhiteAndGreen = 34,
		/// <summary>Buoy white and red.</summary>
		BuoyWhiteAndRed = 35,
		/// <summary>Dot white.</summary>
		DotWhite = 36,
		/// <summary>Radio beacon.</summary>
		RadioBeacon = 37,
		/// <summary>Boat ramp.</summary>
		BoatRamp = 150,
		/// <summary>Camp.</summary>
		Camp = 151,
		/// <summary>Restrooms.</summary>
		Restrooms = 152,
		/// <summary>Showers.</summary>
		Showers = 153,
		/// <summary>Drinking water.</summary>
		DrinkingWater = 154,
		/// <summary>Phone.</summary>
		Phone = 155,
		/// <summary>First aid.</summary>
		FirstAid = 156,
		/// <summary>Info.</summary>
		Info = 157,
		/// <summary>Parking.</summary>
		Parking = 158,
		/// <summary>Park.</summary>
		Park = 159,
		/// <summary>Picnic.</summary>
		Picnic = 160,
		/// <summary>Scenic.</summary>
		Scenic = 161,
		/// <summary>Skiing.</summary>
		Skiing = 162,
		/// <summary>Swimming.</summary>
		Swimming = 163,
		/// <summary>Dam.</summary>
		Dam = 164,
		/// <summary>Controlled.</summary>
		Controlled = 165,
		/// <summary>Danger.</summary>
		Danger = 166,
		/// <summary>Restricted.</summary>
		Restricted = 167,
		/// <summary>Null.</summary>
		Null = 168,
		/// <summary>Ball.</summary>
		Ball = 169,
		/// <summary>Car.</summary>
		Car = 170,
		/// <summary>Deer.</summary>
		Deer = 171,
		/// <summary>Shopping cart.</summary>
		ShoppingCart = 172,
		/// <summary>Lodging.</summary>
		Lodging = 173,
		/// <summary>Mine.</summary>
		Mine = 174,
		/// <summary>Trail head.</summary>
		TrailHead = 175,
		/// <summary>Truck stop.</summary>
		TruckStop = 176,
		/// <summary>Exit.</summary>
		Exit = 177,
		/// <summary>Flag.</summary>
		Flag = 178,
		/// <summary>Circle x.</summary>
		CircleX = 179
	}
}
