using System;

namespace ChameleonBAG
{
    /// <summary>
    /// Holds what the HT capabilities (45) and HT information (61) elements of the last single MAC
    /// record carried.
    /// </summary>
    static class HTData
    {
        /// <summary>
        /// HT capabilities info field, the first two bytes of the capabilities element.
        /// </summary>
        public static ushort CapabilitiesInfo = 0;

        public static byte PrimaryChannel = 0;

        /// <summary>
        /// Bits 0-1 of the second byte of HT information: 0 none, 1 above, 3 below.
        /// </summary>
        public static byte SecondaryChannelOffset = 0;

        public static void LoadCapBlock( byte[] src, ushort index, ushort len )
        {
            if( len >= 2 )
                CapabilitiesInfo = BitConverter.ToUInt16( src, index );
        }

        public static void LoadInfoBlock( byte[] src, ushort index, ushort len )
        {
            if( len >= 1 )
                PrimaryChannel = src[index];
            if( len >= 2 )
                SecondaryChannelOffset = (byte)( src[index + 1] & 0x03 );
        }
    }
}
