/*
 * Holds a long PLC date-and-time value between the PlcDateTimeLongType bounds, with a static
 * 12-byte codec. The layout is a big-endian 16-bit year, then single bytes for month, day,
 * weekday, hour, minute and second, then a big-endian 32-bit count of nanoseconds within the
 * second. Reads from a connection go through the range-checked setter, and writes store the value
 * locally only after the device call returns.
 */
using System;
using System.Net;

namespace Simatic.Advanced
{
    public class PlcDateTimeLong : PlcValue<DateTime>
    {
        public PlcDateTimeLong(PlcIdentity identity) : this(identity, MinValue) { }

        public PlcDateTimeLong(PlcDateTimeLongType type) : this(type, MinValue) { }

        public PlcDateTimeLong(PlcIdentity identity, DateTime value) : this(PlcDateTimeLongType.Of(identity), value) { }

        public PlcDateTimeLong(PlcDateTimeLongType type, DateTime value) : base(type, value)
        {
            if (value < MinValue || value > MaxValue)
            {
                throw new ArgumentOutOfRangeException(StringTable.GetString(-305631823));
            }
        }

        public PlcDateTimeLong(PlcIdentity identity, PlcName name) : this(identity, name, MinValue) { }

        public PlcDateTimeLong(PlcDateTimeLongType type, PlcName name) : this(type, name, MinValue) { }

        public PlcDateTimeLong(PlcIdentity identity, PlcName name, DateTime value) : this(PlcDateTimeLongType.Of(identity), name, value) { }

        public PlcDateTimeLong(PlcDateTimeLongType type, PlcName name, DateTime value) : base(type, name, value)
        {
            if (value < MinValue || value > MaxValue)
            {
                throw new ArgumentOutOfRangeException(StringTable.GetString(-305631858));
            }
        }

        public static readonly DateTime MaxValue = PlcDateTimeLongType.MaxValue;

        public static readonly DateTime MinValue = PlcDateTimeLongType.MinValue;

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
                    throw new ArgumentOutOfRangeException(StringTable.GetString(-305631845));
                }
                base.Value = value;
            }
        }

        public static byte[] GetBytes(DateTime value)
        {
            byte[] array = new byte[12];
            // HostToNetworkOrder followed by BitConverter produces big-endian bytes whatever the
            // host's byte order.
            Array.Copy(BitConverter.GetBytes(IPAddress.HostToNetworkOrder((short)value.Year)), 0, array, 0, 2);
            array[2] = (byte)value.Month;
            array[3] = (byte)value.Day;
            // The weekday is stored as 1 for Sunday to 7 for Saturday and is ignored when
            // decoding.
            array[4] = (byte)((int)value.DayOfWeek + 1);
            array[5] = (byte)value.Hour;
            array[6] = (byte)value.Minute;
            array[7] = (byte)value.Second;
            // Ticks modulo 10,000,000 are the 100 ns units past the whole second, and multiplying
            // by 100 gives nanoseconds. Example: half a second is 5,000,000 ticks, which gives
            // 500,000,000 ns. The result is at most 999,999,900, so it fits in an int.
            Array.Copy(BitConverter.GetBytes(IPAddress.HostToNetworkOrder((int)(value.TimeOfDay.Ticks % 10000000L * 100L))), 0, array, 8, 4);
            return array;
        }

        public static DateTime GetDateTime(byte[] values)
        {
            // At least 12 bytes are required, and any extra bytes are ignored.
            ArgumentGuard.InRange<int>(values.Length, StringTable.GetString(-305631856), 12, int.MaxValue);
            ushort num = BigEndianCodec.ReadUInt16(values, 0);
            byte b = values[2];
            byte b2 = values[3];
            byte b3 = values[5];
            byte b4 = values[6];
            byte second = values[7];
            uint num2 = BigEndianCodec.ReadUInt32(values, 8);
            // More than 999,999,999 ns would spill into the next second, so such input is
            // rejected.
            if (num2 > 999999999U)
            {
                throw new FormatException(StringTable.GetString(-305631773));
            }
            // A zero year, month or day, as in an all-zero buffer, is raised to 1 so the DateTime
            // constructor accepts it.
            if (num == 0)
            {
                num = 1;
            }
            if (b == 0)
            {
                b = 1;
            }
            if (b2 == 0)
            {
                b2 = 1;
            }
            DateTime dateTime = new DateTime(num, b, b2, b3, b4, second);
            // Dividing by 100 turns nanoseconds back into ticks and drops any remainder below 100
            // ns.
            return dateTime.AddTicks(num2 / 100U);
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
            Value = connection.ReadDateTimeLong((PlcDateTimeLongType)Type);
            return Value;
        }

        protected override IPlcValue RelocateCore(PlcAddress address)
        {
            return new PlcDateTimeLong(address, Name, Value);
        }

        protected override void SetValueCore(PlcDeviceConnection connection, DateTime value)
        {
            connection.WriteDateTimeLong((PlcDateTimeLongType)Type, value);
            Value = value;
        }
    }
}
