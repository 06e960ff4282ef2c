using System;

namespace ChameleonBAG
{
    /// <summary>
    /// Class for maintaining dynamic Spectrum Parameters, and converting reply formats
    /// </summary>
    /// <remarks>
    /// This class encodes settings into frequencies, and decodes register information into
    /// tunable frequencies.
    /// </remarks>
    public class SpectrumParms
    {

        /// <summary>
        /// Constructor to create default settings.  The defaults are set on the field, and will
        /// auto adjust once the RF class has been established.
        /// </summary>
        public SpectrumParms()
        {
        }


        /// <summary>
        /// Create a copy of an existing SpectrumParms object
        /// </summary>
        /// <param name="sp">SpectrumParms object to copy information from</param>
        public SpectrumParms(SpectrumParms sp)
        {

        }




        /// <summary>
        /// Spectrum Range
        /// </summary>
        public uint CenterHz = 2450000000;
        public uint SpanHz = 100000000;
        public uint StartHz = 2400000000;
        public uint StopHz = 2500000000;

        /// <summary>
        /// Fields representing the trigger settings
        /// </summary>
        public ushort Flags = (1<<3)|(1<<2);
        public short TriggerPower = -80;
        public ushort TriggerDelay = 0;

        public short RefLevel = -70;
        public byte Ranges = 1;
        /// <summary>
        /// Bins appear to count quarter steps; Validate divides by 4 before its band check.
        /// </summary>
        public uint StartBin = 12000 * 4;
        public uint NumberOfBins = 500 * 4;
        public ushort Stride = 1;
        public ushort Samples = 800;
        public ushort ResBW = 100;

        /// <summary>
        /// rf
        /// </summary>
        RF Rf;
        
        public void LoadRf( ref RF rf )
        {
            Rf = rf;
        }
 

        /// <summary>
        /// Check the USB feasibility of the current settings.  Only to make sure that 
        /// the endpoints are in band.  They do not have to be in band capability for the
        /// performance to be optimal. Link endpoints (High Recovery) to assure such operation.
        /// </summary>
        /// 
        public int Validate()
        {
            if (Rf == null)
                return -1;
            // Returns -1 when Rf is missing or either end of the sweep is outside the band.
            if (!Rf.InBand(StartBin/4))
                return -1;
            
            // The stop is the start plus bins times stride, e.g. (48000 + 2000*1)/4 = 12500.
            uint stop = (StartBin + (NumberOfBins*Stride))/4;
            if (!Rf.InBand(stop))
                return -1;
            
            return 0;
        }

        /// <summary>
        /// Set the spectrum center frequency.  Updates the StartBin and NumberOfBins.
        /// </summary>
        /// <param name="RequestedCenter">Frequency the center should be, in Hz</param>
        ///         
        public void SetCenterFrequency( double RequestedCenter )
        {
            // Rf must be loaded first; every setter below dereferences it.
            double ActualCenter = Rf.Normalize( RequestedCenter, 1.0 );
            double CurrentSpan = Rf.MHz(NumberOfBins * Stride);
            double NewSpan = AdjustSpan(ActualCenter, CurrentSpan);
            uint NewCenterFrequency = Rf.StepCount(ActualCenter);
            NumberOfBins = Rf.StepCount(NewSpan) / Stride;
            // Centres the bins on the new frequency. NumberOfBins/2 uses integer division, so an
            // odd count shifts the start down by half a bin.
            StartBin = NewCenterFrequency - (NumberOfBins / 2 * Stride);
        }


        /// <summary>
        /// Determine a feasible span to use based on the new center, and the nearest band edge.
        /// </summary>
        /// <param name="NewCenter">Sweep center</param>
        /// <param name="OldSpan">Old span, the maximum one to consider</param>
        public double AdjustSpan( double NewCenter, double OldSpan )
        {

            // Clamps each edge into the band and shrinks the span symmetrically until both halves
            // fit, so the centre is kept.
            double LowEdge = Rf.Normalize( NewCenter - OldSpan / 2, 0 );
            double HighEdge = Rf.Normalize( NewCenter + OldSpan / 2, 0 );

            double LowSpan = NewCenter - LowEdge;
            double HighSpan = HighEdge - NewCenter;

            double NewSpan = OldSpan;
            if( LowSpan * 2 < NewSpan )
                NewSpan = LowSpan * 2;
            if( HighSpan * 2 < NewSpan )
                NewSpan = HighSpan * 2;

            return NewSpan;
        }


        public void SetTriggerOn()
        {
            Flags |= (1 << 1) | (1 << 0);
        }

        public void SetTriggerOff()
        {
            Flags &= unchecked((ushort)~((1 << 1) | (1 << 0)));
        }

        public void SetTriggerValue(short power)
        {
            TriggerPower = power;
        }
        public void SetTriggerDelay(ushort delay)
        {
            TriggerDelay = delay;
        }

        /// <summary>
        /// Set the spectrum span.  Updates the StartBin and the NumberOfBins.
        /// </summary>
        /// <param name="RequestedSpan">Span in Hz</param>
        public void SetSpan(double RequestedSpan)
        {

            double SpanMHz = Rf.MHz(NumberOfBins * Stride);
            double CenterMHz = Rf.MHz(StartBin) + SpanMHz / 2;
            double NewSpan = AdjustSpan(CenterMHz, RequestedSpan);
            uint NewCenterFrequency = Rf.StepCount(CenterMHz);
            NumberOfBins = Rf.StepCount(NewSpan) / Stride;
            StartBin = NewCenterFrequency - (NumberOfBins / 2 * Stride);
        }




        /// <summary>
        /// Set the spectrum start frequency.  Updates the StartBin and NumberOfBins.
        /// </summary>
        public void SetStart(double RequestedStart )
        {
           // Keeps at least 2 units between start and stop through AdjustStop.
           double ActualStart = Rf.Normalize( RequestedStart, 0, 2 );
           double OtherEnd = AdjustStop( ActualStart );

           StartBin = Rf.StepCount( ActualStart );
           // Unsigned subtraction: it wraps if the stop maps below the start.
           NumberOfBins = (Rf.StepCount( OtherEnd ) - StartBin)/Stride;
        }

        /// <summary>
        /// Returns an acceptable start frequency
        /// </summary>
        /// <param name="NewStop">Proposed ending frequency</param>
        public double AdjustStart( double NewStop )
        {
            double Stop = Rf.MHz( StartBin );
            double OtherEnd = Rf.Normalize( NewStop - 2, 0, 2 );

            return Math.Min( OtherEnd, Stop );
        }

        /// <summary>
        /// Returns an acceptable stop frequency
        /// </summary>
        /// <param name="NewStart">Proposed start frequency</param>
        public double AdjustStop( double NewStart )
        {
            double Stop = Rf.MHz( StartBin + NumberOfBins*Stride );
            double OtherEnd = Rf.Normalize( NewStart + 2, 2, 0 );

            return Math.Max( OtherEnd, Stop );

        }


        /// <summary>
        /// Set the spectrum stop fequency.  Updates the StartBin and NumberOfBins
        /// </summary>
        public void SetStop( double RequestedStop )
        {
            double ActualStop = Rf.Normalize( RequestedStop, 2, 0 );
            double OtherEnd = AdjustStart( ActualStop );

            StartBin = Rf.StepCount( OtherEnd );
            NumberOfBins = (Rf.StepCount( ActualStop ) - StartBin)/Stride;
        }


        public void SetResBW(ushort value)
        {
            // Unknown bandwidths map to 1600 samples, but ResBW still stores the requested value.
            Samples = ResBW_To_Samples(value);
            ResBW = value;
        }

        public void SetRefLvl(short value)
        {
            RefLevel = value;
        }


        /// <summary>
        /// Given an input value, returns the RBW that is programmed for that range
        /// </summary>
        internal static ushort Samples_To_ResBW(int value)
        {
            switch (value)
            {
                case 80: return 1000;
                case 160: return 500;
                case 267: return 300;
                case 800: return 100;
                case 1600: return 50;
            }
            // Unlisted sample counts fall back to 50, the narrowest setting.
            return 50;
        }

        /// <summary>
        /// Given an input value, returns the number of samples required for that RBW
        /// </summary>
        private ushort ResBW_To_Samples(int value)
        {
            switch (value)
            {
                case 1000: return 80;
                case 500: return 160;
                case 300: return 267;
                case 100: return 800;
                case 50: return 1600;
            }
            return 1600;
        }
    }
}
