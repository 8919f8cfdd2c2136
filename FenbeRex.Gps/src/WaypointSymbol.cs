namespace FenbeRex.Gps
{
	/// <summary>
	/// The symbols a waypoint can be shown with.
	/// </summary>
	public enum WaypointSymbol
	{
		/// <summary>Airport.</summary>
		Airport,
		/// <summary>Amusement park.</summary>
		AmusementPark,
		/// <summary>Anchor.</summary>
		Anchor,
		/// <summary>Back track.</summary>
		BackTrack,
		/// <summary>Ball.</summary>
		Ball,
		/// <summary>Beach.</summary>
		Beach,
		/// <summary>Bell.</summary>
		Bell,
		/// <summary>Boat.</summary>
		Boat,
		/// <summary>Boat ramp.</summary>
		BoatRamp,
		/// <summary>Bowling.</summary>
		Bowling,
		/// <summary>Bridge.</summary>
		Bridge,
		/// <summary>Building.</summary>
		Building,
		/// <summary>Buoy.</summary>
		Buoy,
		/// <summary>Buoy amber.</summary>
		BuoyAmber,
		/// <summary>Buoy black.</summary>
		BuoyBlack,
		/// <summary>Buoy blue.</summary>
		BuoyBlue,
		/// <summary>Buoy green.</summary>
		BuoyGreen,
		/// <summary>Buoy green and red.</summary>
		BuoyGreenAndRed,
		/// <summary>Buoy green and white.</summary>
		BuoyGreenAndWhite,
		/// <summary>Buoy orange.</summary>
		BuoyOrange,
		/// <summary>Buoy red.</summary>
		BuoyRed,
		/// <summary>Buoy red and green.</summary>
		BuoyRedAndGreen,
		/// <summary>Buoy red and white.</summary>
		BuoyRedAndWhite,
		/// <summary>Buoy violet.</summary>
		BuoyViolet,
		/// <summary>Buoy white.</summary>
		BuoyWhite,
		/// <summary>Buoy white and green.</summary>
		BuoyWhiteAndGreen,
		/// <summary>Buoy white and red.</summary>
		BuoyWhiteAndRed,
		/// <summary>Camp.</summary>
		Camp,
		/// <summary>Capitol city.</summary>
		CapitolCity,
		/// <summary>Car.</summary>
		Car,
		/// <summary>Car rental.</summary>
		CarRental,
		/// <summary>Car repair.</summary>
		CarRepair,
		/// <summary>Casino.</summary>
		Casino,
		/// <summary>Cemetery.</summary>
		Cemetery,
		/// <summary>Church.</summary>
		Church,
		/// <summary>Circle x.</summary>
		CircleX,
		/// <summary>Civil location.</summary>
		CivilLocation,
		/// <summary>Controlled.</summary>
		Controlled,
		/// <summary>Convenience store.</summary>
		ConvenienceStore,
		/// <summary>Crossing.</summary>
		Crossing,
		/// <summary>Dam.</summary>
		Dam,
		/// <summary>Danger.</summary>
		Danger,
		/// <summary>Deer.</summary>
		Deer,
		/// <summary>Department store.</summary>
		DepartmentStore,
		/// <summary>Diamond green.</summary>
		DiamondGreen,
		/// <summary>Diamond red.</summary>
		DiamondRed,
		/// <summary>Diver down flag1.</summary>
		DiverDownFlag1,
		/// <summary>Diver down flag2.</summary>
		DiverDownFlag2,
		/// <summary>Dollar.</summary>
		Dollar,
		/// <summary>Dot.</summary>
		Dot,
		/// <summary>Dot white.</summary>
		DotWhite,
		/// <summary>Drinking water.</summary>
		DrinkingWater,
		/// <summary>Elevation point.</summary>
		ElevationPoint,
		/// <summary>Exit.</summary>
		Exit,
		/// <summary>Exit without services.</summary>
		ExitWithoutServices,
		/// <summary>Fast food.</summary>
		FastFood,
		/// <summary>First aid.</summary>
		FirstAid,
		/// <summary>First approach fix.</summary>
		FirstApproachFix,
		/// <summary>Fish.</summary>
		Fish,
		/// <summary>Fitness.</summary>
		Fitness,
		/// <summary>Flag.</summary>
		Flag,
		/// <summary>Forest.</summary>
		Forest,
		/// <summary>Freeway.</summary>
		Freeway,
		/// <summary>Fuel.</summary>
		Fuel,
		/// <summary>Gas.</summary>
		Gas,
		/// <summary>Geographic place name land.</summary>
		GeographicPlaceNameLand,
		/// <summary>Geographic place name man made.</summary>
		GeographicPlaceNameManMade,
		/// <summary>Geographic place name water.</summary>
		GeographicPlaceNameWater,
		/// <summary>Glider.</summary>
		Glider,
		/// <summary>Golf.</summary>
		Golf,
		/// <summary>Heliport.</summary>
		Heliport,
		/// <summary>Historical town.</summary>
		HistoricalTown,
		/// <summary>Horn.</summary>
		Horn,
		/// <summary>House.</summary>
		House,
		/// <summary>Iceskate.</summary>
		Iceskate,
		/// <summary>Info.</summary>
		Info,
		/// <summary>Intersection.</summary>
		Intersection,
		/// <summary>Interstate highway.</summary>
		InterstateHighway,
		/// <summary>Knife.</summary>
		Knife,
		/// <summary>Large city.</summary>
		LargeCity,
		/// <summary>Large exit no services.</summary>
		LargeExitNoServices,
		/// <summary>Large ramp intersection.</summary>
		LargeRampIntersection,
		/// <summary>Levee.</summary>
		Levee,
		/// <summary>Light.</summary>
		Light,
		/// <summary>Live theater.</summary>
		LiveTheater,
		/// <summary>Localizer outer marker.</summary>
		LocalizerOuterMarker,
		/// <summary>Lodging.</summary>
		Lodging,
		/// <summary>Man overboard.</summary>
		ManOverboard,
		/// <summary>Medium city.</summary>
		MediumCity,
		/// <summary>Mile marker.</summary>
		MileMarker,
		/// <summary>Military.</summary>
		Military,
		/// <summary>Mine.</summary>
		Mine,
		/// <summary>Missed approach point.</summary>
		MissedApproachPoint,
		/// <summary>Movie theater.</summary>
		MovieTheater,
		/// <summary>Mug.</summary>
		Mug,
		/// <summary>Museum.</summary>
		Museum,
		/// <summary>National highway.</summary>
		NationalHighway,
		/// <summary>Non directional beacon.</summary>
		NonDirectionalBeacon,
		/// <summary>Null.</summary>
		Null,
		/// <summary>Oil field.</summary>
		OilField,
		/// <summary>Parachute.</summary>
		Parachute,
		/// <summary>Park.</summary>
		Park,
		/// <summary>Parking.</summary>
		Parking,
		/// <summary>Pharmacy.</summary>
		Pharmacy,
		/// <summary>Phone.</summary>
		Phone,
		/// <summary>Picnic.</summary>
		Picnic,
		/// <summary>Pizza.</summary>
		Pizza,
		/// <summary>Police.</summary>
		Police,
		/// <summary>Port of entry.</summary>
		PortOfEntry,
		/// <summary>Post office.</summary>
		PostOffice,
		/// <summary>Private field.</summary>
		PrivateField,
		/// <summary>Rv park.</summary>
		RVPark,
		/// <summary>Radio beacon.</summary>
		RadioBeacon,
		/// <summary>Ramp intersection.</summary>
		RampIntersection,
		/// <summary>Restricted.</summary>
		Restricted,
		/// <summary>Restrooms.</summary>
		Restrooms,
		/// <summary>Scenic.</summary>
		Scenic,
		/// <summary>School.</summary>
		School,
		/// <summary>Seaplane base.</summary>
		SeaplaneBase,
		/// <summary>Shopping cart.</summary>
		ShoppingCart,
		/// <summary>Short tower.</summary>
		ShortTower,
		/// <summary>Showers.</summary>
		Showers,
		/// <summary>Skiing.</summary>
		Skiing,
		/// <summary>Skull.</summary>
		Skull,
		/// <summary>Small city.</summary>
		SmallCity,
		/// <summary>Snowski.</summary>
		Snowski,
		/// <summary>Soft field.</summary>
		SoftField,
		/// <summary>Square green.</summary>
		SquareGreen,
		/// <summary>Square red.</summary>
		SquareRed,
		/// <summary>Stadium.</summary>
		Stadium,
		/// <summary>State highway.</summary>
		StateHighway,
		/// <summary>Street intersection.</summary>
		StreetIntersection,
		/// <summary>Summit.</summary>
		Summit,
		/// <summary>Swimming.</summary>
		Swimming,
		/// <summary>Tacan.</summary>
		Tacan,
		/// <summary>Tall tower.</summary>
		TallTower,
		/// <summary>Toll booth.</summary>
		TollBooth,
		/// <summary>Trac back.</summary>
		TracBack,
		/// <summary>Trail head.</summary>
		TrailHead,
		/// <summary>Transparent.</summary>
		Transparent,
		/// <summary>Truck stop.</summary>
		TruckStop,
		/// <summary>Tunnel.</summary>
		Tunnel,
		/// <summary>Us highway.</summary>
		USHighway,
		/// <summary>Ultralight.</summary>
		Ultralight,
		/// <summary>Vhf omni range signal.</summary>
		VhfOmniRangeSignal,
		/// <summary>Vor dme.</summary>
		VorDme,
		/// <summary>Vor tacan.</summary>
		VorTacan,
		/// <summary>Weigh station.</summary>
		WeighStation,
		/// <summary>Wreck.</summary>
		Wreck,
		/// <summary>Wrecker.</summary>
		Wrecker,
		/// <summary>Zoo.</summary>
		Zoo
	}
}
