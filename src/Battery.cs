using System;

namespace ChameleonBAG
{
    /// <summary>
    /// Class to handle Battery information.
    /// </summary>
    public static class Battery
    {
        /// <summary>
        /// File corresponds to a true unit if set.
        /// </summary>
        public static bool Accurate = false;
        
        /// <summary>
        /// User has power plugged in, ignore Voltage levels.
        /// </summary>
        public static bool ExtPower = false;
        
        /// <summary>
        /// File corresponds to captured file(s) "differently"
        /// </summary>
        public static bool Coulomb = false;
        /// <summary>
        /// Raw flag byte from the device: bit 0 sets Coulomb, bit 1 clears Accurate, bit 2 sets
        /// ExtPower. Every assignment rewrites all three booleans.
        /// </summary>
        private static byte flags;
        /// <summary>
        /// Holds all flags.
        /// </summary>
        public static byte Flags
        {
            get { return Battery.flags; }
            set
            {
                Battery.flags = value;
                if ((Battery.flags & 0x1) != 0)
                    Coulomb = true;
                else
                    Coulomb = false;

                // Inverted sense: a set bit 1 means the reading is not accurate.
                if ((Battery.flags & 0x2) != 0)
                    Accurate = false;
                else
                    Accurate = true;

                if ((Battery.flags & 0x4) != 0)
                    ExtPower = true;
                else
                    ExtPower = false;
            }
        }
        /// <summary>
        /// Set when the [corrected] battery percentage is under 16%.
        /// </summary>
        public static bool Low = false;
        /// <summary>
        /// Counts consecutive low-voltage readings; Low is only raised after five of them in a row.
        /// </summary>
        private static ushort LowCount = 0;
        private static ushort percent;
        /// <summary>
        /// Battery percentage.
        /// </summary>
        public static ushort Percent
        {
            get { return Battery.percent; }
            set
            {
                // Clamped to 100, so a raw 120 is stored as 100.
                Battery.percent = Math.Min(value, (ushort)100);

                // In Coulomb mode Low is left to the voltage paths; otherwise a percentage under
                // 16 alone decides it.
                if (Coulomb == false)
                {
                    if (Battery.percent < 16)
                        Low = true;
                    else
                        Low = false;
                }
            }
        }
        /// <summary>
        /// Voltage of the battery.
        /// </summary>
        private static ushort battery_voltage;
        public static ushort BatteryVoltage
        {
            get { return Battery.battery_voltage; }
            set
            {
                Battery.battery_voltage = value;
                // Under 3250 counts as a low reading unless external power is reported. Any good
                // reading resets the debounce count.
                if (Battery.battery_voltage < 3250 && ExtPower == false)
                    LowHit(true);
                else
                    LowHit(false);
            }
        }
        /// <summary>
        /// Voltage of the power supply.
        /// </summary>
        private static ushort supply_voltage;
        public static ushort SupplyVoltage
        {
            get { return Battery.supply_voltage; }
            set 
            {
                Battery.supply_voltage = value;
                // The supply threshold is 6500 on the same scale as LoadSupplyVoltage produces.
                if (Battery.supply_voltage < 6500 && ExtPower == false)
                    LowHit(true);
                else
                    LowHit(false);
            }
        }
        public static void LoadSupplyVoltage(ushort raw)
        {
            // Scales a reading out of 1024 steps to a full scale of 15500, e.g. raw 512 gives
            // 7750. The product is computed in int, so it cannot overflow for any ushort input.
            SupplyVoltage = (ushort)(raw * 15500 / 1024);
        }

        /// <summary>
        /// Debounce: the first five low hits keep Low false while counting; the sixth and later set
        /// it. A single good reading clears both.
        /// </summary>
        private static void LowHit(bool hit)
        {
            if (hit == true)
            {
                if (LowCount < 5)
                {
                    LowCount++;
                    Low = false;
                }
                else
                    Low = true;
            }
            else
            {
                Low = false;
                LowCount = 0;
            }
        }
    }
}
