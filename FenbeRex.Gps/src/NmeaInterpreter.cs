/*
 * Turns raw ASCII bytes from a GPS receiver into typed events and into updates on a Receiver
 * object. Parse cuts the buffer into sentences that start at '$' and end at a carriage return,
 * checks the two-hex-digit XOR checksum after '*' when partial parsing is off, and passes each
 * sentence to ParseSentence, which picks a ParseXxx method from the sentence's first
 * comma-separated word. Each ParseXxx method strips the '*' suffix, splits on commas and reads
 * fixed word positions, raising events such as PositionReceived or FixQualityChanged and calling
 * setters on Receiver.Device, Receiver.Satellites or Receiver.DifferentialGps. Most field reads
 * sit in their own try block and report failures through ParsingErrorOccurred, so one bad value
 * does not stop the later fields of the same sentence. The Receiver property must be set before
 * Parse runs, and ParseGPGSA matches satellites by code against the collection that ParseGPGSV
 * writes into.
 */
using System;
using System.Text;
using System.IO;
using System.Globalization;
using System.Collections;
using System.Windows.Forms;
using Microsoft.Win32;

namespace FenbeRex.Gps
{
	/// <summary>
	/// Provides a class that can interpret GPS positioning data from various receivers which support the
	/// universal National Marine Electronics Association 0183 protocols for communicating GPS information.
	/// </summary>
	/// <threadsafety static="true" instance="false" />
	internal class NmeaInterpreter : IGpsDataInterpreter
	{
		// Private Fields
		Receiver pReceiver;
		/// <summary>
		/// Holds the sentence most recently cut out of the buffer by Parse, from its '$' up to but
		/// not including the carriage return (or the next '$', or the end of the data in partial
		/// mode). It is overwritten on every pass of the Parse loop and is what gets checksummed
		/// and dispatched.
		/// </summary>
		string pLastProcessedSentence					= "";
		/// <summary>
		/// A fixed en-US culture so that numeric fields are always read with '.' as the decimal
		/// separator, whatever the machine's regional settings are. Every Convert and Parse call on
		/// sentence words passes it; for example "12.5" reads as twelve and a half even on a system
		/// whose local decimal mark is ','.
		/// </summary>
		CultureInfo NmeaCulture							= new CultureInfo("en-US");
		
		/// <summary>
		/// Initializes a new <see cref="NmeaInterpreter" /> object.
		/// </summary>
		/// <param name="receiver">The <see cref="Receiver" /> that the instance of this object will work on.</param>
		public NmeaInterpreter(Receiver receiver) : base()
		{
			// Assigns through the Receiver property. Nearly every parse method dereferences
			// Receiver.Device, Receiver.Satellites or Receiver.DifferentialGps, so passing null
			// here makes those calls throw later during Parse.
			this.Receiver = receiver;
		}
		/// <summary>
		/// Reads the UTC time from word 1 and the day, month and four-digit year from words 2, 3
		/// and 4, then raises UtcDateTimeChanged. It returns true only when that DateTime was
		/// built; an empty time or day field, or any failed conversion, gives false. Unlike most of
		/// the other parse methods it raises no SentenceReceived event.
		/// </summary>
		public bool ParseGPZDA(string sentence)
		{
			// Starts as a one-element array so Words is never null; if the split below throws,
			// WordCount stays 0 and every later guard on WordCount skips its field.
			string[] Words = {""};
			int WordCount = 0;

			try{ 
				// Cuts off the '*' and the checksum digits before splitting, so the last word
				// holds only data. For "$GPZDA,201530.00,04,07,2002,00,00*6E" the words are
				// "$GPZDA", "201530.00", "04", "07", "2002", "00" and "00".
				if(sentence.IndexOf("*") > -1) {
					Words = sentence.Substring(0, sentence.IndexOf("*")).Split(Convert.ToChar(",", NmeaCulture));
				} else {
					// Split keeps empty words for empty fields, so ",," still occupies a position
					// and every field keeps its fixed index; word 0 is always the command such as
					// "$GPZDA".
					Words = sentence.Split(Convert.ToChar(",", NmeaCulture));
				}
				// WordCount is what every later guard compares against before indexing into Words,
				// so an index beyond it is never read unless a guard checks fewer words than its
				// block reads.
				WordCount = Words.Length;
			} catch (Exception ex) { 
				// Discard invalid sentences
				
				if (ParsingErrorOccurred != null)
				{
					ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt NMEA message received.", ex, sentence)));
				}
			}

			DateTime UtcDateTime = new DateTime();
			// The guard covers words 1 and 2 only; a sentence that lacks words 3 or 4 throws
			// IndexOutOfRangeException inside the try below and is reported as a date/time error.
			if(WordCount > 2 && Words[1].Length != 0 && Words[2].Length != 0)
			{
				try
				{
					// Word 1 is read as hhmmss at offsets 0, 2 and 4: "201530.00" gives Hour 20,
					// Minute 15 and Second 30. A word shorter than six characters makes Substring
					// throw, which the catch reports.
					int Hour = Convert.ToInt32(Words[1].Substring(0, 2), NmeaCulture);
					int Minute = Convert.ToInt32(Words[1].Substring(2, 2), NmeaCulture);
					int Second = Convert.ToInt32(Words[1].Substring(4, 2), NmeaCulture);
					// DateTime's constructor only accepts seconds 0 to 59, so without this step a
					// reading of 60 would throw and the whole time value would be lost.
					if(Second == 60)
					{
						//Leap second, return to zero
						Second = 0;
					}
					int Millisecond = 0;
					if(Words[1].Length > 7)
					{
						// The fraction starts at index 7 because index 6 holds the decimal point.
						// It is right-padded with zeros and cut to three digits: ".5" becomes
						// "500" (500 ms), ".25" becomes "250", and ".1234" becomes "123".
						Millisecond = Convert.ToInt32(Words[1].Substring(7).PadRight(3, '0').Substring(0, 3), NmeaCulture);
					}
                    Int32 Day = Convert.ToInt32(Words[2], NmeaCulture);
                    Int32 Month = Convert.ToInt32(Words[3], NmeaCulture);
                    Int32 Year = Convert.ToInt32(Words[4], NmeaCulture);
					// The DateTime constructor throws ArgumentOutOfRangeException for an
					// impossible combination such as month 13 or day 32; the catch reports that as
					// corrupt date/time information.
					UtcDateTime = new DateTime(Year, Month, Day, Hour, Minute, Second, Millisecond);
					if(UtcDateTimeChanged != null) UtcDateTimeChanged(this, new DateTimeEventArgs(UtcDateTime));

					return true;
				}
				catch (Exception ex)
				{
					if (ParsingErrorOccurred != null)
					{
						ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt GPS date/time information was received.", ex, sentence)));
					}
				}
			}
			// Reached when the guard fails or when a conversion above threw, so a false result
			// means no UtcDateTimeChanged event was raised for this sentence.
			return false;
		}

		/// <summary>
		/// Handles "$GPLLK": marks the device as Leica, then reads time (word 1), date (word 2),
		/// easting and northing (words 3 and 5), fix quality (word 7), satellite count (word 8),
		/// mean dilution of precision (word 9) and altitude (word 10). Each group has its own try
		/// block, so a bad field only costs its own event. It returns true whether or not any field
		/// could be read.
		/// </summary>
		public bool ParseGPLLK(string sentence)
		{
			string[] Words = {""};
			int WordCount = 0;

			try{ 
				if(sentence.IndexOf("*") > -1) {
					Words = sentence.Substring(0, sentence.IndexOf("*")).Split(Convert.ToChar(",", NmeaCulture));
				} else {
					Words = sentence.Split(Convert.ToChar(",", NmeaCulture));
				}
				WordCount = Words.Length;
			} catch (Exception ex) { 
				// Discard invalid sentences
				
				if (ParsingErrorOccurred != null)
				{
					ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt NMEA message received.", ex, sentence)));
				}
			}

			// Set before any field is examined, so even a sentence of this type with no usable
			// fields records the manufacturer.
			this.Receiver.Device.SetManufacturer(Manufacturer.Leica);

			DateTime UtcDateTime = new DateTime();
			// Word 2 must be non-empty here because the date is taken from it in three
			// two-character groups; a short word makes Substring throw and is reported.
			if(WordCount > 2 && Words[1].Length != 0 && Words[2].Length != 0)
			{
				try
				{
					int Hour = Convert.ToInt32(Words[1].Substring(0, 2), NmeaCulture);
					int Minute = Convert.ToInt32(Words[1].Substring(2, 2), NmeaCulture);
					int Second = Convert.ToInt32(Words[1].Substring(4, 2), NmeaCulture);
					if(Second == 60)
					{
						//Leap second, return to zero
						Second = 0;
					}
					int Millisecond = 0;
					if(Words[1].Length > 7)
					{
						Millisecond = Convert.ToInt32(Words[1].Substring(7).PadRight(3, '0').Substring(0, 3), NmeaCulture);
					}
					// Word 2 is read as three two-digit groups at offsets 0, 2 and 4, and the last
					// group has 2000 added as the year; "040702" gives 04, 07 and the year 2002.
					int Day = Convert.ToInt32(Words[2].Substring(0, 2), NmeaCulture);
					int Month = Convert.ToInt32(Words[2].Substring(2, 2), NmeaCulture);
					int Year = Convert.ToInt32(Words[2].Substring(4, 2), NmeaCulture) + 2000;
					UtcDateTime = new DateTime(Year, Day, Month, Hour, Minute, Second, Millisecond);
					if(UtcDateTimeChanged != null) UtcDateTimeChanged(this, new DateTimeEventArgs(UtcDateTime));
				}
				catch (Exception ex)
				{
					if (ParsingErrorOccurred != null)
					{
						ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt GPS date/time information was received.", ex, sentence)));
					}
				}
			}
			// Words 4 and 6 are only required to be non-empty; the values read are the easting in
			// word 3 and the northing in word 5.
			if(WordCount > 6 && Words[3].Length != 0 && Words[4].Length != 0 && Words[5].Length != 0 && Words[6].Length != 0)
			{
				try
				{
					double Easting = double.Parse(Words[3], NmeaCulture);
					double Northing = double.Parse(Words[5], NmeaCulture);
					// The zone is not taken from this sentence: it is the longitude zone number
					// followed by the latitude zone letter of Receiver.CurrentPosition, for
					// example 32 and "U" giving "32U". Receiver is named through the type, so this
					// reads a static member rather than the pReceiver instance.
					string ZoneString = FenbeRex.Gps.Receiver.CurrentPosition.Longitude.UtmZoneNumber.ToString() + FenbeRex.Gps.Receiver.CurrentPosition.Latitude.UtmZoneLetter;				
					UtmPosition UtmPosition = new UtmPosition(ZoneString, Easting, Northing);
					if(UtmPositionReceived != null) UtmPositionReceived(this, new UtmPositionEventArgs(UtmPosition));
				}
				catch (Exception ex)
				{
					if (ParsingErrorOccurred != null)
					{
						ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt UTM positional information was received.", ex, sentence)));
					}
				}
			}
			if(WordCount > 7 && Words[7].Length != 0)
			{
				try
				{
					// Values 0 to 3 each map to one FixQuality value; any other number raises no
					// event, and non-numeric text throws FormatException, which is reported as a
					// fix-quality error.
					switch(Convert.ToInt32(Words[7], NmeaCulture))
					{
						case 0: if(FixQualityChanged != null) FixQualityChanged(this, new FixQualityEventArgs(FixQuality.NoFix)); break;
						case 1: if(FixQualityChanged != null) FixQualityChanged(this, new FixQualityEventArgs(FixQuality.NavigationFixNoRealtimePosition)); break;
                        case 2: if (FixQualityChanged != null) FixQualityChanged(this, new FixQualityEventArgs(FixQuality.RealTimePositionAmbiguitiesNotFixed)); break;
                        case 3: if (FixQualityChanged != null) FixQualityChanged(this, new FixQualityEventArgs(FixQuality.RealTimePositionAmbiguitiesFixed)); break;
					}
				}
				catch (Exception ex)
				{
					if (ParsingErrorOccurred != null)
					{
						ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt fix quality information was received.", ex, sentence)));
					}
				}
			}
			if(WordCount > 8)
			{
				try
				{
					// Word 8 does not go through ToZero, so an empty field throws FormatException
					// and is reported instead of setting the count to zero.
					this.Receiver.Satellites.SetFixedCount(Convert.ToInt32(Words[8], NmeaCulture));
				}
				catch (Exception ex)
				{
					if (ParsingErrorOccurred != null)
					{
						ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt satellite fix statistic information was received.", ex, sentence)));
					}
				}
			}
			if(WordCount > 9)
			{
				try
				{
					// ToZero turns an empty or non-numeric word into "0", so a blank field
					// produces a dilution of precision of 0 instead of a parsing error.
					DilutionOfPrecision MeanDilutionOfPrecision = new DilutionOfPrecision(DilutionOfPrecisionType.Mean, double.Parse(ToZero(Words[9], NmeaCulture), NmeaCulture));
					if(MeanDilutionOfPrecisionChanged != null) MeanDilutionOfPrecisionChanged(this, new DilutionOfPrecisionEventArgs(MeanDilutionOfPrecision));
				}
				catch (Exception ex)
				{
					if (ParsingErrorOccurred != null)
					{
						ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt mean (geometric) dilution of precision information was received.", ex, sentence)));
					}
				}
			}
			if(WordCount > 10 && Words[10].Length != 0)
			{
				try
				{
					// The altitude is always taken as meters; this sentence carries no unit word
					// that is read.
					Distance Altitude = new Distance(double.Parse(Words[10], NmeaCulture), DistanceUnit.Meters);
					if(AltitudeChanged != null) AltitudeChanged(this, new DistanceEventArgs(Altitude));
				}
				catch (Exception ex)
				{
					if (ParsingErrorOccurred != null)
					{
						ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt altitude information was received.", ex, sentence)));
					}
				}
			}
			
			// The try covers only user code in SentenceReceived handlers; their exceptions go to
			// ErrorOccurred when it has subscribers and are otherwise dropped, so a failing
			// handler does not abort the Parse loop.
			try
			{
				if(SentenceReceived != null) SentenceReceived(this, new SentenceEventArgs(sentence, SentenceType.Recognized));
			}
			catch (Exception ex)
			{
				if (ErrorOccurred != null) ErrorOccurred(this, new ErrorEventArgs(new GpsException("An error occurred in user code which handles the SentenceReceived event.", ex)));
			}

			// True is returned even if every field failed, because failures have already been
			// reported through ParsingErrorOccurred.
			return true;
		}

		/// <summary>
		/// Parses "$GPLLQ" with the same word positions, events and Leica manufacturer setting as
		/// ParseGPLLK: UTC time and date, UTM easting and northing, fix quality 0 to 3, satellite
		/// count, mean dilution of precision and altitude in meters. It also returns true
		/// regardless of which fields could be read.
		/// </summary>
		public bool ParseGPLLQ(string sentence)
		{
			string[] Words = {""};
			int WordCount = 0;

			try{ 
				if(sentence.IndexOf("*") > -1) {
					Words = sentence.Substring(0, sentence.IndexOf("*")).Split(Convert.ToChar(",", NmeaCulture));
				} else {
					Words = sentence.Split(Convert.ToChar(",", NmeaCulture));
				}
				WordCount = Words.Length;
			} catch (Exception ex) { 
				// Discard invalid sentences
				
				if (ParsingErrorOccurred != null)
				{
					ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt NMEA message received.", ex, sentence)));
				}
			}

			// Runs before the field checks, so the manufacturer is recorded even when the rest of
			// the sentence is empty.
			this.Receiver.Device.SetManufacturer(Manufacturer.Leica);

			DateTime UtcDateTime = new DateTime();
			if(WordCount > 2 && Words[1].Length != 0 && Words[2].Length != 0)
			{
				try
				{
					int Hour = Convert.ToInt32(Words[1].Substring(0, 2), NmeaCulture);
					int Minute = Convert.ToInt32(Words[1].Substring(2, 2), NmeaCulture);
					int Second = Convert.ToInt32(Words[1].Substring(4, 2), NmeaCulture);
					if(Second == 60)
					{
						//Leap second, return to zero
						Second = 0;
					}
					// Stays 0 when word 1 is exactly hhmmss or hhmmss plus a trailing '.', since
					// the fraction is only read for words longer than seven characters.
					int Millisecond = 0;
					if(Words[1].Length > 7)
					{
						Millisecond = Convert.ToInt32(Words[1].Substring(7).PadRight(3, '0').Substring(0, 3), NmeaCulture);
					}
					int Day = Convert.ToInt32(Words[2].Substring(0, 2), NmeaCulture);
					int Month = Convert.ToInt32(Words[2].Substring(2, 2), NmeaCulture);
					int Year = Convert.ToInt32(Words[2].Substring(4, 2), NmeaCulture) + 2000;
					UtcDateTime = new DateTime(Year, Day, Month, Hour, Minute, Second, Millisecond);
					if(UtcDateTimeChanged != null) UtcDateTimeChanged(this, new DateTimeEventArgs(UtcDateTime));
				}
				catch (Exception ex)
				{
					if (ParsingErrorOccurred != null)
					{
						ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt GPS date/time information was received.", ex, sentence)));
					}
				}
			}
			// All four words must be non-empty before the UTM block runs; a partly filled position
			// produces no UtmPositionReceived event and no error.
			if(WordCount > 6 && Words[3].Length != 0 && Words[4].Length != 0 && Words[5].Length != 0 && Words[6].Length != 0)
			{
				try
				{
					double Easting = double.Parse(Words[3], NmeaCulture);
					double Northing = double.Parse(Words[5], NmeaCulture);
					// As in ParseGPLLK, the zone designator comes from the static
					// Receiver.CurrentPosition, not from any word of this sentence.
					string ZoneString = FenbeRex.Gps.Receiver.CurrentPosition.Longitude.UtmZoneNumber.ToString() + FenbeRex.Gps.Receiver.CurrentPosition.Latitude.UtmZoneLetter;				
					UtmPosition UtmPosition = new UtmPosition(ZoneString, Easting, Northing);
					if(UtmPositionReceived != null) UtmPositionReceived(this, new UtmPositionEventArgs(UtmPosition));
				}
				catch (Exception ex)
				{
					if (ParsingErrorOccurred != null)
					{
						ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt UTM positional information was received.", ex, sentence)));
					}
				}
			}
			if(WordCount > 7 && Words[7].Length != 0)
			{
				try
				{
					switch(Convert.ToInt32(Words[7], NmeaCulture))
					{
						case 0: if(FixQualityChanged != null) FixQualityChanged(this, new FixQualityEventArgs(FixQuality.NoFix)); break;
						case 1: if(FixQualityChanged != null) FixQualityChanged(this, new FixQualityEventArgs(FixQuality.NavigationFixNoRealtimePosition)); break;
                        case 2: if (FixQualityChanged != null) FixQualityChanged(this, new FixQualityEventArgs(FixQuality.RealTimePositionAmbiguitiesNotFixed)); break;
                        case 3: if (FixQualityChanged != null) FixQualityChanged(this, new FixQualityEventArgs(FixQuality.RealTimePositionAmbiguitiesFixed)); break;
					}
				}
				catch (Exception ex)
				{
					if (ParsingErrorOccurred != null)
					{
						ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt fix quality information was received.", ex, sentence)));
					}
				}
			}
			// No emptiness check guards word 8, so a blank satellite count reaches Convert.ToInt32
			// and is reported as a satellite statistic error.
			if(WordCount > 8)
			{
				try
				{
					this.Receiver.Satellites.SetFixedCount(Convert.ToInt32(Words[8], NmeaCulture));
				}
				catch (Exception ex)
				{
					if (ParsingErrorOccurred != null)
					{
						ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt satellite fix statistic information was received.", ex, sentence)));
					}
				}
			}
			if(WordCount > 9)
			{
				try
				{
					DilutionOfPrecision MeanDilutionOfPrecision = new DilutionOfPrecision(DilutionOfPrecisionType.Mean, double.Parse(ToZero(Words[9], NmeaCulture), NmeaCulture));
					if(MeanDilutionOfPrecisionChanged != null) MeanDilutionOfPrecisionChanged(this, new DilutionOfPrecisionEventArgs(MeanDilutionOfPrecision));
				}
				catch (Exception ex)
				{
					if (ParsingErrorOccurred != null)
					{
						ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt mean (geometric) dilution of precision information was received.", ex, sentence)));
					}
				}
			}
			// Word 10 must be non-empty, so a sentence that simply omits altitude is skipped
			// without an error.
			if(WordCount > 10 && Words[10].Length != 0)
			{
				try
				{
					Distance Altitude = new Distance(double.Parse(Words[10], NmeaCulture), DistanceUnit.Meters);
					if(AltitudeChanged != null) AltitudeChanged(this, new DistanceEventArgs(Altitude));
				}
				catch (Exception ex)
				{
					if (ParsingErrorOccurred != null)
					{
						ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt altitude information was received.", ex, sentence)));
					}
				}
			}
			
			try
			{
				if(SentenceReceived != null) SentenceReceived(this, new SentenceEventArgs(sentence, SentenceType.Recognized));
			}
			catch (Exception ex)
			{
				if (ErrorOccurred != null) ErrorOccurred(this, new ErrorEventArgs(new GpsException("An error occurred in user code which handles the SentenceReceived event.", ex)));
			}

			return true;
		}
		/// <summary>
		/// Reads a Garmin altitude: word 1 holds the value and word 2 the unit, "M" for meters or
		/// "F" for feet. The device is marked as Garmin, and AltitudeChanged is raised with a
		/// Distance in the given unit. It returns true.
		/// </summary>
		private bool ParsePGRMZ(string sentence)
		{
			string[] Words = {""};
			int WordCount = 0;

			try{ 
				if(sentence.IndexOf("*") > -1) {
					Words = sentence.Substring(0, sentence.IndexOf("*")).Split(Convert.ToChar(",", NmeaCulture));
				} else {
					Words = sentence.Split(Convert.ToChar(",", NmeaCulture));
				}
				WordCount = Words.Length;
			} catch (Exception ex) {
				// Discard invalid sentences
				
				if (ParsingErrorOccurred != null)
				{
					ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt NMEA message received.", ex, sentence)));
				}
			}
			
			try
			{
				// Uses the backing field directly; it is the same object the Receiver property
				// returns. Being inside the try, a failure here is reported as an altitude error.
				pReceiver.Device.SetManufacturer(Manufacturer.Garmin);
				if(WordCount > 2)
				{
					// The unit match is case-sensitive here, unlike ParsePGRME which upper-cases
					// its units, so a lowercase "m" matches no case and raises no event.
					switch(Words[2])
					{
						case "M": 
							// An empty value word makes double.Parse throw FormatException, which
							// the catch reports as corrupt Garmin altitude information.
							Distance Altitude = new Distance(double.Parse(Words[1], NmeaCulture), DistanceUnit.Meters);
							if(AltitudeChanged != null) AltitudeChanged(this, new DistanceEventArgs(Altitude));
							break;
						case "F":
							Distance AltitudeInFeet = new Distance(double.Parse(Words[1], NmeaCulture), DistanceUnit.Feet);
							if(AltitudeChanged != null) AltitudeChanged(this, new DistanceEventArgs(AltitudeInFeet));
							break;
					}
				}
			}
			catch (Exception ex)
			{
				if (ParsingErrorOccurred != null)
				{
					ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt Garmin altitude information was received.", ex, sentence)));
				}
			}
			
			// This call is not wrapped, so an exception from a SentenceReceived handler leaves
			// through ParseSentence, and Parse wraps it in a GpsException.
			if(SentenceReceived != null) SentenceReceived(this, new SentenceEventArgs(sentence, SentenceType.Recognized));
			return true;
		}
		/// <summary>
		/// Reads three Garmin error estimates as value and unit pairs: words 1 and 2 for horizontal
		/// error, 3 and 4 for vertical error, and 5 and 6 for overall error. They raise
		/// HorizontalErrorChanged, VerticalErrorChanged and PositionErrorChanged respectively, each
		/// with a Distance in feet or meters. The device is marked as Garmin and the method returns
		/// true.
		/// </summary>
		private bool ParsePGRME(string sentence)
		{
			string[] Words = {""};
			int WordCount = 0;

			try{ 
				if(sentence.IndexOf("*") > -1) {
					Words = sentence.Substring(0, sentence.IndexOf("*")).Split(Convert.ToChar(",", NmeaCulture));
				} else {
					Words = sentence.Split(Convert.ToChar(",", NmeaCulture));
				}
				WordCount = Words.Length;
			} catch (Exception ex) {
				// Discard invalid sentences
				
				if (ParsingErrorOccurred != null)
				{
					ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt NMEA message received.", ex, sentence)));
				}
			}
			
			this.Receiver.Device.SetManufacturer(Manufacturer.Garmin);
			// Only the value word is checked for emptiness; an empty unit word matches neither
			// case below and the value is dropped without an error.
			if(WordCount > 2 && Words[1].Length != 0)
			{
				try
				{
					double DoubleValue = double.Parse(Words[1], NmeaCulture);
					// Upper-casing with the invariant culture makes "f" and "F" equivalent and
					// avoids culture-specific casing rules, such as the Turkish dotted i,
					// affecting the match.
					switch(Words[2].ToUpper(CultureInfo.InvariantCulture))
					{
						case "F": 
							PositionError HorizontalErrorF = new PositionError(PositionErrorType.Horizontal, new Distance(DoubleValue, DistanceUnit.Feet));
							if(HorizontalErrorChanged != null) HorizontalErrorChanged(this, new PositionErrorEventArgs(HorizontalErrorF));
							break;
						case "M":
							PositionError HorizontalErrorM = new PositionError(PositionErrorType.Horizontal, new Distance(DoubleValue, DistanceUnit.Meters));
							if(HorizontalErrorChanged != null) HorizontalErrorChanged(this, new PositionErrorEventArgs(HorizontalErrorM));
							break;
					}
				}
				catch (Exception ex)
				{
					if (ParsingErrorOccurred != null)
					{
						ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt horizontal position error information.", ex, sentence)));
					}
				}
			}
			if(WordCount > 4 && Words[3].Length != 0)
			{
				try
				{
					// Each pair parses its own value inside its own try, so a corrupt vertical
					// error does not prevent the overall error in words 5 and 6 from being read.
					double DoubleValue = double.Parse(Words[3], NmeaCulture);
					switch(Words[4].ToUpper(CultureInfo.InvariantCulture))
					{
						case "F":
							PositionError VerticalErrorF = new PositionError(PositionErrorType.Vertical, new Distance(DoubleValue, DistanceUnit.Feet));
							if(VerticalErrorChanged != null) VerticalErrorChanged(this, new PositionErrorEventArgs(VerticalErrorF));
							break;
						case "M":
							PositionError VerticalErrorM = new PositionError(PositionErrorType.Vertical, new Distance(DoubleValue, DistanceUnit.Meters));
							if(VerticalErrorChanged != null) VerticalErrorChanged(this, new PositionErrorEventArgs(VerticalErrorM));
							break;
					}
				}
				catch (Exception ex)
				{
					if (ParsingErrorOccurred != null)
					{
						ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt altitude position error information.", ex, sentence)));
					}
				}
			}
			if(WordCount > 6 && Words[5].Length != 0)
			{
				try
				{
					// The overall error is typed PositionErrorType.Mean and goes to
					// PositionErrorChanged, not to a separate mean-error event.
					double DoubleValue = double.Parse(Words[5], NmeaCulture);
					switch(Words[6].ToUpper(CultureInfo.InvariantCulture))
					{
						case "F":
							PositionError MeanErrorF = new PositionError(PositionErrorType.Mean, new Distance(DoubleValue, DistanceUnit.Feet));
							if(PositionErrorChanged != null) PositionErrorChanged(this, new PositionErrorEventArgs(MeanErrorF));
							break;
						case "M":
							PositionError MeanErrorM = new PositionError(PositionErrorType.Mean, new Distance(DoubleValue, DistanceUnit.Meters));
							if(PositionErrorChanged != null) PositionErrorChanged(this, new PositionErrorEventArgs(MeanErrorM));
							break;
					}
				}
				catch (Exception ex)
				{
					if (ParsingErrorOccurred != null)
					{
						ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt overall position error information.", ex, sentence)));
					}
				}
			}
			
			if(SentenceReceived != null) SentenceReceived(this, new SentenceEventArgs(sentence, SentenceType.Recognized));
			return true;
		}
		/// <summary>
		/// Reads a magnetic heading from word 1 and a magnetic variation from word 4, with its
		/// direction 'E' or 'W' in word 5. It raises MagneticVariationChanged, then adds the signed
		/// variation to the heading, folds the sum into 0 up to 360 degrees and raises
		/// BearingChanged with it. The device is marked as Garmin. It always returns false and
		/// raises no SentenceReceived event.
		/// </summary>
		private bool ParseHCHDG(string sentence)
		{
			string[] Words = {""};
			int WordCount = 0;

			try{ 
				if(sentence.IndexOf("*") > -1) {
					Words = sentence.Substring(0, sentence.IndexOf("*")).Split(Convert.ToChar(",", NmeaCulture));
				} else {
					Words = sentence.Split(Convert.ToChar(",", NmeaCulture));
				}
				WordCount = Words.Length;
			} catch (Exception ex) { 
				// Discard invalid sentences
				
				if (ParsingErrorOccurred != null)
				{
					ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt NMEA message received.", ex, sentence)));
				}
			}

			this.Receiver.Device.SetManufacturer(Manufacturer.Garmin);

			// The heading in word 1 is not required to be present; ToZero below turns an empty
			// heading into 0 degrees.
			if(WordCount > 5 && Words[4].Length != 0 && Words[5].Length != 0)
			{
				try
				{
					double Magnetic = double.Parse(ToZero(Words[1], NmeaCulture), NmeaCulture);
					// Starts equal to the magnetic heading; when word 5 is neither "E" nor "W", no
					// variation is applied and the bearing equals the magnetic heading.
					double Corrected = Magnetic; 
					switch(Words[5].ToUpper(CultureInfo.InvariantCulture))
					{
						case "E":
							Longitude MagneticVariationEast = new Longitude(double.Parse(Words[4], NmeaCulture));
							if(MagneticVariationChanged != null) MagneticVariationChanged(this, new LongitudeEventArgs(MagneticVariationEast));
							Corrected += MagneticVariationEast.DecimalDegrees;
							break;
						case "W":
							// West variations are negated so that adding them subtracts: a heading
							// of 100 with a variation of 5 W gives 95.
							Longitude MagneticVariationWest = new Longitude(-double.Parse(Words[4], NmeaCulture));
							if(MagneticVariationChanged != null) MagneticVariationChanged(this, new LongitudeEventArgs(MagneticVariationWest));
							Corrected += MagneticVariationWest.DecimalDegrees;
							break;
					}

					// C#'s % keeps the sign of the dividend, so a heading of 5 with 10 W gives -5,
					// -5 % 360 is -5, its absolute value is 5, and 360 - 5 = 355. The result is
					// always in the range 0 to 360 after one pass, so the loop ends after a single
					// iteration.
					if(Corrected < 0) {
						while(Corrected < 0) {
							Corrected = 360 - Math.Abs(Corrected % 360);
						}
					} 
					// Folds values of 360 or more back into range: 350 with 15 E gives 365, which
					// becomes 5. It also turns 360 from the step above into 0, for example -360
					// becoming 360 and then 0.
					if(Corrected > 0) {
						Corrected %= 360;
					}

					Azimuth Azimuth = new Azimuth(Corrected);
					if(BearingChanged != null) BearingChanged(this, new AzimuthEventArgs(Azimuth));
				}
				catch (Exception ex)
				{
					if (ParsingErrorOccurred != null)
					{
						ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt magnetic variation information was received.", ex, sentence)));
					}
				}
			}
			return false;
		}
		/// <summary>
		/// Reads the datum name in word 1 and, when it is "WGS 84" in any letter case, tells the
		/// device it uses the WGS 1984 datum. Other names are ignored, no events are raised, no
		/// manufacturer is set and the method returns false.
		/// </summary>
		private bool ParsePGRMM(string sentence)
		{
			string[] Words = {""};
			int WordCount = 0;

			try{ 
				if(sentence.IndexOf("*") > -1) {
					Words = sentence.Substring(0, sentence.IndexOf("*")).Split(Convert.ToChar(",", NmeaCulture));
				} else {
					Words = sentence.Split(Convert.ToChar(",", NmeaCulture));
				}
				WordCount = Words.Length;
			} catch (Exception ex) { 
				// Discard invalid sentences
				
				if (ParsingErrorOccurred != null)
				{
					ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt NMEA message received.", ex, sentence)));
				}
			}
			
			if(WordCount > 1)
			{
				// Upper-casing lets "wgs 84" match as well, but the space must be present exactly;
				// "WGS84" is not recognized.
				switch(Words[1].ToUpper(CultureInfo.InvariantCulture))
				{
					case "WGS 84": this.Receiver.Device.SetDatum(DatumType.Wgs1984); break;
				}
			}
			return false;
		}
		/// <summary>
		/// Reads a Magellan status sentence: word 2 gives the fix method ("2" or "3"), word 3
		/// whether a fix exists ("T" or "F"), and word 5 the remaining battery life in decimal
		/// hours. The device is marked as Magellan and the method returns true after raising
		/// SentenceReceived.
		/// </summary>
		private bool ParsePMGNST(string sentence)
		{
			string[] Words = {""};
			int WordCount = 0;

			try{ 
				if(sentence.IndexOf("*") > -1) {
					Words = sentence.Substring(0, sentence.IndexOf("*")).Split(Convert.ToChar(",", NmeaCulture));
				} else {
					Words = sentence.Split(Convert.ToChar(",", NmeaCulture));
				}
				WordCount = Words.Length;
			} catch (Exception ex) { 
				// Discard invalid sentences
				
				if (ParsingErrorOccurred != null)
				{
					ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt NMEA message received.", ex, sentence)));
				}
			}

			this.Receiver.Device.SetManufacturer(Manufacturer.Magellan);
			if(WordCount > 2)
			{
				switch(Words[2])
				{
					case "2":
						if(FixMethodChanged != null) FixMethodChanged(this, new FixMethodEventArgs(FixMethod.Fix2D));
						break;
					case "3":
						if(FixMethodChanged != null) FixMethodChanged(this, new FixMethodEventArgs(FixMethod.Fix3D));
						break;
				}
			}
            if (WordCount > 3)
			{
				// "T" raises FixObtained and "F" raises FixLost; any other letter, or an empty
				// word, raises neither.
				switch(Words[3].ToUpper(CultureInfo.InvariantCulture))
				{
					case "T":
						if(FixObtained != null) FixObtained(this, EventArgs.Empty);
						break;
					case "F":
						if(FixLost != null) FixLost(this, EventArgs.Empty);
						break;
				}
			}
			if(WordCount > 5 && Words[5].Length != 0)
			{
				try
				{
					// Decimal hours are split into whole hours, minutes and seconds by repeatedly
					// taking the floor and multiplying the remainder by 60: 1.75 gives 1 hour,
					// 0.75 times 60 = 45 minutes and 0 seconds, so a TimeSpan of 1:45:00.
					double DoubleValue = double.Parse(Words[5], NmeaCulture);
					// Math.Floor then ToString then Convert.ToInt32 turns the floored double into
					// an int; for these non-negative whole values it yields the same number as a
					// direct cast.
					int Hours = Convert.ToInt32(Math.Floor(DoubleValue).ToString(NmeaCulture), NmeaCulture);
					DoubleValue = DoubleValue - Hours;
					DoubleValue = DoubleValue * 60;
					int Minutes = Convert.ToInt32(Math.Floor(DoubleValue).ToString(NmeaCulture), NmeaCulture);
					DoubleValue = DoubleValue - Minutes;
					DoubleValue = DoubleValue * 60;
					int Seconds = Convert.ToInt32(Math.Floor(DoubleValue).ToString(NmeaCulture), NmeaCulture);
					this.Receiver.Device.SetBatteryLife(new TimeSpan(Hours, Minutes, Seconds));
				}
				catch (Exception ex)
				{
					if (ParsingErrorOccurred != null)
					{
						ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt battery life information was received.", ex, sentence)));
					}
				}
			}
			
			if(SentenceReceived != null) SentenceReceived(this, new SentenceEventArgs(sentence, SentenceType.Recognized));
			return true;
		}
		/// <summary>
		/// Reads a course from word 1 and a speed from word 5, with its unit in word 6: "N" for
		/// knots or "K" for kilometers per hour. It raises BearingChanged and SpeedChanged and
		/// returns true.
		/// </summary>
		private bool ParseGPVTG(string sentence)
		{
			string[] Words = {""};
			int WordCount = 0;

			try{ 
				if(sentence.IndexOf("*") > -1) {
					Words = sentence.Substring(0, sentence.IndexOf("*")).Split(Convert.ToChar(",", NmeaCulture));
				} else {
					Words = sentence.Split(Convert.ToChar(",", NmeaCulture));
				}
				WordCount = Words.Length;
			} catch (Exception ex) { 
				// Discard invalid sentences
				
				if (ParsingErrorOccurred != null)
				{
					ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt NMEA message received.", ex, sentence)));
				}
			}

			if(WordCount > 1 && Words[1].Length != 0)
			{
				try
				{
					// The course is passed straight to the Azimuth constructor without ToZero; an
					// empty word is excluded by the guard above, and non-numeric text throws and
					// is reported as a bearing error.
					Azimuth Azimuth = new Azimuth(double.Parse(Words[1], NmeaCulture));
					if(BearingChanged != null) BearingChanged(this, new AzimuthEventArgs(Azimuth));
				}
				catch (Exception ex)
				{
					if (ParsingErrorOccurred != null)
					{
						ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt bearing information was received.", ex, sentence)));
					}
				}
			}

			if(WordCount > 6 && Words[5].Length != 0 && Words[6].Length != 0)
			{
				try
				{
					// Any unit letter other than N or K raises no SpeedChanged event and reports
					// no error.
					switch(Words[6].ToUpper(CultureInfo.InvariantCulture))
					{
						case "N":
							Speed Speed = new Speed(double.Parse(Words[5], NmeaCulture), SpeedUnit.Knots);
							if(SpeedChanged != null) SpeedChanged(this, new SpeedEventArgs(Speed));
							break;
						case "K":
							Speed SpeedInKilometersPerHour = new Speed(double.Parse(Words[5], NmeaCulture), SpeedUnit.KilometersPerHour);
							if(SpeedChanged != null) SpeedChanged(this, new SpeedEventArgs(SpeedInKilometersPerHour));
							break;
					}

				}
				catch (Exception ex)
				{
					if (ParsingErrorOccurred != null)
					{
						ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt speed information was received.", ex, sentence)));
					}
				}
			}
			if(SentenceReceived != null) SentenceReceived(this, new SentenceEventArgs(sentence, SentenceType.Recognized));
			return true;
		}
		/// <summary>
		/// Parses "$GPGGQ" with the same time, date, fix quality, satellite count, mean dilution of
		/// precision and altitude positions as ParseGPLLK, but reads a latitude and longitude from
		/// words 3 to 6 instead of UTM coordinates. No manufacturer is set. It returns true after
		/// raising SentenceReceived.
		/// </summary>
		private bool ParseGPGGQ(string sentence)
		{
			string[] Words = {""};
			int WordCount = 0;

			try{ 
				if(sentence.IndexOf("*") > -1) {
					Words = sentence.Substring(0, sentence.IndexOf("*")).Split(Convert.ToChar(",", NmeaCulture));
				} else {
					Words = sentence.Split(Convert.ToChar(",", NmeaCulture));
				}
				WordCount = Words.Length;
			} catch (Exception ex) { 
				// Discard invalid sentences
				
				if (ParsingErrorOccurred != null)
				{
					ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt NMEA message received.", ex, sentence)));
				}
			}

			DateTime UtcDateTime = new DateTime();
			if(WordCount > 2 && Words[1].Length != 0 && Words[2].Length != 0)
			{
				try
				{
					int Hour = Convert.ToInt32(Words[1].Substring(0, 2), NmeaCulture);
					int Minute = Convert.ToInt32(Words[1].Substring(2, 2), NmeaCulture);
					int Second = Convert.ToInt32(Words[1].Substring(4, 2), NmeaCulture);
					if(Second == 60)
					{
						//Leap second, return to zero
						Second = 0;
					}
					int Millisecond = 0;
					if(Words[1].Length > 7)
					{
						Millisecond = Convert.ToInt32(Words[1].Substring(7).PadRight(3, '0').Substring(0, 3), NmeaCulture);
					}
					// Word 2 is split into three two-character groups with 2000 added to the last,
					// exactly as in the Leica sentences; "150302" gives groups 15, 03 and year
					// 2003.
					int Day = Convert.ToInt32(Words[2].Substring(0, 2), NmeaCulture);
					int Month = Convert.ToInt32(Words[2].Substring(2, 2), NmeaCulture);
					int Year = Convert.ToInt32(Words[2].Substring(4, 2), NmeaCulture) + 2000;
					UtcDateTime = new DateTime(Year, Day, Month, Hour, Minute, Second, Millisecond);
					if(UtcDateTimeChanged != null) UtcDateTimeChanged(this, new DateTimeEventArgs(UtcDateTime));
				}
				catch (Exception ex)
				{
					if (ParsingErrorOccurred != null)
					{
						ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt GPS date/time information was received.", ex, sentence)));
					}
				}
			}
			if(WordCount > 6 && Words[3].Length != 0 && Words[4].Length != 0 && Words[5].Length != 0 && Words[6].Length != 0)
			{
				try
				{
					// The fixed-width ddmm.mmm and dddmm.mmm fields are rewritten in degree-minute
					// notation before parsing: "4807.038" and "N" give "48°07.038'N", and
					// "01131.000" and "E" give "011°31.000'E". Latitude takes two degree digits
					// and longitude three; shorter words make Substring throw, which is reported.
					if(PositionReceived != null) PositionReceived(this, new PositionEventArgs(new Position(Latitude.Parse(Words[3].Substring(0, 2) + "°" + Words[3].Substring(2) + "'" + Words[4], NmeaCulture), Longitude.Parse(Words[5].Substring(0, 3) + "°" + Words[5].Substring(3) + "'" + Words[6], NmeaCulture))));
				}
				catch (Exception ex)
				{
					if (ParsingErrorOccurred != null)
					{
						ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt position information was received.", ex, sentence)));
					}
				}
			}
			if(WordCount > 7 && Words[7].Length != 0)
			{
				try
				{
					// Values 0 to 3 map to the same FixQuality names as in the Leica sentences,
					// not to the GpsFix and DifferentialGpsFix values that ParseGPGGA uses.
					switch(Convert.ToInt32(Words[7], NmeaCulture))
					{
						case 0: if(FixQualityChanged != null) FixQualityChanged(this, new FixQualityEventArgs(FixQuality.NoFix)); break;
						case 1: if(FixQualityChanged != null) FixQualityChanged(this, new FixQualityEventArgs(FixQuality.NavigationFixNoRealtimePosition)); break;
                        case 2: if (FixQualityChanged != null) FixQualityChanged(this, new FixQualityEventArgs(FixQuality.RealTimePositionAmbiguitiesNotFixed)); break;
                        case 3: if (FixQualityChanged != null) FixQualityChanged(this, new FixQualityEventArgs(FixQuality.RealTimePositionAmbiguitiesFixed)); break;
					}
				}
				catch (Exception ex)
				{
					if (ParsingErrorOccurred != null)
					{
						ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt fix quality information was received.", ex, sentence)));
					}
				}
			}
			if(WordCount > 8)
			{
				try
				{
					this.Receiver.Satellites.SetFixedCount(Convert.ToInt32(Words[8], NmeaCulture));
				}
				catch (Exception ex)
				{
					if (ParsingErrorOccurred != null)
					{
						ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt satellite fix statistic information was received.", ex, sentence)));
					}
				}
			}
			if(WordCount > 9)
			{
				try
				{
					// Mean dilution of precision uses ToZero, so a blank field gives 0 rather than
					// an error.
					DilutionOfPrecision MeanDilutionOfPrecision = new DilutionOfPrecision(DilutionOfPrecisionType.Mean, double.Parse(ToZero(Words[9], NmeaCulture), NmeaCulture));
					if(MeanDilutionOfPrecisionChanged != null) MeanDilutionOfPrecisionChanged(this, new DilutionOfPrecisionEventArgs(MeanDilutionOfPrecision));
				}
				catch (Exception ex)
				{
					if (ParsingErrorOccurred != null)
					{
						ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt mean (geometric) dilution of precision information was received.", ex, sentence)));
					}
				}
			}
			if(WordCount > 10 && Words[10].Length != 0)
			{
				try
				{
					Distance Altitude = new Distance(double.Parse(Words[10], NmeaCulture), DistanceUnit.Meters);
					if(AltitudeChanged != null) AltitudeChanged(this, new DistanceEventArgs(Altitude));
				}
				catch (Exception ex)
				{
					if (ParsingErrorOccurred != null)
					{
						ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt altitude information was received.", ex, sentence)));
					}
				}
			}
			
			try
			{
				if(SentenceReceived != null) SentenceReceived(this, new SentenceEventArgs(sentence, SentenceType.Recognized));
			}
			catch (Exception ex)
			{
				if (ErrorOccurred != null) ErrorOccurred(this, new ErrorEventArgs(new GpsException("An error occurred in user code which handles the SentenceReceived event.", ex)));
			}

			return true;
		}
		/// <summary>
		/// Parses "$GPGGK" like ParseGPGGQ: UTC time and date, latitude and longitude from words 3
		/// to 6, fix quality, satellite count and mean dilution of precision. It reads no altitude.
		/// It returns true after raising SentenceReceived through the guarded call at the end.
		/// </summary>
		private bool ParseGPGGK(string sentence)
		{
			string[] Words = {""};
			int WordCount = 0;

			try{ 
				if(sentence.IndexOf("*") > -1) {
					Words = sentence.Substring(0, sentence.IndexOf("*")).Split(Convert.ToChar(",", NmeaCulture));
				} else {
					Words = sentence.Split(Convert.ToChar(",", NmeaCulture));
				}
				WordCount = Words.Length;
			} catch (Exception ex) { 
				// Discard invalid sentences
				
				if (ParsingErrorOccurred != null)
				{
					ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt NMEA message received.", ex, sentence)));
				}
			}

			DateTime UtcDateTime = new DateTime();
			// Both the time and the date word must be present; with either one empty, no
			// UtcDateTimeChanged event is raised and no error is reported.
			if(WordCount > 2 && Words[1].Length != 0 && Words[2].Length != 0)
			{
				try
				{
					int Hour = Convert.ToInt32(Words[1].Substring(0, 2), NmeaCulture);
					int Minute = Convert.ToInt32(Words[1].Substring(2, 2), NmeaCulture);
					int Second = Convert.ToInt32(Words[1].Substring(4, 2), NmeaCulture);
					if(Second == 60)
					{
						//Leap second, return to zero
						Second = 0;
					}
					int Millisecond = 0;
					if(Words[1].Length > 7)
					{
						Millisecond = Convert.ToInt32(Words[1].Substring(7).PadRight(3, '0').Substring(0, 3), NmeaCulture);
					}
					int Day = Convert.ToInt32(Words[2].Substring(0, 2), NmeaCulture);
					int Month = Convert.ToInt32(Words[2].Substring(2, 2), NmeaCulture);
					int Year = Convert.ToInt32(Words[2].Substring(4, 2), NmeaCulture) + 2000;
					UtcDateTime = new DateTime(Year, Day, Month, Hour, Minute, Second, Millisecond);
					if(UtcDateTimeChanged != null) UtcDateTimeChanged(this, new DateTimeEventArgs(UtcDateTime));
				}
				catch (Exception ex)
				{
					if (ParsingErrorOccurred != null)
					{
						ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt GPS date/time information was received.", ex, sentence)));
					}
				}
			}
			// The position is only read when all four words are non-empty; any empty one silently
			// skips PositionReceived.
			if(WordCount > 6 && Words[3].Length != 0 && Words[4].Length != 0 && Words[5].Length != 0 && Words[6].Length != 0)
			{
				try
				{
					if(PositionReceived != null) PositionReceived(this, new PositionEventArgs(new Position(Latitude.Parse(Words[3].Substring(0, 2) + "°" + Words[3].Substring(2) + "'" + Words[4], NmeaCulture), Longitude.Parse(Words[5].Substring(0, 3) + "°" + Words[5].Substring(3) + "'" + Words[6], NmeaCulture))));
				}
				catch (Exception ex)
				{
					if (ParsingErrorOccurred != null)
					{
						ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt position information was received.", ex, sentence)));
					}
				}
			}
			if(WordCount > 7 && Words[7].Length != 0)
			{
				try
				{
					switch(Convert.ToInt32(Words[7], NmeaCulture))
					{
						case 0: if(FixQualityChanged != null) FixQualityChanged(this, new FixQualityEventArgs(FixQuality.NoFix)); break;
						case 1: if(FixQualityChanged != null) FixQualityChanged(this, new FixQualityEventArgs(FixQuality.NavigationFixNoRealtimePosition)); break;
                        case 2: if (FixQualityChanged != null) FixQualityChanged(this, new FixQualityEventArgs(FixQuality.RealTimePositionAmbiguitiesNotFixed)); break;
                        case 3: if (FixQualityChanged != null) FixQualityChanged(this, new FixQualityEventArgs(FixQuality.RealTimePositionAmbiguitiesFixed)); break;
					}
				}
				catch (Exception ex)
				{
					if (ParsingErrorOccurred != null)
					{
						ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt fix quality information was received.", ex, sentence)));
					}
				}
			}
			if(WordCount > 8)
			{
				try
				{
					// Word 8 is converted without ToZero, so an empty count is reported as corrupt
					// satellite statistics.
					this.Receiver.Satellites.SetFixedCount(Convert.ToInt32(Words[8], NmeaCulture));
				}
				catch (Exception ex)
				{
					if (ParsingErrorOccurred != null)
					{
						ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt satellite fix statistic information was received.", ex, sentence)));
					}
				}
			}
			if(WordCount > 9)
			{
				try
				{
					DilutionOfPrecision MeanDilutionOfPrecision = new DilutionOfPrecision(DilutionOfPrecisionType.Mean, double.Parse(ToZero(Words[9], NmeaCulture), NmeaCulture));
					if(MeanDilutionOfPrecisionChanged != null) MeanDilutionOfPrecisionChanged(this, new DilutionOfPrecisionEventArgs(MeanDilutionOfPrecision));
				}
				catch (Exception ex)
				{
					if (ParsingErrorOccurred != null)
					{
						ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt mean (geometric) dilution of precision information was received.", ex, sentence)));
					}
				}
			}
			
			try
			{
				if(SentenceReceived != null) SentenceReceived(this, new SentenceEventArgs(sentence, SentenceType.Recognized));
			}
			catch (Exception ex)
			{
				if (ErrorOccurred != null) ErrorOccurred(this, new ErrorEventArgs(new GpsException("An error occurred in user code which handles the SentenceReceived event.", ex)));
			}

			return true;
		}
		/// <summary>
		/// Reads a standard fix sentence: time (word 1), latitude and longitude (words 2 to 5), fix
		/// quality (word 6), satellites used (word 7), horizontal dilution of precision (word 8),
		/// altitude (word 9), altitude above the WGS 1984 ellipsoid (word 11), differential
		/// correction age (word 13) and station ID (word 14). Fix quality also switches the
		/// differential GPS state on Receiver.DifferentialGps. It returns false in every path.
		/// </summary>
		private bool ParseGPGGA(string sentence)
		{
			string[] Words = {""};
			int WordCount = 0;

			try{ 
				if(sentence.IndexOf("*") > -1) {
					Words = sentence.Substring(0, sentence.IndexOf("*")).Split(Convert.ToChar(",", NmeaCulture));
				} else {
					Words = sentence.Split(Convert.ToChar(",", NmeaCulture));
				}
				WordCount = Words.Length;
			} catch (Exception ex) { 
				// Discard invalid sentences
				
				if (ParsingErrorOccurred != null)
				{
					ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt NMEA message received.", ex, sentence)));
				}
			}

			// Stays the default DateTime when the time is missing or unreadable, and is still
			// passed to DifferentialGps.SetAge further down in that case.
			DateTime UtcDateTime = new DateTime();
			if(WordCount > 1 && Words[1].Length != 0)
			{
				try
				{
					// int.Parse behaves like Convert.ToInt32 for these non-null words; "123519"
					// gives 12 hours, 35 minutes and 19 seconds.
					int Hour = int.Parse(Words[1].Substring(0, 2), NmeaCulture);
					int Minute = int.Parse(Words[1].Substring(2, 2), NmeaCulture);
					int Second = int.Parse(Words[1].Substring(4, 2), NmeaCulture);
					if(Second == 60)
					{
						//Leap second, return to zero
						Second = 0;
					}
					int Millisecond = 0;
					if(Words[1].Length > 7)
					{
						Millisecond = int.Parse(Words[1].Substring(7).PadRight(3, '0').Substring(0, 3), NmeaCulture);
					}
					// The sentence has no date, so the date part comes from the computer clock
					// converted to UTC and the time of day from the receiver; near midnight the
					// two can belong to different days.
					DateTime Now = DateTime.Now.ToUniversalTime();
					UtcDateTime = new DateTime(Now.Year, Now.Month, Now.Day, Hour, Minute, Second, Millisecond);
					if(UtcDateTimeChanged != null) UtcDateTimeChanged(this, new DateTimeEventArgs(UtcDateTime));
				}
				catch (Exception ex)
				{
					if (ParsingErrorOccurred != null)
					{
						ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt GPS date/time information was received.", ex, sentence)));
					}
				}
			}
			if(WordCount > 5 && Words[2].Length != 0 && Words[3].Length != 0 && Words[4].Length != 0 && Words[5].Length != 0)
			{
				try
				{
					// Latitude words are ddmm.mmm and longitude words dddmm.mmm, so the degree
					// split is at two and three characters respectively;
					// "4807.038","N","01131.000","E" becomes 48°07.038'N and 011°31.000'E.
					if(PositionReceived != null) PositionReceived(this, new PositionEventArgs(new Position(Latitude.Parse(Words[2].Substring(0, 2) + "°" + Words[2].Substring(2) + "'" + Words[3], NmeaCulture), Longitude.Parse(Words[4].Substring(0, 3) + "°" + Words[4].Substring(3) + "'" + Words[5], NmeaCulture))));
				}
				catch (Exception ex)
				{
					if (ParsingErrorOccurred != null)
					{
						ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt position information was received.", ex, sentence)));
					}
				}
			}
			if(WordCount > 6)
			{
				try
				{
					// ToZero maps an empty quality word to "0", so a blank field counts as NoFix
					// and turns differential GPS off. Any value other than "0" to "3", such as
					// "6", raises no event and leaves the differential state unchanged.
					switch(ToZero(Words[6], NmeaCulture))
					{
						case "0":
							if(FixQualityChanged != null) FixQualityChanged(this, new FixQualityEventArgs(FixQuality.NoFix));
							this.Receiver.DifferentialGps.SetIsActive(false);
							break;
						case "1":
							if(FixQualityChanged != null) FixQualityChanged(this, new FixQualityEventArgs(FixQuality.GpsFix));
							this.Receiver.DifferentialGps.SetIsActive(false);
							break;
						case "2":
							if(FixQualityChanged != null) FixQualityChanged(this, new FixQualityEventArgs(FixQuality.DifferentialGpsFix));
							// Only quality "2" marks differential GPS as active; 0, 1 and 3 all
							// set it inactive.
							this.Receiver.DifferentialGps.SetIsActive(true);
							break;
						case "3":
							if(FixQualityChanged != null) FixQualityChanged(this, new FixQualityEventArgs(FixQuality.Estimated));
							this.Receiver.DifferentialGps.SetIsActive(false);
							break;
					}
				}
				catch (Exception ex)
				{
					if (ParsingErrorOccurred != null)
					{
						ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt satellite fix quality information was received.", ex, sentence)));
					}
				}
			}
			if(WordCount > 7)
			{
				try
				{
					// This is the number of satellites in use; an empty word throws
					// FormatException from Convert.ToInt32 and is reported.
					this.Receiver.Satellites.SetFixedCount(Convert.ToInt32(Words[7], NmeaCulture));
				}
				catch (Exception ex)
				{
					if (ParsingErrorOccurred != null)
					{
						ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt satellite fix statistic information was received.", ex, sentence)));
					}
				}
			}
			if(WordCount > 8)
			{
				try
				{
					// Unlike the other fix sentences, word 8 here is the horizontal dilution of
					// precision and raises HorizontalDilutionOfPrecisionChanged.
					DilutionOfPrecision HorizontalDilutionOfPrecision = new DilutionOfPrecision(DilutionOfPrecisionType.Horizontal, double.Parse(ToZero(Words[8], NmeaCulture), NmeaCulture));
					if(HorizontalDilutionOfPrecisionChanged != null) HorizontalDilutionOfPrecisionChanged(this, new DilutionOfPrecisionEventArgs(HorizontalDilutionOfPrecision));
				}
				catch (Exception ex)
				{
					if (ParsingErrorOccurred != null)
					{
						ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt horizontal dilution of precision information was received.", ex, sentence)));
					}
				}
			}
			if(WordCount > 9 && Words[9].Length != 0)
			{
				try
				{
					Distance Altitude = new Distance(double.Parse(Words[9], NmeaCulture), DistanceUnit.Meters);
					if(AltitudeChanged != null) AltitudeChanged(this, new DistanceEventArgs(Altitude));
				}
				catch (Exception ex)
				{
					if (ParsingErrorOccurred != null)
					{
						ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt altitude information was received.", ex, sentence)));
					}
				}
			}
			if(WordCount > 11 && Words[11].Length != 0)
			{
				try
				{
					// Word 11 is taken in meters and raised through AltitudeAboveWgs1984Changed,
					// separately from the altitude in word 9.
					Distance AltitudeAboveWgs1984 = new Distance(double.Parse(Words[11], NmeaCulture), DistanceUnit.Meters);
					if(AltitudeAboveWgs1984Changed != null) AltitudeAboveWgs1984Changed(this, new DistanceEventArgs(AltitudeAboveWgs1984));
				}
				catch (Exception ex)
				{
					if (ParsingErrorOccurred != null)
					{
						ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt horizontal dilution of precision information was received.", ex, sentence)));
					}
				}
			}
			if(WordCount > 13 && Words[13].Length != 0)
			{
				try
				{
					// The age word is in seconds and is converted to whole milliseconds: "2.5"
					// gives 2500, a TimeSpan of 2.5 seconds. Convert.ToInt32 rounds the product to
					// the nearest integer, with ties going to the even value.
					this.Receiver.DifferentialGps.SetAge(UtcDateTime, new TimeSpan(0, 0, 0, 0, Convert.ToInt32(double.Parse(Words[13], NmeaCulture) * 1000)));
				}
				catch (Exception ex)
				{
					if (ParsingErrorOccurred != null)
					{
						ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt horizontal dilution of precision information was received.", ex, sentence)));
					}
				}
			}
			if(WordCount > 14 && Words[14].Length != 0)
			{
				try
				{
					// A non-integer station ID such as "12.5" makes Convert.ToInt32 throw
					// FormatException, which the catch reports.
					this.Receiver.DifferentialGps.SetStationId(Convert.ToInt32(Words[14], NmeaCulture));
				}
				catch (Exception ex)
				{
					if (ParsingErrorOccurred != null)
					{
						ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt horizontal dilution of precision information was received.", ex, sentence)));
					}
				}
			}
			
			try
			{
				if(SentenceReceived != null) SentenceReceived(this, new SentenceEventArgs(sentence, SentenceType.Recognized));
			}
			catch (Exception ex)
			{
				if (ErrorOccurred != null) ErrorOccurred(this, new ErrorEventArgs(new GpsException("An error occurred in user code which handles the SentenceReceived event.", ex)));
			}

			return false;
		}
		/// <summary>
		/// Updates the satellite collection from a satellites-in-view sentence. Word 2 is the
		/// sentence number, accepted only from 1 to 4, and each sentence carries up to four
		/// satellites as groups of four words starting at word 4: code, elevation, azimuth and
		/// signal-to-noise ratio. Each satellite is matched by code in Receiver.Satellites, or else
		/// stored in the slot given by its position. The active and tracked counts are then
		/// recounted over the whole collection. Other sentence numbers raise
		/// UnrecognizedSentenceReceived and return false.
		/// </summary>
		private bool ParseGPGSV(string sentence)
		{
			string[] Words = {""};
			int WordCount = 0;

			try{ 
				if(sentence.IndexOf("*") > -1) {
					Words = sentence.Substring(0, sentence.IndexOf("*")).Split(Convert.ToChar(",", NmeaCulture));
				} else {
					Words = sentence.Split(Convert.ToChar(",", NmeaCulture));
				}
				WordCount = Words.Length;
			} catch (Exception ex) { 
				// Discard invalid sentences
				
				if (ParsingErrorOccurred != null)
				{
					ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt NMEA message received.", ex, sentence)));
				}
			}
			
			int SentenceWordNumber = 0;
			try
			{
				// An empty sentence number becomes 0 through ToZero and falls into the
				// unrecognized branch below. A sentence with fewer than three words throws
				// IndexOutOfRangeException here; that is reported and SentenceWordNumber stays 0.
				SentenceWordNumber = Convert.ToInt32(ToZero(Words[2], NmeaCulture), NmeaCulture);
			}
			catch (Exception ex)
			{
				if (ParsingErrorOccurred != null)
				{
					ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt satellite sequence information was received.", ex, sentence)));
				}
			}

			// The non-short-circuit & evaluates both comparisons, which for these integers gives
			// the same result as &&. Accepting only 1 to 4 keeps every fallback slot index between
			// 0 and 15.
			if(SentenceWordNumber > 0 & SentenceWordNumber < 5)
			{
				// Words[1] exists here because Words[2] was read successfully above.
				int SatelliteCount = Convert.ToInt32(ToZero(Words[1], NmeaCulture), NmeaCulture);
				Satellite Satellite = null;

				// Update the first satellite of the sentence
				if(WordCount > 4)
				{
					try
					{
						// A satellite already in the collection with this code is updated in
						// place; only when the lookup yields null is the slot at
						// (SentenceWordNumber - 1) * 4 used, for example slot 8 for the first
						// satellite of sentence 3.
						Satellite = this.Receiver.Satellites.ItemByPrc(Convert.ToInt32(ToZero(Words[4], NmeaCulture), NmeaCulture));
						if(Satellite == null)
						{
							Satellite = this.Receiver.Satellites[(SentenceWordNumber - 1) * 4];
						}
						if(WordCount > 4)
						{
							Satellite.PseudoRandomCode = Convert.ToInt32(ToZero(Words[4], NmeaCulture), NmeaCulture);
						}
						if(WordCount > 5)
						{
							// ToZero turns an empty elevation into "0", so a satellite reported
							// without elevation gets an elevation of 0 rather than a parse error.
							Satellite.Elevation = Angle.Parse(ToZero(Words[5], NmeaCulture), NmeaCulture);
						}
						if(WordCount > 6)
						{
							Satellite.Azimuth = Azimuth.Parse(ToZero(Words[6], NmeaCulture), NmeaCulture);
						}
						if(WordCount > 7)
						{
							try
							{
								// ToZero turns an empty ratio, as sent for a satellite that is in
								// view but not tracked, into 0, which the tracked count below does
								// not include.
								Satellite.SignalToNoiseRatio = (SignalToNoiseRatio)Convert.ToInt32(ToZero(Words[7], NmeaCulture), NmeaCulture);
							}
							catch (Exception) 
							{
								// Continue parsing other sentence parts, as the next signal strength
								// may be valid and we don't want to miss it
							}
						}
					}
					catch (Exception ex)
					{
						if (ParsingErrorOccurred != null)
						{
							ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt satellite sequence information was received.", ex, sentence)));
						}
					}
				}
				if(WordCount > 8)
				{
					try
					{
						Satellite = this.Receiver.Satellites.ItemByPrc(Convert.ToInt32(ToZero(Words[8], NmeaCulture), NmeaCulture));
						if(Satellite == null)
						{
							// Second satellite of the sentence: fallback slot (n - 1) * 4 + 1, for
							// example slot 5 for sentence 2.
							Satellite = this.Receiver.Satellites[((SentenceWordNumber - 1) * 4) + 1];
						}
						if(WordCount > 8)
						{
							Satellite.PseudoRandomCode = Convert.ToInt32(ToZero(Words[8], NmeaCulture), NmeaCulture);
						}
						if(WordCount > 9)
						{
							Satellite.Elevation = Angle.Parse(ToZero(Words[9], NmeaCulture), NmeaCulture);
						}
						if(WordCount > 10)
						{
							// Word 10 is this satellite's azimuth; each satellite block reads
							// words 4k to 4k + 3 for k from 1 to 4.
							Satellite.Azimuth = Azimuth.Parse(ToZero(Words[10], NmeaCulture), NmeaCulture);
						}
						if(WordCount > 11)
						{
							try
							{
								Satellite.SignalToNoiseRatio = (SignalToNoiseRatio)Convert.ToInt32(ToZero(Words[11], NmeaCulture), NmeaCulture);
							}
							catch (Exception) 
							{
								// Continue parsing other sentence parts, as the next signal strength
								// may be valid and we don't want to miss it
							}
						}
					}
					catch (Exception ex)
					{
						if (ParsingErrorOccurred != null)
						{
							ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt satellite sequence information was received.", ex, sentence)));
						}
					}
				}
				if(WordCount > 12)
				{
					try
					{
						Satellite = this.Receiver.Satellites.ItemByPrc(Convert.ToInt32(ToZero(Words[12], NmeaCulture), NmeaCulture));
						if(Satellite == null)
						{
							// Third satellite: fallback slot (n - 1) * 4 + 2, for example slot 14
							// for sentence 4.
							Satellite = this.Receiver.Satellites[((SentenceWordNumber - 1) * 4) + 2];
						}
						if(WordCount > 12)
						{
							Satellite.PseudoRandomCode = Convert.ToInt32(ToZero(Words[12], NmeaCulture), NmeaCulture);
						}
						if(WordCount > 13)
						{
							Satellite.Elevation = Angle.Parse(ToZero(Words[13], NmeaCulture), NmeaCulture);
						}
						if(WordCount > 14)
						{
							Satellite.Azimuth = Azimuth.Parse(ToZero(Words[14], NmeaCulture), NmeaCulture);
						}
						if(WordCount > 15)
						{
							try
							{
								Satellite.SignalToNoiseRatio = (SignalToNoiseRatio)Convert.ToInt32(ToZero(Words[15], NmeaCulture), NmeaCulture);
							}
							catch (Exception) 
							{
								// Continue parsing other sentence parts, as the next signal strength
								// may be valid and we don't want to miss it
							}
						}
					}
					catch (Exception ex)
					{
						if (ParsingErrorOccurred != null)
						{
							ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt satellite sequence information was received.", ex, sentence)));
						}
					}
				}
				if(WordCount > 16)
				{
					try
					{
						Satellite = this.Receiver.Satellites.ItemByPrc(Convert.ToInt32(ToZero(Words[16], NmeaCulture), NmeaCulture));
						if(Satellite == null)
						{
							// Fourth satellite: fallback slot (n - 1) * 4 + 3, so sentence 4
							// reaches slot 15, the highest index the accepted range can produce.
							Satellite = this.Receiver.Satellites[((SentenceWordNumber - 1) * 4) + 3];
						}
						if(WordCount > 16)
						{
							Satellite.PseudoRandomCode = Convert.ToInt32(ToZero(Words[16], NmeaCulture), NmeaCulture);
						}
						if(WordCount > 17)
						{
							Satellite.Elevation = Angle.Parse(ToZero(Words[17], NmeaCulture), NmeaCulture);
						}
						if(WordCount > 18)
						{
							Satellite.Azimuth = Azimuth.Parse(ToZero(Words[18], NmeaCulture), NmeaCulture);
						}
						if(WordCount > 19)
						{
							try
							{
								Satellite.SignalToNoiseRatio = (SignalToNoiseRatio)Convert.ToInt32(ToZero(Words[19], NmeaCulture), NmeaCulture);
							}
							catch (Exception) 
							{
								// Continue parsing other sentence parts, as the next signal strength
								// may be valid and we don't want to miss it
							}
						}
					}
					catch (Exception ex)
					{
						if (ParsingErrorOccurred != null)
						{
							ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt satellite sequence information was received.", ex, sentence)));
						}
					}
				}
				
				// Counts run over every satellite in the collection, not just the ones in this
				// sentence, so entries written by the earlier sentences of the same cycle are
				// included. A satellite with code 7 and ratio 0 counts as active but not tracked.
				int ActiveSatelliteCount = 0;
				int ActualActiveSatelliteCount = 0;
				try
				{
					foreach(Satellite ExamineSatellite in this.Receiver.Satellites.Items)
					{
						if(ExamineSatellite.PseudoRandomCode > 0)
						{
							ActiveSatelliteCount = ActiveSatelliteCount + 1;
						}
						if(ExamineSatellite.SignalToNoiseRatio.Value > 0)
						{
							ActualActiveSatelliteCount = ActualActiveSatelliteCount + 1;
						}
					}

					// Both totals are stored together after the full scan; an exception during the
					// scan skips both setters and is reported.
					this.Receiver.Satellites.SetActiveCount(ActiveSatelliteCount);
					this.Receiver.Satellites.SetTrackedCount(ActualActiveSatelliteCount);
				}
				catch (Exception ex)
				{
					if (ParsingErrorOccurred != null)
					{
						ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Error while refreshing satellite fix information.", ex, sentence)));
					}
				}

				if(SentenceReceived != null) SentenceReceived(this, new SentenceEventArgs(sentence, SentenceType.Recognized));
				return true;
			}
			
			// Reached only when the sentence number is outside 1 to 4, so the sentence is passed
			// on as unrecognized.
			if(UnrecognizedSentenceReceived != null) UnrecognizedSentenceReceived(this, new SentenceEventArgs(sentence, SentenceType.Unrecognized));
			return false;
		}
		/// <summary>
		/// Reads the fix mode (word 1: 'A' or 'M'), the fix method (word 2: "1", "2" or "3"), the
		/// codes of up to twelve satellites used in the fix (words 3 to 14), and the mean,
		/// horizontal and vertical dilution of precision (words 15 to 17). Every satellite in
		/// Receiver.Satellites gets IsFixObtained set according to whether its code is listed, and
		/// the fixed count is set to the number of listed codes found in the collection. It returns
		/// true.
		/// </summary>
		private bool ParseGPGSA(string sentence)
		{
			string[] Words = {""};
			int WordCount = 0;

			try{ 
				if(sentence.IndexOf("*") > -1) {
					Words = sentence.Substring(0, sentence.IndexOf("*")).Split(Convert.ToChar(",", NmeaCulture));
				} else {
					Words = sentence.Split(Convert.ToChar(",", NmeaCulture));
				}
				WordCount = Words.Length;
			} catch (Exception ex) { 
				// Discard invalid sentences
				
				if (ParsingErrorOccurred != null)
				{
					ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt NMEA message received.", ex, sentence)));
				}
			}

			if(WordCount > 1)
			{
				try
				{
					switch(Words[1].ToUpper(CultureInfo.InvariantCulture))
					{
						case "A": if(FixModeChanged != null) FixModeChanged(this, new FixModeEventArgs(FixMode.Automatic)); break;
						case "M": if(FixModeChanged != null) FixModeChanged(this, new FixModeEventArgs(FixMode.Manual)); break;
					}
				}
				catch (Exception ex)
				{
					if (ParsingErrorOccurred != null)
					{
						ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt GPS fix mode information was received.", ex, sentence)));
					}
				}
			}
			if(WordCount > 2)
			{
				switch(Words[2])
				{
					case "1": if(FixMethodChanged != null) FixMethodChanged(this, new FixMethodEventArgs(FixMethod.NoFix)); break;
					case "2": if(FixMethodChanged != null) FixMethodChanged(this, new FixMethodEventArgs(FixMethod.Fix2D)); break;
					case "3": if(FixMethodChanged != null) FixMethodChanged(this, new FixMethodEventArgs(FixMethod.Fix3D)); break;
				}
			}

			// One slot per code word 3 to 14; a slot stays null when its word is empty or when no
			// satellite with that code is in the collection.
			Satellite[] Fixed = new Satellite[12];
			try
			{
				if(WordCount > 3 && Words[3].Length != 0)
				{
					// All twelve lookups share one try block, so a lookup that throws leaves that
					// slot and every later slot null; the satellites already found are still used.
					Fixed[0] = this.Receiver.Satellites.ItemByPrc(Convert.ToInt32(ToZero(Words[3], NmeaCulture), NmeaCulture));
				}
				if(WordCount > 4 && Words[4].Length != 0)
				{
					Fixed[1] = this.Receiver.Satellites.ItemByPrc(Convert.ToInt32(ToZero(Words[4], NmeaCulture), NmeaCulture));
				}
				if(WordCount > 5 && Words[5].Length != 0)
				{
					Fixed[2] = this.Receiver.Satellites.ItemByPrc(Convert.ToInt32(ToZero(Words[5], NmeaCulture), NmeaCulture));
				}
				if(WordCount > 6 && Words[6].Length != 0)
				{
					Fixed[3] = this.Receiver.Satellites.ItemByPrc(Convert.ToInt32(ToZero(Words[6], NmeaCulture), NmeaCulture));
				}
				if(WordCount > 7 && Words[7].Length != 0)
				{
					Fixed[4] = this.Receiver.Satellites.ItemByPrc(Convert.ToInt32(ToZero(Words[7], NmeaCulture), NmeaCulture));
				}
				if(WordCount > 8 && Words[8].Length != 0)
				{
					Fixed[5] = this.Receiver.Satellites.ItemByPrc(Convert.ToInt32(ToZero(Words[8], NmeaCulture), NmeaCulture));
				}
				if(WordCount > 9 && Words[9].Length != 0)
				{
					Fixed[6] = this.Receiver.Satellites.ItemByPrc(Convert.ToInt32(ToZero(Words[9], NmeaCulture), NmeaCulture));
				}
				if(WordCount > 10 && Words[10].Length != 0)
				{
					Fixed[7] = this.Receiver.Satellites.ItemByPrc(Convert.ToInt32(ToZero(Words[10], NmeaCulture), NmeaCulture));
				}
				if(WordCount > 11 && Words[11].Length != 0)
				{
					Fixed[8] = this.Receiver.Satellites.ItemByPrc(Convert.ToInt32(ToZero(Words[11], NmeaCulture), NmeaCulture));
				}
				if(WordCount > 12 && Words[12].Length != 0)
				{
					Fixed[9] = this.Receiver.Satellites.ItemByPrc(Convert.ToInt32(ToZero(Words[12], NmeaCulture), NmeaCulture));
				}
				if(WordCount > 13 && Words[13].Length != 0)
				{
					Fixed[10] = this.Receiver.Satellites.ItemByPrc(Convert.ToInt32(ToZero(Words[13], NmeaCulture), NmeaCulture));
				}
				if(WordCount > 14 && Words[14].Length != 0)
				{
					Fixed[11] = this.Receiver.Satellites.ItemByPrc(Convert.ToInt32(ToZero(Words[14], NmeaCulture), NmeaCulture));
				}
			}
			catch (Exception ex)
			{
				if (ParsingErrorOccurred != null)
				{
					ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt GPS satellite fix information was received.", ex, sentence)));
				}
			}

			// The initial capacity is only a hint; the list grows to hold all twelve found
			// satellites if needed.
			ArrayList FixedArrayList = new ArrayList(11);
			try
			{
				// Compacts the found satellites into a list, dropping the null slots so the
				// matching loop below only sees real entries.
				if(Fixed[0] != null)FixedArrayList.Add(Fixed[0]);
				if(Fixed[1] != null)FixedArrayList.Add(Fixed[1]);
				if(Fixed[2] != null)FixedArrayList.Add(Fixed[2]);
				if(Fixed[3] != null)FixedArrayList.Add(Fixed[3]);
				if(Fixed[4] != null)FixedArrayList.Add(Fixed[4]);
				if(Fixed[5] != null)FixedArrayList.Add(Fixed[5]);
				if(Fixed[6] != null)FixedArrayList.Add(Fixed[6]);
				if(Fixed[7] != null)FixedArrayList.Add(Fixed[7]);
				if(Fixed[8] != null)FixedArrayList.Add(Fixed[8]);
				if(Fixed[9] != null)FixedArrayList.Add(Fixed[9]);
				if(Fixed[10] != null)FixedArrayList.Add(Fixed[10]);
				if(Fixed[11] != null)FixedArrayList.Add(Fixed[11]);
			}
			catch (Exception ex)
			{
				if (ParsingErrorOccurred != null)
				{
					ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Error while updating satellite fix information.", ex, sentence)));
				}
			}
				
			try
			{
				// Each satellite in the collection gets IsFixObtained rewritten, true when its
				// code matches one in the list and false otherwise, so a satellite that has
				// dropped out of the fix is cleared.
				foreach(Satellite Satellite in this.Receiver.Satellites.Items)
				{
					bool Used = false;
					if(FixedArrayList != null)
					{
						foreach(Satellite FixedSatellite in FixedArrayList)
						{
							if(FixedSatellite.PseudoRandomCode == Satellite.PseudoRandomCode)
							{
								Used = true;
								break;
							}
						}
					}
					Satellite.IsFixObtained = Used;
				}
			}
			catch (Exception ex)
			{
				if (ParsingErrorOccurred != null)
				{
					ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Error while trying to update individual satellite fix information.", ex, sentence)));
				}
			}
			
			if(FixedArrayList == null)
			{
				this.Receiver.Satellites.SetFixedCount(0);
			}
			else
			{
				// The count is of satellites actually found, not of non-empty code words: if five
				// codes are listed and one is not in the collection, the count is 4.
				this.Receiver.Satellites.SetFixedCount(FixedArrayList.Count);
			}
			
			if(WordCount > 15)
			{
				// These three reads have no try block; ToZero has either confirmed the word parses
				// as a number in NmeaCulture or substituted "0", so double.Parse receives a
				// parseable value.
				DilutionOfPrecision MeanDilutionOfPrecision = new DilutionOfPrecision(DilutionOfPrecisionType.Mean, double.Parse(ToZero(Words[15], NmeaCulture), NmeaCulture));
				if(MeanDilutionOfPrecisionChanged != null) MeanDilutionOfPrecisionChanged(this, new DilutionOfPrecisionEventArgs(MeanDilutionOfPrecision));
			}
			if(WordCount > 16)
			{
				DilutionOfPrecision HorizontalDilutionOfPrecision = new DilutionOfPrecision(DilutionOfPrecisionType.Horizontal, double.Parse(ToZero(Words[16], NmeaCulture), NmeaCulture));
				if(HorizontalDilutionOfPrecisionChanged != null) HorizontalDilutionOfPrecisionChanged(this, new DilutionOfPrecisionEventArgs(HorizontalDilutionOfPrecision));
			}
			if(WordCount > 17)
			{
				DilutionOfPrecision VerticalDilutionOfPrecision = new DilutionOfPrecision(DilutionOfPrecisionType.Vertical, double.Parse(ToZero(Words[17], NmeaCulture), NmeaCulture));
				if(VerticalDilutionOfPrecisionChanged != null) VerticalDilutionOfPrecisionChanged(this, new DilutionOfPrecisionEventArgs(VerticalDilutionOfPrecision));
			}
			// Not wrapped, so an exception from a SentenceReceived handler propagates out through
			// ParseSentence into Parse.
			if(SentenceReceived != null) SentenceReceived(this, new SentenceEventArgs(sentence, SentenceType.Recognized));
			return true;
		}
		/// <summary>
		/// Reads a latitude and longitude from words 1 to 4 and a UTC time from word 5, raising
		/// PositionReceived and UtcDateTimeChanged. It returns false in every path.
		/// </summary>
		private bool ParseGPGLL(string sentence)
		{
			string[] Words = {""};
			int WordCount = 0;

			try{ 
				if(sentence.IndexOf("*") > -1) {
					Words = sentence.Substring(0, sentence.IndexOf("*")).Split(Convert.ToChar(",", NmeaCulture));
				} else {
					Words = sentence.Split(Convert.ToChar(",", NmeaCulture));
				}
				WordCount = Words.Length;
			} catch (Exception ex) { 
				// Discard invalid sentences
				
				if (ParsingErrorOccurred != null)
				{
					ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt NMEA message received.", ex, sentence)));
				}
			}

			if(WordCount > 4 && Words[1].Length != 0 && Words[2].Length != 0 && Words[3].Length != 0 && Words[4].Length != 0)
			{
				try
				{
					// Same degree split as the other position sentences:
					// "4916.45","N","12311.12","W" becomes 49°16.45'N and 123°11.12'W.
					Position Position = new Position(Latitude.Parse(Words[1].Substring(0, 2) + "°" + Words[1].Substring(2) + "'" + Words[2], NmeaCulture), 
						Longitude.Parse(Words[3].Substring(0, 3) + "°" + Words[3].Substring(3) + "'" + Words[4], NmeaCulture));
					if(PositionReceived != null) PositionReceived(this, new PositionEventArgs(Position));
				}
				catch (Exception ex)
				{
					if (ParsingErrorOccurred != null)
					{
						ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt position information was received.", ex, sentence)));
					}
				}
			}

			if(WordCount > 5 && Words[5].Length != 0)
			{
				try
				{
					int Hour = Convert.ToInt32(Words[5].Substring(0, 2), NmeaCulture);
					int Minute = Convert.ToInt32(Words[5].Substring(2, 2), NmeaCulture);
					int Second = Convert.ToInt32(Words[5].Substring(4, 2), NmeaCulture);
					int Millisecond = 0;
					// DateTime rejects a seconds value of 60, so a leap-second reading is turned
					// into 0 before the DateTime is built.
					if(Second == 60)
					{
						Second = 0;
					}
					if(Words[5].Length > 7)
					{
						Millisecond = Convert.ToInt32(Words[5].Substring(7).PadRight(3, '0').Substring(0, 3), NmeaCulture);
					}
					// The date comes from the computer clock in UTC and only the time of day from
					// word 5.
					DateTime Now = DateTime.Now.ToUniversalTime();
					if(UtcDateTimeChanged != null) UtcDateTimeChanged(this, new DateTimeEventArgs(new DateTime(Now.Year, Now.Month, Now.Day, Hour, Minute, Second, Millisecond)));
				}
				catch (Exception ex)
				{
					if (ParsingErrorOccurred != null)
					{
						ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt GPS date/time information was received.", ex, sentence)));
					}
				}
			}

			try
			{
				if(SentenceReceived != null) SentenceReceived(this, new SentenceEventArgs(sentence, SentenceType.Recognized));
			}
			catch (Exception ex)
			{
				if (ErrorOccurred != null) ErrorOccurred(this, new ErrorEventArgs(new GpsException("An error occurred in user code which handles the SentenceReceived event.", ex)));
			}

			return false;
		}
		/// <summary>
		/// Reads a navigation-to-waypoint sentence once it has more than nine words: cross-track
		/// error in nautical miles (word 2), origin name (word 4), destination name (word 5),
		/// destination latitude and longitude (words 6 to 9), range in nautical miles (word 10),
		/// bearing (word 11) and arrival status (word 13). With nine or fewer words nothing is
		/// raised, not even SentenceReceived. It returns false in every path.
		/// </summary>
		private bool ParseGPRMB(string sentence)
		{
			string[] Words = {""};
			int WordCount = 0;

			try{ 
				if(sentence.IndexOf("*") > -1) {
					Words = sentence.Substring(0, sentence.IndexOf("*")).Split(Convert.ToChar(",", NmeaCulture));
				} else {
					Words = sentence.Split(Convert.ToChar(",", NmeaCulture));
				}
				WordCount = Words.Length;
			} catch (Exception ex) { 
				// Discard invalid sentences
				
				if (ParsingErrorOccurred != null)
				{
					ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt NMEA message received.", ex, sentence)));
				}
			}

			if(WordCount > 9)
			{
				Position DestinationPosition = null;
				Waypoint DestinationWaypoint = null;
				if(Words[6].Length != 0 && Words[7].Length != 0 && Words[8].Length != 0 && Words[9].Length != 0)
				{
					try
					{
						DestinationPosition = new Position(Latitude.Parse(Words[6].Substring(0, 2) + "°" + Words[6].Substring(2) + "'" + Words[7], NmeaCulture), 
							Longitude.Parse(Words[8].Substring(0, 3) + "°" + Words[8].Substring(3) + "'" + Words[9], NmeaCulture));
						// The destination is named by word 5; DestinationWaypointChanged only
						// fires when the position words all parsed.
						DestinationWaypoint = new Waypoint(DestinationPosition, Words[5]);
						if(DestinationWaypointChanged != null) DestinationWaypointChanged(this, new WaypointEventArgs(DestinationWaypoint));
					}
					catch (Exception ex)
					{
						if (ParsingErrorOccurred != null)
						{
							ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Error while interpreting $GPRMB destination waypoint information.", ex, sentence)));
						}
					}
				}
				try
				{
					// With no origin name, the origin is built from Receiver.CurrentPosition.
					// Otherwise it is found by moving from the destination along the reverse
					// bearing for the range: a bearing of 45 and a range of 2 give an Angle of 225
					// and a Distance of 2 nautical miles. If the destination was not built, the
					// TranslateTo call throws and the catch reports an origin error.
					if(Words[4].Length == 0)
					{
						Waypoint OriginWaypoint = new Waypoint(FenbeRex.Gps.Receiver.CurrentPosition);
					}
					else
					{
						Angle CommandedHeading = new Angle(double.Parse(Words[11], NmeaCulture) + 180);
						Distance CommandedDistance = new Distance(double.Parse(Words[10], NmeaCulture), DistanceUnit.NauticalMiles);
						Waypoint OriginWaypoint = new Waypoint(DestinationWaypoint.TranslateTo(CommandedHeading, CommandedDistance), Words[4]);
					}
				}
				catch (Exception ex)
				{
					if (ParsingErrorOccurred != null)
					{
						ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Error while interpreting $GPRMB origin waypoint information.", ex, sentence)));
					}
				}
				if(Words[2].Length != 0)
				{
					try
					{
						// Only the magnitude in word 2 is used, taken in nautical miles.
						CrossTrackError CrossTrackError = new CrossTrackError(new Distance(double.Parse(Words[2], NmeaCulture), DistanceUnit.NauticalMiles));
						if(CrossTrackErrorChanged != null) CrossTrackErrorChanged(this, new CrossTrackErrorEventArgs(CrossTrackError));
					}
					catch (Exception ex)
					{
						if (ParsingErrorOccurred != null)
						{
							ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Error while interpreting $GPRMB cross-track error information.", ex, sentence)));
						}
					}
				}
				// WordCount is checked first so Words[13] is only read when it exists; an "A" in
				// any case triggers the arrival alarm with the destination waypoint built above.
				if(WordCount > 13 && Words[13].ToUpper(CultureInfo.InvariantCulture) == "A" && DestinationWaypointArrivalAlarm != null)
				{
					DestinationWaypointArrivalAlarm(this, new WaypointEventArgs(DestinationWaypoint));
				}
				try
				{
					if(SentenceReceived != null) SentenceReceived(this, new SentenceEventArgs(sentence, SentenceType.Recognized));
				}
				catch (Exception ex)
				{
					if (ErrorOccurred != null) ErrorOccurred(this, new ErrorEventArgs(new GpsException("An error occurred in user code which handles the SentenceReceived event.", ex)));
				}
			}
			return false;
		}
		/// <summary>
		/// Reads a recommended-minimum sentence: UTC time (word 1), status (word 2), latitude and
		/// longitude (words 3 to 6), speed in knots (word 7), course (word 8) and magnetic
		/// variation with its direction (words 10 and 11). It returns false in every path.
		/// </summary>
		private bool ParseGPRMC(string sentence)
		{
			string[] Words = {""};
			int WordCount = 0;
			
			try
			{
				// Parse up the sentence into its individual pieces
				
				if (sentence.IndexOf("*") > -1) 
				{
					Words = sentence.Substring(0, sentence.IndexOf("*")).Split(Convert.ToChar(",", NmeaCulture));
				} 
				else 
				{
					Words = sentence.Split(Convert.ToChar(",", NmeaCulture));
				}
				WordCount = Words.Length;
			} 
			catch (Exception ex) 
			{ 
				// Discard invalid sentences

				if (ParsingErrorOccurred != null)
				{
					ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt NMEA message received.", ex, sentence)));
				}
			}

			// Retrieve the gathering time
			
			if(WordCount > 1 && Words[1].Length != 0)
			{
				try 
				{
					Int32 Hour = Convert.ToInt32(Words[1].Substring(0, 2), NmeaCulture);
					Int32 Minute = Convert.ToInt32(Words[1].Substring(2, 2), NmeaCulture);
					Int32 Second = Convert.ToInt32(Words[1].Substring(4, 2), NmeaCulture);
					if(Second == 60)
					{
						//Leap second, return to zero
						Second = 0;
					}
					Int32 Millisecond = 0;
					if(Words[1].Length > 7)
					{
						Millisecond = Convert.ToInt32(Words[1].Substring(7).PadRight(3, '0').Substring(0, 3), NmeaCulture);
					}
					DateTime Now = DateTime.Now.ToUniversalTime();
					// As with the other time-only sentences, the date is taken from the computer's
					// UTC clock and combined with the receiver's time of day.
					if(UtcDateTimeChanged != null) UtcDateTimeChanged(this, new DateTimeEventArgs(new DateTime(Now.Year, Now.Month, Now.Day, Hour, Minute, Second, Millisecond)));
				} 
				catch (Exception ex) 
				{
					if (ParsingErrorOccurred != null)
					{
						ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Unable to extract date/time information.", ex, sentence)));
					}
				}
			}
			if(WordCount > 2 && Words[2].Length != 0)
			{
				// "A" raises FixObtained and "V" raises FixLost; other letters raise neither.
				switch(Words[2].ToUpper(CultureInfo.InvariantCulture))
				{
					case "A":
						if(FixObtained != null) FixObtained(this, EventArgs.Empty);
						break;
					case "V":
						if(FixLost != null) FixLost(this, EventArgs.Empty);
						break;
				}
			}
			// Only word 6 is checked for emptiness; empty words 3 to 5 make Substring throw and
			// are reported as corrupt position information.
			if(WordCount > 6 && Words[6].Length != 0)
			{
				try
				{
					Position CurrentPosition = new Position(Latitude.Parse(Words[3].Substring(0, 2) + "°" + Words[3].Substring(2) + "'" + Words[4], NmeaCulture), 
						Longitude.Parse(Words[5].Substring(0, 3) + "°" + Words[5].Substring(3) + "'" + Words[6], NmeaCulture));
					if(PositionReceived != null) PositionReceived(this, new PositionEventArgs(CurrentPosition));
				}
				catch (Exception ex)
				{
					if (ParsingErrorOccurred != null)
					{
						ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt position information was received.", ex, sentence)));
					}
				}
			}
			if(WordCount > 7 && Words[7].Length != 0)
			{
				try
				{
					// Speed is always taken in knots; this sentence has no unit word.
					Speed Speed = new Speed(double.Parse(Words[7], NmeaCulture), SpeedUnit.Knots);
					if(SpeedChanged != null) SpeedChanged(this, new SpeedEventArgs(Speed));
				}
				catch (Exception ex)
				{
					if (ParsingErrorOccurred != null)
					{
						ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt speed information was received.", ex, sentence)));
					}
				}
			}
			if(WordCount > 8 && Words[8].Length != 0)
			{
				try
				{
					// Azimuth.Parse reads the course with NmeaCulture, so "054.7" gives 54.7
					// degrees.
					Azimuth CurrentAzimuth = Azimuth.Parse(Words[8], NmeaCulture);
					if(BearingChanged != null) BearingChanged(this, new AzimuthEventArgs(CurrentAzimuth));
				}
				catch (Exception ex)
				{
					if (ParsingErrorOccurred != null)
					{
						ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt bearing information was received.", ex, sentence)));
					}
				}
			}

			if(WordCount > 11 && Words[10].Length != 0 && Words[11].Length != 0)
			{
				try
				{
					switch(Words[11].ToUpper(CultureInfo.InvariantCulture))
					{
						case "E":
							// The variation is carried as a Longitude with west negative: "3.1"
							// with "W" becomes -3.1.
							Longitude MagneticVariationEast = new Longitude(double.Parse(Words[10], NmeaCulture));
							if(MagneticVariationChanged != null) MagneticVariationChanged(this, new LongitudeEventArgs(MagneticVariationEast));
							break;
						case "W":
							Longitude MagneticVariationWest = new Longitude(-double.Parse(Words[10], NmeaCulture));
							if(MagneticVariationChanged != null) MagneticVariationChanged(this, new LongitudeEventArgs(MagneticVariationWest));
							break;
					}
				}
				catch (Exception ex)
				{
					if (ParsingErrorOccurred != null)
					{
						ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt magnetic variation information was received.", ex, sentence)));
					}
				}
			}
			
			try
			{
				if(SentenceReceived != null) SentenceReceived(this, new SentenceEventArgs(sentence, SentenceType.Recognized));
			}
			catch (Exception ex)
			{
				if (ErrorOccurred != null) ErrorOccurred(this, new ErrorEventArgs(new GpsException("An error occurred in user code which handles the SentenceReceived event.", ex)));
			}

			return false;
		}
		
		/// <summary>
		/// Picks a parse method from the sentence's first word, which GetCommand upper-cases, so
		/// "$gprmc" dispatches like "$GPRMC", and returns that method's result. Sentences that
		/// match no case are checked for "$Version" to record the device's software version; the
		/// rest raise UnrecognizedSentenceReceived and return false. A GpsException from a parse
		/// method is rethrown wrapped in a new GpsException; other exceptions pass through
		/// unchanged.
		/// </summary>
		private bool ParseSentence(string sentence)
		{
			try
			{
				switch(GetCommand(sentence))
				{
					case "$GPGGA": return ParseGPGGA(sentence);
					case "$GPGGK": return ParseGPGGK(sentence);
					case "$GPGGQ": return ParseGPGGQ(sentence);
					case "$GPVTG": return ParseGPVTG(sentence);
					case "$GPGSV": return ParseGPGSV(sentence);
					case "$GPGSA": return ParseGPGSA(sentence);
					case "$GPGLL": return ParseGPGLL(sentence);
					case "$GPRMC": return ParseGPRMC(sentence);
					case "$PGRMZ": return ParsePGRMZ(sentence);
					case "$PGRME": return ParsePGRME(sentence);
					case "$PMGNST": return ParsePMGNST(sentence);
					case "$PGRMM": return ParsePGRMM(sentence);
					case "$HCHDG": return ParseHCHDG(sentence);
					case "$GPLLK": return ParseGPLLK(sentence);
					case "$GPLLQ": return ParseGPLLQ(sentence);
					case "$GPZDA": return ParseGPZDA(sentence);
					case "$GPRMB": return ParseGPRMB(sentence);
				}
				// Only reached when no case matched; "$Version" may appear anywhere in the
				// sentence, not just at its start.
				if(sentence.IndexOf("$Version") != -1)
				{
					// Everything from index 10 of the sentence onward is stored as the software
					// version text.
					this.Receiver.Device.SetSoftwareVersion(sentence.Substring(10));
					return true;
				}
				else
				{
					if(UnrecognizedSentenceReceived != null) UnrecognizedSentenceReceived(this, new SentenceEventArgs(sentence, SentenceType.Unrecognized));
					return false;
				}
			}
			catch(GpsException ex)
			{
				throw new GpsException("Unable to interpret NMEA information.", ex);
			} 
		}
		/// <summary>
		/// Returns the first comma-separated word upper-cased with the invariant culture, including
		/// the '$'. "$GPGGA,123519,..." gives "$GPGGA"; a sentence with no comma, such as
		/// "$GPGGA*47", returns the whole text and matches no dispatch case.
		/// </summary>
		private string GetCommand(string sentence)
		{
			string[] Words = sentence.Split(Convert.ToChar(",", NmeaCulture));
			if(Words.Length > 0)
			{
				return Words[0].ToUpper(CultureInfo.InvariantCulture);
			}
			return "";
		}
	  
		/// <summary>
		/// Gets or sets the <see cref="Receiver" /> that the <see cref="NmeaInterpreter" /> object will operate on.
		/// </summary>
		public Receiver Receiver
		{
			get { return pReceiver; }
			set { pReceiver = value; }
		}

		/// <summary>
		/// This method has not been implemented.
		/// </summary>
		public void Stop() {}

		/// <summary>
		/// This method has not been implemented.
		/// </summary>
		public void Start() {}

		/// <summary>
		/// Returns a checksum value for the specified character string.
		/// </summary>
		/// <param name="value">The <see cref="string" /> to calculate a checksum for.</param>
		/// <returns>A checksum value for the specified character string.</returns>
		public string GetChecksum(String value)
		{
			// Formats the XOR byte as uppercase hex and pads it to two digits, so a value below 16
			// such as 0x03 becomes "03", the same width as the checksum field that Parse compares
			// against.
			return GetChecksum(System.Text.Encoding.ASCII.GetBytes(value)).ToString("X", CultureInfo.InvariantCulture).PadLeft(2, '0');
		}

		/// <summary>
		/// Returns a checksum value for the specified byte array.
		/// </summary>
		/// <param name="data">The <see cref="Array" /> of <see cref="byte" /> values to calculate a checksum for.</param>
		/// <returns>A checksum value for the specified byte <see cref="Array" />.</returns>
		public byte GetChecksum(byte[] data)
		{
			// Decodes the bytes as ASCII only to locate '$' and '*' by index; since ASCII maps
			// each byte to one character, those indices also address the raw byte array that is
			// XORed.
			string Data = System.Text.Encoding.ASCII.GetString(data, 0, data.Length);
			int Start = 0;
			Byte CheckSum;
			// When there is no '$', IndexOf returns -1 and Index becomes 0, so the sum starts at
			// the first byte.
			int Index = Data.IndexOf("$") + 1;
			int EndIndex = Data.IndexOf("*");
			if(EndIndex == -1)
			{
				// Without a '*', the end is the last index, and the loop stops before it, so the
				// final byte is left out of the sum.
				EndIndex = Data.Length - 1;
			}

			// Seeding with the first byte gives the same result as starting from 0 and XORing it
			// in; at least one byte must exist at Index or the array access throws.
			CheckSum = data[Index];
			Start = Index + 1;

			// XOR each part in succession for a final checksum value
			for(; Start < EndIndex; Start++)
			{
				// XORs every byte strictly between '$' and '*': for "$AB*" that is 0x41 ^ 0x42 =
				// 0x03.
				CheckSum ^= data[Start];
			}
			return CheckSum;
		}
		
		/// <summary>
		/// Returns the protocol and the position where a recognized command occurs in the specified byte array.
		/// </summary>
		/// <param name="data">The <see cref="Array" /> of <see cref="byte" /> values to locate the starting position of a GPS command in.</param>
		/// <returns>The protocol and position where a recognized command occurs in the specified byte array.</returns>
		public ProtocolMarker GetRecognizedPosition(byte[] data)
		{
			// The marker's position is the index of the first '$' in the data, or -1 when there is
			// none.
			return new ProtocolMarker(this, Protocol.Nmea, System.Text.Encoding.ASCII.GetString(data, 0, data.Length).IndexOf("$"));
		}

		/// <summary>
		/// Examines the specified byte array for a GPS command and processes it if it occurs in the specified array.
		/// </summary>
		/// <param name="data">The <see cref="Array" /> of <see cref="byte" /> values to examine data in.</param>
		/// <param name="parsePartial">If set to <c>true</c> a command can be processed after its position has been defined but if no correctness tests
		/// such as checksums or embedded length values are available.</param>
		/// <returns>The position of the last examined command to the specified <see cref="Array" /> of <see cref="String" /> of <see cref="byte" /> values.</returns>
		public int Parse(byte[] data, bool parsePartial)
		{
			// Returns the index where unconsumed data begins: the '$' of a sentence that cannot be
			// processed yet, or the buffer length once everything was handled. In strict mode
			// (parsePartial false) a sentence needs its carriage return and, if it has a '*', a
			// matching checksum; in partial mode a sentence may also end at the next '$' or at the
			// end of the data and is parsed without a checksum test.
			string Data = System.Text.Encoding.ASCII.GetString(data, 0, data.Length);
			int Position = 0;
			int EndPosition = 0;
			int Cursor = 0;
			// The protocol is recorded on every call, before any sentence is found.
			this.Receiver.Device.SetProtocol(Protocol.Nmea);
			try
			{
				do
				{
					// After the first sentence, Position is the index of that sentence's carriage
					// return, so this search skips past the line ending to the next '$'.
					Position = Data.IndexOf("$", Position);
					if(Position == -1)
					{
						return Cursor;
					}
					EndPosition = Data.IndexOf("\r", Position);
					// In strict mode a sentence without its carriage return is incomplete, so its
					// '$' index is returned and none of it is parsed yet.
					if(parsePartial == false & EndPosition == -1)
					{
						return Position;
					}
					if(EndPosition == -1)
					{
						// In partial mode an unterminated sentence ends at the next '$', or at the
						// end of the data when there is none.
						EndPosition = Data.IndexOf("$", Position + 1);
					}
					if(EndPosition == -1)
					{
						EndPosition = Data.Length;
					}
					// The sentence excludes the carriage return: "$GPGLL,...*1D\r\n" yields
					// "$GPGLL,...*1D".
					pLastProcessedSentence = Data.Substring(Position, EndPosition - Position);
					if(parsePartial == false)
					{
						// In strict mode, sentences without a '*' are parsed without any checksum
						// test.
						if(pLastProcessedSentence.IndexOf("*") == -1)
						{
							if(Data.IndexOf("\r", Position) == -1)
							{
								return Position;
							}
							ParseSentence(pLastProcessedSentence);
						}
						else
						{
							// When the '*' index is beyond Data.Length - 2, the sentence is left
							// for a later call by returning its '$' index.
							if(pLastProcessedSentence.IndexOf("*") > Data.Length - 2)
							{
								return Position;
							}
							// The last two characters of the sentence are compared, as an ordinal
							// string comparison, with GetChecksum's uppercase hex text, so "6e"
							// from a device would not match "6E".
							string CheckSumPart = pLastProcessedSentence.Substring(pLastProcessedSentence.Length - 2, 2);
							if(CheckSumPart != GetChecksum(pLastProcessedSentence))
							{
								// A sentence that fails the checksum is reported and skipped, and
								// the loop goes on with the next sentence.
								if(ParsingErrorOccurred != null) ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("The NMEA sentence was found to be corrupt according to its checksum.\nSentence: " + pLastProcessedSentence, pLastProcessedSentence)));
							}
							else
							{
								ParseSentence(pLastProcessedSentence);
							}
						}
					}
					else
					{
						ParseSentence(pLastProcessedSentence);
					}
					// The next search starts at this sentence's end, and Cursor records how far
					// the data has been consumed.
					Position = EndPosition;
					Cursor = Position;
				} 
				while (Cursor <= Data.Length);
				// Reached only if the loop condition fails; the normal exit is the return when no
				// further '$' is found.
				Cursor = Data.Length;
			}
			catch (GpsException ex)
			{
				throw ex;
			}
			catch(ParsingException ex)
			{
				throw ex;
			}
			catch(Exception ex)
			{
				// Any other exception, including one thrown by a handler that ParseSentence does
				// not catch, is wrapped in a GpsException whose InnerException holds the original.
				throw new GpsException("Unexpected error while parsing raw data from the GPS device.  See the InnerException property for more information.", ex);
			}
			return Cursor;
		}

		/// <summary>
		/// Returns the specified word unless it is empty (in that case it returns 0).
		/// </summary>
		/// <param name="word">The <see cref="String" /> to return.</param>
		/// <param name="culture">The culture info to use when examining the word.</param>
		/// <returns>The specified word unless it is empty (in that case it returns 0).</returns>
		private string ToZero(string word, CultureInfo culture)
		{
			// Returns "0" for an empty, null or non-numeric word and returns the word unchanged
			// otherwise: "" and "abc" give "0", while "12.5" stays "12.5". A word like "12.5"
			// still passes, so callers that need an integer can receive text that Convert.ToInt32
			// rejects.
			try
			{
				if(word == "")
				{
					return "0";
				}
				else
				{
					// Parsed only to test the word with NumberStyles.Float; the result is
					// discarded and the original text is returned.
					Double.Parse(word, NumberStyles.Float, culture);
					return word;
				}
			}
			catch
			{
				// Catches every exception from the test parse, including the ArgumentNullException
				// a null word causes, so a null word also becomes "0".
				return "0";
			}
		}

		#region "Event Handler Declarations"
		
		/// <summary>
		/// Occurs when the altitude has changed.
		/// </summary>
		public event DistanceEventHandler AltitudeChanged;
		/// <summary>
		/// Occurs when the GPS unit indicates the altitude above the WGS 1984 ellipsoid.
		/// </summary>
		public event DistanceEventHandler AltitudeAboveWgs1984Changed;
		/// <summary>
		/// Occurs when the horizontal angle (bearing) off true north, or another agreed upon meridian, has changed.
		/// </summary>
		public event AzimuthEventHandler BearingChanged;
		/// <summary>
		/// Occurs when the cross-track error towards the destination has changed.
		/// </summary>
		public event CrossTrackErrorEventHandler CrossTrackErrorChanged;
		/// <summary>
		/// Occurs when the <see cref="Waypoint" /> the GPS receiver is navigating to changes.
		/// </summary>
		public event WaypointEventHandler DestinationWaypointChanged;
		/// <summary>
		/// Occurs when the GPS receiver signals arrival at the <see cref="Waypoint" /> it is navigating to.
		/// </summary>
		public event WaypointEventHandler DestinationWaypointArrivalAlarm;
		/// <summary>
		/// Occurs when a general communication error has occurred.
		/// </summary>
		public event ErrorEventHandler ErrorOccurred;
		/// <summary>
		/// Occurs when positional information from GPS satellites is no longer available.
		/// </summary>
		public event System.EventHandler FixLost;
		/// <summary>
		/// Occurs when the satellite fix method has been changed.
		/// </summary>
		public event FixMethodEventHandler FixMethodChanged;
		/// <summary>
		/// Occurs when the GPS receiver fix mode has changed.
		/// </summary>
		public event FixModeEventHandler FixModeChanged;
		/// <summary>
		/// Occurs when positional information is available from GPS satellites.
		/// </summary>
		public event System.EventHandler FixObtained;
		/// <summary>
		/// Occurs when the GPS receiver position status has changed.
		/// </summary>
		public event FixQualityEventHandler FixQualityChanged;
		/// <summary>
		/// Occurs when the GPS horizontal dilution of precision information has been changed.
		/// </summary>
		public event DilutionOfPrecisionEventHandler HorizontalDilutionOfPrecisionChanged;
		/// <summary>
		/// Occurs when the GPS horizontal error has changed.
		/// </summary>
		public event PositionErrorEventHandler HorizontalErrorChanged;
		/// <summary>
		/// Occurs when the GPS satellite magnetic variation has changed.
		/// </summary>
		public event LongitudeEventHandler MagneticVariationChanged;
		/// <summary>
		/// Occurs when the GPS mean dilution of precision information has been changed.
		/// </summary>
		public event DilutionOfPrecisionEventHandler MeanDilutionOfPrecisionChanged;
		/// <summary>
		/// Occurs when the NMEA parsing encounters an error.
		/// </summary>
		public event ParsingErrorEventHandler ParsingErrorOccurred;
		/// <summary>
		/// Occurs when the GPS position error has changed.
		/// </summary>
		public event PositionErrorEventHandler PositionErrorChanged;
		/// <summary>
		/// Occurs when positional information is available from GPS satellites.
		/// </summary>
		public event PositionEventHandler PositionReceived;
		/// <summary>
		/// Occurs when UTM positional information is available from GPS satellites.
		/// </summary>
		public event UtmPositionEventHandler UtmPositionReceived;
		/// <summary>
		/// Occurs when the NMEA parsing encounters a recognized, successfully interpreted sentence from the GPS receiver.
		/// </summary>
		public event SentenceEventHandler SentenceReceived;
		/// <summary>
		/// Occurs when the GPS receiver ground speed has changed.
		/// </summary>
		public event SpeedEventHandler SpeedChanged;
		/// <summary>
		/// Occurs when the NMEA parsing encounters an unrecognized sentence from GPS satellites.
		/// </summary>
		public event SentenceEventHandler UnrecognizedSentenceReceived;
		/// <summary>
		/// Occurs when the GPS receiver UTC time has changed.
		/// </summary>
		public event DateTimeEventHandler UtcDateTimeChanged;
		/// <summary>
		/// Occurs when the GPS vertical dilution of precision information has been changed.
		/// </summary>
		public event DilutionOfPrecisionEventHandler VerticalDilutionOfPrecisionChanged;
		/// <summary>
		/// Occurs when the GPS vertical error has changed.
		/// </summary>
		public event PositionErrorEventHandler VerticalErrorChanged;

		#endregion
	}
}
