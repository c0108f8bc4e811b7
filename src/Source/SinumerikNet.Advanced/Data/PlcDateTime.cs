/*
 * Holds a PLC date-and-time value kept between the PlcDateTimeType bounds, and offers a static
 * 8-byte codec. Encoding runs the two-digit year, month, day, hour, minute and second through
 * BcdConverter. It then stores milliseconds as three decimal digits in nibbles, with the weekday
 * in the last nibble. Decoding reverses this and ignores the weekday.
 */
using System;

namespace Simatic.Advanced
{
    public class PlcDateTime : PlcValue<DateTime>
    {
        public PlcDateTime(PlcIdentity identity) : this(identity, MinValue) { }

        public PlcDateTime(PlcDateTimeType type) : this(type, MinValue) { }

        public PlcDateTime(PlcIdentity identity, DateTime value) : this(PlcDateTimeType.Of(identity), value) { }

        public PlcDateTime(PlcDateTimeType type, DateTime value) : base(type, value)
        {
            if (value < MinValue || value > MaxValue)
            {
                throw new ArgumentOutOfRangeException(StringTable.GetString(-305631883));
            }
        }

        public PlcDateTime(PlcIdentity identity, PlcName name) : this(identity, name, MinValue) { }

        public PlcDateTime(PlcDateTimeType type, PlcName name) : this(type, name, MinValue) { }

        public PlcDateTime(PlcIdentity identity, PlcName name, DateTime value) : this(PlcDateTimeType.Of(identity), name, value) { }

        public PlcDateTime(PlcDateTimeType type, PlcName name, DateTime value) : base(type, name, value)
        {
            if (value < MinValue || value > MaxValue)
            {
                throw new ArgumentOutOfRangeException(StringTable.GetString(-305631934));
            }
        }

        public static readonly DateTime MaxValue = PlcDateTimeType.MaxValue;

        public static readonly DateTime MinValue = PlcDateTimeType.MinValue;

        public override DateTime Value
        {
            get
            {
                return base.Value;
            }
            set
            {
                ArgumentGuard.NotNull(value, StringTable.GetString(-305629073), false);
                if (value < MinValue || value > MaxValue)
                {
                    throw new ArgumentOutOfRangeException(StringTable.GetString(-305631905));
                }
                base.Value = value;
            }
        }

        public static byte[] GetBytes(DateTime value)
        {
            byte[] array = new byte[8];
            // Years before 2000 drop 1900 and later ones drop 2000, so 1995 gives 95 and 2045
            // gives 45. Decoding maps 90 to 99 back to the 1900s and 0 to 89 to the 2000s. Only
            // 1990 to 2089 survive a round trip, which is the range MinValue and MaxValue allow.
            if (value.Year < 2000)
            {
                array[0] = BcdConverter.GetBcd(value.Year - 1900);
            }
            else
            {
                array[0] = BcdConverter.GetBcd(value.Year - 2000);
            }
            array[1] = BcdConverter.GetBcd(value.Month);
            array[2] = BcdConverter.GetBcd(value.Day);
            array[3] = BcdConverter.GetBcd(value.Hour);
            array[4] = BcdConverter.GetBcd(value.Minute);
            array[5] = BcdConverter.GetBcd(value.Second);
            // Example: 987 ms puts 9 in the high nibble and 8 in the low nibble of byte 6, and 7
            // in the high nibble of byte 7.
            int num = value.Millisecond;
            int num2 = num / 100;
            array[6] = (byte)(num2 << 4);
            array[6] |= (byte)((num - num2 * 100) / 10);
            array[7] = (byte)(num % 10 << 4);
            // DayOfWeek counts Sunday as 0, so the stored weekday runs from 1 for Sunday to 7 for
            // Saturday.
            array[7] |= (byte)((byte)value.DayOfWeek + 1);
            return array;
        }

        public static DateTime GetDateTime(byte[] bcdValues)
        {
            // At least 8 bytes are required, and any extra bytes are ignored.
            ArgumentGuard.InRange<int>(bcdValues.Length, StringTable.GetString(-305631916), 8, int.MaxValue);
            int num = BcdConverter.ToInt32(bcdValues[0]);
            if (num < 90)
            {
                num += 2000;
            }
            else
            {
                num += 1900;
            }
            int num2 = BcdConverter.ToInt32(bcdValues[1]);
            int num3 = BcdConverter.ToInt32(bcdValues[2]);
            int num4 = BcdConverter.ToInt32(bcdValues[3]);
            int num5 = BcdConverter.ToInt32(bcdValues[4]);
            int num6 = BcdConverter.ToInt32(bcdValues[5]);
            // Rebuilds the millisecond from three nibbles. Example: byte 6 = 0x98 with 7 in the
            // high nibble of byte 7 gives 900 + 80 + 7 = 987. The weekday nibble is not read.
            int num7 = ((bcdValues[6] & 240) >> 4) * 100;
            int num8 = (bcdValues[6] & 15) * 10;
            int num9 = (bcdValues[7] & 240) >> 4;
            int millisecond = num7 + num8 + num9;
            if (num == 0)
            {
                num = 1;
            }
            // A zero month or day, as in an all-zero block, becomes 1 so the DateTime constructor
            // accepts it. Other out-of-range fields make that constructor throw
            // ArgumentOutOfRangeException.
            if (num2 == 0)
            {
                num2 = 1;
            }
            if (num3 == 0)
            {
                num3 = 1;
            }
            return new DateTime(num, num2, num3, num4, num5, num6, millisecond);
        }

        public override bool IsValidValue(object value)
        {
            bool flag = base.IsValidValue(value);
            if (flag)
            {
                DateTime dateTime = (DateTime)value;
                flag = (dateTime >= MinValue && dateTime <= MaxValue);
            }
            return flag;
        }

        protected override DateTime GetValueCore(PlcDeviceConnection connection)
        {
            // Goes through the Value setter, so a device value outside the range throws here.
            Value = connection.ReadDateTime((PlcDateTimeType)Type);
            return Value;
        }

        protected override IPlcValue RelocateCore(PlcAddress address)
        {
            return new PlcDateTime(address, Name, Value);
        }

        protected override void SetValueCore(PlcDeviceConnection connection, DateTime value)
        {
            // The device write happens first, and the local value changes only if it succeeds.
            connection.WriteDateTime((PlcDateTimeType)Type, value);
            Value = value;
        }
    }
}
