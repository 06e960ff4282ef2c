using System;

namespace ChameleonBAG
{
    /// <summary>
    /// Data contained in an OGP packet.
    /// 
    /// The methods and functions contained here are indended to either save, restore, and
    /// calculate information.  
    /// 
    /// When this class is first instantiated, the Milliseconds variable is unknown, and 
    /// we can use this to set the Year, Month, and Date fields to something invalid.
    /// 
    /// When this class loads, it will set the fields based on this class and are intended
    /// to be accessed when they are greater than zero.
    /// 
    /// </summary>
    public class GPSData
    {
        public byte LatitudeSign;
        public uint Latitude;
        public double LatDegrees;
        public int Longitude;
        public double LonDegrees;

        public byte AltitudeDirection;
        public uint Altitude;

        public byte SemiMajorUncertaintyValue;
        public byte SemiMinorUncertaintyValue;
        public byte MajorAxisOrientation;
        public byte AltitudeUncertaintyValue;
        public byte Confidence;
        public uint Speed;
        public uint Bearing;
        public ushort Week;
        public uint Milliseconds;
        public ushort Microseconds;
        public ushort Nanoseconds;
        public byte VisSats;
        public byte TrkSats;
        public ushort Dop;
        public ushort Status;
        public bool Lock2D = false;
        public bool Lock3D = false;

        public byte Hour;
        public byte Minute;
        public byte Second;

        public int Month;
        public int Day;
        public int Year;


        DateTime RefDate;

        public double WeekSeconds;
        public double SubWeekSeconds;

        /// <summary>
        /// Instantiate a GPSData Object based on an existing one,
        /// used by the file writing function to copy without a reference.
        /// </summary>
        /// 
        public GPSData(GPSData sd)
        {
            RefDate = new DateTime(1999, 8, 22, 0, 0, 0);
        }

        public GPSData()
        {
        }

        /// <summary>
        /// Fields are big-endian from offset 4 onward. A short buffer aborts partway through, and
        /// the exception is swallowed, so earlier fields keep their new values and later fields
        /// keep their old ones.
        /// </summary>
        public void Load(byte[] data, uint length)
        {

            try
            {
                int offset = 4;
                LatitudeSign = data[offset];
                offset++;
                Latitude = FlipUInt32(data, offset);
                offset += 4;


                // Scales a 31-bit fraction to 90 degrees, e.g. 2^30 gives 45.0. LatitudeSign is
                // not applied here.
                LatDegrees = Latitude * 90.0 / Math.Pow(2.0, 31.0);


                Longitude = FlipInt32(data, offset);
                offset += 4;
                // Signed fraction of 180 degrees, e.g. -2^30 gives -90.0.
                LonDegrees = Longitude / Math.Pow(2.0, 31.0) * 180.0;


                AltitudeDirection = data[offset];
                offset++;
                Altitude = FlipUInt32(data, offset);
                offset += 4;

                SemiMajorUncertaintyValue = data[offset];
                offset++;
                SemiMinorUncertaintyValue = data[offset];
                offset++;
                MajorAxisOrientation = data[offset];
                offset++;
                AltitudeUncertaintyValue = data[offset];
                offset++;
                Confidence = data[offset];
                offset++;

                // Speed and heading are skipped, so Speed and Bearing are never filled by Load.
                offset += 3;	//Speed
                offset += 3;	//Heading

                Week = FlipUInt16(data, offset);
                offset += 2;
                Milliseconds = FlipUInt32(data, offset);
                offset += 4;
                Microseconds = FlipUInt16(data, offset);
                offset += 2;
                Nanoseconds = FlipUInt16(data, offset);
                offset += 2;


                UpdateDate();
                UpdateTime();

                VisSats = data[offset];
                offset++;
                TrkSats = data[offset];
                offset++;
                Dop = FlipUInt16(data, offset);
                offset += 2;
                offset += 4;	//Snr
                Status = FlipUInt16(data, offset);
                offset += 2;

                // Bit 7 of Status is the 3D lock and bit 6 is the 2D lock.
                if ((Status & 0x0080) != 0) Lock3D = true;
                else Lock3D = false;
                if ((Status & 0x0040) != 0) Lock2D = true;
                else Lock2D = false;

            }
            catch
            {
            }
        }

        private void UpdateDate()
        {
            /*
             * The week and milliseconds are calculated from a reference point.
             * First, calculate the reference points in those formats, and then
             * create a new DateTime class based on the reference.  Add the difference
             * to it, and then parse that class to the month, date, and year variables.
             */

            WeekSeconds = Week * 7*24*60*60;
            // Week is counted from this epoch. The week count is added in seconds, then the whole
            // seconds of Milliseconds.
            DateTime Mark = new DateTime(1999, 8, 22);
            Mark = Mark.AddSeconds(WeekSeconds);
            // Integer division drops the sub-second part before the value is added.
            SubWeekSeconds = Milliseconds / 1000;
            Mark = Mark.AddSeconds(SubWeekSeconds);
            Month = Mark.Month;
            Day = Mark.Day;
            Year = Mark.Year;
        }

        private void UpdateTime()
        {
            // Milliseconds is taken as time into the week, so wrapping by 24 hours gives the time
            // of day. For example 90061000 gives 01:01:01.
            Hour = (byte)((Milliseconds / (60 * 60 * 1000)) % 24);
            Minute = (byte)((Milliseconds / (60 * 1000)) % 60);
            Second = (byte)((Milliseconds / (1000)) % 60);
        }

        /// <summary>
        /// Reverses big-endian bytes for BitConverter. This assumes a little-endian host.
        /// </summary>
        private uint FlipUInt32(byte[] data, int pos)
        {
            byte[] temp = new byte[4];
            temp[0] = data[pos + 3];
            temp[1] = data[pos + 2];
            temp[2] = data[pos + 1];
            temp[3] = data[pos];
            return BitConverter.ToUInt32(temp, 0);
        }
        private int FlipInt32(byte[] data, int pos)
        {
            byte[] temp = new byte[4];
            temp[0] = data[pos + 3];
            temp[1] = data[pos + 2];
            temp[2] = data[pos + 1];
            temp[3] = data[pos];
            return BitConverter.ToInt32(temp, 0);
        }
        private ushort FlipUInt16(byte[] data, int pos)
        {
            byte[] temp = new byte[2];
            temp[0] = data[pos + 1];
            temp[1] = data[pos];
            return BitConverter.ToUInt16(temp, 0);
        }
    }
}
