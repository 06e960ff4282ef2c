using System;

namespace ChameleonBAG
{
    /// <summary>
    /// One sweep from a spectrum data record. FirstBin and Stride count bins of 0.05 MHz; the
    /// readings are kept in whole dB.
    /// </summary>
    public class SpectrumData
    {
        public uint FirstBin;
        public ushort Stride;
        public ushort Length;
        public short RefLevel;
        public ushort Samples;
        public short[] rssi = new short[0];

        public void Load( byte[] data, uint length )
        {
            FirstBin = BitConverter.ToUInt32( data, 0 );
            Stride = BitConverter.ToUInt16( data, 4 );
            Length = BitConverter.ToUInt16( data, 6 );
            RefLevel = BitConverter.ToInt16( data, 8 );
            Samples = BitConverter.ToUInt16( data, 10 );
            // Readings come in sixteenths of a dB, e.g. -1440 gives -90.
            rssi = new short[Length];
            for( int i = 0; i < Length; i++ )
                rssi[i] = (short)( BitConverter.ToInt16( data, 12 + i * 2 ) / 16 );
        }

        /// <summary>
        /// Resolution bandwidth in kHz for the sample count, e.g. 800 gives 100.
        /// </summary>
        public ushort GetResBW()
        {
            return SpectrumParms.Samples_To_ResBW( Samples );
        }

        /// <summary>
        /// Width of the sweep in MHz, e.g. 5 readings 4 bins apart give 1.0.
        /// </summary>
        public double Span()
        {
            return Length * Stride * 0.05;
        }

        public double Center()
        {
            return FirstBin * 0.05 + Span() / 2;
        }
    }
}
