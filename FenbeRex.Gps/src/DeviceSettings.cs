/*
 * Holds the serial line settings for one device (port, baud rate, data bits, parity, stop bits)
 * and converts them to and from comma-separated text. ToString writes the form that
 * DeviceDetectionThread stores in the registry, and Parse rebuilds settings from that text when
 * DeviceSettingsDetector loads previously detected devices.
 */
using System;
using System.Globalization;

namespace FenbeRex.Gps {
	public class DeviceSettings : IFormattable {

		#region Construction / Destruction

		/// <summary>
		/// Each constructor chains to the one with one fewer argument and sets one more field;
		/// anything not passed keeps the field's default.
		/// </summary>
		public DeviceSettings() {
		}

		public DeviceSettings(ComPort comPort) {
			pComPort = comPort;
		}

		public DeviceSettings(ComPort comPort, BaudRate baudRate) : this(comPort) {
			pBaudRate = baudRate;
		}

		public DeviceSettings(ComPort comPort, BaudRate baudRate, DataBit dataBits) : this(comPort, baudRate) {
			pDataBits = dataBits;
		}

		public DeviceSettings(ComPort comPort, BaudRate baudRate, DataBit dataBits, Parity parity) : this(comPort, baudRate, dataBits) {
			pParity = parity;
		}

		public DeviceSettings(ComPort comPort, BaudRate baudRate, DataBit dataBits, Parity parity, StopBit stopBits) : this(comPort, baudRate, dataBits, parity) {
			pStopBits = stopBits;
		}

		#endregion

		#region Local Variables

		/// <summary>
		/// Defaults: automatic port and baud rate, 8 data bits, no parity, 1 stop bit; Parse starts
		/// from the same values.
		/// </summary>
		private ComPort pComPort = ComPort.Automatic;
		private BaudRate pBaudRate = BaudRate.Automatic;
		private Parity pParity = Parity.None;
		private DataBit pDataBits = DataBit.Size8;
		private StopBit pStopBits = StopBit.Bit1;

		#endregion

		#region Properties

		public ComPort ComPort {
			get { return pComPort; }
			set {
				if (pComPort.Equals(value))
					return;
				pComPort = value;
			}
		}

		public BaudRate BaudRate {
			get { return pBaudRate; }
			set {
				if (pBaudRate.Equals(value))
					return;
				pBaudRate = value;
			}
		}

		public Parity Parity {
			get { return pParity; }
			set {
				if (pParity.Equals(value))
					return;
				pParity = value;
			}
		}

		public DataBit DataBits {
			get { return pDataBits; }
			set {
				if (pDataBits.Equals(value))
					return;
				pDataBits = value;
			}
		}

		public StopBit StopBits {
			get { return pStopBits; }
			set {
				if (pStopBits.Equals(value))
					return;
				pStopBits = value;
			}
		}

		#endregion

		#region Methods

		public override string ToString() {
			return ToString("g", CultureInfo.CurrentCulture);
		}

		public string ToString(string format) {
			return ToString(format, CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// The format and provider are not used, so every overload gives the same text: port name,
		/// then baud rate, data bits and stop bits as their enum integer values, with parity as its
		/// first letter (N, E, O, M or S).
		/// </summary>
		public string ToString(string format, IFormatProvider formatProvider) {
			return ComPort.ToString() + "," + (int)BaudRate + "," + (int)(this.DataBits) + "," + Parity.ToString().Substring(0, 1) + "," + (int)StopBits;
		}

		/// <summary>
		/// Sections are matched in any order and unknown ones are ignored, leaving defaults; any
		/// exception, for example from null input or non-digits after COM, makes the result null.
		/// </summary>
		public static DeviceSettings Parse(string value) {
			try {
				string[] sections = value.Split(',');
				ComPort cp = ComPort.Automatic;
				BaudRate br = BaudRate.Automatic;
				DataBit db = DataBit.Size8;
				Parity pt = Parity.None;
				StopBit sb = StopBit.Bit1;

				foreach (string section in sections) {
					// Any section containing COM is read as the number after its first three
					// characters, so " COM3" yields the ComPort whose integer value is 3.
					if (section.IndexOf("COM") > -1)
						cp = (ComPort)Convert.ToInt32(section.Trim().Substring(3), CultureInfo.InvariantCulture);
					else {
						// Each remaining section is compared with fixed literal texts; "1" always
						// means one stop bit, since no data-bit or baud entry uses it.
						switch (section.Trim()) {
							case "110":
								br = BaudRate.Baud110;
								break;
							case "300":
								br = BaudRate.Baud300;
								break;
							case "600":
								br = BaudRate.Baud600;
								break;
							case "1200":
								br = BaudRate.Baud1200;
								break;
							case "2400":
								br = BaudRate.Baud2400;
								break;
							case "4800":
								br = BaudRate.Baud4800;
								break;
							case "9600":
								br = BaudRate.Baud9600;
								break;
							case "19200":
								br = BaudRate.Baud19200;
								break;
							case "38400":
								br = BaudRate.Baud38400;
								break;
							case "56000":
								br = BaudRate.Baud56000;
								break;
							case "56700":
								br = BaudRate.Baud56700;
								break;
							case "115200":
								br = BaudRate.Baud115200;
								break;
							case "128000":
								br = BaudRate.Baud128000;
								break;
							case "256000":
								br = BaudRate.Baud256000;
								break;
							case "6":
								db = DataBit.Size6;
								break;
							case "7":
								db = DataBit.Size7;
								break;
							case "8":
								db = DataBit.Size8;
								break;
							case "1":
								sb = StopBit.Bit1;
								break;
							case "2":
								sb = StopBit.Bit2;
								break;
							case "1.5":
								sb = StopBit.Bit1AndHalf;
								break;
							case "E":
								pt = Parity.Even;
								break;
							case "M":
								pt = Parity.Mark;
								break;
							case "S":
								pt = Parity.Space;
								break;
							case "N":
								pt = Parity.None;
								break;
							case "O":
								pt = Parity.Odd;
								break;
						}
					}
				}

				return new DeviceSettings(cp, br, db, pt, sb);
			}
			catch (Exception) {
				return null;
			}
		}

		#endregion

	}

}
