namespace FenbeRex.Gps
{
	/// <summary>
	/// The 16-bit Garmin waypoint symbols, named for a device's list.
	/// </summary>
	public enum WaypointSymbolGarmin16Bit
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
		CircleX = 179,
		/// <summary>Interstate highway.</summary>
		InterstateHighway = 8192,
		/// <summary>Us highway.</summary>
		USHighway = 8193,
		/// <summary>State highway.</summary>
		StateHighway = 8194,
		/// <summary>Mile marker.</summary>
		MileMarker = 8195,
		/// <summary>Trac back.</summary>
		TracBack = 8196,
		/// <summary>Golf.</summary>
		Golf = 8197,
		/// <summary>Small city.</summary>
		SmallCity = 8198,
		/// <summary>Medium city.</summary>
		MediumCity = 8199,
		/// <summary>Large city.</summary>
		LargeCity = 8200,
		/// <summary>Freeway.</summary>
		Freeway = 8201,
		/// <summary>National highway.</summary>
		NationalHighway = 8202,
		/// <summary>Capitol city.</summary>
		CapitolCity = 8203,
		/// <summary>Amusement park.</summary>
		AmusementPark = 8204,
		/// <summary>Bowling.</summary>
		Bowling = 8205,
		/// <summary>Car rental.</summary>
		CarRental = 8206,
		/// <summary>Car repair.</summary>
		CarRepair = 8207,
		/// <summary>Fast food.</summary>
		FastFood = 8208,
		/// <summary>Fitness.</summary>
		Fitness = 8209,
		/// <summary>Movie theater.</summary>
		MovieTheater = 8210,
		/// <summary>Museum.</summary>
		Museum = 8211,
		/// <summary>Pharmacy.</summary>
		Pharmacy = 8212,
		/// <summary>Pizza.</summary>
		Pizza = 8213,
		/// <summary>Post office.</summary>
		PostOffice = 8214,
		/// <summary>Rv park.</summary>
		RVPark = 8215,
		/// <summary>School.</summary>
		School = 8216,
		/// <summary>Stadium.</summary>
		Stadium = 8217,
		/// <summary>Department store.</summary>
		DepartmentStore = 8218,
		/// <summary>Zoo.</summary>
		Zoo = 8219,
		/// <summary>Convenience store.</summary>
		ConvenienceStore = 8220,
		/// <summary>Live theater.</summary>
		LiveTheater = 8221,
		/// <summary>Ramp intersection.</summary>
		RampIntersection = 8222,
		/// <summary>Street intersection.</summary>
		StreetIntersection = 8223,
		/// <summary>Weigh station.</summary>
		WeighStation = 8226,
		/// <summary>Toll booth.</summary>
		TollBooth = 8227,
		/// <summary>Elevation point.</summary>
		ElevationPoint = 8228,
		/// <summary>Exit without services.</summary>
		ExitWithoutServices = 8229,
		/// <summary>Geographic place name man made.</summary>
		GeographicPlaceNameManMade = 8230,
		/// <summary>Geographic place name water.</summary>
		GeographicPlaceNameWater = 8231,
		/// <summary>Geographic place name land.</summary>
		GeographicPlaceNameLand = 8232,
		/// <summary>Bridge.</summary>
		Bridge = 8233,
		/// <summary>Building.</summary>
		Building = 8234,
		/// <summary>Cemetery.</summary>
		Cemetery = 8235,
		/// <summary>Church.</summary>
		Church = 8236,
		/// <summary>Civil location.</summary>
		CivilLocation = 8237,
		/// <summary>Crossing.</summary>
		Crossing = 8238,
		/// <summary>Historical town.</summary>
		HistoricalTown = 8239,
		/// <summary>Levee.</summary>
		Levee = 8240,
		/// <summary>Military.</summary>
		Military = 8241,
		/// <summary>Oil field.</summary>
		OilField = 8242,
		/// <summary>Tunnel.</summary>
		Tunnel = 8243,
		/// <summary>Beach.</summary>
		Beach = 8244,
		/// <summary>Forest.</summary>
		Forest = 8245,
		/// <summary>Summit.</summary>
		Summit = 8246,
		/// <summary>Large ramp intersection.</summary>
		LargeRampIntersection = 8247,
		/// <summary>Large exit no services.</summary>
		LargeExitNoServices = 8248,
		/// <summary>Police.</summary>
		Police = 8249,
		/// <summary>Casino.</summary>
		Casino = 8250,
		/// <summary>Snowski.</summary>
		Snowski = 8251,
		/// <summary>Iceskate.</summary>
		Iceskate = 8252,
		/// <summary>Wrecker.</summary>
		Wrecker = 8253,
		/// <summary>Port of entry.</summary>
		PortOfEntry = 8254,
		/// <summary>Airport.</summary>
		Airport = 16384,
		/// <summary>Intersection.</summary>
		Intersection = 16385,
		/// <summary>Non directional beacon.</summary>
		NonDirectionalBeacon = 16386,
		/// <summary>Vhf omni range signal.</summary>
		VhfOmniRangeSignal = 16387,
		/// <summary>Heliport.</summary>
		Heliport = 16388,
		/// <summary>Private field.</summary>
		PrivateField = 16389,
		/// <summary>Soft field.</summary>
		SoftField = 16390,
		/// <summary>Tall tower.</summary>
		TallTower = 16391,
		/// <summary>Short tower.</summary>
		ShortTower = 16392,
		/// <summary>Glider.</summary>
		Glider = 16393,
		/// <summary>Ultralight.</summary>
		Ultralight = 16394,
		/// <summary>Parachute.</summary>
		Parachute = 16395,
		/// <summary>Vor tacan.</summary>
		VorTacan = 16396,
		/// <summary>Vor dme.</summary>
		VorDme = 16397,
		/// <summary>First approach fix.</summary>
		FirstApproachFix = 16398,
		/// <summary>Localizer outer marker.</summary>
		LocalizerOuterMarker = 16399,
		/// <summary>Missed approach point.</summary>
		MissedApproachPoint = 16400,
		/// <summary>Tacan.</summary>
		Tacan = 16401,
		/// <summary>Seaplane base.</summary>
		SeaplaneBase = 16402
	}
}
