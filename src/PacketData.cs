/*
 * Holds the fields decoded from one captured 802.11 frame record. Setting frame_control derives
 * packet type, privacy and distribution bits, and setting capabilities derives the ESS, IBSS and
 * ad hoc flags. Parsers must therefore assign the properties rather than fc or cap.
 */
using System;

namespace ChameleonBAG
{
	public class PacketData
	{
		public const int TYPE_AP  = 0;
		public const int TYPE_STA = 1;

		/// <summary>
		/// Values of packet_type. PT_OTHER covers every frame that is not one of the three
		/// management subtypes below.
		/// </summary>
		public const int PT_OTHER				  = -1;
		public const int PT_MGMT_BEACON           = 0;
		public const int PT_MGMT_PROBE_REQUEST    = 1;
		public const int PT_MGMT_PROBE_RESPONSE   = 2;

		public const byte DEMOD_TYPE_DSSS = 0;
		public const byte DEMOD_TYPE_OFDM = 1;

		public string strSSID, strManufacturer;
		public byte rate;
		public short rssi;
		public byte type = 0;
		public byte flags, to_ds, from_ds;
		public ushort packet_length;
		public bool ess, ibss, Wep, Ap;
		public ushort fc;
		public bool AdHoc;
		public ushort cap;
		public byte channel;

		// Beacons = management, subtype 8
		// Probe responses = management, subtype 5
		// Probe requests = management, subtype 4
		public ushort frame_control
		{
			get { return fc; }
			set
			{
				fc = value;
				packet_type = PT_OTHER;
				// Type is bits 2-3 and subtype is bits 4-7, e.g. 0x0080 gives type 0 subtype 8, a
				// beacon. Non-management frames stay PT_OTHER.
				int type_part	 = ( fc &  12 ) / 4;
				int subtype_part = ( fc & 240 ) / 16;
				if( type_part == 0 )
				{
					switch( subtype_part )
					{
						case 4:	// Probe request
							packet_type = PT_MGMT_PROBE_REQUEST;
							break;
						case 5:	// Probe response
							packet_type = PT_MGMT_PROBE_RESPONSE;
							break;
						case 8: // Beacon
							packet_type = PT_MGMT_BEACON;
							break;
						default:
							packet_type = PT_OTHER;
							break;
					} // switch subtype
				} // management frame (type 0)
				// Bit 14 is the protected-frame bit. Bits 8 and 9 give to_ds and from_ds as 0 or
				// 1.
				if   ( ( fc & 0x4000 ) != 0 ) Wep = true;
				else                          Wep = false;
				to_ds   = (byte)( ( fc & 0x100 ) >> 8 );
				from_ds = (byte)( ( fc & 0x200 ) >> 9 );

			} // set
		} // packet type declarations
		public ushort capabilities
		{
			get { return cap; }
			set
			{
				cap = value;
				//www.wireshark.org/lists/wireshark-commits/200907/msg00216.html
				if   ( ( cap & 0x1 ) != 0 ) ess  = true;
                else                        ess  = false;
				// Bit 0 sets ess and bit 1 sets ibss. AdHoc is simply the absence of ess,
				// regardless of ibss.
				if   ( ( cap & 0x2 ) != 0 ) ibss = true;
				else                        ibss = false;
				if   (      !ess         ) AdHoc = true;
				else                          AdHoc = false;

			} // set
		} // end of capabilities
		public string[] strAddress = new string[3];
		public string typestr = "";
		public byte[] mac = new byte[6];
		public int packet_type = PT_OTHER;

		// used to cache single mac packet content
		public PacketData( PacketData mi )
		{
			// Copies only channel, addresses, MAC bytes, RSSI, manufacturer, SSID, type and Ap
			// into this object's own arrays. Flags, frame control and capabilities keep their
			// defaults.
			channel = mi.channel;
			mi.strAddress.CopyTo( strAddress, 0 );
			mi.mac.CopyTo( mac, 0 );
			rssi = mi.rssi;
			strManufacturer = mi.strManufacturer;
			strSSID = mi.strSSID;
			type = mi.type;
			Ap = mi.Ap;
		}

		// used to clear a structure
		public PacketData()
		{
			// RSSI defaults to -120 and the first address to all zeros. Addresses 1 and 2 stay
			// null until a parser fills them.
			strAddress[0] = "00-00-00-00-00-00";
			strSSID = "";
			strManufacturer = "";
			rssi = -120;
			channel = 0;
			type = 0;
			Ap = false;
			mac.Initialize();
		}

	}
}
