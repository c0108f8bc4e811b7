using System;

namespace Simatic.Advanced
{
    /// <summary>
    /// Converts between numbers and binary coded decimals (two decimal digits in one byte).
    /// </summary>
    internal static class BcdConverter
    {
        /// <summary>
        /// Returns the BCD byte of a number from 0 to 99.
        /// </summary>
        public static byte GetBcd(int value)
        {
            if (value < 0 || value > 99)
            {
                throw new ArgumentOutOfRangeException("value");
            }

            return (byte)(((value / 10) << 4) | (value % 10));
        }

        /// <summary>
        /// Returns the number held by a BCD byte.
        /// </summary>
        public static int ToInt32(byte value)
        {
            return (((value >> 4) & 0x0F) * 10) + (value & 0x0F);
        }
    }
}
