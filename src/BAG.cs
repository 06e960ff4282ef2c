/*
 * Decodes binary device records into shared static state and turns accepted packet, single-MAC and
 * spectrum records into delimited text rows. ProcessRecord dispatches on the record id to a Store
 * method, which parses the bytes into static objects such as ThisMAC, SingleMAC, SpecData,
 * ThisGPS, Noise and CurrentChannel. It then builds OutputString from whichever GPS, spectrum and
 * packet columns the SelectionKey bits select. Records affect later ones: frequency records set
 * CurrentChannel, which SNR records use to index Noise and packet records use for 5 GHz channels,
 * and GPS records feed every later row. SelectionKey and Delimiter must be set before records are
 * fed, and all of this state is shared by every caller.
 */
using System;
using System.Windows.Forms;
using System.Text;

namespace ChameleonBAG
{
	static class BAG
	{
		#region Constants
		public const int cmdGetFirmwareVersion = 0x1;
		public const int cmdGetSerialNumber = 0x2;
		public const int cmdSetMode = 0x3;
		public const int cmdSetFrequency = 0x4;
		public const int cmdSetScanData = 0x6;
		public const int cmdGetBandData = 0x7;
		public const int cmdSetMacSettings = 0x8;
		public const int cmdSetGPSPower = 0x9;
		public const int cmdGetBatteryLevel = 0x0A;

		/// <summary>
		/// Record ids passed to ProcessRecord. Replies to commands reuse the cmd values, while 16
		/// and above are data records. Ids with no case in the ProcessRecord switch, such as
		/// rspSetScanData, are ignored and return 0.
		/// </summary>
		public const int rspGetFirmwareVersion = 1;
		public const int rspGetSerialNumber    = 2;
		public const int rspSetMode            = 3;
		public const int rspSetFrequency       = 4;
		public const int rspSetScanData        = 6;
		public const int rspGetBandData        = 7;
		public const int rspSetMacSettings     = 8;
		public const int rspSetGPSPower        = 9;
		public const int rspGetBatteryLevel    = 10;
		public const int rspGPSData			   = 16;
		public const int rspSingleMacData	   = 18;
		public const int rspPacketData		   = 17;
		public const int rspSpectrumData	   = 19;
		public const int rspSNRData			   = 21;

		public const byte IDLE_MODE = 0;
		public const byte PACKET_MODE = 1;
		public const byte SINGLE_MAC_MODE	= 2;
		public const byte SPECTRUM_MODE		= 3;
		public const byte FULL_PACKET_MODE	= 4;

		/// <summary>
		/// Element ids read from the tagged elements of beacons and probe responses. Each element
		/// is an id byte, a length byte, then that many body bytes.
		/// </summary>
		private const int IE_SSID			= 0;
		private const int IE_SUPPORTEDRATES	= 1;
		private const int IE_DS				= 3;
		private const int IE_HTCAP			= 45;
		private const int IE_RSN			= 48;
		private const int IE_HTINFO			= 61;
		private const int IE_SECCHOFF		= 62;

		/// <summary>
		/// Bits of SelectionKey. Each set bit adds columns, in the fixed order that
		/// CreateHeaderString and CreateOutputString both follow. SK_HEADER only decides whether
		/// the caller writes the header line.
		/// </summary>
		public const uint SK_HEADER			= 0x00000001;
		public const uint SK_SPECTRUM		= 0x00000002;
		public const uint SK_PACKET			= 0x00000004;
		public const uint SK_SINGLE			= 0x00000008;
		public const uint SK_SINGLE_MP		= 0x00000010;
		public const uint SK_RESBW			= 0x00002000;
		public const uint SK_REFLEVEL		= 0x00004000;
		public const uint SK_GPSDATE		= 0x10000000;
		public const uint SK_GPSTIME		= 0x20000000;
		public const uint SK_LATITUDE		= 0x40000000;
		public const uint SK_LONGITUDE		= 0x80000000;
		#endregion

		#region Globals
		public static bool   ItsAlive               = false;
		public static string FirmwareVersion        = "Not Acquired";
		public static string SerialNumber			= "Not Acquired";
		/// <summary>
		/// Per-channel tables indexed directly by channel number, sized 200 so 5 GHz channels such
		/// as 165 fit. Noise holds -130 until an SNR record arrives for that channel.
		/// </summary>
		public static short[] Count					= new short[200];
		public static int[] Noise					= new int[200];
		public static uint[] Interval					= new uint[200];

		public static string MACString				= "";
		public static bool   Closing				= false;
		public static bool	 GPSPowerIsOff			= false;

		public static SpectrumData SpecData		    = new SpectrumData();
		public static SpectrumParms SpecParms       = new SpectrumParms();
		public static PacketData ThisMAC			= new PacketData();
		public static SingleMacData SingleMAC		= new SingleMacData();
		public static GPSData ThisGPS               = new GPSData();
		public static RF Rf							= new RF();

		public static ushort CurrentChannel			= 0;
		public static bool FrequencyListUpdated     = false;
		public static bool FrequencyListAccess      = true;
		public static short FrequencyListLength     = 1;
		public static uint[] FrequencyList          = new uint[50];

		/// <summary>
		/// Row built by the last accepted record; callers read it after ProcessRecord returns
		/// nonzero.
		/// </summary>
		public static string OutputString			= "";
		public static string Delimiter				= "\t";
		public static uint SelectionKey				= 0x00000000;

		#endregion

		#region Functions
		/// <summary>
		/// Returns the SK_ bit of the row it built, or 0 when the record only updated state.
		/// Packet, spectrum and single-MAC records count only when their bit is in SelectionKey.
		/// The single-MAC case returns SK_SINGLE for SK_SINGLE_MP as well, and CreateOutputString
		/// tests both bits against that value. A Store method returning -1 (zero flags byte) leaves
		/// DataType at 0, so no row is built.
		/// </summary>
		public static uint ProcessRecord(int id, byte[] data, uint bytes)
		{
			uint DataType = 0;
			switch (id)
			{
				case rspGetFirmwareVersion:
					StoreFirmwareVersion( data, bytes );
					ItsAlive = true;
					break;
				case rspGetSerialNumber:
					StoreSerialNumber( data, bytes );
					break;
				case rspSetMode:
					// A mode change resets the noise table, so SNR prints N/A until fresh noise
					// records arrive.
					InitializeNoiseData( );
					break;
				case rspSetFrequency:
					StoreCurrentFrequency( data, bytes );
					break;
				case rspPacketData:
					if( ( SelectionKey & SK_PACKET) > 0 )
					{
						if( StorePacketData( data, bytes ) >= 0 )
							DataType = SK_PACKET;
					}
					break;
				case rspSpectrumData:
					if( ( SelectionKey & SK_SPECTRUM ) > 0 )
					{
						StoreSpectrumData( data, bytes );
						DataType = SK_SPECTRUM;
					}
					break;
				case rspGetBandData:
					StoreBandData( data, bytes );
					break;
				case rspGetBatteryLevel:
					StoreBatteryLevel( data, bytes );
					break;
				case rspGPSData:
					StoreGPSData( data, bytes );
					break;
				case rspSingleMacData:
					if( ( SelectionKey & SK_SINGLE ) > 0 ||
						( SelectionKey & SK_SINGLE_MP ) > 0 )
					{
						if( StoreSingleMacData( data, bytes ) >= 0 )
							DataType = SK_SINGLE;
					}
					break;
				case rspSNRData:
					StoreSNRData( data, bytes );
					break;
			}
			if( DataType > 0 )
			{
				OutputString = CreateOutputString( DataType );
			}
			return DataType;
		}

		/// <summary>
		/// Clears all 200 entries. -130 is the marker CreateOutputString tests to print N/A instead
		/// of an SNR.
		/// </summary>
		public static void InitializeNoiseData()
		{
			for( int i=0; i<200; i++ )
			{
				Count[i] = 0;
				Noise[i] = -130;
				Interval[i] = 0;
			}
			return;
		}

		/// <summary>
		/// Maps a channel number to its centre frequency in MHz. Channels up to 14 use 2412 +
		/// (channel-1)*5, so 6 gives 2437; higher channels use 5000 + channel*5, so 36 gives 5180.
		/// </summary>
		public static uint GetFrequency( ushort channel )
		{
			uint Frequency = 0;

			if (channel <= 14)
				Frequency = 2412 + ((uint)channel - 1) * 5;
			else
				Frequency = 5000 + (uint)channel * 5;
			return Frequency;
		}

		/// <summary>
		/// s is divided by 5 to get MHz. Below 3000 MHz, 2484 is channel 14 and any other value
		/// gives (MHz-2407)/5, e.g. s 12185 → 2437 → 6. At 5000 MHz or more the result is
		/// (MHz-5000)/5, e.g. s 26000 → 5200 → 40. Anything in between falls back to channel 1.
		/// </summary>
		public static ushort StepToChannel( uint s )
		{
			uint CF = s / 5;
			ushort channel = 1;
			if( CF < 3000 )
			{
				if( CF == 2484 )
					channel = 14;
				else
					channel = (ushort)((CF - 2407) / 5);
			}
			else if( CF >= 5000 )
			{
				channel = (ushort)((CF - 5000) / 5);
			}
			else
				channel = 1;
			return channel;
		}

		private static uint BG_ToStep( int channel )
		{
			uint s;

			if( channel < 14 )
			{
				s = (uint)( ( 2412 + ( channel - 1 ) * 5 ) * 5 );
			}
			else
			{
				s = 12420;
			}
			return s;
		}

		private static uint AH_ToStep( int channel )
		{
			return (uint)( ( 5000 + channel * 5 ) * 5 );
		}

		private static int[] AHBand = { 0,   36,
										40,	 44,
										48,	 52,
										56,	 60,
										64,  100,
										104, 108,
										112, 116,
										120, 124,
										128, 132,
										136, 140,
										149, 153,
										157, 161 };

		private static void StoreFirmwareVersion( byte[] data, uint length )
		{
			// The whole payload is the version text: length bytes from index 0, decoded as ASCII.
			FirmwareVersion = System.Text.Encoding.ASCII.GetString(data, 0, (int)length);
		}

		private static void StoreSerialNumber( byte[] data, uint length )
		{
			SerialNumber = System.Text.Encoding.ASCII.GetString(data, 0, (int)length);
		}

		private static void StoreCurrentFrequency( byte[] data, uint length )
		{
			// The payload's first four bytes, in machine byte order, are the tuned frequency in
			// step units. The channel kept here is later used to index Noise in StoreSNRData and
			// to override packet channels above 14.
			CurrentChannel = StepToChannel( System.BitConverter.ToUInt32( data, 0 ) );
		}

		/// <summary>
		/// Written by StorePacketData as a hex dump of the last packet record.
		/// </summary>
		public static string PacketHex = "";
		private static short StoreSpectrumData( byte[] data, uint length )
		{
			// SpecData parses the payload itself. ProcessRecord marks the record as a spectrum row
			// whenever SK_SPECTRUM is selected.
			SpecData.Load( data, length );
			return 1;
		}

		private static void StoreBatteryLevel( byte[] data, uint length )
		{
			// Layout is byte 0 flags and bytes 1-2 percent. Bytes 3-4 (battery voltage) and 5-6
			// (supply voltage) are read only when Battery.Coulomb is true after the flags are
			// stored; otherwise only three bytes are needed.
			Battery.Flags = data[0];
			Battery.Percent = System.BitConverter.ToUInt16(data, 1);
			if( Battery.Coulomb )
			{
				Battery.BatteryVoltage = System.BitConverter.ToUInt16(data, 3);
				Battery.LoadSupplyVoltage( BitConverter.ToUInt16(data, 5 ) );
			}
		}

		private static void StoreBandData( byte[] data, uint length )
		{
			// Rf is loaded first because it is then passed to SpecParms.LoadRf.
			Rf.Load( data, length );
			SpecParms.LoadRf( ref Rf );
		}

		private static void StoreGPSData( byte[] data, uint length )
		{
			// Only stores the fix. GPS columns in later rows use whichever GPS record came last.
			ThisGPS.Load( data, length );
		}
		/// <summary>
		/// Builds the header in the same column order as CreateOutputString. need_delimiter places
		/// the delimiter only between columns, never before the first one. Spectrum headers name
		/// only the first power column, since each row has SpecData.Length readings.
		/// </summary>
		public static string CreateHeaderString()
		{
			bool need_delimiter = false;
			string str = "";

			if( ( SelectionKey & SK_GPSDATE ) > 0 )
			{
				str += "\"GPS Date\"";
				need_delimiter = true;
			}
			if( ( SelectionKey & SK_GPSTIME ) > 0 )
			{
				if( need_delimiter ) str += Delimiter; else need_delimiter = true;
				str += "\"GPS Time\"";
			}
			if( ( SelectionKey & SK_LATITUDE ) > 0 )
			{
				if( need_delimiter ) str += Delimiter; else need_delimiter = true;
				str += "\"Latitude (Decimal Degrees)\"";
			}
			if( ( SelectionKey & SK_LONGITUDE ) > 0 )
			{
				if( need_delimiter ) str += Delimiter; else need_delimiter = true;
				str += "\"Longitude (Decimal Degrees)\"";
			}
			if( ( SelectionKey & SK_REFLEVEL ) > 0 )
			{
				if( need_delimiter ) str += Delimiter; else need_delimiter = true;
				str += "\"Ref Level (dBm)\"";
			}
			if( ( SelectionKey & SK_RESBW ) > 0 )
			{
				if( need_delimiter ) str += Delimiter; else need_delimiter = true;
				str += "\"Res BW (kHz)\"";
			}
			if( ( SelectionKey & SK_SPECTRUM ) > 0 )
			{
				if( need_delimiter ) str += Delimiter; else need_delimiter = true;
				str += "\"Center Frequency (MHz)\"";
				str += Delimiter;
				str += "\"Span (MHz)\"";
				str += Delimiter;
				str += "\"Start Frequency (MHz)\"";
				str += Delimiter;
				str += "\"Number of Readings\"";
				str += Delimiter;
				str += "\"Step (MHz)\"";
				str += Delimiter;
				str += "Power#1 (dBm)";
			}
			if( ( SelectionKey & SK_PACKET ) > 0 )
			{
				if( need_delimiter ) str += Delimiter; else need_delimiter = true;
				str += "\"MAC Address\"";
				str += Delimiter;
				str += "\"Channel\"";
				str += Delimiter;
				str += "\"SSID\"";
				str += Delimiter;
				str += "\"Manufacturer\"";
				str += Delimiter;
				str += "\"RSSI (dBm)\"";
				str += Delimiter;
				str += "\"SNR (dBm)\"";
				str += Delimiter;
				str += "\"Privacy\"";
				str += Delimiter;
				str += "\"Ap\"";
			}
			if( ( SelectionKey & SK_SINGLE ) > 0 )
			{
				if( need_delimiter ) str += Delimiter; else need_delimiter = true;
				str += "\"MAC Address\"";
				str += Delimiter;
				str += "\"Channel\"";
				str += Delimiter;
				str += "\"SSID\"";
				str += Delimiter;
				str += "\"Manufacturer\"";
				str += Delimiter;
				str += "\"RSSI (dBm)\"";
				str += Delimiter;
				str += "\"Privacy (Enabled/Disabled)\"";
				str += Delimiter;
				str += "\"Ap\"";
			}
			if( ( SelectionKey & SK_SINGLE_MP ) > 0 )
			{
				if( need_delimiter ) str += Delimiter; else need_delimiter = true;
				str += "\"MAC Address\"";
				str += Delimiter;
				str += "\"Channel\"";
				str += Delimiter;
				str += "\"SSID\"";
				str += Delimiter;
				str += "\"RSSI (dBm)\"";
				str += Delimiter;
				str += "\"Multipath Components (1-n)\"";
			}
			return str;
		}

		/// <summary>
		/// Builds one row from the current shared state. GPS, ref level and resolution bandwidth
		/// columns are added to any row type when selected. The spectrum, packet and single-MAC
		/// blocks appear only when data_type matches, so a packet row has no spectrum columns even
		/// when SK_SPECTRUM is set.
		/// </summary>
		private static string CreateOutputString( uint data_type )
		{
			bool need_delimiter = false;
			string str = "";

			OutputString = "";
			if( ( SelectionKey & SK_GPSDATE ) > 0 )
			{
				// Date is month/day/year, each part padded to at least two digits, e.g. 03/07/09.
				str = String.Format( "{0:D2}/{1:D2}/{2:D2}", ThisGPS.Month, ThisGPS.Day, ThisGPS.Year );
				need_delimiter = true;
			}
			if( ( SelectionKey & SK_GPSTIME ) > 0 )
			{
				if( need_delimiter ) str += Delimiter; else need_delimiter = true;
				str += String.Format( "{0:D2}:{1:D2}:{2:D2}", ThisGPS.Hour, ThisGPS.Minute, ThisGPS.Second );
				need_delimiter = true;
			}
			if( ( SelectionKey & SK_LATITUDE ) > 0 )
			{
				if( need_delimiter ) str += Delimiter; else need_delimiter = true;
				// Decimal degrees with five decimal places.
				str += String.Format( "{0:F05}", ThisGPS.LatDegrees );
				need_delimiter = true;
			}
			if( ( SelectionKey & SK_LONGITUDE ) > 0 )
			{
				if( need_delimiter ) str += Delimiter; else need_delimiter = true;
				str += String.Format( "{0:F05}", ThisGPS.LonDegrees );
				need_delimiter = true;
			}
			if( ( SelectionKey & SK_REFLEVEL ) > 0 )
			{
				if( need_delimiter ) str += Delimiter; else need_delimiter = true;
				str += String.Format( "{0:D}", SpecData.RefLevel );
				need_delimiter = true;
			}
			if( ( SelectionKey & SK_RESBW ) > 0 )
			{
				if( need_delimiter ) str += Delimiter; else need_delimiter = true;
				str += String.Format( "{0:D}", SpecData.GetResBW() );
				need_delimiter = true;
			}
			if( ( SelectionKey & SK_SPECTRUM ) > 0 && data_type == SK_SPECTRUM )
			{
				if( need_delimiter ) str += Delimiter; else need_delimiter = true;
				ushort j;
				// Bin index and stride are scaled by 0.05 to get MHz, e.g. FirstBin 48000 gives
				// 2400.0000 and Stride 2 gives 0.1000.
				double first = SpecData.FirstBin * 0.05;
				double step = SpecData.Stride * 0.05;
				str +=	SpecData.Center().ToString("F04") + Delimiter +
						SpecData.Span().ToString("F04") + Delimiter +
						first.ToString("F04") + Delimiter +
						SpecData.Length.ToString() + Delimiter +
						step.ToString("F04");
				// Adds one column per reading after the five summary columns, so row width follows
				// SpecData.Length.
				for( j=0; j<SpecData.Length; j++ )
				{
					str += Delimiter;
					str += SpecData.rssi[j];
				}
			}

			if( ( SelectionKey & SK_PACKET ) > 0 && data_type == SK_PACKET )
			{
				// SSID,MAC address,channel,RSSI,privacy
				if( need_delimiter) str += Delimiter; else need_delimiter = true;
				// -130 means no noise reading yet for this channel. Otherwise SNR is RSSI minus
				// that channel's noise, e.g. -60 and -92 give 32.
				if( Noise[ThisMAC.channel] != -130 )
				{
					short snr = (short)(ThisMAC.rssi - Noise[ThisMAC.channel]);
					// The frame's second address is the one reported. Wep and Ap print as True or
					// False.
					str +=	ThisMAC.strAddress[1] + Delimiter +
							ThisMAC.channel + Delimiter +
							"\"" + ThisMAC.strSSID + "\"" + Delimiter +
							"\"" + ThisMAC.strManufacturer + "\"" + Delimiter +
							ThisMAC.rssi.ToString() + Delimiter +
							snr.ToString() + Delimiter +
							ThisMAC.Wep + Delimiter +
							ThisMAC.Ap;
				}
				else
				{
					str +=	ThisMAC.strAddress[1] + Delimiter +
							ThisMAC.channel + Delimiter +
							"\"" + ThisMAC.strSSID + "\"" + Delimiter +
							"\"" + ThisMAC.strManufacturer + "\"" + Delimiter +
							ThisMAC.rssi.ToString() + Delimiter +
							"\"N/A\"" + Delimiter +
							ThisMAC.Wep + Delimiter +
							ThisMAC.Ap;
				}
			}
			if( ( SelectionKey & SK_SINGLE ) > 0 && data_type == SK_SINGLE )
			{
				if( need_delimiter) str += Delimiter; else need_delimiter = true;
				// The last column is the ESS capability bit, written under the Ap header.
				str +=	SingleMAC.strAddress[1] + Delimiter +
						SingleMAC.channel + Delimiter +
						"\"" + SingleMAC.strSSID + "\"" + Delimiter +
						"\"" + SingleMAC.strManufacturer + "\"" + Delimiter +
						SingleMAC.rssi.ToString() + Delimiter +
						SingleMAC.Wep + Delimiter +
						SingleMAC.ess;
			}
			if( ( SelectionKey & SK_SINGLE_MP ) > 0 && data_type == SK_SINGLE )
			{
				if( need_delimiter) str += Delimiter; else need_delimiter = true;
				str +=	SingleMAC.strAddress[1] + Delimiter +
						SingleMAC.channel + Delimiter +
						"\"" + SingleMAC.strSSID + "\"" + Delimiter +
						SingleMAC.rssi.ToString() + Delimiter;
				int MpCount;
				// Tap count is 252 for OFDM and 80 for any other type.
				if( SingleMAC.type == PacketData.DEMOD_TYPE_OFDM )
					MpCount = 252;
				else
					MpCount = 80;
				double Sum = 0;
				int i;
				// Each tap is printed as its percentage share of the summed power, e.g. MagSq
				// values 1 and 3 give 25.00 and 75.00.
				for( i=0; i<MpCount; i++ )
				{
					Sum += SingleMAC.Mp[i].MagSq;
				}
				int j;
				for( j=0; j<MpCount; j++ )
				{
					double v = SingleMAC.Mp[j].MagSq / Sum;
					v *= 100;
					str += v.ToString( "F02" );
					if( j != MpCount - 1 )
						str += Delimiter;
				}
			}
			return str;
		}

		/// <summary>
		/// Parses a packet record into ThisMAC and returns -1 when the flags byte at index 5 is
		/// zero, otherwise 0. SSID, channel and Ap are cleared first, so these values never carry
		/// over from the previous packet. Header fields sit at fixed offsets: RSSI at 2, frame
		/// control at 10, addresses at 12, 18 and 24, and the body starts at 36.
		/// </summary>
		private static short StorePacketData( byte[] data, uint length )
		{
			int offset = 1;
			ThisMAC.strSSID = "";
			ThisMAC.channel = 0;
			ThisMAC.Ap = false;

			PacketHex = BitConverter.ToString(data, 0, (int)length);
			ThisMAC.flags = data[5];
			if( ThisMAC.flags == 0 )
				return -1;

			offset = 2;
			// RSSI arrives in sixteenths of a dB, and the division truncates toward zero, e.g. raw
			// -967 gives -60.
			ThisMAC.rssi = (short)( System.BitConverter.ToInt16( data, offset ) / 16 );
			offset += 2;
			offset++;	// jump quality
			offset++;	// jump rate
			offset += 2; // jump packet length
			offset += 2; // jump reference count
			// Setting frame_control also derives packet_type, Wep, to_ds and from_ds, and the
			// switch below depends on packet_type.
			ThisMAC.frame_control = System.BitConverter.ToUInt16( data, offset );
			offset += 2;

			ThisMAC.strAddress[0] = BitConverter.ToString(data, offset, 6);	// Clients
			offset += 6;

			ThisMAC.mac[0] = data[offset];
			ThisMAC.mac[1] = data[offset + 1];
			ThisMAC.mac[2] = data[offset + 2];
			ThisMAC.mac[3] = data[offset + 3];
			ThisMAC.mac[4] = data[offset + 4];
			ThisMAC.mac[5] = data[offset + 5];
			ThisMAC.strAddress[1] = BitConverter.ToString(data, offset, 6);	// Client or AP

			offset += 6;

			ThisMAC.strAddress[2] = BitConverter.ToString(data, offset, 6);
			offset += 6;

			// The manufacturer lookup uses the first three bytes of the second address (indices
			// 18-20); the fourth byte stays zero.
			byte[] id = new byte[4];
			id[0] = data[18];
			id[1] = data[19];
			id[2] = data[20];
			ThisMAC.strManufacturer = ManID.Lookup(id);
			offset += 6;
			byte il;
			switch( ThisMAC.packet_type )
			{
				case( PacketData.PT_MGMT_BEACON ):
				case( PacketData.PT_MGMT_PROBE_RESPONSE ):
					if( !ThisMAC.AdHoc ) ThisMAC.Ap = true;
					// Setting capabilities also derives ess, ibss and AdHoc.
					ThisMAC.capabilities = System.BitConverter.ToUInt16( data, offset );
					offset += 2;
					// A count byte gives how many elements follow. Each element is id, length,
					// then body, and offset skips every body whether or not its id is handled.
					byte IECount = data[offset++];
					int i;
					for( i=0; i<IECount; i++ )
					{
						byte ie = data[offset++];
						il = data[offset++];
						switch( ie )
						{
							// Service Set Identifier
							case IE_SSID:	// SSID/Service Set Identifier
								Encoding encoding = new ASCIIEncoding();
								if( il > 0 )
								{
									ThisMAC.strSSID = encoding.GetString(data, offset, il);
								}
								break;
							case IE_DS:		// Direct Sequence
								if( il != 0 )
									ThisMAC.channel = data[offset];
								break;
						}

						offset += il;

					}
					break;
				case( PacketData.PT_MGMT_PROBE_REQUEST ):
					Encoding encoding2 = new ASCIIEncoding();
					// Probe requests carry the SSID element directly: the skipped byte is its id,
					// followed by a length byte and the name.
					offset += 1; // always 0
					il = data[offset];
					offset++;
					if( il > 0 )
					{
						ThisMAC.strSSID = encoding2.GetString(data, offset, il);
					}
					offset += il;
					break;
			} // switch packet type
			// Above channel 14, the tuned channel replaces any DS value, so 5 GHz packets are
			// labelled with the channel being listened on.
			if( CurrentChannel > 14 )
				ThisMAC.channel = (byte)CurrentChannel;

			return 0;
		}

		/// <summary>
		/// Parses a single-MAC record into SingleMAC at the same offsets as StorePacketData, but
		/// checks offset against length at each stage. A short record returns 0 early, so it still
		/// counts as accepted and keeps whatever fields it reached. After the elements it reads the
		/// multipath taps.
		/// </summary>
		private static short StoreSingleMacData( byte[] data, uint length )
		{
			int offset = 1;
			SingleMAC.flags = data[5];
			if( SingleMAC.flags == 0 )
				return -1;

			offset = 2;
			SingleMAC.rssi = (short)( System.BitConverter.ToInt16( data, offset ) / 16 );
			offset += 2;
			if( offset >= length ) return 0;
			// This byte is the demodulation type, which decides how many multipath taps follow.
			SingleMAC.type = data[offset];	// not documented in 2.2.0
			offset++;
			offset++;	// jump correlators
			offset += 2; // jump packet length
			offset += 2; // jump reference count
			if( offset >= length ) return 0;
			SingleMAC.frame_control = System.BitConverter.ToUInt16( data, offset );
			offset += 2;
			if( offset >= length ) return 0;

			SingleMAC.strAddress[0] = BitConverter.ToString(data, offset, 6);	// Clients
			offset += 6;
			if( offset >= length ) return 0;

			SingleMAC.mac[0] = data[offset++];
			SingleMAC.mac[1] = data[offset++];
			SingleMAC.mac[2] = data[offset++];
			SingleMAC.mac[3] = data[offset++];
			SingleMAC.mac[4] = data[offset++];
			SingleMAC.mac[5] = data[offset++];
			// Here the second address is copied into mac byte by byte, and the string is built
			// from that copy.
			SingleMAC.strAddress[1] = BitConverter.ToString(SingleMAC.mac);	// Client or AP
			SingleMAC.strAddress[2] = BitConverter.ToString(data, offset, 6);
			offset += 6;
			if( offset >= length ) return 0;

			byte[] id = new byte[4];
			id[0] = data[18];
			id[1] = data[19];
			id[2] = data[20];
			SingleMAC.strManufacturer = ManID.Lookup(id);
			offset += 6;

			byte ie, il, IECount, i;
			switch( SingleMAC.packet_type )
			{
				case( PacketData.PT_MGMT_BEACON ):
				case( PacketData.PT_MGMT_PROBE_RESPONSE ):
					if( offset < length )
					{
						SingleMAC.capabilities = System.BitConverter.ToUInt16( data, offset );
						offset += 2;
						if( offset < length )
						{
							IECount = data[offset++];
							for( i=0; i<IECount; i++ )
							{
								ie = data[offset++];
								il = data[offset++];
								if( offset >= length )
									break;
								switch( ie )
								{
									case IE_SSID:	// SSID/Service Set Identifier
										Encoding encoding = new ASCIIEncoding();
										if( il > 0 )
										{
											SingleMAC.strSSID = encoding.GetString(data, offset, il);
										}
										break;
									case IE_DS:		// Direct Sequence
										if( il > 0 )
											SingleMAC.channel = data[offset];
										break;
									case IE_RSN:		// Only on 2.4 and 5
										// RSN is loaded only when its whole body fits within
										// length.
										if( il + offset > length )
											break;
										RSN.LoadData( data, (ushort)offset, il );
										break;
									case IE_HTCAP:
										// HT capability and information element bodies are passed
										// to the shared HTData.
										HTData.LoadCapBlock( data, (ushort)offset, il );
										break;
									case IE_HTINFO:	// Not in 2.2.0 (IE#61)
										HTData.LoadInfoBlock( data, (ushort)offset, il );
										break;
									case IE_SECCHOFF:	// Taken care of in HTINFO. Not in 2.2.0 (IE#62)
										break;
								}

								offset += il;

							}
						}
					}
					break;
				case( PacketData.PT_MGMT_PROBE_REQUEST ):
					Encoding encoding2 = new ASCIIEncoding();
					offset += 1; // always 0
					if( offset < length )
					{
						il = data[offset];
						offset++;
						if( offset < length )
						{
							if( il > 0 )
							{
								SingleMAC.strSSID = encoding2.GetString(data, offset, il);
							}
							offset += il;
						}
					}
					break;
			} // switch packet type
			// Reads 80 taps for DSSS and 252 otherwise. Each tap is two 16-bit values, real then
			// imaginary, so a full set is 320 or 1008 bytes.
			int MpCount = 0;
			if( SingleMAC.type == PacketData.DEMOD_TYPE_DSSS )
				MpCount = 80;
			else
				MpCount = 252;
			double sum = 0;
			SingleMAC.PeakPos = 0;
			if( offset < length )
			{
				for( ushort i2 = 0; i2 < MpCount; i2++ )
				{
					SingleMAC.Mp[i2].re = System.BitConverter.ToInt16( data, offset );
					offset += 2;
					if( offset >= length ) break;
					SingleMAC.Mp[i2].im = System.BitConverter.ToInt16( data, offset );
					offset += 2;
					// we can calculate absolute value, mp and mpnorm later
					// but we can get peakpos now along the way
					if( SingleMAC.Mp[i2].Mag > sum )
					{
						SingleMAC.PeakPos = i2;
						sum = SingleMAC.Mp[i2].Mag;
					}
				}
			}
			return 0;
		}

		private static short StoreSNRData( byte[] data, uint length )
		{
			// Bytes 0-1 are noise in sixteenths of a dB, e.g. raw -1472 is stored as -92. Bytes
			// 2-5 are an interval. Both are stored under CurrentChannel, so a frequency record
			// must come first.
			short dB = (short)( System.BitConverter.ToInt16( data, 0 ) / 16 );
			Noise[CurrentChannel] = dB;
			Interval[CurrentChannel] = System.BitConverter.ToUInt32( data, 2 );
			return 0;
		}
		#endregion
	}
}
