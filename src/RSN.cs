/*
 * Decodes an RSN information element from a byte buffer into shared static fields and readable
 * strings. LoadData walks the buffer in host byte order through the version, the group cipher
 * suite, the pairwise suites, the AKM suites and then the capabilities, and stops early when the
 * element length runs out. Setting GroupCipherSuite or Capabilities through their properties
 * derives the string and bit-field values, and the Update methods fill the string arrays for the
 * lists. Suite names come back through the shared GetSuiteString field, so each lookup must be
 * read before the next one runs. All state is static, so one element is held at a time and a later
 * load overwrites the fields it reaches.
 */
using System;

namespace ChameleonBAG
{
    static class RSN
    {

        /// <summary>
        /// Information Element Type
        /// </summary>
        public const int CSS_UseGroup = 0;		//Use Group Cipher Suite
        public const int CSS_WEP40 = 1;			//WEP-40
        public const int CSS_TKIP = 2;			//TKIP
        public const int CSS_CCMP = 4;			//CCMP
        public const int CSS_WEP104 = 5;		//WEP-104

        public const int AKMSS_RSNA_DEFAULT = 1;
        public const int AKMSS_PSK = 2;


        /// <summary>
        /// Authenticated Key Management Suite count.
        /// </summary>
        public static ushort AKMSuiteCount = 0;

        /// <summary>
        /// AKM suite list.
        /// </summary>
        public static uint[] AKMSuiteList = new uint[8];
        /// <summary>
        /// Parallel to AKMSuiteList; entry i holds the name for AKMSuiteList[i].
        /// </summary>
        public static string[] AKMSuiteStrings = new string[8];

        public static uint _GroupCipherSuite = 0;
        /// <summary>
        /// index is where the element body starts in src and len is its byte length; each read is
        /// followed by a check against index + len, so a short element returns with only its
        /// leading fields updated. Valid is set only at the end, after Capabilities is read; an
        /// early return leaves it as it was.
        /// </summary>
        public static void LoadData(byte[] src, ushort index, ushort len)
        {
            ushort offset = index;
            Version = BitConverter.ToUInt16(src, offset);
            offset += 2;
            GroupCipherSuite = BitConverter.ToUInt32(src, offset);
            offset += 4;

            PairwiseCipherSuiteCount = BitConverter.ToUInt16(src, offset);
            offset += 2;

            // At most eight suites are read, matching the array size, even when the count field is
            // larger.
            for (ushort i = 0; i < Math.Min(PairwiseCipherSuiteCount, (ushort)8); i++)
            {
                ThisIndex = i;
                PairwiseCipherSuiteList[i] = BitConverter.ToUInt32(src, offset);
                offset += 4;
                // The check follows the read, so a list cut short keeps the entries read up to
                // that point.
                if (offset >= (index + len))
                    break;
            }

            UpdatePairwiseStrings();

            if (offset >= (index + len))
                return;

            AKMSuiteCount = BitConverter.ToUInt16(src, offset);
            offset += 2;

            if (offset >= (index + len))
                return;

            for (ushort i = 0; i < Math.Min(AKMSuiteCount, (ushort)8); i++)
            {
                ThisIndex = i;
                AKMSuiteList[i] = BitConverter.ToUInt32(src, offset);
                offset += 4;
                if (offset >= (index + len))
                    break;
            }

            UpdateAKMStrings();
            
            if (offset >= (index + len))
                return;

            Capabilities = BitConverter.ToUInt16(src, offset);
            offset += 2;

            Valid = true;
        }

        /// <summary>
        /// Set and return whether or not the information element is valid.
        /// </summary>
        public static bool Valid = false;

        /// <summary>
        /// RSN Information Element version.
        /// </summary>
        public static ushort Version = 0;

        /// <summary>
        /// Group Cipher Suite type.
        /// </summary>
        public static uint GroupCipherSuite
        {
            get { return _GroupCipherSuite; }
            set
            {
                _GroupCipherSuite = value;
                uint oui = _GroupCipherSuite & 0xffffff;
                // A suite is matched when its low 24 bits equal this constant; dividing by
                // 0xffffff then yields the top byte, so 0x04ac0f00 gives 4, which GetSuite names
                // CCMP.
                if (oui == 0xac0f00)
                {
                    GetSuite(_GroupCipherSuite / 0xffffff);
                    GroupCipherSuiteString = GetSuiteString;
                }
                else
                    GroupCipherSuiteString = "Vendor Specific";
            }
        }

        /// <summary>
        /// String representations for the Group Cipher Suite.
        /// </summary>
        public static string GroupCipherSuiteString = "";
        /// <summary>
        /// Set to the current loop index while LoadData reads the suite lists.
        /// </summary>
        public static ushort ThisIndex = 0;
        public static ushort PairwiseCipherSuiteCount = 0;
        public static uint[] PairwiseCipherSuiteList = new uint[8];
        public static string[] PairwiseCipherSuiteStrings = new string[8];
		
		/// <summary>
        /// Update the string representations whenever the Pairwise Cipher 
        /// Suite values are changed.
        /// </summary>
        public static void UpdatePairwiseStrings()
        {
            for (ushort i = 0; i < Math.Min(PairwiseCipherSuiteCount, (ushort)8); i++)
            {
                uint oui = PairwiseCipherSuiteList[i] & 0xffffff;
                PairwiseCipherSuiteStrings[i] = "";
                if (oui == 0xac0f00)
                {
                    GetSuite(PairwiseCipherSuiteList[i] / 0xffffff);
                    PairwiseCipherSuiteStrings[i] = GetSuiteString;
                }
                else
                    PairwiseCipherSuiteStrings[i] = "Vendor Specific";
            }
        }

        /// <summary>
        /// Update the string representations whenever the AKM 
        /// Suite values are changed.
        /// </summary>
        public static void UpdateAKMStrings()
        {
            for (ushort i = 0; i < Math.Min(AKMSuiteCount, (ushort)8); i++)
            {

                uint oui = AKMSuiteList[i] & 0xffffff;
                AKMSuiteStrings[i] = "";
                if (oui == 0xac0f00)
                {
                    // AKM values use the AKM name table instead, so 0x02ac0f00 yields 2 and the
                    // name PSK.
                    GetAKMSuite(AKMSuiteList[i] / 0xffffff);
                    AKMSuiteStrings[i] = GetSuiteString;
                }
                else
                    AKMSuiteStrings[i] = "Vendor Specific";
            }
        }

        /// <summary>
        /// Backing field for Capabilities; writing cap directly skips the bit-field update.
        /// </summary>
        public static ushort cap = 0;
        public static ushort Capabilities
        {
            get { return cap; }
            set
            {
                cap = value;
                // Bits split as bit 0 PreAuth, bit 1 NoPair, bits 2-3 PTKSA and bits 4-5 GTKSA;
                // for example 0x2C gives 0, 0, 3 and 2.
                PreAuth = (ushort)((cap & 0x1));
                NoPair = (ushort)((cap & 0x2) / 0x2);
                PTKSA = (ushort)((cap & 0xC) / 0x4);
                GTKSA = (ushort)((cap & 0x30) / 0x10);
            }
        }

        public static ushort PreAuth = 0;
        public static ushort NoPair = 0;
        public static ushort PTKSA = 0;
        public static ushort GTKSA = 0;

        public static ushort PMKIDCount = 0;
        public static uint[] PMKIDList = new uint[32];


        private static void GetSuite(uint ThisSuite)
        {
            // A value without a case, such as 3, leaves the name as Reserved.
            GetSuiteString = "Reserved";
            switch (ThisSuite)
            {
                case CSS_UseGroup:
                    {
                        GetSuiteString = "Use Group Cipher Suite";
                        break;
                    }
                case CSS_WEP40:
                    {
                        GetSuiteString = "WEP-40";
                        break;
                    }
                case CSS_TKIP:
                    {
                        GetSuiteString = "TKIP";
                        break;
                    }
                case CSS_CCMP:
                    {
                        GetSuiteString = "CCMP";
                        break;
                    }
                case CSS_WEP104:
                    {
                        GetSuiteString = "WEP-104";
                        break;
                    }
            }
        }

        private static void GetAKMSuite(uint ThisSuite)
        {
            // Only 1 and 2 have AKM names; every other value, 0 included, reads as Reserved.
            GetSuiteString = "Reserved";
            switch (ThisSuite)
            {
                case AKMSS_RSNA_DEFAULT:
                    {
                        GetSuiteString = "RSNA DEFAULT";
                        break;
                    }
                case AKMSS_PSK:
                    {
                        GetSuiteString = "PSK";
                        break;
                    }
            }
        }

        
        public static string GetSuiteString = "";
    }
}
