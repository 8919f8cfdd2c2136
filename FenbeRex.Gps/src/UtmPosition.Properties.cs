/*
 * Keeps a UTM position's easting, northing and zone parts consistent and raises change events when
 * they are set. Easting and northing are converted to meters before they are compared and stored.
 * The zone number and zone letter setters rebuild the combined zone text, and both raise
 * ZoneChanged. The Zone setter parses text into a number and a letter and only writes the fields
 * once both are valid.
 */
using System;
using System.Text;

namespace FenbeRex.Gps
{
    public partial class UtmPosition
    {
        #region Public Properties

        /// <summary>Gets or sets the Northern <see cref="Distance"/> value.</summary>
        public Distance Northing
        {
            get
            {
                return pNorthing;
            }
            set
            {
                // The value is converted before the comparison, so setting 1 kilometer when 1000
                // meters is already stored counts as no change and raises no event.
                value = value.ToMeters();
                if (pNorthing.Equals(value))
                    return;
                pNorthing = value;
                // Handlers receive this instance, which already holds the new value.
                if (NorthingChanged != null) NorthingChanged(this, new UtmPositionEventArgs(this));
            }
        }

        /// <summary>Gets or sets the Easting <see cref="Distance"/> value.</summary>
        public Distance Easting
        {
            get
            {
                return pEasting;
            }
            set
            {
                value = value.ToMeters();
                if (pEasting.Equals(value))
                    return;
                pEasting = value;
                if (EastingChanged != null) EastingChanged(this, new UtmPositionEventArgs(this));
            }
        }

        /// <summary>Gets or sets the zone number of the UTM position.</summary>
        public int ZoneNumber
        {
            get
            {
                return pZoneNumber;
            }
            set
            {
                if (pZoneNumber == value) return;
                pZoneNumber = value;
                // The zone text is rebuilt as number then letter, so setting 12 while the letter
                // is S gives "12S".
                pZone = pZoneNumber.ToString() + pZoneLetter.ToString();
                if (ZoneChanged != null) ZoneChanged(this, new UtmPositionEventArgs(this));
            }
        }

        /// <summary>Gets or sets the zone identifier of the UtmPosition.</summary>
        public string Zone
        {
            get { return pZone; }
            set
            {
                // Input is upper-cased and trimmed, so " 12s " parses like "12S". Text that is
                // blank after trimming throws.
                string data = value.ToUpper(System.Globalization.CultureInfo.InvariantCulture).Trim();
                if (data.Length == 0)
                    throw new ArgumentNullException("Zone", "The Zone of a UTM Position cannot be a blank value.");

                int x = 0;
                bool letterFound = false;
                string letter = "";
                StringBuilder sbNum = new StringBuilder();
                int num = 0;

                // Digits on either side of the letter are joined in order, so "S12" and "12S" both
                // give 12 and S. A second letter throws FormatException, and a space or symbol
                // throws ArgumentException.
                for (x = 0; x <= (data.Length - 1); x++)
                {
                    if (char.IsLetter(data[x]))
                    {
                        if (letterFound)
                            throw new FormatException("Duplicate zone identifiers are not allowed.");
                        else
                        {
                            letterFound = true;
                            letter = data.Substring(x, 1).ToUpper(System.Globalization.CultureInfo.InvariantCulture);
                        }
                    }
                    else if (char.IsNumber(data, x))
                        sbNum.Append(data.Substring(x, 1));
                    else
                        throw new ArgumentException("Invalid UTM zone characters were encountered.  Only one character is allowed for a zone letter.");
                }

                string strNum = sbNum.ToString();
                if (strNum.Length == 0)
                    throw new ArgumentException("No zone number could be extracted during parsing.  A UtmPosition cannot be created.");
                num = Convert.ToInt32(strNum, System.Globalization.CultureInfo.InvariantCulture);

                switch (letter)
                {
                    case "C": pZoneLetter = UtmZone.C; break;
                    case "D": pZoneLetter = UtmZone.D; break;
                    case "E": pZoneLetter = UtmZone.E; break;
                    case "F": pZoneLetter = UtmZone.F; break;
                    case "G": pZoneLetter = UtmZone.G; break;
                    case "H": pZoneLetter = UtmZone.H; break;
                    case "J": pZoneLetter = UtmZone.J; break;
                    case "K": pZoneLetter = UtmZone.K; break;
                    case "L": pZoneLetter = UtmZone.L; break;
                    case "M": pZoneLetter = UtmZone.M; break;
                    case "N": pZoneLetter = UtmZone.N; break;
                    case "P": pZoneLetter = UtmZone.P; break;
                    case "Q": pZoneLetter = UtmZone.Q; break;
                    case "R": pZoneLetter = UtmZone.R; break;
                    case "S": pZoneLetter = UtmZone.S; break;
                    case "T": pZoneLetter = UtmZone.T; break;
                    case "U": pZoneLetter = UtmZone.U; break;
                    case "V": pZoneLetter = UtmZone.V; break;
                    case "W": pZoneLetter = UtmZone.W; break;
                    case "X": pZoneLetter = UtmZone.X; break;
                    default: throw new ArgumentException("The zone letter of a UTM position must be one of the latitude bands C to X.");
                }

                pZoneNumber = num;
                // The stored text is normalized to number then letter, and integer formatting
                // drops leading zeros, so "S012" is stored as "12S".
                pZone = pZoneNumber.ToString() + letter;

                // Unlike the other setters, this one has no early return, so the event is raised
                // on every successful set, even when the zone is unchanged.
                if (ZoneChanged != null) ZoneChanged(this, new UtmPositionEventArgs(this));
            }
        }

        /// <summary>Gets or sets the zone letter identifier of the UtmPosition.</summary>
        public UtmZone ZoneLetter
        {
            get
            {
                return pZoneLetter;
            }
            set
            {
                if (pZoneLetter == value)
                    return;

                pZoneLetter = value;
                // The letter part comes from the enum member's name, the same way ZoneNumber
                // builds it.
                pZone = pZoneNumber.ToString() + pZoneLetter.ToString();

                if (ZoneChanged != null) ZoneChanged(this, new UtmPositionEventArgs(this));
            }
        }

        #endregion
    }
}
