/*
 * Models a named map position with descriptive text, symbol, colour, class and display mode,
 * tracks whether any of these changed, and converts it to and from the binary waypoint records of
 * a receiver's protocol. Every property setter except Device compares the new value with the
 * stored one and, on a change, calls SetIsDirty(true). SetIsDirty raises BecomesDirty or
 * BecomesClean only when the flag actually flips. Save(Device) asks GetGarminPacket for the
 * builder that matches device.WaypointType; each builder appends fields with the Add helpers into
 * a growing byte array and passes it to GetWrappedPacket, which frames it with DLE doubling, a
 * size byte and a checksum. That frame is sent between a record-count frame and a
 * transfer-complete frame in one SendAndWait call. The SetGarmin methods turn codes read from a
 * device back into enum values.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace FenbeRex.Gps {
    public partial class Waypoint : Position, IPersistable, IComparable {

        #region Declarations
            /// <summary>
            /// Written by SetIsDirty, which raises an event whenever this flag flips; IsDirty
            /// exposes it read-only.
            /// </summary>
            private bool pIsDirty;
            /// <summary>
            /// Set by Save(Device) and by the Device property. GetWrappedPacket reads it for the
            /// frame's record-type byte. Assigning it does not mark the waypoint dirty.
            /// </summary>
            private Device pDevice;
            /// <summary>
            /// Has no initializer, unlike the address fields below. The packet builders call
            /// ToUpper, Trim or ASCII.GetBytes on the name, so a waypoint must have a name before
            /// it is serialized.
            /// </summary>
            private string pName;
            private string pLink;
            /// <summary>
            /// Drives the class byte of each format that has one. In GetGarminD108SubClass it also
            /// decides whether the caller's SubClass bytes are sent or a fixed default is used.
            /// </summary>
            private WaypointClass pClass;
            /// <summary>
            /// Raw subclass bytes. GetGarminD106Packet sends the first 13 of them and
            /// GetGarminD108SubClass the first 18 for map classes; shorter or null arrays are
            /// zero-filled to that width.
            /// </summary>
            private byte[] pSubClass;
            /// <summary>
            /// Colour, display mode and symbol are kept as library enums. They are turned into
            /// per-format numeric codes only when a packet is built, so one waypoint can be written
            /// in any supported layout.
            /// </summary>
            private WaypointColor pColor;
            private WaypointDisplayMode pDisplayMode;
            private WaypointSymbol pSymbol;
            /// <summary>
            /// Distance values. D108 and D109 send them in meters as 32-bit floats, while the D15x
            /// layouts send altitude as a 16-bit whole number of meters.
            /// </summary>
            private Distance pAltitude;
            private Distance pDepth;
            /// <summary>
            /// The text fields start as empty strings so that AddPaddedString and AddString can
            /// trim and encode them without a null check. An empty field becomes all spaces or a
            /// lone zero terminator.
            /// </summary>
            private string pState = "";
            private string pCountry = "";
            private string pDescription = "";
            private string pFacility = "";
            private string pCity = "";
            private string pAddress = "";
            private string pIntersectingRoad = "";
            private bool bIsUserWaypoint;
        #endregion

        #region Events

            /// <summary>
            /// Raised by SetIsDirty when the flag goes from false to true. The sender is the
            /// waypoint, and the arguments are a WaypointEventArgs that wraps it.
            /// </summary>
            public event EventHandler BecomesDirty;
            /// <summary>
            /// Raised by SetIsDirty when the flag goes from true back to false, for example when a
            /// caller calls SetIsDirty(false) after storing the waypoint.
            /// </summary>
            public event EventHandler BecomesClean;

        #endregion

        #region Constructors

            /// <summary>
            /// The overloads chain to the next shorter one, then assign one more field through its
            /// property. A five-argument call therefore sets Name, Description, Symbol and Color in
            /// that order. The setters run their change check here too: a differing value sets the
            /// flag, but no handler can have subscribed to BecomesDirty yet, so nobody is notified.
            /// </summary>
            public Waypoint(Position position, string name) : this(position) {
                this.Name = name;
            }

            /// <summary>
            /// Description is stored after Name because the chained constructor runs first. Passing
            /// null here stores null, and the packet builders later throw when they trim or encode
            /// it.
            /// </summary>
            public Waypoint(Position position, string name, string description) : this(position, name) {
                this.Description = description;
            }

            /// <summary>
            /// The symbol is stored as the enum. Its numeric code is chosen only when a packet is
            /// built, so the same value can go out through the 8-bit, 16-bit or D103 table.
            /// </summary>
            public Waypoint(Position position, string name, string description, WaypointSymbol symbol) : this(position, name, description) {
                this.Symbol = symbol;
            }

            /// <summary>
            /// Colour stays an enum here. Red, for example, later becomes 9 for D108, 1 for D107,
            /// and the low five bits of the combined byte for D109.
            /// </summary>
            public Waypoint(Position position, string name, string description, WaypointSymbol symbol, WaypointColor color) : this(position, name, description, symbol) {
                this.Color = color;
            }

            /// <summary>
            /// Mirrors the position overloads without a Position argument. It chains through
            /// this(name) and then sets Description through its property.
            /// </summary>
            public Waypoint(string name, string description) : this(name) {
                this.Description = description;
            }

            /// <summary>
            /// Adds the symbol after the name-and-description chain has run, using the same
            /// change-checking setter.
            /// </summary>
            public Waypoint(string name, string description, WaypointSymbol symbol) : this(name, description) {
                this.Symbol = symbol;
            }

            /// <summary>
            /// Adds the colour last, after name, description and symbol are stored.
            /// </summary>
            public Waypoint(string name, string description, WaypointSymbol symbol, WaypointColor color) : this(name, description, symbol) {
                this.Color = color;
            }

            /// <summary>
            /// Scales degrees to semicircles, where 180 degrees corresponds to 2^31. For example,
            /// 90 gives 1073741824 and -90 gives -1073741824. The cast truncates toward zero, so
            /// any remainder smaller than one unit (about 8.4e-8 degrees) is dropped.
            /// </summary>
            internal int ToSemicircle(double value) {
                return (int)(value * (System.Math.Pow(2, 31) / 180));
            }

        #endregion

        /// <summary>
        /// Name identifies the waypoint in Equals and CompareTo and appears in every packet layout.
        /// D100-D104, D107, D152, D154 and D155 upper-case it with the invariant culture, while
        /// D105, D106, D108, D109, D150 and D151 send it as stored.
        /// </summary>
        public string Name {
            get { return pName; }
            set {
                // Equal strings return early, so reassigning the same name leaves the flag and the
                // events untouched.
                if (pName == value) return;
                pName = value;
                SetIsDirty(true);
            }
        }

        /// <summary>
        /// Public, so a caller can clear the flag once the waypoint is stored. The early return
        /// makes this a transition detector: ten property changes in a row raise BecomesDirty only
        /// once.
        /// </summary>
        public void SetIsDirty(bool value) {
            if (pIsDirty == value) return;
            pIsDirty = value;
            // The new value picks the event: true raises BecomesDirty, false raises BecomesClean.
            if (pIsDirty) {
                // The null check skips raising when nobody has subscribed. Each raise creates a
                // fresh WaypointEventArgs carrying this waypoint.
                if (BecomesDirty != null) BecomesDirty(this, new WaypointEventArgs(this));
            }
            else {
                if (BecomesClean != null) BecomesClean(this, new WaypointEventArgs(this));
            }
        }

        #region Garmin Waypoint Serialization

            /// <summary>
            /// The smallest fixed layout is a 6-byte name, 8 bytes of latitude and longitude, a
            /// 4-byte zero and a 40-byte comment, 58 payload bytes in all. A Name of "Home Port" is
            /// upper-cased, trimmed and cut to "HOME P".
            /// </summary>
            internal byte[] GetGarminD100Packet() {
                // Starting from null lets the first AddBytes return the first field's own array
                // instead of copying it. Every builder below starts the same way.
                byte[] packet = null;

                packet = AddPaddedString(packet, this.Name.ToUpper(CultureInfo.InvariantCulture), 6);    // Waypoint information
                packet = AddSemicircle(packet);                                                         // Lat/long
                // Written as a 32-bit zero regardless of the Country property, keeping the fixed
                // offsets of the following fields.
                packet = AddLongWord(packet, 0);                                                        // Country
                // The description is trimmed before it is cut, so leading spaces do not use up the
                // 40 characters. A null Description throws in Trim.
                packet = AddPaddedString(packet, this.Description, 40);                                 // Note: Garmin 100 Series limits comment to 40 characters

                // Hands the 58-byte payload to GetWrappedPacket, which adds header, size,
                // escaping, checksum and trailer.
                return GetWrappedPacket(packet);
            }

            /// <summary>
            /// Same first 58 bytes as D100, followed by a 4-byte float altitude written as 0 and a
            /// one-byte symbol, 63 payload bytes in all.
            /// </summary>
            internal byte[] GetGarminD101Packet() {
                byte[] packet = null;

                packet = AddPaddedString(packet, this.Name.ToUpper(CultureInfo.InvariantCulture), 6);    // Waypoint information
                packet = AddSemicircle(packet);                                                         // Lat/long
                packet = AddLongWord(packet, 0);                                                        // Country
                packet = AddPaddedString(packet, this.Description, 40);                                 // Note: Garmin 100 Series limits comment to 40 characters
                packet = AddFloat(packet, 0);                                                           // Altitude (unused)
                // The 8-bit table falls back to 18 (Dot) for symbols beyond its list, so road,
                // city and aviation symbols arrive as Dot.
                packet = AddByte(packet, GetGarminSymbol8Bit());                                        // Symbol

                return GetWrappedPacket(packet);
            }

            /// <summary>
            /// Same as D101 except the symbol is a two-byte value from the 16-bit table, giving 64
            /// payload bytes.
            /// </summary>
            internal byte[] GetGarminD102Packet() {
                byte[] packet = null;

                packet = AddPaddedString(packet, this.Name.ToUpper(CultureInfo.InvariantCulture), 6);   // Waypoint information
                packet = AddSemicircle(packet);                                                         // Lat/long
                packet = AddLongWord(packet, 0);                                                        // Country
                packet = AddPaddedString(packet, this.Description, 40);                                 // Note: Garmin 100 Series limits comment to 40 characters
                packet = AddFloat(packet, 0);                                                           // Altitude (unused)
                // AddInt narrows to Int16 with Convert.ToInt16. The largest symbol code, 16402,
                // fits well inside the 32767 limit.
                packet = AddInt(packet, GetGarminSymbol16Bit());                                        // Symbol

                return GetWrappedPacket(packet);
            }

            /// <summary>
            /// Same 58-byte start as D100, then a one-byte symbol from the D103 table and a
            /// one-byte display mode, 60 bytes in all. This layout has no altitude slot.
            /// </summary>
            internal byte[] GetGarminD103Packet() {
                byte[] packet = null;

                packet = AddPaddedString(packet, this.Name.ToUpper(CultureInfo.InvariantCulture), 6);   // Waypoint information
                packet = AddSemicircle(packet);                                                         // Lat/long
                packet = AddLongWord(packet, 0);                                                        // Country
                packet = AddPaddedString(packet, this.Description, 40);                                 // Note: Garmin 100 Series limits comment to 40 characters
                // D103 symbols use their own 0-15 numbering. House, for example, is 1 here but 10
                // in the 8-bit and 16-bit tables.
                packet = AddByte(packet, GetGarminD103Symbol());                                        // Symbol
                // Hidden has no code of its own in this mapping and goes out as 1, the same as
                // SymbolOnly.
                packet = AddByte(packet, GetGarminD103DisplayMode());                                   // Display mode

                return GetWrappedPacket(packet);
            }

            /// <summary>
            /// D102's 64 bytes plus a display-mode byte, 65 in all. Unlike D103 it uses the D104
            /// display mapping, which does have a code (0) for Hidden.
            /// </summary>
            internal byte[] GetGarminD104Packet() {
                byte[] packet = null;

                packet = AddPaddedString(packet, this.Name.ToUpper(CultureInfo.InvariantCulture), 6);   // Waypoint information
                packet = AddSemicircle(packet);                                                         // Lat/long
                packet = AddLongWord(packet, 0);                                                        // Country
                packet = AddPaddedString(packet, this.Description, 40);                                 // Note: Garmin 100 Series limits comment to 40 characters
                packet = AddFloat(packet, 0);                                                           // Altitude (unused)
                packet = AddInt(packet, GetGarminSymbol16Bit());                                        // Symbol
                // D104 display codes are 0, 1, 3 and 5, so this byte differs from the D103 byte
                // for the same mode; SymbolWithName, for example, is 3 here and 0 there.
                packet = AddByte(packet, GetGarminD104DisplayMode());                                   // Display mode

                return GetWrappedPacket(packet);
            }

            /// <summary>
            /// Variable length: 8 bytes of position, a two-byte symbol, then the name as stored
            /// (neither upper-cased nor padded) plus one zero byte. A name of "Camp" gives 8 + 2 +
            /// 5 = 15 payload bytes.
            /// </summary>
            internal byte[] GetGarminD105Packet() {
                byte[] packet = null;

                // Position comes first in this layout, unlike the fixed layouts that open with the
                // 6-byte name.
                packet = AddSemicircle(packet);                                                         // Lat/long
                packet = AddInt(packet, GetGarminSymbol16Bit());                                        // Symbol
                // AddString ends the name with a zero terminator. ASCII encoding turns characters
                // outside 0-127 into '?'.
                packet = AddString(packet, this.Name);                                                  // Name

                return GetWrappedPacket(packet);
            }

            /// <summary>
            /// Class byte, a 13-byte subclass field, position, symbol, zero-terminated name and
            /// empty comment: 1 + 13 + 8 + 2 + (name + 1) + 1 bytes.
            /// </summary>
            internal byte[] GetGarminD106Packet() {
                byte[] packet = null;

                // Convert.ToByte on the enum takes its numeric value and throws OverflowException
                // if that value is outside 0-255. SetGarminD106Class reads the byte back by
                // casting it straight to WaypointClass.
                packet = AddByte(packet,  System.Convert.ToByte(Class));                                // Class
                // SubClass is cut to 13 bytes or zero-filled to 13. A null SubClass gives 13 zero
                // bytes.
                packet = AddBytes(packet, SubClass, 13);                                                // Subclass
                packet = AddSemicircle(packet);                                                         // Lat/long
                packet = AddInt(packet, GetGarminSymbol16Bit());                                        // Symbol
                packet = AddString(packet, this.Name);                                                  // Name
                // An empty string still adds one byte, the zero terminator, so the comment field
                // is present but empty.
                packet = AddString(packet, "");                                                         // Comment (always NULL)

                return GetWrappedPacket(packet);
            }

            /// <summary>
            /// D103's layout, with symbol and display mode from the D103 tables, followed by a zero
            /// float altitude and a one-byte colour, 65 payload bytes in all.
            /// </summary>
            internal byte[] GetGarminD107Packet() {
                byte[] packet = null;

                packet = AddPaddedString(packet, this.Name.ToUpper(CultureInfo.InvariantCulture), 6);   // Waypoint information
                packet = AddSemicircle(packet);                                                         // Lat/long
                packet = AddLongWord(packet, 0);                                                        // Country
                packet = AddPaddedString(packet, this.Description, 40);                                 // Note: Garmin 100 Series limits comment to 40 characters
                packet = AddByte(packet, GetGarminD103Symbol());                                        // Symbol (D103 values)
                packet = AddByte(packet, GetGarminD103DisplayMode());                                   // Display mode
                packet = AddFloat(packet, 0);                                                           // Altitude (unused)
                // Colours collapse to four codes here. DarkGreen and Yellow both become 2, while
                // Black, the grays, White and Default become 0.
                packet = AddByte(packet, GetGarminD107Color());                                         // Color

                return GetWrappedPacket(packet);
            }

            /// <summary>
            /// Maps Class to the byte used by D108 and D109: 0x00 for user waypoints, 0x40-0x46 for
            /// the seven aviation classes, 0x80-0x85 for the six map classes. Classes without an
            /// entry, such as Locked, fall to 0x00 like UserDefined. SetGarminD108Class performs
            /// the reverse lookup.
            /// </summary>
            internal byte GetGarminD108Class() {
                switch (this.Class) {
                    //Garmin Reserved Classes
                    case WaypointClass.UserDefined:
                        return 0x00;

                    //Aviation Classes
                    case WaypointClass.AviationAirport:
                        return 0x40;
                    case WaypointClass.AviationIntersection:
                        return 0x41;
                    case WaypointClass.AviationNdb:
                        return 0x42;
                    case WaypointClass.AviationVor:
                        return 0x43;
                    case WaypointClass.AviationAirportRunway:
                        return 0x44;
                    case WaypointClass.AviationAirportIntersection:
                        return 0x45;
                    case WaypointClass.AviationAirportNdb:
                        return 0x46;

                    // These six map classes are also the ones for which GetGarminD108SubClass
                    // sends the caller's SubClass bytes.
                    case WaypointClass.MapPoint:
                        return 0x80;
                    case WaypointClass.MapArea:
                        return 0x81;
                    case WaypointClass.MapIntersection:
                        return 0x82;
                    case WaypointClass.MapAddress:
                        return 0x83;
                    case WaypointClass.MapLabel:
                        return 0x84;
                    case WaypointClass.MapLine:
                        return 0x85;

                    //Default
                    default:
                        return 0x00;
                }
            }

            /// <summary>
            /// Builds the transmitted frame: a DLE and the waypoint record type, a size byte and
            /// the payload with each DLE doubled, the checksum (doubled if it equals DLE), then DLE
            /// ETX. For the 58-byte D100 payload with no DLE inside, the frame is 2 + 1 + 58 + 1 +
            /// 2 = 64 bytes.
            /// </summary>
            internal byte[] GetWrappedPacket(byte[] waypointPacket) {
                byte[] packet = null;
                // The record type comes from the receiver of this waypoint's Device property, not
                // from a parameter. Save assigns Device before asking for the packet; a direct
                // caller of a builder must set Device first.
                byte[] head = { Constants.DLE, Device.Receiver.GarminBinaryInterpreter.GetRecordType(GarminRecordType.Waypoint) };
                byte[] tail = { Constants.DLE, Constants.ETX };

                // The header goes in unescaped; only the size byte, the payload and the checksum
                // pass through the doubling step.
                packet = AddBytes(packet, head);
                // The size byte is put in front before the loop so that it is escaped too.
                // Convert.ToByte throws OverflowException when the payload exceeds 255 bytes,
                // which long text in D108 or D109 can reach.
                foreach (byte value in AddBytes(AddByte(null, System.Convert.ToByte(waypointPacket.Length)), waypointPacket)) {
                    packet = AddByte(packet, value);
                    // Escaping happens while copying, so the size byte still counts unescaped
                    // payload bytes. A 58-byte payload that contains one DLE is sent as 59 bytes
                    // but still announces 58.
                    if (value == Constants.DLE) packet = AddByte(packet, Constants.DLE);                // a DLE in the size or data is sent twice
                }
                // AddByte returns a new array, so the placeholder zero handed to Checksum never
                // becomes part of packet; only the computed value is appended next.
                byte checksum = GarminBinaryInterpreter.Checksum(AddByte(packet, 0x00));                // sums up to the byte before its own place, a doubled DLE once
                packet = AddByte(packet, checksum);
                // Applies the same doubling to the checksum byte. The DLE ETX trailer appended
                // after it is not escaped.
                if (checksum == Constants.DLE) packet = AddByte(packet, Constants.DLE);
                packet = AddBytes(packet, tail);

                return packet;
            }

            /// <summary>
            /// Returns exactly 18 bytes for D108 and D109. For the six map classes these are the
            /// caller's SubClass, cut or zero-padded to 18; for any other class a fixed 18-byte
            /// default is used and SubClass is ignored.
            /// </summary>
            internal byte[] GetGarminD108SubClass() {
                switch (this.Class) {
                    case WaypointClass.MapPoint :
                    case WaypointClass.MapArea :
                    case WaypointClass.MapIntersection :
                    case WaypointClass.MapAddress :
                    case WaypointClass.MapLabel :
                    case WaypointClass.MapLine :
                            return AddBytes(null, SubClass, 18);

                    default:
                        // A new array is created on each call, so changing a returned array cannot
                        // alter the next packet.
                        byte[] defaultSubClass = {0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF};
                        return defaultSubClass;
                }
            }

            /// <summary>
            /// A fixed part of 48 bytes (class, colour, display mode, flag, symbol, 18-byte
            /// subclass, position, three floats, state and country) is followed by six
            /// zero-terminated strings. The payload is therefore 54 bytes plus the total string
            /// length, and GetWrappedPacket's size byte limits that total to 201 characters.
            /// </summary>
            internal byte[] GetGarminD108Packet() {
                byte[] packet = null;

                packet = AddByte(packet, GetGarminD108Class());                                         // Class
                // The D108 colour table gives 0-15 for the sixteen named colours and 255 for
                // Default or any unlisted value.
                packet = AddByte(packet, GetGarminD108Color());                                         // Color
                // Display mode reuses the D103 mapping, so Hidden is sent as 1, like SymbolOnly.
                packet = AddByte(packet, GetGarminD103DisplayMode());                                   // Display mode
                packet = AddByte(packet, 0x60);                                                         // Data option flag
                // The symbol comes from the 16-bit table as two bytes in platform byte order.
                packet = AddInt(packet, GetGarminSymbol16Bit());                                        // Symbol
                packet = AddBytes(packet, GetGarminD108SubClass());                                     // Subclass
                // Position sits after the 18-byte subclass here, at payload offset 24, rather than
                // near the start as in the D10x fixed layouts.
                packet = AddSemicircle(packet);                                                         // Lat/long
                // Altitude and depth are converted to meters and narrowed from double to a 32-bit
                // float; 1234.56789 m, for example, is stored as about 1234.568.
                packet = AddFloat(packet, this.Altitude.ToMeters().Value);                              // Altitude
                packet = AddFloat(packet, this.Depth.ToMeters().Value);                                 // Depth
                packet = AddFloat(packet, 0);                                                           // Proximity
                // State and Country are trimmed and then cut or padded to two characters. "Texas"
                // becomes "Te", and an empty value becomes two spaces.
                packet = AddPaddedString(packet, this.State, 2);                                        // State
                packet = AddPaddedString(packet, this.Country, 2);                                      // Country
                // From here on the strings are written as stored, neither upper-cased nor padded,
                // each followed by one zero byte. A null Facility, City, Address or
                // IntersectingRoad makes ASCII.GetBytes throw.
                packet = AddString(packet, this.Name);                                                  // User defined waypoint name
                packet = AddString(packet, this.Description);                                           // Description
                packet = AddString(packet, this.Facility);                                              // Facility
                packet = AddString(packet, this.City);                                                  // City
                packet = AddString(packet, this.Address);                                               // Address
                packet = AddString(packet, this.IntersectingRoad);                                      // Cross road

                return GetWrappedPacket(packet);
            }

            /// <summary>
            /// Wraps the byte in a one-element array and appends it. Like the other Add helpers it
            /// returns a new array, so callers must keep the returned reference.
            /// </summary>
            private byte[] AddByte(byte[] packet, byte value) {
                byte[] extension =  { value };                                                          // value
                return AddBytes(packet, extension);                                                     // append value
            }

            /// <summary>
            /// Concatenation that does not modify its inputs. A null packet returns value itself
            /// (the same array, not a copy); otherwise a new array of the combined length gets
            /// packet and then value. A null value with a non-null packet throws on value.Length.
            /// </summary>
            private byte[] AddBytes(byte[] packet, byte[] value) {
                byte[] original = packet;
                if (packet == null) return value;

                packet = new byte[packet.Length + value.Length];
                if (original != null) Array.Copy(original, 0, packet, 0, original.Length);
                // value goes at the tail, starting at the old packet length. Appending 3 bytes to
                // 5 puts them at indexes 5-7.
                Array.Copy(value, 0, packet, packet.Length - value.Length, value.Length);
                return packet;
            }

            /// <summary>
            /// Fixed-width variant. value is first copied into a zeroed array of exactly maxBytes,
            /// cutting longer input and zero-padding shorter or null input, then appended as above.
            /// With maxBytes 13, a 4-byte SubClass gives its 4 bytes followed by 9 zeros.
            /// </summary>
            private byte[] AddBytes(byte[] packet, byte[] value, int maxBytes) {
                byte[] field = new byte[maxBytes];                                                      // exactly maxBytes long
                if (value != null) Array.Copy(value, field, Math.Min(value.Length, maxBytes));
                value = field;
                byte[] original = packet;
                // With no packet yet, the fresh fixed-width field is returned, so the result never
                // shares the caller's value array.
                if (packet == null) return value;

                packet = new byte[packet.Length + value.Length];
                if (original != null) Array.Copy(original, 0, packet, 0, original.Length);
                Array.Copy(value, 0, packet, packet.Length - value.Length, value.Length);
                return packet;
            }

            /// <summary>
            /// Appends two bytes in BitConverter's platform byte order (see
            /// BitConverter.IsLittleEndian); 8192 becomes 0x00 0x20 on a little-endian machine.
            /// Convert.ToInt16 throws OverflowException outside -32768 to 32767, which the altitude
            /// casts in the D15x builders can reach.
            /// </summary>
            private byte[] AddInt(byte[] packet, int value) {
                byte[] extension = System.BitConverter.GetBytes(System.Convert.ToInt16(value));        // value
                return AddBytes(packet, extension);                                                     // append value
            }

            /// <summary>
            /// Appends latitude and then longitude, each as a 32-bit semicircle value from
            /// ToSemicircle, taken from the base Position's coordinates. 45 degrees north becomes
            /// 536870912.
            /// </summary>
            private byte[] AddSemicircle(byte[] packet) {
                byte[] extension = AddLongWord(packet, ToSemicircle(Latitude.DecimalDegrees));
                extension = AddLongWord(extension, ToSemicircle(Longitude.DecimalDegrees));            // longitude
                return extension;
            }

            /// <summary>
            /// Four bytes in platform byte order. The builders pass 0 for the country word and -1
            /// for D109's index.
            /// </summary>
            private byte[] AddLongWord(byte[] packet, int value) {
                byte[] extension = System.BitConverter.GetBytes(value);                                // value
                return AddBytes(packet, extension);                                                    // append value
            }

            /// <summary>
            /// The double is narrowed to a 32-bit float before encoding, so precision beyond about
            /// seven significant digits is lost; the output is always four bytes.
            /// </summary>
            private byte[] AddFloat(byte[] packet, double value) {
                byte[] extension = System.BitConverter.GetBytes((float)value);                         // value
                return AddBytes(packet, extension);                                                    // append value
            }

            /// <summary>
            /// Fixed-width text field: trims both ends, cuts to maxBytes characters, pads with
            /// spaces to maxBytes, then ASCII-encodes. ASCII gives one byte per character, with
            /// non-ASCII characters becoming '?', so the result is exactly maxBytes bytes; "Zürich"
            /// with 6 becomes "Z?rich". A null value throws in Trim.
            /// </summary>
            private byte[] AddPaddedString(byte[] packet, string value, int maxBytes) {
                value = value.Trim();
                if (value.Length > maxBytes) {
                    value = value.Substring(0, maxBytes);                                               // ensure proper length
                }
                value = value.PadRight(maxBytes);                                                       // padded with blanks
                byte[] extension = System.Text.ASCIIEncoding.ASCII.GetBytes(value);                     // serialize name
                return AddBytes(packet, extension);                                                     // append name
            }

            /// <summary>
            /// Zero-terminated text of any length. The ASCII bytes are copied into an array one
            /// byte longer, whose last byte stays 0. "Camp" becomes 5 bytes, and an empty string a
            /// single zero byte.
            /// </summary>
            private byte[] AddString(byte[] packet, string value) {
                // ASCII.GetBytes throws ArgumentNullException for a null string and maps
                // characters outside ASCII to '?'.
                byte[] extension = System.Text.ASCIIEncoding.ASCII.GetBytes(value);
                byte[] buffer = new byte[extension.Length + 1];
                if (extension != null) Array.Copy(extension, 0, buffer, 0, extension.Length);
                extension = buffer;
                return AddBytes(packet, extension);
            }

            /// <summary>
            /// Same content as D108 with four differences: a leading 0x01 byte, display mode and
            /// colour packed into one byte, a different data option flag, and a four-byte index of
            /// all 0xFF after the country. The fixed part is 52 bytes, so with six terminators the
            /// strings can hold at most 197 characters in total.
            /// </summary>
            internal byte[] GetGarminD109Packet() {
                byte[] packet = null;

                packet = AddByte(packet, 0x01);
                packet = AddByte(packet, GetGarminD108Class());                                         // Class
                // Display mode fills the top three bits and colour the low five. SymbolWithComment
                // (2) with Red (9) gives 2 × 32 + 9 = 73. The Default colour (255) is masked to
                // 31, which SetGarminD109Color reads back as Default.
                packet = AddByte(packet, System.Convert.ToByte(GetGarminD103DisplayMode() * System.Math.Pow(2,5) + (GetGarminD108Color() & 0x1F)));    // Display mode + color
                packet = AddByte(packet, 0x70);                                                         // Data option flag
                // The 16-bit symbol and the 18-byte subclass keep the same positions relative to
                // each other as in D108.
                packet = AddInt(packet, GetGarminSymbol16Bit());                                        // Symbol
                packet = AddBytes(packet, GetGarminD108SubClass());                                     // Subclass
                packet = AddSemicircle(packet);                                                         // Lat/long
                packet = AddFloat(packet, this.Altitude.ToMeters().Value);                              // Altitude
                packet = AddFloat(packet, this.Depth.ToMeters().Value);                                 // Depth
                packet = AddFloat(packet, 0);                                                           // Proximity
                packet = AddPaddedString(packet, this.State, 2);                                        // State
                packet = AddPaddedString(packet, this.Country, 2);                                      // Country
                // The unchecked cast turns UInt32.MaxValue into -1, which BitConverter writes as
                // four 0xFF bytes.
                packet = AddLongWord(packet, unchecked((int)UInt32.MaxValue));                          // Garmin private index
                // The six strings follow in the same order as D108, each zero-terminated and sent
                // as stored.
                packet = AddString(packet, this.Name);                                                  // User defined waypoint name
                packet = AddString(packet, this.Description);                                           // Description
                packet = AddString(packet, this.Facility);                                              // Facility
                packet = AddString(packet, this.City);                                                  // City
                packet = AddString(packet, this.Address);                                               // Address
                packet = AddString(packet, this.IntersectingRoad);                                      // Cross road

                return GetWrappedPacket(packet);
            }

            /// <summary>
            /// Maps Class to the D150 class byte. AviationNdb and AviationAirportNdb share 0x02,
            /// and classes without an entry, such as the map classes, go out as 0x04 like
            /// UserDefined. Read back with SetGarminD150Class, these arrive as AviationNdb and
            /// UserDefined.
            /// </summary>
            internal byte GetGarminD150Class() {
                switch (this.Class) {
                    case WaypointClass.AviationAirport :
                        return 0x00;
                    case WaypointClass.AviationIntersection :
                        return 0x01;
                    case WaypointClass.AviationNdb :
                    case WaypointClass.AviationAirportNdb :
                        return 0x02;
                    case WaypointClass.AviationVor :
                        return 0x03;
                    case WaypointClass.UserDefined :
                        return 0x04;
                    case WaypointClass.AviationAirportRunway :
                        return 0x05;
                    case WaypointClass.AviationAirportIntersection :
                        return 0x06;
                    case WaypointClass.Locked :
                        return 0x07;
                    default :
                        return 0x04;
                }
            }

            /// <summary>
            /// A fixed 115-byte record: 6-byte name (case kept), 2-byte country, class byte,
            /// position, 16-bit altitude, then city 24, state 2, facility 30 and comment 40, all
            /// space-padded.
            /// </summary>
            internal byte[] GetGarminD150Packet() {
                byte[] packet = null;

                // The name is not upper-cased here, unlike the D152-D155 builders.
                packet = AddPaddedString(packet, this.Name, 6);                                         // IDENT
                packet = AddPaddedString(packet, this.Country, 2);                                      // Country code
                packet = AddByte(packet, GetGarminD150Class());                                         // Waypoint class
                packet = AddSemicircle(packet);                                                         // Lat/long
                // Altitude is cast to int, truncating toward zero (123.9 m becomes 123). AddInt
                // throws if the result is outside the Int16 range.
                packet = AddInt(packet, (int)this.Altitude.ToMeters().Value);                           // Altitude
                packet = AddPaddedString(packet, this.City, 24);                                        // City
                packet = AddPaddedString(packet, this.State, 2);                                        // State
                packet = AddPaddedString(packet, this.Facility, 30);                                    // Facility name
                // Description goes last in this layout, cut to 40 characters after trimming.
                packet = AddPaddedString(packet, this.Description, 40);                                 // Comment

                return GetWrappedPacket(packet);
            }

            /// <summary>
            /// Only four classes have codes here: AviationAirport 0, AviationVor 1, UserDefined 2
            /// and Locked 3. Any other class, including intersections and NDBs, is sent as 2 and
            /// reads back as UserDefined.
            /// </summary>
            internal byte GetGarminD151Class() {
                switch (this.Class) {
                    case WaypointClass.AviationAirport :
                        return 0x00;
                    case WaypointClass.AviationVor :
                        return 0x01;
                    case WaypointClass.UserDefined :
                        return 0x02;
                    case WaypointClass.Locked :
                        return 0x03;
                    default :
                        return 0x02;
                }
            }

            /// <summary>
            /// A 124-byte record: name (case kept), position, zero country word, 40-byte comment,
            /// zero float altitude, facility 30, city 24, state 2, 16-bit altitude in meters,
            /// 2-byte country code, a zero byte and the class byte.
            /// </summary>
            internal byte[] GetGarminD151Packet() {
                byte[] packet = null;

                packet = AddPaddedString(packet, this.Name, 6);                                         // IDENT
                packet = AddSemicircle(packet);                                                         // Lat/long
                packet = AddLongWord(packet, 0);                                                        // Country
                packet = AddPaddedString(packet, this.Description, 40);                                 // Comment
                // The float altitude slot is written as 0; the real altitude goes into the 16-bit
                // field further down.
                packet = AddFloat(packet, 0);                                                           // Altitude
                packet = AddPaddedString(packet, this.Facility, 30);                                    // Waypoint name
                packet = AddPaddedString(packet, this.City, 24);                                        // City
                packet = AddPaddedString(packet, this.State, 2);                                        // State
                // Same truncating cast and Int16 range limit as in D150.
                packet = AddInt(packet, (int)this.Altitude.ToMeters().Value);                           // Altitude
                packet = AddPaddedString(packet, this.Country, 2);                                      // Country Code
                packet = AddByte(packet, 0x00);                                                         // Unused
                // The class byte is the last byte of the payload, so a layout error earlier shifts
                // it and changes the class the device sees.
                packet = AddByte(packet, GetGarminD151Class());                                         // Waypoint class

                return GetWrappedPacket(packet);
            }

            /// <summary>
            /// Like the D150 mapping but without a runway code. Both intersection classes share
            /// 0x01, both NDB classes share 0x02, Locked is 0x05, and any unlisted class becomes
            /// 0x04 (UserDefined).
            /// </summary>
            internal byte GetGarminD152Class() {
                switch (this.Class) {
                    case WaypointClass.AviationAirport :
                        return 0x00;
                    case WaypointClass.AviationIntersection :
                    case WaypointClass.AviationAirportIntersection :
                        return 0x01;
                    case WaypointClass.AviationNdb :
                    case WaypointClass.AviationAirportNdb :
                        return 0x02;
                    case WaypointClass.AviationVor :
                        return 0x03;
                    case WaypointClass.UserDefined :
                        return 0x04;
                    case WaypointClass.Locked :
                        return 0x05;
                    default :
                        return 0x04;
                }
            }


            /// <summary>
            /// Same 124-byte layout as D151, except that the name is upper-cased and the class byte
            /// comes from the D152 mapping.
            /// </summary>
            internal byte[] GetGarminD152Packet() {
                byte[] packet = null;

                packet = AddPaddedString(packet, this.Name.ToUpper(CultureInfo.InvariantCulture), 6);   // IDENT
                packet = AddSemicircle(packet);                                                         // Lat/long
                packet = AddLongWord(packet, 0);                                                        // Country
                packet = AddPaddedString(packet, this.Description, 40);                                 // Comment
                packet = AddFloat(packet, 0);                                                           // Altitude
                packet = AddPaddedString(packet, this.Facility, 30);                                    // Waypoint name
                packet = AddPaddedString(packet, this.City, 24);                                        // City
                packet = AddPaddedString(packet, this.State, 2);                                        // State
                packet = AddInt(packet, (int)this.Altitude.ToMeters().Value);                           // Altitude
                packet = AddPaddedString(packet, this.Country, 2);                                      // Country Code
                packet = AddByte(packet, 0x00);                                                         // Unused
                packet = AddByte(packet, GetGarminD152Class());                                         // Waypoint class

                return GetWrappedPacket(packet);
            }

            /// <summary>
            /// The seven aviation classes and UserDefined take codes 0-7, with UserDefined at 4 and
            /// Locked at 9. Any other class, such as the map classes, becomes 8, which
            /// SetGarminD154Class reads back as UserDefined.
            /// </summary>
            internal byte GetGarminD154Class() {
                switch (this.Class) {
                    case WaypointClass.AviationAirport :
                        return 0x00;
                    case WaypointClass.AviationIntersection :
                        return 0x01;
                    case WaypointClass.AviationNdb :
                        return 0x02;
                    case WaypointClass.AviationVor :
                        return 0x03;
                    case WaypointClass.UserDefined :
                        return 0x04;
                    case WaypointClass.AviationAirportRunway :
                        return 0x05;
                    case WaypointClass.AviationAirportIntersection :
                        return 0x06;
                    case WaypointClass.AviationAirportNdb :
                        return 0x07;
                    case WaypointClass.Locked :
                        return 0x09;
                    default :
                        return 0x08;
                }
            }

            /// <summary>
            /// D152's 124 bytes with the D154 class byte, plus a two-byte symbol from the 16-bit
            /// table, 126 bytes in all.
            /// </summary>
            internal byte[] GetGarminD154Packet() {
                byte[] packet = null;

                packet = AddPaddedString(packet, this.Name.ToUpper(CultureInfo.InvariantCulture), 6);   // IDENT
                packet = AddSemicircle(packet);                                                         // Lat/long
                packet = AddLongWord(packet, 0);                                                        // Country
                packet = AddPaddedString(packet, this.Description, 40);                                 // Comment
                packet = AddFloat(packet, 0);                                                           // Altitude
                packet = AddPaddedString(packet, this.Facility, 30);                                    // Waypoint name
                packet = AddPaddedString(packet, this.City, 24);                                        // City
                packet = AddPaddedString(packet, this.State, 2);                                        // State
                packet = AddInt(packet, (int)this.Altitude.ToMeters().Value);                           // Altitude
                packet = AddPaddedString(packet, this.Country, 2);                                      // Country Code
                packet = AddByte(packet, 0x00);                                                         // Unused
                packet = AddByte(packet, GetGarminD154Class());                                         // Waypoint Class
                // The symbol comes after the class byte here, so the D154 and D155 records extend
                // the D152 layout without moving its earlier fields.
                packet = AddInt(packet, GetGarminSymbol16Bit());                                        // Symbol

                return GetWrappedPacket(packet);
            }

            /// <summary>
            /// Same codes as the D104 mapping (1, 3, 5), except that Hidden goes out as 1
            /// (SymbolOnly) instead of 0. Unknown modes give 0.
            /// </summary>
            internal byte GetGarminD155DisplayMode() {
                switch (this.DisplayMode) {
                    case WaypointDisplayMode.SymbolOnly :
                        return 0x01;
                    case WaypointDisplayMode.SymbolWithComment :
                        return 0x05;
                    case WaypointDisplayMode.SymbolWithName :
                        return 0x03;
                    case WaypointDisplayMode.Hidden :
                        return 0x01;                                        //D155: hide not supported
                    default :
                        return 0x00;
                }
            }

            /// <summary>
            /// Same codes as the D152 mapping but without merging: AviationAirportIntersection,
            /// AviationAirportNdb and AviationAirportRunway fall to the default 0x04 here.
            /// </summary>
            internal byte GetGarminD155Class() {
                switch (this.Class) {
                    case WaypointClass.AviationAirport :
                        return 0x00;
                    case WaypointClass.AviationIntersection :
                        return 0x01;
                    case WaypointClass.AviationNdb :
                        return 0x02;
                    case WaypointClass.AviationVor :
                        return 0x03;
                    case WaypointClass.UserDefined :
                        return 0x04;
                    case WaypointClass.Locked :
                        return 0x05;
                    default :
                        return 0x04;
                }
            }

            /// <summary>
            /// D154's 126 bytes with the D155 class byte plus a display-mode byte, 127 in all. The
            /// name is upper-cased.
            /// </summary>
            internal byte[] GetGarminD155Packet() {
                byte[] packet = null;

                packet = AddPaddedString(packet, this.Name.ToUpper(CultureInfo.InvariantCulture), 6);   // IDENT
                packet = AddSemicircle(packet);                                                         // Lat/long
                packet = AddLongWord(packet, 0);                                                        // Country
                packet = AddPaddedString(packet, this.Description, 40);                                 // Comment
                packet = AddFloat(packet, 0);                                                           // Altitude
                packet = AddPaddedString(packet, this.Facility, 30);                                    // Waypoint name
                packet = AddPaddedString(packet, this.City, 24);                                        // City
                packet = AddPaddedString(packet, this.State, 2);                                        // State
                packet = AddInt(packet, (int)this.Altitude.ToMeters().Value);                           // Altitude
                packet = AddPaddedString(packet, this.Country, 2);                                      // Country Code
                packet = AddByte(packet, 0x00);                                                         // Unused
                packet = AddByte(packet, GetGarminD155Class());                                         // Waypoint Class
                packet = AddInt(packet, GetGarminSymbol16Bit());                                        // Symbol
                // The display mode is the final byte, after the two-byte symbol.
                packet = AddByte(packet, GetGarminD155DisplayMode());                                   // Display Mode

                return GetWrappedPacket(packet);
            }

            /// <summary>
            /// Entry point used by Save: the layout is chosen from device.WaypointType, covering
            /// fifteen formats. When called outside Save, this.Device must also be set, because
            /// GetWrappedPacket reads the record type from it.
            /// </summary>
            internal byte[] GetGarminPacket(Device device) {

                switch (device.WaypointType) {

                    case WaypointType.Garmin100:
                        return this.GetGarminD100Packet();
                    case WaypointType.Garmin101:
                        return this.GetGarminD101Packet();
                    case WaypointType.Garmin102:
                        return this.GetGarminD102Packet();
                    case WaypointType.Garmin103:
                        return this.GetGarminD103Packet();
                    case WaypointType.Garmin104:
                        return this.GetGarminD104Packet();
                    case WaypointType.Garmin105:
                        return this.GetGarminD105Packet();
                    case WaypointType.Garmin106:
                        return this.GetGarminD106Packet();
                    case WaypointType.Garmin107:
                        return this.GetGarminD107Packet();
                    case WaypointType.Garmin108:
                        return this.GetGarminD108Packet();
                    case WaypointType.Garmin109:
                        return this.GetGarminD109Packet();
                    case WaypointType.Garmin150:
                        return this.GetGarminD150Packet();
                    case WaypointType.Garmin151:
                        return this.GetGarminD151Packet();
                    case WaypointType.Garmin152:
                        return this.GetGarminD152Packet();
                    case WaypointType.Garmin154:
                        return this.GetGarminD154Packet();
                    case WaypointType.Garmin155:
                        return this.GetGarminD155Packet();
                    default:
                        // Reached for any WaypointType value not listed above; no packet is built
                        // and the caller gets a GpsException.
                        throw new GpsException("The waypoint type cannot be converted into a byte "
                                             + " As Byte() because the device has not been identified.");
                }

            }

        #endregion

        /// <summary>
        /// Read-only view of the flag. Change it through SetIsDirty so that the events stay in
        /// step.
        /// </summary>
        public bool IsDirty { get { return pIsDirty; } }

        /// <summary>
        /// Saves to the device last stored in Device. If none is set, Save(Device) throws
        /// GpsException.
        /// </summary>
        public void Save() {
            this.Save(this.Device);
        }

        #region Garmin Waypoint and Protocol Serialization

            /// <summary>
            /// Announces how many records follow: DLE, the Records record type, size 2, the count
            /// and a zero byte (the two announced payload bytes), the checksum, and DLE ETX, eight
            /// bytes in all. The record type comes from the device parameter rather than from
            /// this.Device.
            /// </summary>
            internal byte[] GetRecordsPacket(Device device, GarminRecordType recordType, byte recordCount) {
                byte[] packet = null;

                packet = AddByte(packet, Constants.DLE);
                packet = AddByte(packet, device.Receiver.GarminBinaryInterpreter.GetRecordType(GarminRecordType.Records));
                packet = AddByte(packet, 0x02);
                packet = AddByte(packet, recordCount);
                packet = AddByte(packet, 0x00);
                // The checksum is taken over the five bytes built so far, including the leading
                // DLE and the record type.
                packet = AddByte(packet, GarminBinaryInterpreter.Checksum(packet));
                packet = AddByte(packet, Constants.DLE);
                packet = AddByte(packet, Constants.ETX);

                return packet;
            }

            /// <summary>
            /// Closing frame with the same eight-byte shape as GetRecordsPacket. Its payload is the
            /// record type just transferred (here the waypoint type) followed by a zero byte.
            /// </summary>
            internal byte[] GetTransferCompletePacket(Device device, GarminRecordType recordType) {
                byte[] packet = null;

                packet = AddByte(packet, Constants.DLE);
                packet = AddByte(packet, device.Receiver.GarminBinaryInterpreter.GetRecordType(GarminRecordType.TransferComplete));
                packet = AddByte(packet, 0x02);
                packet = AddByte(packet, device.Receiver.GarminBinaryInterpreter.GetRecordType(recordType));
                packet = AddByte(packet, 0x00);
                packet = AddByte(packet, GarminBinaryInterpreter.Checksum(packet));
                packet = AddByte(packet, Constants.DLE);
                packet = AddByte(packet, Constants.ETX);

                return packet;
            }

            /// <summary>
            /// Sends one waypoint as three frames in a single buffer: a records frame with count 1,
            /// the waypoint frame for the device's format, and a transfer-complete frame for
            /// waypoint records.
            /// </summary>
            public void Save(Device device) {
                // Checked before any packet is built, so a null device fails without touching the
                // stored Device.
                if (device == null) throw new GpsException("This waypoint is not associated with a GPS device.");
                // Must happen before GetGarminPacket, because the waypoint frame takes its record
                // type from this property.
                this.Device = device;

                byte[] packet = null;
                // The count of 1 matches the single waypoint frame appended next; sending more
                // records would need both to change together.
                packet = GetRecordsPacket(device, GarminRecordType.Waypoint, 1);
                packet = AddBytes(packet, GetGarminPacket(device));
                packet = AddBytes(packet, GetTransferCompletePacket(device, GarminRecordType.Waypoint));

                try {
                    // A false result from SendAndWait is turned into a GpsException, and
                    // exceptions from building or sending reach the caller. The dirty flag is not
                    // changed here either way.
                    if (!device.Receiver.GarminBinaryInterpreter.SendAndWait(packet)) {
                        throw new GpsException("The device did not confirm that waypoint information has been saved in a timely manner.");
                    }
                }
                catch (Exception ex) {
                    throw ex;
                }
            }

        #endregion

        /// <summary>
        /// Computed on each read from Receiver's current position; nothing is cached on the
        /// waypoint.
        /// </summary>
        public Distance CurrentDistance { get { return Receiver.CurrentPosition.DistanceTo(this); } }
        /// <summary>
        /// Travel time from the current position at the receiver's current speed, evaluated on each
        /// read.
        /// </summary>
        public TimeSpan CurrentTravelTime { get { return Receiver.CurrentPosition.TimeTo(this, Receiver.CurrentSpeed); } }
        /// <summary>
        /// Speed needed to cover the distance from the current position to this waypoint within the
        /// given time.
        /// </summary>
        public Speed GetMinimumSpeed(TimeSpan time) { return Receiver.CurrentPosition.SpeedTo(this, time); }
        /// <summary>
        /// Parses with the current culture, so the text must use that culture's number format. Only
        /// the parsed Position reaches the new waypoint; no name or description is taken from the
        /// text.
        /// </summary>
        public new static Waypoint Parse(string value) { return new Waypoint(Position.Parse(value, CultureInfo.CurrentCulture)); }

        /// <summary>
        /// Like the other setters, an unchanged value returns early and a change marks the waypoint
        /// dirty.
        /// </summary>
        public WaypointColor Color {
            get { return pColor; }
            set {
                if (pColor == value) return;
                pColor = value;
                SetIsDirty(true);
            }
        }

        /// <summary>
        /// Which number a device receives depends on the format: the 8-bit, 16-bit or D103 table.
        /// </summary>
        public WaypointSymbol Symbol {
            get { return pSymbol; }
            set {
                if (pSymbol == value) return;
                pSymbol = value;
                SetIsDirty(true);
            }
        }

        /// <summary>
        /// Not every mode survives a write and read: Hidden comes back as SymbolOnly through the
        /// D103, D104 and D155 mappings.
        /// </summary>
        public WaypointDisplayMode DisplayMode {
            get { return pDisplayMode; }
            set {
                if (pDisplayMode == value) return;
                pDisplayMode = value;
                SetIsDirty(true);
            }
        }

        /// <summary>
        /// Uses Equals rather than ==, so the Distance type's own equality decides whether a change
        /// marks the waypoint dirty.
        /// </summary>
        public Distance Altitude {
            get { return pAltitude; }
            set {
                if (pAltitude.Equals(value)) return;
                pAltitude = value;
                SetIsDirty(true);
            }
        }

        public Distance Depth {
            get { return pDepth; }
            set {
                if (pDepth.Equals(value)) return;
                pDepth = value;
                SetIsDirty(true);
            }
        }

        /// <summary>
        /// A plain property: assigning it does not mark the waypoint dirty and raises no event.
        /// </summary>
        public Device Device {
            get { return pDevice; }
            set { pDevice = value; }
        }

        /// <summary>
        /// Marks the waypoint dirty on change, like the descriptive fields.
        /// </summary>
        public bool IsUserWaypoint {
            get { return bIsUserWaypoint; }
            set {
                if (bIsUserWaypoint == value) return;
                bIsUserWaypoint = value;
                SetIsDirty(true);
            }
        }

        /// <summary>
        /// Sent as two characters in D108, D109 and the D15x layouts; longer text is cut after
        /// trimming.
        /// </summary>
        public string State {
            get { return pState; }
            set {
                if (pState == value) return;
                pState = value;
                SetIsDirty(true);
            }
        }

        /// <summary>
        /// Used only in the two-character country code fields. The four-byte country word that
        /// several layouts carry is written as 0 regardless.
        /// </summary>
        public string Country {
            get { return pCountry; }
            set {
                if (pCountry == value) return;
                pCountry = value;
                SetIsDirty(true);
            }
        }

        /// <summary>
        /// Feeds the 40-character comment of the fixed layouts (cut after trimming) and the
        /// zero-terminated description of D108 and D109. D105 and D106 do not send it.
        /// </summary>
        public string Description {
            get { return pDescription; }
            set {
                if (pDescription == value) return;
                pDescription = value;
                SetIsDirty(true);
            }
        }

        /// <summary>
        /// Alias that reads and writes the same field as Description, with the same change check
        /// and dirty marking.
        /// </summary>
        [Obsolete("Use the Description property instead.")]
        public string Text {
            get { return pDescription; }
            set {
                if (pDescription == value) return;
                pDescription = value;
                SetIsDirty(true);
            }
        }

        /// <summary>
        /// An overload taking Waypoint, so it is chosen only when the argument's static type is
        /// Waypoint. It requires the base position comparison to hold and the names to be equal by
        /// ordinal string comparison.
        /// </summary>
        public bool Equals(Waypoint value) { return base.Equals(value) && this.Name == value.Name; }

        /// <summary>
        /// The field has no initializer, so it is null until set.
        /// </summary>
        public string Link {
            get { return pLink; }
            set {
                if (pLink == value) return;
                pLink = value;
                SetIsDirty(true);
            }
        }

        /// <summary>
        /// The new modifier hides the base method with an internal one that forwards to it.
        /// </summary>
        internal new void SetEllipsoid(Ellipsoid value) { base.SetEllipsoid(value); }

        /// <summary>
        /// Sent padded to 30 characters in the D150-D155 layouts and zero-terminated in D108 and
        /// D109.
        /// </summary>
        public string Facility {
            get { return pFacility; }
            set {
                if (pFacility == value) return;
                pFacility = value;
                SetIsDirty(true);
            }
        }

        /// <summary>
        /// Sent padded to 24 characters in the D150-D155 layouts and zero-terminated in D108 and
        /// D109.
        /// </summary>
        public string City {
            get { return pCity; }
            set {
                if (pCity == value) return;
                pCity = value;
                SetIsDirty(true);
            }
        }

        /// <summary>
        /// Sent only by D108 and D109, as a zero-terminated string.
        /// </summary>
        public string Address {
            get { return pAddress; }
            set {
                if (pAddress == value) return;
                pAddress = value;
                SetIsDirty(true);
            }
        }

        /// <summary>
        /// Sent only by D108 and D109, as the last zero-terminated string of the payload.
        /// </summary>
        public string IntersectingRoad {
            get { return pIntersectingRoad; }
            set {
                if (pIntersectingRoad == value) return;
                pIntersectingRoad = value;
                SetIsDirty(true);
            }
        }

        /// <summary>
        /// One enum with many codes: the value is translated by a different mapping for D106,
        /// D108/D109 and each D15x format. Several mappings merge classes, so a class may come back
        /// different after being read from a device.
        /// </summary>
        public WaypointClass Class {
            get { return pClass; }
            set {
                if (pClass == value) return;
                pClass = value;
                SetIsDirty(true);
            }
        }

        /// <summary>
        /// Compared by reference. Assigning a new array with the same bytes counts as a change,
        /// while editing the stored array in place does not mark the waypoint dirty.
        /// </summary>
        public byte[] SubClass {
            get { return pSubClass; }
            set {
                if (pSubClass == value) return;
                pSubClass = value;
                SetIsDirty(true);
            }
        }


        #region WaypointSymbol Enumerations and Properties

            /// <summary>
            /// Reverse of GetGarminSymbol16Bit. Codes fall in four bands: 0-37, 150-179, 8192-8254
            /// and 16384-16402. Assigning through Symbol means an unchanged symbol does not mark
            /// the waypoint dirty, and codes outside the table leave Symbol as it was.
            /// </summary>
            internal void SetGarminSymbol16Bit(int symbolID) {
                switch (symbolID) {
                    case 0:
                        this.Symbol = WaypointSymbol.Anchor;
                        break;
                    case 1:
                        this.Symbol = WaypointSymbol.Bell;
                        break;
                    case 2:
                        this.Symbol = WaypointSymbol.DiamondGreen;
                        break;
                    case 3:
                        this.Symbol = WaypointSymbol.DiamondRed;
                        break;
                    case 4:
                        this.Symbol = WaypointSymbol.DiverDownFlag1;
                        break;
                    case 5:
                        this.Symbol = WaypointSymbol.DiverDownFlag2;
                        break;
                    case 6:
                        this.Symbol = WaypointSymbol.Dollar;
                        break;
                    case 7:
                        this.Symbol = WaypointSymbol.Fish;
                        break;
                    case 8:
                        this.Symbol = WaypointSymbol.Fuel;
                        break;
                    case 9:
                        this.Symbol = WaypointSymbol.Horn;
                        break;
                    case 10:
                        this.Symbol = WaypointSymbol.House;
                        break;
                    case 11:
                        this.Symbol = WaypointSymbol.Knife;
                        break;
                    case 12:
                        this.Symbol = WaypointSymbol.Light;
                        break;
                    case 13:
                        this.Symbol = WaypointSymbol.Mug;
                        break;
                    case 14:
                        this.Symbol = WaypointSymbol.Skull;
                        break;
                    case 15:
                        this.Symbol = WaypointSymbol.SquareGreen;
                        break;
                    case 16:
                        this.Symbol = WaypointSymbol.SquareRed;
                        break;
                    case 17:
                        this.Symbol = WaypointSymbol.Buoy;
                        break;
                    case 18:
                        this.Symbol = WaypointSymbol.Dot;
                        break;
                    case 19:
                        this.Symbol = WaypointSymbol.Wreck;
                        break;
                    case 20:
                        this.Symbol = WaypointSymbol.Transparent;
                        break;
                    case 21:
                        this.Symbol = WaypointSymbol.ManOverboard;
                        break;
                    case 22:
                        this.Symbol = WaypointSymbol.BuoyAmber;
                        break;
                    case 23:
                        this.Symbol = WaypointSymbol.BuoyBlack;
                        break;
                    case 24:
                        this.Symbol = WaypointSymbol.BuoyBlue;
                        break;
                    case 25:
                        this.Symbol = WaypointSymbol.BuoyGreen;
                        break;
                    case 26:
                        this.Symbol = WaypointSymbol.BuoyGreenAndRed;
                        break;
                    case 27:
                        this.Symbol = WaypointSymbol.BuoyGreenAndWhite;
                        break;
                    case 28:
                        this.Symbol = WaypointSymbol.BuoyOrange;
                        break;
                    case 29:
                        this.Symbol = WaypointSymbol.BuoyRed;
                        break;
                    case 30:
                        this.Symbol = WaypointSymbol.BuoyRedAndGreen;
                        break;
                    case 31:
                        this.Symbol = WaypointSymbol.BuoyRedAndWhite;
                        break;
                    case 32:
                        this.Symbol = WaypointSymbol.BuoyViolet;
                        break;
                    case 33:
                        this.Symbol = WaypointSymbol.BuoyWhite;
                        break;
                    case 34:
                        this.Symbol = WaypointSymbol.BuoyWhiteAndGreen;
                        break;
                    case 35:
                        this.Symbol = WaypointSymbol.BuoyWhiteAndRed;
                        break;
                    case 36:
                        this.Symbol = WaypointSymbol.DotWhite;
                        break;
                    case 37:
                        this.Symbol = WaypointSymbol.RadioBeacon;
                        break;
                    // The second band starts at 150. Codes 38 to 149 are not in the table and
                    // leave Symbol unchanged.
                    case 150:
                        this.Symbol = WaypointSymbol.BoatRamp;
                        break;
                    case 151:
                        this.Symbol = WaypointSymbol.Camp;
                        break;
                    case 152:
                        this.Symbol = WaypointSymbol.Restrooms;
                        break;
                    case 153:
                        this.Symbol = WaypointSymbol.Showers;
                        break;
                    case 154:
                        this.Symbol = WaypointSymbol.DrinkingWater;
                        break;
                    case 155:
                        this.Symbol = WaypointSymbol.Phone;
                        break;
                    case 156:
                        this.Symbol = WaypointSymbol.FirstAid;
                        break;
                    case 157:
                        this.Symbol = WaypointSymbol.Info;
                        break;
                    case 158:
                        this.Symbol = WaypointSymbol.Parking;
                        break;
                    case 159:
                        this.Symbol = WaypointSymbol.Park;
                        break;
                    case 160:
                        this.Symbol = WaypointSymbol.Picnic;
                        break;
                    case 161:
                        this.Symbol = WaypointSymbol.Scenic;
                        break;
                    case 162:
                        this.Symbol = WaypointSymbol.Skiing;
                        break;
                    case 163:
                        this.Symbol = WaypointSymbol.Swimming;
                        break;
                    case 164:
                        this.Symbol = WaypointSymbol.Dam;
                        break;
                    case 165:
                        this.Symbol = WaypointSymbol.Controlled;
                        break;
                    case 166:
                        this.Symbol = WaypointSymbol.Danger;
                        break;
                    case 167:
                        this.Symbol = WaypointSymbol.Restricted;
                        break;
                    case 168:
                        this.Symbol = WaypointSymbol.Null;
                        break;
                    case 169:
                        this.Symbol = WaypointSymbol.Ball;
                        break;
                    case 170:
                        this.Symbol = WaypointSymbol.Car;
                        break;
                    case 171:
                        this.Symbol = WaypointSymbol.Deer;
                        break;
                    case 172:
                        this.Symbol = WaypointSymbol.ShoppingCart;
                        break;
                    case 173:
                        this.Symbol = WaypointSymbol.Lodging;
                        break;
                    case 174:
                        this.Symbol = WaypointSymbol.Mine;
                        break;
                    case 175:
                        this.Symbol = WaypointSymbol.TrailHead;
                        break;
                    case 176:
                        this.Symbol = WaypointSymbol.TruckStop;
                        break;
                    case 177:
                        this.Symbol = WaypointSymbol.Exit;
                        break;
                    case 178:
                        this.Symbol = WaypointSymbol.Flag;
                        break;
                    case 179:
                        this.Symbol = WaypointSymbol.CircleX;
                        break;
                    // The third band starts at 8192 and runs to 8254.
                    case 8192:
                        this.Symbol = WaypointSymbol.InterstateHighway;
                        break;
                    case 8193:
                        this.Symbol = WaypointSymbol.USHighway;
                        break;
                    case 8194:
                        this.Symbol = WaypointSymbol.StateHighway;
                        break;
                    case 8195:
                        this.Symbol = WaypointSymbol.MileMarker;
                        break;
                    case 8196:
                        this.Symbol = WaypointSymbol.TracBack;
                        break;
                    case 8197:
                        this.Symbol = WaypointSymbol.Golf;
                        break;
                    case 8198:
                        this.Symbol = WaypointSymbol.SmallCity;
                        break;
                    case 8199:
                        this.Symbol = WaypointSymbol.MediumCity;
                        break;
                    case 8200:
                        this.Symbol = WaypointSymbol.LargeCity;
                        break;
                    case 8201:
                        this.Symbol = WaypointSymbol.Freeway;
                        break;
                    case 8202:
                        this.Symbol = WaypointSymbol.NationalHighway;
                        break;
                    case 8203:
                        this.Symbol = WaypointSymbol.CapitolCity;
                        break;
                    case 8204:
                        this.Symbol = WaypointSymbol.AmusementPark;
                        break;
                    case 8205:
                        this.Symbol = WaypointSymbol.Bowling;
                        break;
                    case 8206:
                        this.Symbol = WaypointSymbol.CarRental;
                        break;
                    case 8207:
                        this.Symbol = WaypointSymbol.CarRepair;
                        break;
                    case 8208:
                        this.Symbol = WaypointSymbol.FastFood;
                        break;
                    case 8209:
                        this.Symbol = WaypointSymbol.Fitness;
                        break;
                    case 8210:
                        this.Symbol = WaypointSymbol.MovieTheater;
                        break;
                    case 8211:
                        this.Symbol = WaypointSymbol.Museum;
                        break;
                    case 8212:
                        this.Symbol = WaypointSymbol.Pharmacy;
                        break;
                    case 8213:
                        this.Symbol = WaypointSymbol.Pizza;
                        break;
                    case 8214:
                        this.Symbol = WaypointSymbol.PostOffice;
                        break;
                    case 8215:
                        this.Symbol = WaypointSymbol.RVPark;
                        break;
                    case 8216:
                        this.Symbol = WaypointSymbol.School;
                        break;
                    case 8217:
                        this.Symbol = WaypointSymbol.Stadium;
                        break;
                    case 8218:
                        this.Symbol = WaypointSymbol.DepartmentStore;
                        break;
                    case 8219:
                        this.Symbol = WaypointSymbol.Zoo;
                        break;
                    case 8220:
                        this.Symbol = WaypointSymbol.ConvenienceStore;
                        break;
                    case 8221:
                        this.Symbol = WaypointSymbol.LiveTheater;
                        break;
                    case 8222:
                        this.Symbol = WaypointSymbol.RampIntersection;
                        break;
                    case 8223:
                        this.Symbol = WaypointSymbol.StreetIntersection;
                        break;
                    // 8224 and 8225 are skipped here; they appear near the end of the switch
                    // without an assignment.
                    case 8226:
                        this.Symbol = WaypointSymbol.WeighStation;
                        break;
                    case 8227:
                        this.Symbol = WaypointSymbol.TollBooth;
                        break;
                    case 8228:
                        this.Symbol = WaypointSymbol.ElevationPoint;
                        break;
                    case 8229:
                        this.Symbol = WaypointSymbol.ExitWithoutServices;
                        break;
                    case 8230:
                        this.Symbol = WaypointSymbol.GeographicPlaceNameManMade;
                        break;
                    case 8231:
                        this.Symbol = WaypointSymbol.GeographicPlaceNameWater;
                        break;
                    case 8232:
                        this.Symbol = WaypointSymbol.GeographicPlaceNameLand;
                        break;
                    case 8233:
                        this.Symbol = WaypointSymbol.Bridge;
                        break;
                    case 8234:
                        this.Symbol = WaypointSymbol.Building;
                        break;
                    case 8235:
                        this.Symbol = WaypointSymbol.Cemetery;
                        break;
                    case 8236:
                        this.Symbol = WaypointSymbol.Church;
                        break;
                    case 8237:
                        this.Symbol = WaypointSymbol.CivilLocation;
                        break;
                    case 8238:
                        this.Symbol = WaypointSymbol.Crossing;
                        break;
                    case 8239:
                        this.Symbol = WaypointSymbol.HistoricalTown;
                        break;
                    case 8240:
                        this.Symbol = WaypointSymbol.Levee;
                        break;
                    case 8241:
                        this.Symbol = WaypointSymbol.Military;
                        break;
                    case 8242:
                        this.Symbol = WaypointSymbol.OilField;
                        break;
                    case 8243:
                        this.Symbol = WaypointSymbol.Tunnel;
                        break;
                    case 8244:
                        this.Symbol = WaypointSymbol.Beach;
                        break;
                    case 8245:
                        this.Symbol = WaypointSymbol.Forest;
                        break;
                    case 8246:
                        this.Symbol = WaypointSymbol.Summit;
                        break;
                    case 8247:
                        this.Symbol = WaypointSymbol.LargeRampIntersection;
                        break;
                    case 8248:
                        this.Symbol = WaypointSymbol.LargeExitNoServices;
                        break;
                    case 8249:
                        this.Symbol = WaypointSymbol.Police;
                        break;
                    case 8250:
                        this.Symbol = WaypointSymbol.Casino;
                        break;
                    case 8251:
                        this.Symbol = WaypointSymbol.Snowski;
                        break;
                    case 8252:
                        this.Symbol = WaypointSymbol.Iceskate;
                        break;
                    case 8253:
                        this.Symbol = WaypointSymbol.Wrecker;
                        break;
                    case 8254:
                        this.Symbol = WaypointSymbol.PortOfEntry;
                        break;
                    // The fourth band starts at 16384 and ends at 16402.
                    case 16384:
                        this.Symbol = WaypointSymbol.Airport;
                        break;
                    case 16385:
                        this.Symbol = WaypointSymbol.Intersection;
                        break;
                    case 16386:
                        this.Symbol = WaypointSymbol.NonDirectionalBeacon;
                        break;
                    case 16387:
                        this.Symbol = WaypointSymbol.VhfOmniRangeSignal;
                        break;
                    case 16388:
                        this.Symbol = WaypointSymbol.Heliport;
                        break;
                    case 16389:
                        this.Symbol = WaypointSymbol.PrivateField;
                        break;
                    case 16390:
                        this.Symbol = WaypointSymbol.SoftField;
                        break;
                    case 16391:
                        this.Symbol = WaypointSymbol.TallTower;
                        break;
                    case 16392:
                        this.Symbol = WaypointSymbol.ShortTower;
                        break;
                    case 16393:
                        this.Symbol = WaypointSymbol.Glider;
                        break;
                    case 16394:
                        this.Symbol = WaypointSymbol.Ultralight;
                        break;
                    case 16395:
                        this.Symbol = WaypointSymbol.Parachute;
                        break;
                    case 16396:
                        this.Symbol = WaypointSymbol.VorTacan;
                        break;
                    case 16397:
                        this.Symbol = WaypointSymbol.VorDme;
                        break;
                    case 16398:
                        this.Symbol = WaypointSymbol.FirstApproachFix;
                        break;
                    case 16399:
                        this.Symbol = WaypointSymbol.LocalizerOuterMarker;
                        break;
                    case 16400:
                        this.Symbol = WaypointSymbol.MissedApproachPoint;
                        break;
                    case 16401:
                        this.Symbol = WaypointSymbol.Tacan;
                        break;
                    case 16402:
                        this.Symbol = WaypointSymbol.SeaplaneBase;
                        break;
                    // These two codes are listed without a symbol, so they behave like the default
                    // and keep the current Symbol.
                    case 8224:
                    case 8225:
                        break;
                    default:
                        break;
                }
            }

            /// <summary>
            /// Converts Symbol to the two-byte code used by D102, D104-D106, D108, D109, D154 and
            /// D155. Symbols without an entry, such as Gas, Boat and BackTrack from the D103 table,
            /// return 0, which SetGarminSymbol16Bit reads back as Anchor.
            /// </summary>
            internal int GetGarminSymbol16Bit() {

                switch (this.Symbol) {
                    case WaypointSymbol.Anchor:
                        return 0;
                    case WaypointSymbol.Bell:
                        return 1;
                    case WaypointSymbol.DiamondGreen:
                        return 2;
                    case WaypointSymbol.DiamondRed:
                        return 3;
                    case WaypointSymbol.DiverDownFlag1:
                        return 4;
                    case WaypointSymbol.DiverDownFlag2:
                        return 5;
                    case WaypointSymbol.Dollar:
                        return 6;
                    case WaypointSymbol.Fish:
                        return 7;
                    case WaypointSymbol.Fuel:
                        return 8;
                    case WaypointSymbol.Horn:
                        return 9;
                    case WaypointSymbol.House:
                        return 10;
                    case WaypointSymbol.Knife:
                        return 11;
                    case WaypointSymbol.Light:
                        return 12;
                    case WaypointSymbol.Mug:
                        return 13;
                    case WaypointSymbol.Skull:
                        return 14;
                    case WaypointSymbol.SquareGreen:
                        return 15;
                    case WaypointSymbol.SquareRed:
                        return 16;
                    case WaypointSymbol.Buoy:
                        return 17;
                    case WaypointSymbol.Dot:
                        return 18;
                    case WaypointSymbol.Wreck:
                        return 19;
                    case WaypointSymbol.Transparent:
                        return 20;
                    case WaypointSymbol.ManOverboard:
                        return 21;
                    case WaypointSymbol.BuoyAmber:
                        return 22;
                    case WaypointSymbol.BuoyBlack:
                        return 23;
                    case WaypointSymbol.BuoyBlue:
                        return 24;
                    case WaypointSymbol.BuoyGreen:
                        return 25;
                    case WaypointSymbol.BuoyGreenAndRed:
                        return 26;
                    case WaypointSymbol.BuoyGreenAndWhite:
                        return 27;
                    case WaypointSymbol.BuoyOrange:
                        return 28;
                    case WaypointSymbol.BuoyRed:
                        return 29;
                    case WaypointSymbol.BuoyRedAndGreen:
                        return 30;
                    case WaypointSymbol.BuoyRedAndWhite:
                        return 31;
                    case WaypointSymbol.BuoyViolet:
                        return 32;
                    case WaypointSymbol.BuoyWhite:
                        return 33;
                    case WaypointSymbol.BuoyWhiteAndGreen:
                        return 34;
                    case WaypointSymbol.BuoyWhiteAndRed:
                        return 35;
                    case WaypointSymbol.DotWhite:
                        return 36;
                    case WaypointSymbol.RadioBeacon:
                        return 37;
                    // Codes jump from 37 to 150 here, matching the second band in
                    // SetGarminSymbol16Bit.
                    case WaypointSymbol.BoatRamp:
                        return 150;
                    case WaypointSymbol.Camp:
                        return 151;
                    case WaypointSymbol.Restrooms:
                        return 152;
                    case WaypointSymbol.Showers:
                        return 153;
                    case WaypointSymbol.DrinkingWater:
                        return 154;
                    case WaypointSymbol.Phone:
                        return 155;
                    case WaypointSymbol.FirstAid:
                        return 156;
                    case WaypointSymbol.Info:
                        return 157;
                    case WaypointSymbol.Parking:
                        return 158;
                    case WaypointSymbol.Park:
                        return 159;
                    case WaypointSymbol.Picnic:
                        return 160;
                    case WaypointSymbol.Scenic:
                        return 161;
                    case WaypointSymbol.Skiing:
                        return 162;
                    case WaypointSymbol.Swimming:
                        return 163;
                    case WaypointSymbol.Dam:
                        return 164;
                    case WaypointSymbol.Controlled:
                        return 165;
                    case WaypointSymbol.Danger:
                        return 166;
                    case WaypointSymbol.Restricted:
                        return 167;
                    case WaypointSymbol.Null:
                        return 168;
                    case WaypointSymbol.Ball:
                        return 169;
                    case WaypointSymbol.Car:
                        return 170;
                    case WaypointSymbol.Deer:
                        return 171;
                    case WaypointSymbol.ShoppingCart:
                        return 172;
                    case WaypointSymbol.Lodging:
                        return 173;
                    case WaypointSymbol.Mine:
                        return 174;
                    case WaypointSymbol.TrailHead:
                        return 175;
                    case WaypointSymbol.TruckStop:
                        return 176;
                    case WaypointSymbol.Exit:
                        return 177;
                    case WaypointSymbol.Flag:
                        return 178;
                    case WaypointSymbol.CircleX:
                        return 179;
                    case WaypointSymbol.InterstateHighway:
                        return 8192;
                    case WaypointSymbol.USHighway:
                        return 8193;
                    case WaypointSymbol.StateHighway:
                        return 8194;
                    case WaypointSymbol.MileMarker:
                        return 8195;
                    case WaypointSymbol.TracBack:
                        return 8196;
                    case WaypointSymbol.Golf:
                        return 8197;
                    case WaypointSymbol.SmallCity:
                        return 8198;
                    case WaypointSymbol.MediumCity:
                        return 8199;
                    case WaypointSymbol.LargeCity:
                        return 8200;
                    case WaypointSymbol.Freeway:
                        return 8201;
                    case WaypointSymbol.NationalHighway:
                        return 8202;
                    case WaypointSymbol.CapitolCity:
                        return 8203;
                    case WaypointSymbol.AmusementPark:
                        return 8204;
                    case WaypointSymbol.Bowling:
                        return 8205;
                    case WaypointSymbol.CarRental:
                        return 8206;
                    case WaypointSymbol.CarRepair:
                        return 8207;
                    case WaypointSymbol.FastFood:
                        return 8208;
                    case WaypointSymbol.Fitness:
                        return 8209;
                    case WaypointSymbol.MovieTheater:
                        return 8210;
                    case WaypointSymbol.Museum:
                        return 8211;
                    case WaypointSymbol.Pharmacy:
                        return 8212;
                    case WaypointSymbol.Pizza:
                        return 8213;
                    case WaypointSymbol.PostOffice:
                        return 8214;
                    case WaypointSymbol.RVPark:
                        return 8215;
                    case WaypointSymbol.School:
                        return 8216;
                    case WaypointSymbol.Stadium:
                        return 8217;
                    case WaypointSymbol.DepartmentStore:
                        return 8218;
                    case WaypointSymbol.Zoo:
                        return 8219;
                    case WaypointSymbol.ConvenienceStore:
                        return 8220;
                    case WaypointSymbol.LiveTheater:
                        return 8221;
                    case WaypointSymbol.RampIntersection:
                        return 8222;
                    case WaypointSymbol.StreetIntersection:
                        return 8223;
                    // No symbol produces 8224 or 8225.
                    case WaypointSymbol.WeighStation:
                        return 8226;
                    case WaypointSymbol.TollBooth:
                        return 8227;
                    case WaypointSymbol.ElevationPoint:
                        return 8228;
                    case WaypointSymbol.ExitWithoutServices:
                        return 8229;
                    case WaypointSymbol.GeographicPlaceNameManMade:
                        return 8230;
                    case WaypointSymbol.GeographicPlaceNameWater:
                        return 8231;
                    case WaypointSymbol.GeographicPlaceNameLand:
                        return 8232;
                    case WaypointSymbol.Bridge:
                        return 8233;
                    case WaypointSymbol.Building:
                        return 8234;
                    case WaypointSymbol.Cemetery:
                        return 8235;
                    case WaypointSymbol.Church:
                        return 8236;
                    case WaypointSymbol.CivilLocation:
                        return 8237;
                    case WaypointSymbol.Crossing:
                        return 8238;
                    case WaypointSymbol.HistoricalTown:
                        return 8239;
                    case WaypointSymbol.Levee:
                        return 8240;
                    case WaypointSymbol.Military:
                        return 8241;
                    case WaypointSymbol.OilField:
                        return 8242;
                    case WaypointSymbol.Tunnel:
                        return 8243;
                    case WaypointSymbol.Beach:
                        return 8244;
                    case WaypointSymbol.Forest:
                        return 8245;
                    case WaypointSymbol.Summit:
                        return 8246;
                    case WaypointSymbol.LargeRampIntersection:
                        return 8247;
                    case WaypointSymbol.LargeExitNoServices:
                        return 8248;
                    case WaypointSymbol.Police:
                        return 8249;
                    case WaypointSymbol.Casino:
                        return 8250;
                    case WaypointSymbol.Snowski:
                        return 8251;
                    case WaypointSymbol.Iceskate:
                        return 8252;
                    case WaypointSymbol.Wrecker:
                        return 8253;
                    case WaypointSymbol.PortOfEntry:
                        return 8254;
                    case WaypointSymbol.Airport:
                        // Aviation symbols start at 16384, still well below the Int16 limit that
                        // AddInt enforces.
                        return 16384;
                    case WaypointSymbol.Intersection:
                        return 16385;
                    case WaypointSymbol.NonDirectionalBeacon:
                        return 16386;
                    case WaypointSymbol.VhfOmniRangeSignal:
                        return 16387;
                    case WaypointSymbol.Heliport:
                        return 16388;
                    case WaypointSymbol.PrivateField:
                        return 16389;
                    case WaypointSymbol.SoftField:
                        return 16390;
                    case WaypointSymbol.TallTower:
                        return 16391;
                    case WaypointSymbol.ShortTower:
                        return 16392;
                    case WaypointSymbol.Glider:
                        return 16393;
                    case WaypointSymbol.Ultralight:
                        return 16394;
                    case WaypointSymbol.Parachute:
                        return 16395;
                    case WaypointSymbol.VorTacan:
                        return 16396;
                    case WaypointSymbol.VorDme:
                        return 16397;
                    case WaypointSymbol.FirstApproachFix:
                        return 16398;
                    case WaypointSymbol.LocalizerOuterMarker:
                        return 16399;
                    case WaypointSymbol.MissedApproachPoint:
                        return 16400;
                    case WaypointSymbol.Tacan:
                        return 16401;
                    case WaypointSymbol.SeaplaneBase:
                        return 16402;

                    default:
                        return 0;
                }
            }

            /// <summary>
            /// Reverse of GetGarminSymbol8Bit, using the same codes as the first two bands of the
            /// 16-bit table. Unlike SetGarminSymbol16Bit, any other code sets Dot instead of
            /// keeping the current symbol.
            /// </summary>
            internal void SetGarminSymbol8Bit(int symbolID) {

                switch (symbolID) {
                    case 0:
                        this.Symbol = WaypointSymbol.Anchor;
                        break;
                    case 1:
                        this.Symbol = WaypointSymbol.Bell;
                        break;
                    case 2:
                        this.Symbol = WaypointSymbol.DiamondGreen;
                        break;
                    case 3:
                        this.Symbol = WaypointSymbol.DiamondRed;
                        break;
                    case 4:
                        this.Symbol = WaypointSymbol.DiverDownFlag1;
                        break;
                    case 5:
                        this.Symbol = WaypointSymbol.DiverDownFlag2;
                        break;
                    case 6:
                        this.Symbol = WaypointSymbol.Dollar;
                        break;
                    case 7:
                        this.Symbol = WaypointSymbol.Fish;
                        break;
                    case 8:
                        this.Symbol = WaypointSymbol.Fuel;
                        break;
                    case 9:
                        this.Symbol = WaypointSymbol.Horn;
                        break;
                    case 10:
                        this.Symbol = WaypointSymbol.House;
                        break;
                    case 11:
                        this.Symbol = WaypointSymbol.Knife;
                        break;
                    case 12:
                        this.Symbol = WaypointSymbol.Light;
                        break;
                    case 13:
                        this.Symbol = WaypointSymbol.Mug;
                        break;
                    case 14:
                        this.Symbol = WaypointSymbol.Skull;
                        break;
                    case 15:
                        this.Symbol = WaypointSymbol.SquareGreen;
                        break;
                    case 16:
                        this.Symbol = WaypointSymbol.SquareRed;
                        break;
                    case 17:
                        this.Symbol = WaypointSymbol.Buoy;
                        break;
                    case 18:
                        this.Symbol = WaypointSymbol.Dot;
                        break;
                    case 19:
                        this.Symbol = WaypointSymbol.Wreck;
                        break;
                    case 20:
                        this.Symbol = WaypointSymbol.Transparent;
                        break;
                    case 21:
                        this.Symbol = WaypointSymbol.ManOverboard;
                        break;
                    case 22:
                        this.Symbol = WaypointSymbol.BuoyAmber;
                        break;
                    case 23:
                        this.Symbol = WaypointSymbol.BuoyBlack;
                        break;
                    case 24:
                        this.Symbol = WaypointSymbol.BuoyBlue;
                        break;
                    case 25:
                        this.Symbol = WaypointSymbol.BuoyGreen;
                        break;
                    case 26:
                        this.Symbol = WaypointSymbol.BuoyGreenAndRed;
                        break;
                    case 27:
                        this.Symbol = WaypointSymbol.BuoyGreenAndWhite;
                        break;
                    case 28:
                        this.Symbol = WaypointSymbol.BuoyOrange;
                        break;
                    case 29:
                        this.Symbol = WaypointSymbol.BuoyRed;
                        break;
                    case 30:
                        this.Symbol = WaypointSymbol.BuoyRedAndGreen;
                        break;
                    case 31:
                        this.Symbol = WaypointSymbol.BuoyRedAndWhite;
                        break;
                    case 32:
                        this.Symbol = WaypointSymbol.BuoyViolet;
                        break;
                    case 33:
                        this.Symbol = WaypointSymbol.BuoyWhite;
                        break;
                    case 34:
                        this.Symbol = WaypointSymbol.BuoyWhiteAndGreen;
                        break;
                    case 35:
                        this.Symbol = WaypointSymbol.BuoyWhiteAndRed;
                        break;
                    case 36:
                        this.Symbol = WaypointSymbol.DotWhite;
                        break;
                    case 37:
                        this.Symbol = WaypointSymbol.RadioBeacon;
                        break;
                    // The 8-bit table also jumps from 37 to 150; codes 38 to 149 fall to the
                    // default.
                    case 150:
                        this.Symbol = WaypointSymbol.BoatRamp;
                        break;
                    case 151:
                        this.Symbol = WaypointSymbol.Camp;
                        break;
                    case 152:
                        this.Symbol = WaypointSymbol.Restrooms;
                        break;
                    case 153:
                        this.Symbol = WaypointSymbol.Showers;
                        break;
                    case 154:
                        this.Symbol = WaypointSymbol.DrinkingWater;
                        break;
                    case 155:
                        this.Symbol = WaypointSymbol.Phone;
                        break;
                    case 156:
                        this.Symbol = WaypointSymbol.FirstAid;
                        break;
                    case 157:
                        this.Symbol = WaypointSymbol.Info;
                        break;
                    case 158:
                        this.Symbol = WaypointSymbol.Parking;
                        break;
                    case 159:
                        this.Symbol = WaypointSymbol.Park;
                        break;
                    case 160:
                        this.Symbol = WaypointSymbol.Picnic;
                        break;
                    case 161:
                        this.Symbol = WaypointSymbol.Scenic;
                        break;
                    case 162:
                        this.Symbol = WaypointSymbol.Skiing;
                        break;
                    case 163:
                        this.Symbol = WaypointSymbol.Swimming;
                        break;
                    case 164:
                        this.Symbol = WaypointSymbol.Dam;
                        break;
                    case 165:
                        this.Symbol = WaypointSymbol.Controlled;
                        break;
                    case 166:
                        this.Symbol = WaypointSymbol.Danger;
                        break;
                    case 167:
                        this.Symbol = WaypointSymbol.Restricted;
                        break;
                    case 168:
                        this.Symbol = WaypointSymbol.Null;
                        break;
                    case 169:
                        this.Symbol = WaypointSymbol.Ball;
                        break;
                    case 170:
                        this.Symbol = WaypointSymbol.Car;
                        break;
                    case 171:
                        this.Symbol = WaypointSymbol.Deer;
                        break;
                    case 172:
                        this.Symbol = WaypointSymbol.ShoppingCart;
                        break;
                    case 173:
                        this.Symbol = WaypointSymbol.Lodging;
                        break;
                    case 174:
                        this.Symbol = WaypointSymbol.Mine;
                        break;
                    case 175:
                        this.Symbol = WaypointSymbol.TrailHead;
                        break;
                    case 176:
                        this.Symbol = WaypointSymbol.TruckStop;
                        break;
                    case 177:
                        this.Symbol = WaypointSymbol.Exit;
                        break;
                    case 178:
                        this.Symbol = WaypointSymbol.Flag;
                        break;
                    case 179:
                        this.Symbol = WaypointSymbol.CircleX;
                        break;
                    // Code 18 is Dot as well, so an unknown code and 18 give the same result.
                    default:
                        this.Symbol = WaypointSymbol.Dot;
                        break;
                }
            }

            /// <summary>
            /// Display code for D103, D107, D108 and, packed into the top bits, D109: 0 for name, 1
            /// for symbol only, 2 for comment. Hidden has no code and is sent as 1, which the D103
            /// and D108 readers turn into SymbolOnly.
            /// </summary>
            internal byte GetGarminD103DisplayMode() {
                switch (this.DisplayMode) {
                    case WaypointDisplayMode.Hidden:
                        return 0x01;                                        //D103 hidden not supported
                    case WaypointDisplayMode.SymbolOnly:
                        return 0x01;
                    case WaypointDisplayMode.SymbolWithComment:
                        return 0x02;
                    case WaypointDisplayMode.SymbolWithName:
                        return 0x00;
                    default:
                        return 0x00;
                }
            }

            /// <summary>
            /// The sixteen colours get 0-15. Default, or any unlisted value, gets 255, which
            /// SetGarminD108Color reads back as Default.
            /// </summary>
            internal byte GetGarminD108Color() {
                switch (Color) {
                    case WaypointColor.Black:
                        return 0;
                    case WaypointColor.DarkRed:
                        return 1;
                    case WaypointColor.DarkGreen:
                        return 2;
                    case WaypointColor.DarkYellow:
                        return 3;
                    case WaypointColor.DarkBlue:
                        return 4;
                    case WaypointColor.DarkMagenta:
                        return 5;
                    case WaypointColor.DarkCyan:
                        return 6;
                    case WaypointColor.LightGray:
                        return 7;
                    case WaypointColor.DarkGray:
                        return 8;
                    case WaypointColor.Red:
                        return 9;
                    case WaypointColor.Green:
                        return 10;
                    case WaypointColor.Yellow:
                        return 11;
                    case WaypointColor.Blue:
                        return 12;
                    case WaypointColor.Magenta:
                        return 13;
                    case WaypointColor.Cyan:
                        return 14;
                    case WaypointColor.White:
                        return 15;
                    default:
                        return 255;
                }
            }

            /// <summary>
            /// Folds the palette into four codes by hue: 1 for the red and magenta family, 2 for
            /// green and yellow, 3 for blue and cyan, and 0 for Black, the grays, White and
            /// Default. SetGarminD107Color reads these back as Red, Green, Blue or Default, so
            /// DarkCyan, for example, returns as Blue.
            /// </summary>
            internal byte GetGarminD107Color() {
                switch (Color) {
                    case WaypointColor.Green:
                    case WaypointColor.DarkGreen:
                    case WaypointColor.DarkYellow:
                    case WaypointColor.Yellow:
                        return 0x02;
                    case WaypointColor.Blue:
                    case WaypointColor.DarkBlue:
                    case WaypointColor.DarkCyan:
                    case WaypointColor.Cyan:
                        return 0x03;
                    case WaypointColor.Red:
                    case WaypointColor.DarkRed:
                    case WaypointColor.DarkMagenta:
                    case WaypointColor.Magenta:
                        return 0x01;
                    default:
                        return 0x00;
                }
            }

            /// <summary>
            /// D104 codes are 0 for hidden, 1 for symbol only, 3 for name and 5 for comment;
            /// unknown modes give 0. SetGarminD104DisplayMode reads 0 back as SymbolOnly, so Hidden
            /// does not survive a round trip.
            /// </summary>
            internal byte GetGarminD104DisplayMode() {
                switch (this.DisplayMode) {
                    case WaypointDisplayMode.Hidden:
                        return 0x00;
                    case WaypointDisplayMode.SymbolOnly:
                        return 0x01;
                    case WaypointDisplayMode.SymbolWithComment:
                        return 0x05;
                    case WaypointDisplayMode.SymbolWithName:
                        return 0x03;
                    default:
                        return 0x00;
                }
            }

            /// <summary>
            /// Same codes as the first 68 entries of the 16-bit table, but returned as a byte.
            /// Symbols outside 0-37 and 150-179, such as the road, city and aviation ones, fall
            /// back to 18 (Dot) instead of 0.
            /// </summary>
            internal byte GetGarminSymbol8Bit() {
                switch (this.Symbol) {
                    case WaypointSymbol.Anchor :
                        return 0;
                    case WaypointSymbol.Bell :
                        return 1;
                    case WaypointSymbol.DiamondGreen :
                        return 2;
                    case WaypointSymbol.DiamondRed :
                        return 3;
                    case WaypointSymbol.DiverDownFlag1 :
                        return 4;
                    case WaypointSymbol.DiverDownFlag2 :
                        return 5;
                    case WaypointSymbol.Dollar :
                        return 6;
                    case WaypointSymbol.Fish :
                        return 7;
                    case WaypointSymbol.Fuel :
                        return 8;
                    case WaypointSymbol.Horn :
                        return 9;
                    case WaypointSymbol.House :
                        return 10;
                    case WaypointSymbol.Knife :
                        return 11;
                    case WaypointSymbol.Light :
                        return 12;
                    case WaypointSymbol.Mug :
                        return 13;
                    case WaypointSymbol.Skull :
                        return 14;
                    case WaypointSymbol.SquareGreen :
                        return 15;
                    case WaypointSymbol.SquareRed :
                        return 16;
                    case WaypointSymbol.Buoy :
                        return 17;
                    case WaypointSymbol.Dot :
                        return 18;
                    case WaypointSymbol.Wreck :
                        return 19;
                    case WaypointSymbol.Transparent :
                        return 20;
                    case WaypointSymbol.ManOverboard :
                        return 21;
                    case WaypointSymbol.BuoyAmber :
                        return 22;
                    case WaypointSymbol.BuoyBlack :
                        return 23;
                    case WaypointSymbol.BuoyBlue :
                        return 24;
                    case WaypointSymbol.BuoyGreen :
                        return 25;
                    case WaypointSymbol.BuoyGreenAndRed :
                        return 26;
                    case WaypointSymbol.BuoyGreenAndWhite :
                        return 27;
                    case WaypointSymbol.BuoyOrange :
                        return 28;
                    case WaypointSymbol.BuoyRed :
                        return 29;
                    case WaypointSymbol.BuoyRedAndGreen :
                        return 30;
                    case WaypointSymbol.BuoyRedAndWhite :
                        return 31;
                    case WaypointSymbol.BuoyViolet :
                        return 32;
                    case WaypointSymbol.BuoyWhite :
                        return 33;
                    case WaypointSymbol.BuoyWhiteAndGreen :
                        return 34;
                    case WaypointSymbol.BuoyWhiteAndRed :
                        return 35;
                    case WaypointSymbol.DotWhite :
                        return 36;
                    case WaypointSymbol.RadioBeacon :
                        return 37;
                    case WaypointSymbol.BoatRamp :
                        return 150;
                    case WaypointSymbol.Camp :
                        return 151;
                    case WaypointSymbol.Restrooms :
                        return 152;
                    case WaypointSymbol.Showers :
                        return 153;
                    case WaypointSymbol.DrinkingWater :
                        return 154;
                    case WaypointSymbol.Phone :
                        return 155;
                    case WaypointSymbol.FirstAid :
                        return 156;
                    case WaypointSymbol.Info :
                        return 157;
                    case WaypointSymbol.Parking :
                        return 158;
                    case WaypointSymbol.Park :
                        return 159;
                    case WaypointSymbol.Picnic :
                        return 160;
                    case WaypointSymbol.Scenic :
                        return 161;
                    case WaypointSymbol.Skiing :
                        return 162;
                    case WaypointSymbol.Swimming :
                        return 163;
                    case WaypointSymbol.Dam :
                        return 164;
                    case WaypointSymbol.Controlled :
                        return 165;
                    case WaypointSymbol.Danger :
                        return 166;
                    case WaypointSymbol.Restricted :
                        return 167;
                    case WaypointSymbol.Null :
                        return 168;
                    case WaypointSymbol.Ball :
                        return 169;
                    case WaypointSymbol.Car :
                        return 170;
                    case WaypointSymbol.Deer :
                        return 171;
                    case WaypointSymbol.ShoppingCart :
                        return 172;
                    case WaypointSymbol.Lodging :
                        return 173;
                    case WaypointSymbol.Mine :
                        return 174;
                    case WaypointSymbol.TrailHead :
                        return 175;
                    case WaypointSymbol.TruckStop :
                        return 176;
                    case WaypointSymbol.Exit :
                        return 177;
                    case WaypointSymbol.Flag :
                        return 178;
                    case WaypointSymbol.CircleX :
                        return 179;
                    default:
                        return 18;
                }
            }

            /// <summary>
            /// A separate 16-entry table used by D103 and D107. Any symbol without an entry, such
            /// as Airport, goes out as 0, which is the Dot code here.
            /// </summary>
            internal byte GetGarminD103Symbol() {
                switch (this.Symbol) {
                    case WaypointSymbol.Dot :
                        return 0;
                    case WaypointSymbol.House :
                        return 1;
                    case WaypointSymbol.Gas :
                        return 2;
                    case WaypointSymbol.Car :
                        return 3;
                    case WaypointSymbol.Fish :
                        return 4;
                    case WaypointSymbol.Boat :
                        return 5;
                    case WaypointSymbol.Anchor :
                        return 6;
                    case WaypointSymbol.Wreck :
                        return 7;
                    case WaypointSymbol.Exit :
                        return 8;
                    case WaypointSymbol.Skull :
                        return 9;
                    case WaypointSymbol.Flag :
                        return 10;
                    case WaypointSymbol.Camp :
                        return 11;
                    case WaypointSymbol.CircleX :
                        return 12;
                    case WaypointSymbol.Deer :
                        return 13;
                    case WaypointSymbol.FirstAid :
                        return 14;
                    case WaypointSymbol.BackTrack :
                        return 15;
                    default:
                        return 0;
                }
            }

            /// <summary>
            /// Reverse of GetGarminD108Class for its 14 codes. Any other code leaves Class as it
            /// was, so a waypoint read from such a record keeps whatever class it had before.
            /// </summary>
            internal void SetGarminD108Class(int classID) {
                switch (classID) {
                    case 0x00:
                        this.Class = WaypointClass.UserDefined;
                        break;
                    case 0x40:
                        this.Class = WaypointClass.AviationAirport;
                        break;
                    case 0x41:
                        this.Class = WaypointClass.AviationIntersection;
                        break;
                    case 0x42:
                        this.Class = WaypointClass.AviationNdb;
                        break;
                    case 0x43:
                        this.Class = WaypointClass.AviationVor;
                        break;
                    case 0x44:
                        this.Class = WaypointClass.AviationAirportRunway;
                        break;
                    case 0x45:
                        this.Class = WaypointClass.AviationAirportIntersection;
                        break;
                    case 0x46:
                        this.Class = WaypointClass.AviationAirportNdb;
                        break;
                    case 0x80:
                        this.Class = WaypointClass.MapPoint;
                        break;
                    case 0x81:
                        this.Class = WaypointClass.MapArea;
                        break;
                    case 0x82:
                        this.Class = WaypointClass.MapIntersection;
                        break;
                    case 0x83:
                        this.Class = WaypointClass.MapAddress;
                        break;
                    case 0x84:
                        this.Class = WaypointClass.MapLabel;
                        break;
                    case 0x85:
                        this.Class = WaypointClass.MapLine;
                        break;
                }
            }

            /// <summary>
            /// Reverse of GetGarminD103Symbol for codes 0-15. Other codes leave Symbol unchanged,
            /// unlike SetGarminSymbol8Bit, which falls back to Dot.
            /// </summary>
            internal void SetGarminD103Symbol(int value) {
                            switch (value) {
                                case 0:
                                    this.Symbol = WaypointSymbol.Dot;
                                    break;
                                case 1:
                                    this.Symbol = WaypointSymbol.House;
                                    break;
                                case 2:
                                    this.Symbol = WaypointSymbol.Gas;
                                    break;
                                case 3:
                                    this.Symbol = WaypointSymbol.Car;
                                    break;
                                case 4:
                                    this.Symbol = WaypointSymbol.Fish;
                                    break;
                                case 5:
                                    this.Symbol = WaypointSymbol.Boat;
                                    break;
                                case 6:
                                    this.Symbol = WaypointSymbol.Anchor;
                                    break;
                                case 7:
                                    this.Symbol = WaypointSymbol.Wreck;
                                    break;
                                case 8:
                                    this.Symbol = WaypointSymbol.Exit;
                                    break;
                                case 9:
                                    this.Symbol = WaypointSymbol.Skull;
                                    break;
                                case 10:
                                    this.Symbol = WaypointSymbol.Flag;
                                    break;
                                case 11:
                                    this.Symbol = WaypointSymbol.Camp;
                                    break;
                                case 12:
                                    this.Symbol = WaypointSymbol.CircleX;
                                    break;
                                case 13:
                                    this.Symbol = WaypointSymbol.Deer;
                                    break;
                                case 14:
                                    this.Symbol = WaypointSymbol.FirstAid;
                                    break;
                                case 15:
                                    this.Symbol = WaypointSymbol.BackTrack;
                                    break;
                            }
                        }

            /// <summary>
            /// Reverse of GetGarminD103DisplayMode. Codes other than 0-2 fall back to
            /// SymbolWithName, the same result as 0.
            /// </summary>
            internal void SetGarminD103DisplayMode(int value) {
                switch (value) {
                    case 0:
                        this.DisplayMode = WaypointDisplayMode.SymbolWithName;
                        break;
                    case 1:
                        this.DisplayMode = WaypointDisplayMode.SymbolOnly;
                        break;
                    case 2:
                        this.DisplayMode = WaypointDisplayMode.SymbolWithComment;
                        break;
                    default:
                        this.DisplayMode = WaypointDisplayMode.SymbolWithName;
                        break;
                }
            }

            /// <summary>
            /// Reads the D104 codes. 0, which GetGarminD104DisplayMode writes for Hidden, becomes
            /// SymbolOnly, and unknown codes become SymbolWithName.
            /// </summary>
            internal void SetGarminD104DisplayMode(int value) {
                switch (value) {
                    case 0: //not supported, use CD103
                    case 1:
                        this.DisplayMode = WaypointDisplayMode.SymbolOnly;
                        break;
                    case 3:
                        this.DisplayMode = WaypointDisplayMode.SymbolWithName;
                        break;
                    case 5:
                        this.DisplayMode = WaypointDisplayMode.SymbolWithComment;
                        break;
                    default:
                        this.DisplayMode = WaypointDisplayMode.SymbolWithName;
                        break;
                }
            }

            /// <summary>
            /// Pairs with the raw byte GetGarminD106Packet writes. 0 becomes UserDefined, and any
            /// other value is cast straight to WaypointClass without a range check, so it is
            /// meaningful only if it equals an enum member's numeric value.
            /// </summary>
            internal void SetGarminD106Class(int value) {
                switch (value) {
                    case 0x00:
                        this.Class = WaypointClass.UserDefined;
                        break;
                    default:
                        this.Class = (WaypointClass)value;
                        break;
                }
            }

            /// <summary>
            /// Reverse of GetGarminD150Class. Code 0x02 becomes AviationNdb even when
            /// AviationAirportNdb was written, and unknown codes become UserDefined.
            /// </summary>
            internal void SetGarminD150Class(int value) {
                switch (value) {
                    case 0x00:
                        this.Class = WaypointClass.AviationAirport;
                        break;
                    case 0x01:
                        this.Class = WaypointClass.AviationIntersection;
                        break;
                    case 0x02:
                        this.Class = WaypointClass.AviationNdb;
                        break;
                    case 0x03:
                        this.Class = WaypointClass.AviationVor;
                        break;
                    case 0x04:
                        this.Class = WaypointClass.UserDefined;
                        break;
                    case 0x05:
                        this.Class = WaypointClass.AviationAirportRunway;
                        break;
                    case 0x06:
                        this.Class = WaypointClass.AviationAirportIntersection;
                        break;
                    case 0x07:
                        this.Class = WaypointClass.Locked;
                        break;
                    default:
                        this.Class = WaypointClass.UserDefined;
                        break;
                }
            }

            /// <summary>
            /// Four codes, 0-3. Anything else becomes UserDefined, matching the default 0x02 that
            /// GetGarminD151Class writes for unlisted classes.
            /// </summary>
            internal void SetGarminD151Class(int value) {
                switch (value) {
                    case 0x00 :
                        this.Class = WaypointClass.AviationAirport;
                        break;
                    case 0x01 :
                        this.Class = WaypointClass.AviationVor;
                        break;
                    case 0x02 :
                        this.Class = WaypointClass.UserDefined;
                        break;
                    case 0x03 :
                        this.Class = WaypointClass.Locked;
                        break;
                    default :
                        this.Class = WaypointClass.UserDefined;
                        break;
                }
            }

            /// <summary>
            /// Reverse of GetGarminD152Class. The shared codes 0x01 and 0x02 resolve to the
            /// non-airport classes AviationIntersection and AviationNdb.
            /// </summary>
            internal void SetGarminD152Class(int value) {
                switch (value) {
                    case 0x00:
                        this.Class = WaypointClass.AviationAirport;
                        break;
                    case 0x01:
                        this.Class = WaypointClass.AviationIntersection;
                        break;
                    case 0x02:
                        this.Class = WaypointClass.AviationNdb;
                        break;
                    case 0x03:
                        this.Class = WaypointClass.AviationVor;
                        break;
                    case 0x04:
                        this.Class = WaypointClass.UserDefined;
                        break;
                    case 0x05:
                        this.Class = WaypointClass.Locked;
                        break;
                    default:
                        this.Class = WaypointClass.UserDefined;
                        break;
                }
            }

            /// <summary>
            /// Reverse of GetGarminD154Class. 0x08, the code written for unlisted classes, maps to
            /// UserDefined, just like 0x04 and any unknown code.
            /// </summary>
            internal void SetGarminD154Class(int value) {
                switch (value) {
                    case 0x00:
                        this.Class = WaypointClass.AviationAirport;
                        break;
                    case 0x01:
                        this.Class = WaypointClass.AviationIntersection;
                        break;
                    case 0x02:
                        this.Class = WaypointClass.AviationNdb;
                        break;
                    case 0x03:
                        this.Class = WaypointClass.AviationVor;
                        break;
                    case 0x04:
                        this.Class = WaypointClass.UserDefined;
                        break;
                    case 0x05:
                        this.Class = WaypointClass.AviationAirportRunway;
                        break;
                    case 0x06:
                        this.Class = WaypointClass.AviationAirportIntersection;
                        break;
                    case 0x07:
                        this.Class = WaypointClass.AviationAirportNdb;
                        break;
                    case 0x08:
                        this.Class = WaypointClass.UserDefined;
                        break;
                    case 0x09:
                        this.Class = WaypointClass.Locked;
                        break;
                    default:
                        this.Class = WaypointClass.UserDefined;
                        break;
                }
            }

            /// <summary>
            /// Reads 1, 3 and 5. Any other code, including 0, gives SymbolOnly.
            /// </summary>
            internal void SetGarminD155DisplayMode(int value) {
                switch (value) {
                    case 0x01:
                        this.DisplayMode = WaypointDisplayMode.SymbolOnly;
                        break;
                    case 0x03:
                        this.DisplayMode = WaypointDisplayMode.SymbolWithName;
                        break;
                    case 0x05:
                        this.DisplayMode = WaypointDisplayMode.SymbolWithComment;
                        break;
                    default:
                        this.DisplayMode = WaypointDisplayMode.SymbolOnly;
                        break;
                }
            }

            /// <summary>
            /// Same table as SetGarminD152Class: codes 0-5, with anything else becoming
            /// UserDefined.
            /// </summary>
            internal void SetGarminD155Class(int value) {
                switch (value) {
                    case 0x00:
                        this.Class = WaypointClass.AviationAirport;
                        break;
                    case 0x01:
                        this.Class = WaypointClass.AviationIntersection;
                        break;
                    case 0x02:
                        this.Class = WaypointClass.AviationNdb;
                        break;
                    case 0x03:
                        this.Class = WaypointClass.AviationVor;
                        break;
                    case 0x04:
                        this.Class = WaypointClass.UserDefined;
                        break;
                    case 0x05:
                        this.Class = WaypointClass.Locked;
                        break;
                    default:
                        this.Class = WaypointClass.UserDefined;
                        break;
                }
            }

            /// <summary>
            /// Same codes as SetGarminD103DisplayMode, but a code above 2 leaves DisplayMode
            /// unchanged instead of choosing SymbolWithName. SetGarminD109DisplayMode passes it the
            /// top three bits of the packed byte, so top-bit values 3-7 are ignored.
            /// </summary>
            internal void SetGarminD108DisplayMode(int value) {
                switch (value) {
                    case 0:
                        this.DisplayMode = WaypointDisplayMode.SymbolWithName;
                        break;
                    case 1:
                        this.DisplayMode = WaypointDisplayMode.SymbolOnly;
                        break;
                    case 2:
                        this.DisplayMode = WaypointDisplayMode.SymbolWithComment;
                        break;
                }
            }

            /// <summary>
            /// Takes the low five bits of the packed byte, so 73 gives 9 (Red). 31, the value
            /// GetGarminD109Packet produces from the 255 default, is mapped back to 255 so it
            /// becomes Default. Values 16-30 match no colour and leave Color unchanged.
            /// </summary>
            internal void SetGarminD109Color(byte value) {
                this.SetGarminD108Color((value & 31) == 31 ? 255 : value & 31);        // 31 is the default colour
            }

            /// <summary>
            /// Dividing by 32 and flooring keeps the top three bits: 73 / 32 = 2.28, floored to 2,
            /// which is SymbolWithComment.
            /// </summary>
            internal void SetGarminD109DisplayMode(byte value) {
               this.SetGarminD108DisplayMode(System.Convert.ToInt32(System.Math.Floor(value / Math.Pow(2,5))));
            }

            /// <summary>
            /// Reverse of GetGarminD108Color: 255 is Default and 0-15 are the sixteen colours. Any
            /// other value leaves Color unchanged.
            /// </summary>
            internal void SetGarminD108Color(int value) {
                switch (value) {
                    case 255:
                        this.Color = WaypointColor.Default;
                        break;
                    case 0:
                        this.Color = WaypointColor.Black;
                        break;
                    case 1:
                        this.Color = WaypointColor.DarkRed;
                        break;
                    case 2:
                        this.Color = WaypointColor.DarkGreen;
                        break;
                    case 3:
                        this.Color = WaypointColor.DarkYellow;
                        break;
                    case 4:
                        this.Color = WaypointColor.DarkBlue;
                        break;
                    case 5:
                        this.Color = WaypointColor.DarkMagenta;
                        break;
                    case 6:
                        this.Color = WaypointColor.DarkCyan;
                        break;
                    case 7:
                        this.Color = WaypointColor.LightGray;
                        break;
                    case 8:
                        this.Color = WaypointColor.DarkGray;
                        break;
                    case 9:
                        this.Color = WaypointColor.Red;
                        break;
                    case 10:
                        this.Color = WaypointColor.Green;
                        break;
                    case 11:
                        this.Color = WaypointColor.Yellow;
                        break;
                    case 12:
                        this.Color = WaypointColor.Blue;
                        break;
                    case 13:
                        this.Color = WaypointColor.Magenta;
                        break;
                    case 14:
                        this.Color = WaypointColor.Cyan;
                        break;
                    case 15:
                        this.Color = WaypointColor.White;
                        break;
                }
            }

            /// <summary>
            /// Reads the four D107 codes. 0 and anything above 3 become Default, so the dark and
            /// light shades written by GetGarminD107Color come back as their plain hue.
            /// </summary>
            internal void SetGarminD107Color(int value) {
                switch (value) {
                    case 0:
                        this.Color = WaypointColor.Default;
                        break;
                    case 1:
                        this.Color = WaypointColor.Red;
                        break;
                    case 2:
                        this.Color = WaypointColor.Green;
                        break;
                    case 3 :
                        this.Color = WaypointColor.Blue;
                        break;
                    default:
                        this.Color = WaypointColor.Default;
                        break;
                }
            }

        #endregion

        /// <summary>
        /// Orders by Name using string.CompareTo, which is culture-sensitive, and accepts either
        /// another Waypoint or a plain string name. A null argument or any other type throws
        /// ArgumentException, and a null Name on this waypoint throws NullReferenceException.
        /// </summary>
        public int CompareTo(object obj) {
            if (obj is Waypoint)  return this.Name.CompareTo(((Waypoint)obj).Name);
            else if (obj is string) return this.Name.CompareTo((string)obj);
            else throw new ArgumentException("A Waypoint can only be compared with another Waypoint or String value.");
        }
    }
}
