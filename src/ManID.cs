/*
 * Maps the first three bytes of a captured address to a manufacturer name by binary-searching an
 * embedded resource of fixed 52-byte sorted records. Lookup builds a 24-bit target with GetTarget,
 * compares it with each probed record's hex key from GetKey, and returns that record's text
 * through GetData, or the target in decimal when nothing matches.
 */
using System;
using System.Text;
using System.IO;
using System.Reflection;
using System.Windows.Forms;


namespace ChameleonBAG
{ 
    class ManID
    {
        private ManID()
        {

        }

        public static string Lookup( byte[] rec )
        {
            string lookup = "";
            byte[] scratchpad = new byte[50];

            uint target = GetTarget(rec);


            Stream dbfile = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("ChameleonBAG.oui.manid");

            bool match = false;
            // Record indices are 1-based, so a probe seeks to (search - 1) * 52; the search ends
            // on a match or when the bounds cross.
            long LowIndex = 1;
            long HighIndex = dbfile.Length / 52;
            long search;
            uint testkey;


            do
            {
                search = (LowIndex + HighIndex) / 2;
                dbfile.Seek((search - 1) * 52, System.IO.SeekOrigin.Begin);
                // Only the first 50 bytes of a record are read: the six key characters and the
                // 42-character name.
                dbfile.Read(scratchpad, 0, 50);
                testkey = GetKey(scratchpad);
                if (target < testkey)
                    HighIndex = search - 1;
                else if (target > testkey)
                    LowIndex = search + 1;
                else
                {
                    match = true;
                    lookup = GetData(scratchpad);
                }

            } while (match == false && HighIndex >= LowIndex);
            dbfile.Close();


            if (match == false)
                lookup = target.ToString();

            return lookup;

        }

        private static string GetData(byte[] b)
        {
            System.Text.ASCIIEncoding AE = new System.Text.ASCIIEncoding();
            return AE.GetString( b, 6, 42 );
        }



        /// <summary>
        /// Converts from the captured BSSID to a target ready for 
        /// binary search.
        /// </summary>
        private static uint GetTarget( byte[] b)
        {
            // The bytes go in reversed with a zero top byte, so on a little-endian host b[0]
            // becomes most significant: 00 1A 2B gives 0x001A2B, or 6699.
            byte[] temp = new byte[4];
            temp[0] = b[2];
            temp[1] = b[1];
            temp[2] = b[0];
            temp[3] = 0;
            return BitConverter.ToUInt32(temp, 0);
        }

        /// <summary>
        /// Extract the shortened OUI from the input array, convert it
        /// to an integer, and return it for use in a binary search.
        /// </summary>
        private static uint GetKey( byte[] b )
        {
            System.Text.ASCIIEncoding AE = new System.Text.ASCIIEncoding();

            string hexOUI = AE.GetString(b, 0, 6);
            uint key = 0;

            try
            {
                // A key that is not valid hex is shown in a message box and compared as 0.
                key = uint.Parse(hexOUI, System.Globalization.NumberStyles.HexNumber);
            }
            catch(FormatException)
            {
                MessageBox.Show(hexOUI);
            }

            return key;
        }
    }
}
