namespace ChameleonBAG
{
	/// <summary>
	/// Holds the data decoded for a single MAC address, including fields
	/// such as privacy, capabilities, frame control and multipath samples.
	/// </summary>
	public class SingleMacData
	{
		public const int TYPE_AP = 0;
		public const int TYPE_STA = 1;

		public const int PT_OTHER = -1;
		public const int PT_MGMT_BEACON = 0;
		public const int PT_MGMT_PROBE_REQUEST = 1;
		public const int PT_MGMT_PROBE_RESPONSE = 2;

		public const byte DEMOD_TYPE_DSSS = 0;
		public const byte DEMOD_TYPE_OFDM = 1;

		public string strSSID;
		public string strManufacturer;
		public string[] strAddress = new string[3];
		public byte rate;
		public short rssi;
		public byte type;
		public string typestr = "";
		public byte flags;
		public ushort control_flags;
		public byte[] mac = new byte[6];
		public ushort packet_length;
		public int packet_type = PT_OTHER;
		public bool ess;	//is it an AP?
		public bool ibss;	//created by ad-hoc network card (STA->STA)
		public ushort fc;	//frame control header
		public bool Wep;	//privacy bit: 0=unencrypted, 1=encrypted
		public ushort cap;
		public byte channel;
		public Complex[] Mp = new Complex[252];
		public ushort PeakPos;
		
		public ushort frame_control
		{
			get
			{
				return fc;
			}

			set
			{
				fc = value;
				int type_part, subtype_part;
				// packet_type is reset first so that a frame which is not a probe or beacon never
				// keeps the type left by an earlier value.
				packet_type = PT_OTHER;
				// These are 802.11 frame control fields: type is bits 2-3 and subtype is bits 4-7.
				// For example, fc 0x0080 gives type 0 (management) and subtype 8, which is a
				// beacon.
				type_part = (fc & 0x000c) >> 2;
				subtype_part = (fc & 0x00f0) >> 4;

				
				if (type_part == 0)
				{
					switch (subtype_part)
					{
						case 0x4 : 
							packet_type = PT_MGMT_PROBE_REQUEST;
								break;
						case 0x5 :
							packet_type = PT_MGMT_PROBE_RESPONSE;
								break;
						case 0x8 :
							packet_type = PT_MGMT_BEACON;
								break;
					}
				}

				// Bit 14 (0x4000) is the protected-frame bit. Wep tracks it on every set.
				if (((fc & 0x4000) >> 14) == 1)
					Wep = true;
				else
					Wep = false;
			}
		}

		/// <summary>
		/// Setting the raw capability flags also sets both
		/// the client/supplicant bit and the infrastructure
		/// bit at once to keep them always in sync.
		/// The byte equivalents are also set to reflect the state.
		/// </summary>
		public ushort capabilities
		{
			get
			{
				return cap;
			}

			set
			{
				cap = value;

				// Bit 0 is ESS and bit 1 is IBSS.
				if ((cap & 0x0001) != 0)
					ess = true;
				else
					ess = false;

				if ((cap & 0x0002) != 0)
					ibss = true;
				else
					ibss = false;

				// Only ess decides the type, so a cap with both bits clear, or only IBSS set, is
				// reported as STA.
				if (ess)                        // infrastructure transmitter?
				{
					type = TYPE_AP;
					typestr = "AP";
				}
				else                            // no infrastructure, so must be supplicant
				{
					type = TYPE_STA;
					typestr = "STA";

				}
			}
		}

		/// <summary>
		/// Copy constructor used to copy array values of one instance of
		/// SingleMacData to another
		/// </summary>
		/// <param name="mi"></param>
		public SingleMacData(SingleMacData mi)
		{
			channel = mi.channel;
			mi.strAddress.CopyTo( strAddress, 0 );
			rssi = mi.rssi;
			strManufacturer = mi.strManufacturer;
			strSSID = mi.strSSID;
			rate = mi.rate;
			// The setters also set ess, ibss, packet_type and Wep; type and typestr are copied
			// after them, since they may differ from what the capabilities give.
			capabilities = mi.capabilities;
			frame_control = mi.frame_control;
			type = mi.type;
			typestr = mi.typestr;
			mi.mac.CopyTo( mac, 0 );
			PeakPos = mi.PeakPos;
			
			// Each sample gets a new Complex, so later changes to this copy's multipath samples
			// never reach mi.
			for (int i = 0; i < 252; i++)
			{
				Mp[i] = new Complex(mi.Mp[i].re, mi.Mp[i].im);
			}
		}

		public SingleMacData()
		{
			strAddress[0] = "00-00-00-00-00-00";
			strSSID = "";
			strManufacturer = "";
			rssi = -120;
			channel = 0;
			type = TYPE_AP;
			mac.Initialize();
			PeakPos = 0;

			// Every one of the 252 slots is filled, so readers of Mp never meet a null entry.
			for (int i = 0; i < 252; i++)
			{
				Mp[i] = new Complex(0, 0);
			}
		}						
	}
}
