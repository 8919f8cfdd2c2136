/*
 * Turns fixed-column Garmin text sentences into GPS events. Parse splits ASCII input into
 * sentences that start at '@' and end at a newline, and hands each one to ParseSentence.
 * ParseSentence reads the date/time, position, altitude, horizontal velocity and vertical speed
 * from fixed character columns and raises one event per field. Each field is read and reported
 * separately, so a corrupt field raises ParsingErrorOccurred without stopping the fields after it.
 * GetRecognizedPosition finds where such a sentence starts in raw data.
 */
using System;
using System.Text;
using System.Globalization;

namespace FenbeRex.Gps
{
	internal class GarminTextInterpreter : IGpsDataInterpreter
	{
        #region Event Handlers
        public event DistanceEventHandler AltitudeChanged;
        public event AzimuthEventHandler BearingChanged;
        public event ParsingErrorEventHandler ParsingErrorOccurred;
        public event PositionEventHandler PositionReceived;
        public event SentenceEventHandler SentenceReceived;
        public event SpeedEventHandler SpeedChanged;
        public event DateTimeEventHandler UtcDateTimeChanged;
        public event SpeedEventHandler VerticalSpeedChanged;
        #endregion
        /// <summary>
        /// Number parsing uses en-US so that the '.' placed between minute digits below is read as
        /// the decimal separator.
        /// </summary>
        private System.Globalization.CultureInfo GarminTextCulture = new System.Globalization.CultureInfo("en-US");
		/// <summary>
		/// Holds the sentence being parsed, so Parse can attach it to the exception it throws.
		/// </summary>
		private string pLastProcessedSentence = "";
		private Receiver pReceiver;
		public GarminTextInterpreter(Receiver receiver)
		{
			Receiver = receiver;
		}
		/// <summary>
		/// Index 0 is the '@' marker. A field is read only if the sentence reaches its last column
		/// and the field is not all underscores, which marks the field as absent. The method always
		/// raises SentenceReceived as Recognized and returns true, whether or not any field failed.
		/// </summary>
		private bool ParseSentence(string sentence)
		{
			if (sentence.Length > 12)
			{
				if (sentence.Substring(1, 12) != "____________")
				{
					try
					{
						// Columns 1 to 12 hold two digits each of year, month, day, hour, minute
						// and second. The year is added to 2000, so "yy" becomes 20yy.
						int year = Convert.ToInt32(sentence.Substring(1, 2), CultureInfo.InvariantCulture);
						int month = Convert.ToInt32(sentence.Substring(3, 2), CultureInfo.InvariantCulture);
						int day = Convert.ToInt32(sentence.Substring(5, 2), CultureInfo.InvariantCulture);
						int hour = Convert.ToInt32(sentence.Substring(7, 2), CultureInfo.InvariantCulture);
						int minute = Convert.ToInt32(sentence.Substring(9, 2), CultureInfo.InvariantCulture);
						int second = Convert.ToInt32(sentence.Substring(11, 2), CultureInfo.InvariantCulture);

                        if (UtcDateTimeChanged != null)
                        {
							UtcDateTimeChanged(this, new DateTimeEventArgs(new DateTime(2000 + year, month, day, hour, minute, second)));
                        }
					}
					catch (Exception ex)
					{
                        if (ParsingErrorOccurred != null)
                        {
                            ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt Garmin date/time information was received.", ex, sentence)));
                        }
					}
				}
			}

			if (sentence.Length > 29)
			{
				// Column 13 is the latitude hemisphere, 14 to 20 the latitude digits, 21 the
				// longitude hemisphere and 22 to 29 the longitude digits. Any letter other than S
				// or W counts as North or East, and the check is case-sensitive.
				if (sentence.Substring(13, 17) != "_________________")
				{
					try
					{
						LatitudeHemisphere latitudeHemisphere = LatitudeHemisphere.North;
						if (sentence.Substring(13, 1) == "S")
						{
							latitudeHemisphere = LatitudeHemisphere.South;
						}

						LongitudeHemisphere longitudeHemisphere = LongitudeHemisphere.East;

						if (sentence.Substring(21, 1) == "W")
						{
							longitudeHemisphere = LongitudeHemisphere.West;
						}

						string latitudeText = sentence.Substring(14, 7);
						string longitudeText = sentence.Substring(22, 8);

						int latitudeDegrees = Convert.ToInt32(latitudeText.Substring(0, 2), GarminTextCulture);
						// Minutes are rebuilt with an inserted point: latitude "4512345" gives 45
						// degrees and 12.345 minutes, and longitude "12345678" gives 123 degrees
						// and 45.678 minutes.
						double latitudeMinutes = double.Parse(latitudeText.Substring(2, 2) + '.' + latitudeText.Substring(4), GarminTextCulture);
						int longitudeDegrees = Convert.ToInt32(longitudeText.Substring(0, 3), GarminTextCulture);
						double longitudeMinutes = double.Parse(longitudeText.Substring(3, 2) + '.' + longitudeText.Substring(5), GarminTextCulture);

                        if (PositionReceived != null)
                        {
							PositionReceived(this, new PositionEventArgs(new Position(new Latitude(latitudeDegrees, latitudeMinutes, latitudeHemisphere), new Longitude(longitudeDegrees, longitudeMinutes, longitudeHemisphere))));
                        }
					}
					catch (Exception ex)
					{
                        if (ParsingErrorOccurred != null)
                        {
                            ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt Garmin position information was received.", ex, sentence)));
                        }
					}
				}
			}

			if (sentence.Length > 39)
			{
				if (sentence.Substring(31, 9) != "_________")
				{
					try
					{
						// Column 34 is the sign and 35 to 39 the metres. Math.Abs makes the result
						// negative even if the digits carry their own minus, so "-" with "00123"
						// gives -123 m.
						string altitudeSign = sentence.Substring(34, 1);
						double altitudeValue = double.Parse(sentence.Substring(35, 5), GarminTextCulture);

						if (altitudeSign == "-")
						{
							altitudeValue = -Math.Abs(altitudeValue);
						}

						Distance altitude = new Distance(altitudeValue, DistanceUnit.Meters);
                        if (AltitudeChanged != null)
                        {
                            AltitudeChanged(this, new DistanceEventArgs(altitude));
                        }
					}
					catch (Exception ex)
					{
                        if (ParsingErrorOccurred != null)
                        {
                            ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt Garmin altitude information was received.", ex, sentence)));
                        }
					}
				}
			}

			if (sentence.Length > 49)
			{
				if (sentence.Substring(40, 10) != "__________")
				{
					try
					{
						string eastWest = sentence.Substring(40, 1);
						// Each component is four digits in tenths of a metre per second, so "0030"
						// is 3.0 m/s. The magnitude does not depend on direction, so speed is
						// reported before the signs are applied: 3.0 east and 4.0 north give 5.0
						// m/s.
						double eastWestSpeed = (double.Parse(sentence.Substring(41, 4), GarminTextCulture)) / 10.0;
						string northSouth = sentence.Substring(45, 1);
						double northSouthSpeed = (double.Parse(sentence.Substring(46, 4), GarminTextCulture)) / 10.0;
						Speed speed = new Speed(Math.Sqrt(Math.Pow(eastWestSpeed, 2) + Math.Pow(northSouthSpeed, 2)), SpeedUnit.MetersPerSecond);

                        if (SpeedChanged != null)
                        {
                            SpeedChanged(this, new SpeedEventArgs(speed));
                        }

						if (eastWest.ToUpper(CultureInfo.InvariantCulture) == "W")
						{
							eastWestSpeed = -eastWestSpeed;
						}

						if (northSouth.ToUpper(CultureInfo.InvariantCulture) == "S")
						{
							northSouthSpeed = -northSouthSpeed;
						}

						// These steps turn the signed components into a compass bearing that runs
						// clockwise from north. With east 3 and north 4: 90 - atan(4/3) = 90 -
						// 53.13 = 36.87 degrees. With west 3 and north 4: 270 - atan(4/-3) =
						// 323.13 degrees. Splitting on the sign of east-west avoids dividing by
						// zero.
						if (eastWestSpeed > 0)
						{
							Azimuth bearing = new Azimuth(90.0 - Math.Atan(northSouthSpeed / eastWestSpeed) * 180.0 / Math.PI);
                            if (BearingChanged != null)
                            {
                                BearingChanged(this, new AzimuthEventArgs(bearing));
                            }
						}
						else if (eastWestSpeed < 0)
						{
							Azimuth bearing = new Azimuth(270.0 - Math.Atan(northSouthSpeed / eastWestSpeed) * 180.0 / Math.PI);
                            if (BearingChanged != null)
                            {
                                BearingChanged(this, new AzimuthEventArgs(bearing));
                            }
						}
						else if (northSouthSpeed != 0)
						{
							Azimuth bearing = new Azimuth(northSouthSpeed > 0 ? 0.0 : 180.0);
                            if (BearingChanged != null)
                            {
                                BearingChanged(this, new AzimuthEventArgs(bearing));
                            }
						}
					}
					catch (Exception ex)
					{
                        if (ParsingErrorOccurred != null)
                        {
                            ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt Garmin speed information was received.", ex, sentence)));
                        }
					}
				}
			}

			if (sentence.Length > 54)
			{
				if (sentence.Substring(50, 5) != "_____")
				{
					try
					{
						// Column 50 is U or D, in any case, and 51 to 54 are hundredths of a metre
						// per second, so "0150" is 1.50 m/s, and negative when D. Any other letter
						// raises no event.
						string verticalDirection = sentence.Substring(50, 1);
						double verticalValue = (double.Parse(sentence.Substring(51, 4), GarminTextCulture)) / 100.0;

						switch (verticalDirection.ToUpper(CultureInfo.InvariantCulture))
						{
							case "U":
								{
									Speed verticalSpeed = new Speed(verticalValue, SpeedUnit.MetersPerSecond);
                                    if (VerticalSpeedChanged != null)
                                    {
                                        VerticalSpeedChanged(this, new SpeedEventArgs(verticalSpeed));
                                    }
									break;
								}
							case "D":
								{
									Speed verticalSpeed = new Speed(-verticalValue, SpeedUnit.MetersPerSecond);
                                    if (VerticalSpeedChanged != null)
                                    {
                                        VerticalSpeedChanged(this, new SpeedEventArgs(verticalSpeed));
                                    }
									break;
								}
						}
					}
					catch (Exception ex)
					{
                        if (ParsingErrorOccurred != null)
                        {
                            ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt Garmin speed and bearing information was received.", ex, sentence)));
                        }
					}
				}
			}

            if (SentenceReceived != null)
            {
                SentenceReceived(this, new SentenceEventArgs(sentence, SentenceType.Recognized));
            }
			return true;
		}

		#region IGpsDataInterpreter Members

		public byte GetChecksum(byte[] data)
		{
			return 0;
		}

		public Receiver Receiver
		{
			get
			{
				return pReceiver;
			}
			set
			{
				pReceiver = value;
			}
		}

		public ProtocolMarker GetRecognizedPosition(byte[] data)
		{
			// A sentence starts with '@' and the two-digit year, so the marker is built from the
			// current local year. The index is -1 when the marker is absent.
			string marker = "@" + DateTime.Now.Year.ToString(CultureInfo.InvariantCulture).Substring(2, 2);
			return new ProtocolMarker(this, Protocol.GarminText, Encoding.ASCII.GetString(data, 0, data.Length).IndexOf(marker));
		}

		public void Stop()
		{
		}

		public void Start()
		{
		}

		/// <summary>
		/// Returns how many characters were consumed. That is the offset just past the last
		/// complete sentence, or the offset of a trailing '@' whose newline has not arrived yet, so
		/// the caller can keep those bytes for the next call. Text before the first '@' is skipped.
		/// </summary>
		public int Parse(byte[] data, bool parsePartial)
		{
			string text = Encoding.ASCII.GetString(data, 0, data.Length);
			int start = 0;
			int end = 0;
			int processed = 0;
			// The device protocol is set to GarminText on every call, before scanning starts.
			Receiver.Device.SetProtocol(Protocol.GarminText);
			try
			{
				while (true)
				{
					start = text.IndexOf("@", start);
					if (start == -1)
					{
						return processed;
					}
					end = text.IndexOf("\n", start);
					if (end == -1)
					{
						return start;
					}
					// The sentence excludes the newline. A trailing carriage return stays in it,
					// but no fixed column reads that position.
					pLastProcessedSentence = text.Substring(start, end - start);
					ParseSentence(pLastProcessedSentence);

					start = end + 1;
					processed = start;
				}
			}
			catch (Exception ex)
			{
				// Any exception from the loop is wrapped, together with the last sentence
				// extracted.
				throw new ParsingException("Error while parsing raw data from the GPS device.", ex, pLastProcessedSentence);
			}
		}
		#endregion
	}
}
