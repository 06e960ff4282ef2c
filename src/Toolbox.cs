using System;
using System.Text;

namespace ChameleonBAG
{
    /// <summary>
    /// Workhorse class for converting bytes to and from select radix types.  
    /// </summary>
    /// <remarks>
    /// This class provides functions encoding from the computers
    /// representation to bytes and permits
    /// extraction of bit fields along bit boundries.
    /// </remarks> 
    static class Toolbox
    {

        #region Public Functions

        public static void ToBytes(uint src, ref byte[] dest, short offset)
        {
            // Host byte order.
            byte[] temp = BitConverter.GetBytes(src);
            System.Buffer.BlockCopy(temp, 0, dest, offset, sizeof(uint));
        }

        /// <summary>
        /// This function accepts a ushort (native to the computer) and copies its
        /// two bytes into the destination array.
        /// </summary>
        /// <param name="src">Source of the data to convert</param>
        /// <param name="dest">Array receiving the bytes</param>
        /// <param name="offset">Position in dest to write to</param>
        public static void ToBytes( ushort src, ref byte[] dest, short offset)
        {
            byte[] temp = BitConverter.GetBytes(src);
            System.Buffer.BlockCopy(temp, 0, dest, offset, sizeof(ushort));
        }


        public static void ToBytes(short src, ref byte[] dest, short offset)
        {
            byte[] temp = BitConverter.GetBytes(src);
            System.Buffer.BlockCopy(temp, 0, dest, offset, sizeof(short));
        }


        public static bool ReturnBool( byte b, byte mask )
        {
            if( ( b & mask) != 0 )
                return true;
            else
                return false;
        }

        public static bool ReturnBool( uint b, uint mask )
        {
            if( ( b & mask ) != 0 )
                return true;
            else
                return false;
        }

        public static ushort BitsToUInt16( byte src, ushort start, ushort count )
        {
            // Extracts count bits starting at bit start, e.g. src 0xB4, start 2, count 3 gives 5.
            // A count of 16 or more does not give a full mask.
            return (ushort)(( src >> start ) & ( ( 1 << count ) - 1 ));
        }

        public static ushort BitsToUInt16( uint src, ushort start, ushort count )
        {
            return (ushort)(( src >> start ) & ( ( 1 << count ) - 1 ));
        }

        #endregion
    }
}
