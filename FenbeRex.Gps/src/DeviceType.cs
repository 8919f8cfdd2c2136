namespace FenbeRex.Gps
{
	/// <summary>
	/// The models of GPS device that can be identified.
	/// </summary>
	public enum DeviceType
	{
		/// <summary>Unknown.</summary>
		Unknown,
		/// <summary>Garmin gnc150 xl or250 xl.</summary>
		GarminGnc150XLOr250XL,
		/// <summary>Garmin gnc250.</summary>
		GarminGnc250,
		/// <summary>Garmin gnc300.</summary>
		GarminGnc300,
		/// <summary>Garmin gps120.</summary>
		GarminGps120,
		/// <summary>Garmin gps120 chinese.</summary>
		GarminGps120Chinese,
		/// <summary>Garmin gps120 xl.</summary>
		GarminGps120XL,
		/// <summary>Garmin gps125 sounder.</summary>
		GarminGps125Sounder,
		/// <summary>Garmin gps126 chinese or128 chinese.</summary>
		GarminGps126ChineseOr128Chinese,
		/// <summary>Garmin gps126 or128.</summary>
		GarminGps126Or128,
		/// <summary>Garmin gps12 or12 xl.</summary>
		GarminGps12Or12XL,
		/// <summary>Garmin gps12 xl chinese.</summary>
		GarminGps12XLChinese,
		/// <summary>Garmin gps12 xl japanese.</summary>
		GarminGps12XLJapanese,
		/// <summary>Garmin gps150.</summary>
		GarminGps150,
		/// <summary>Garmin gps155 or165.</summary>
		GarminGps155Or165,
		/// <summary>Garmin gps155 xl or300 xl.</summary>
		GarminGps155XLOr300XL,
		/// <summary>Garmin gps38 chinese or40 chinese or45 chinese.</summary>
		GarminGps38ChineseOr40ChineseOr45Chinese,
		/// <summary>Garmin gps38 japanese or40 japanese.</summary>
		GarminGps38JapaneseOr40Japanese,
		/// <summary>Garmin gps38 or40 or45 or45 xl.</summary>
		GarminGps38Or40Or45Or45XL,
		/// <summary>Garmin gps40 or45.</summary>
		GarminGps40Or45,
		/// <summary>Garmin gps50.</summary>
		GarminGps50,
		/// <summary>Garmin gps55.</summary>
		GarminGps55,
		/// <summary>Garmin gps55 avd.</summary>
		GarminGps55Avd,
		/// <summary>Garmin gps65.</summary>
		GarminGps65,
		/// <summary>Garmin gps75.</summary>
		GarminGps75,
		/// <summary>Garmin gps85.</summary>
		GarminGps85,
		/// <summary>Garmin gps89.</summary>
		GarminGps89,
		/// <summary>Garmin gps90.</summary>
		GarminGps90,
		/// <summary>Garmin gps92.</summary>
		GarminGps92,
		/// <summary>Garmin gps95.</summary>
		GarminGps95,
		/// <summary>Garmin gps95 avd.</summary>
		GarminGps95Avd,
		/// <summary>Garmin gps95 avd or95 xl.</summary>
		GarminGps95AvdOr95XL,
		/// <summary>Garmin gps com170.</summary>
		GarminGpsCom170,
		/// <summary>Garmin gps com190.</summary>
		GarminGpsCom190,
		/// <summary>Garmin gps ii.</summary>
		GarminGpsII,
		/// <summary>Garmin gps ii plus.</summary>
		GarminGpsIIPlus,
		/// <summary>Garmin gps iii.</summary>
		GarminGpsIii,
		/// <summary>Garmin gps iii pilot.</summary>
		GarminGpsIiiPilot,
		/// <summary>Garmin gps map130 chinese or230 chinese.</summary>
		GarminGpsMap130ChineseOr230Chinese,
		/// <summary>Garmin gps map130 or135 sounder or175 or230 or235 sounder.</summary>
		GarminGpsMap130Or135SounderOr175Or230Or235Sounder,
		/// <summary>Garmin gps map195.</summary>
		GarminGpsMap195,
		/// <summary>Garmin gps map205.</summary>
		GarminGpsMap205,
		/// <summary>Garmin gps map205 or210 or220.</summary>
		GarminGpsMap205Or210Or220,
		/// <summary>Garmin gps map215 or225.</summary>
		GarminGpsMap215Or225,
		/// <summary>Garmin street pilot color map.</summary>
		GarminStreetPilotColorMap,
		/// <summary>Garmine trex venture.</summary>
		GarmineTrexVenture,
		/// <summary>Garmine trex vista.</summary>
		GarmineTrexVista
	}
}
