using System;

namespace ChameleonBAG
{
    /// <summary>
    /// The band the device reports in a band data record. Edges are in steps of 0.2 MHz; the
    /// sweep settings in SpectrumParms count bins, a quarter step (0.05 MHz) each.
    /// </summary>
    public class RF
    {
        /// <summary>
        /// Band edges in steps; until a band record arrives the band is 2400 to 2500 MHz.
        /// </summary>
        public uint LowStep = 12000;
        public uint HighStep = 12500;

        public void Load( byte[] data, uint length )
        {
            LowStep = BitConverter.ToUInt32( data, 0 );
            HighStep = BitConverter.ToUInt32( data, 4 );
        }

        /// <summary>
        /// True when steps lies inside the band, edges included.
        /// </summary>
        public bool InBand( uint steps )
        {
            return steps >= LowStep && steps <= HighStep;
        }

        /// <summary>
        /// Converts bins to MHz, e.g. 48000 gives 2400.
        /// </summary>
        public double MHz( uint bins )
        {
            return bins * 0.05;
        }

        /// <summary>
        /// Converts MHz to the nearest number of bins, e.g. 2437 gives 48740.
        /// </summary>
        public uint StepCount( double MHz )
        {
            return (uint)Math.Round( MHz / 0.05 );
        }

        /// <summary>
        /// Clamps MHz into the band, kept lowMargin above the low edge and highMargin below the
        /// high edge.
        /// </summary>
        public double Normalize( double MHz, double lowMargin, double highMargin )
        {
            double low = LowStep * 0.2 + lowMargin;
            double high = HighStep * 0.2 - highMargin;
            return Math.Max( low, Math.Min( high, MHz ) );
        }

        public double Normalize( double MHz, double margin )
        {
            return Normalize( MHz, margin, margin );
        }
    }
}
