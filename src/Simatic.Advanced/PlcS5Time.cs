using System;
using System.Diagnostics;

namespace Simatic.Advanced
{
    /// <summary>
    /// <para>
    /// Represents a PLC time value.
    /// </para>
    /// </summary>
    public class PlcS5Time : PlcValue<TimeSpan>
    {
        /// <summary>
        /// The origin stays null until initializeOrigin sets it. Reading Origin while it is null
        /// throws InvalidOperationException from Nullable.Value.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PlcS5TimeOrigin? origin = null;

        /// <summary>
        /// <para>
        /// Represents max value for this type.
        /// </para>
        /// </summary>
        public static readonly TimeSpan MaxValue = PlcS5TimeType.MaxValue;

        /// <summary>
        /// <para>
        /// Represents min value for this type.
        /// </para>
        /// </summary>
        public static readonly TimeSpan MinValue = PlcS5TimeType.MinValue;

        /// <summary>
        /// <para>
        /// Initializes a new instance of the <see cref="PlcS5Time"/> class.
        /// </para>
        /// </summary>
        /// <param name="identity">The member identity.</param>
        /// <exception cref="ArgumentNullException"><paramref name="identity"/> is <see langword="null"/>.</exception>
        public PlcS5Time(PlcIdentity identity) : this(identity, MinValue) { }

        /// <summary>
        /// <para>
        /// Initializes a new instance of the <see cref="PlcS5Time"/> class.
        /// </para>
        /// </summary>
        /// <param name="type">The PLC time type.</param>
        /// <exception cref="ArgumentNullException"><paramref name="type"/> is <see langword="null"/>.</exception>
        public PlcS5Time(PlcS5TimeType type) : this(type, MinValue) { }

        /// <summary>
        /// <para>
        /// Initializes a new instance of the <see cref="PlcS5Time"/> class.
        /// </para>
        /// </summary>
        /// <param name="identity">The member identity.</param>
        /// <param name="value">The initial value.</param>
        /// <exception cref="ArgumentNullException"><paramref name="identity"/> is <see langword="null"/>.</exception>
        public PlcS5Time(PlcIdentity identity, TimeSpan value) : this(PlcS5TimeType.Of(identity), value) { }

        /// <summary>
        /// <para>
        /// Initializes a new instance of the <see cref="PlcS5Time"/> class.
        /// </para>
        /// </summary>
        /// <param name="type">The PLC time type.</param>
        /// <param name="value">The initial value.</param>
        /// <exception cref="ArgumentNullException"><paramref name="type"/> is <see langword="null"/>.</exception>
        public PlcS5Time(PlcS5TimeType type, TimeSpan value) : base(type, value)
        {
            // The base constructor has already run with this value when the range check executes.
            // The check limits the value to MinValue through MaxValue, 0 to 02:46:30.
            if (value < MinValue || value > MaxValue)
                throw new ArgumentOutOfRangeException(StringTable.GetString(-305634362));
            // The origin follows the initial value.
            initializeOrigin(value);
        }

        /// <summary>
        /// <para>
        /// Initializes a new instance of the <see cref="PlcS5Time"/> class.
        /// </para>
        /// </summary>
        /// <param name="identity">The member identity.</param>
        /// <param name="name">The member name.</param>
        /// <exception cref="ArgumentNullException"><paramref name="identity"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="name"/> is <see langword="null"/>.</exception>
        public PlcS5Time(PlcIdentity identity, PlcName name) : this(identity, name, MinValue) { }

        /// <summary>
        /// <para>
        /// Initializes a new instance of the <see cref="PlcS5Time"/> class.
        /// </para>
        /// </summary>
        /// <param name="type">The PLC time type.</param>
        /// <param name="name">The member name.</param>
        /// <exception cref="ArgumentNullException"><paramref name="type"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="name"/> is <see langword="null"/>.</exception>
        public PlcS5Time(PlcS5TimeType type, PlcName name) : this(type, name, MinValue) { }

        /// <summary>
        /// <para>
        /// Initializes a new instance of the <see cref="PlcS5Time"/> class.
        /// </para>
        /// </summary>
        /// <param name="identity">The member identity.</param>
        /// <param name="name">The member name.</param>
        /// <param name="value">The initial value.</param>
        /// <exception cref="ArgumentNullException"><paramref name="identity"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="name"/> is <see langword="null"/>.</exception>
        public PlcS5Time(PlcIdentity identity, PlcName name, TimeSpan value) : this(PlcS5TimeType.Of(identity), name, value) { }

        /// <summary>
        /// <para>
        /// Initializes a new instance of the <see cref="PlcS5Time"/> class.
        /// </para>
        /// </summary>
        /// <param name="type">The PLC time type.</param>
        /// <param name="name">The member name.</param>
        /// <param name="value">The initial value.</param>
        /// <exception cref="ArgumentNullException"><paramref name="type"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="name"/> is <see langword="null"/>.</exception>
        public PlcS5Time(PlcS5TimeType type, PlcName name, TimeSpan value) : base(type, name, value)
        {
            // This is the same bounds check as the unnamed constructor, also after the base
            // constructor.
            if (value < MinValue || value > MaxValue)
                throw new ArgumentOutOfRangeException(StringTable.GetString(-305634349));
            // The origin is set from the initial value.
            initializeOrigin(value);
        }

        /// <summary>
        /// <para>
        /// Returns the origin of this object.
        /// </para>
        /// </summary>
        public PlcS5TimeOrigin Origin => origin.Value;

        /// <summary>
        /// <para>
        /// Gets or sets the value of this object.
        /// </para>
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="value"/> is of the wrong range.</exception>
        public override TimeSpan Value
        {
            get
            {
                return base.Value;
            }
            set
            {
                // The check runs before base.Value, so this setter never stores a value outside
                // MinValue through MaxValue.
                if (value < MinValue || value > MaxValue)
                    throw new ArgumentOutOfRangeException(StringTable.GetString(-305635288));
                base.Value = value;
                // Every assignment recomputes the origin, so Origin always describes the current
                // value.
                initializeOrigin(value);
            }
        }

        /// <summary>
        /// <para>
        /// Checks whether the specified value is a valid value for this type or not.
        /// </para>
        /// </summary>
        /// <param name="value">The value to check.</param>
        /// <returns><see langword="true"/> if the value is a valid value for this type; <see langword="false"/> otherwise.</returns>
        public override bool IsValidValue(object value)
        {
            // The TimeSpan cast below runs only after the base check passes. This relies on the
            // base check to reject values that are not TimeSpan.
            bool valid = base.IsValidValue(value);
            if (valid)
            {
                TimeSpan time = (TimeSpan)value;
                valid = time >= MinValue && time <= MaxValue;
            }
            return valid;
        }

        /// <summary>
        /// <para>
        /// Returns the time corresponding to the PLC time specified.
        /// </para>
        /// </summary>
        /// <param name="value">A PLC time value.</param>
        /// <returns>The time corresponding to the PLC time specified.</returns>
        internal static TimeSpan DecodeS5Time(ushort value)
        {
            // The low 12 bits hold three BCD digits. For example, 0x2123 gives the digits 1, 2 and
            // 3.
            uint result = value & 0xfffu;
            // This is the units digit, bits 0–3.
            uint time = (result & 0xf) & 0xf;
            // The tens digit is in bits 4–7, and the hundreds digit is in bits 8–11. For 0x2123
            // the total is 3 + 20 + 100 = 123.
            time = time + (((result & 0xf0) >> 4) & 0xf) * 10;
            time = time + (((result & 0xf00) >> 8) & 0xf) * 100;
            // Only bits 12–13 select the origin, and bits 14–15 are masked off. For 0x2123 the
            // origin is 2, OneSecond, so the result is 123 s.
            PlcS5TimeOrigin origin = (PlcS5TimeOrigin)(((value & 0xf000) >> 12) & 3);
            if (origin == PlcS5TimeOrigin.TenMilliseconds)
                return TimeSpan.FromMilliseconds(time * 10.0);
            if (origin == PlcS5TimeOrigin.OneHundredMilliseconds)
                return TimeSpan.FromMilliseconds(time * 100.0);
            if (origin == PlcS5TimeOrigin.OneSecond)
                return TimeSpan.FromMilliseconds(time * 1000.0);
            if (origin == PlcS5TimeOrigin.TenSeconds)
                return TimeSpan.FromMilliseconds(time * 10000.0);
            return TimeSpan.Zero;
        }

        /// <summary>
        /// <para>
        /// Returns the PLC time corresponding to the time specified.
        /// </para>
        /// </summary>
        /// <param name="value">A time value.</param>
        /// <returns>The PLC time corresponding to the time specified.</returns>
        internal static ushort EncodeS5Time(TimeSpan value)
        {
            ushort val;
            int time;
            Range<TimeSpan> timeRange;
            PlcS5TimeOrigin? specifiedOrigin;
            // This stays null unless one of the four ranges below contains the value.
            specifiedOrigin = null;
            val = 0;
            // The ranges overlap and are tried finest first, so the finest base that fits wins.
            // For example, 5 s gets the 10 ms base.
            timeRange = PlcS5TimeRanges.TenMilliseconds;
            if (timeRange.Contains(value))
            {
                specifiedOrigin = PlcS5TimeOrigin.TenMilliseconds;
                // This counts whole 10 ms units, truncated.
                val = (ushort)(value.TotalMilliseconds / 10);
                // A remainder above half a unit rounds up. Exactly half rounds down, so 1235 ms
                // gives 123 and 1236 ms gives 124.
                if ((value.TotalMilliseconds % 10.0) > 5.0) val++;
            }
            else
            {
                // This range is reached only for values outside the 10 ms range.
                timeRange = PlcS5TimeRanges.OneHundredMilliseconds;
                if (timeRange.Contains(value))
                {
                    specifiedOrigin = PlcS5TimeOrigin.OneHundredMilliseconds;
                    // The count is in 100 ms units and is rounded the same way.
                    val = (ushort)(value.TotalMilliseconds / 100);
                    if ((value.TotalMilliseconds % 100.0) > 50.0) val++;
                }
                else
                {
                    timeRange = PlcS5TimeRanges.OneSecond;
                    if (timeRange.Contains(value))
                    {
                        specifiedOrigin = PlcS5TimeOrigin.OneSecond;
                        // The count is in whole seconds and is rounded the same way.
                        val = (ushort)(value.TotalMilliseconds / 1000);
                        if ((value.TotalMilliseconds % 1000.0) > 500.0) val++;
                    }
                    else
                    {
                        timeRange = PlcS5TimeRanges.TenSeconds;
                        if (timeRange.Contains(value))
                        {
                            specifiedOrigin = PlcS5TimeOrigin.TenSeconds;
                            // The count is in 10 s units and is rounded the same way.
                            val = (ushort)(value.TotalMilliseconds / 10000);
                            if ((value.TotalMilliseconds % 10000.0) > 5000.0) val++;
                        }
                    }
                }
            }
            // A value that lies in none of the four ranges leaves the origin unset and throws
            // here.
            if (!specifiedOrigin.HasValue)
                throw new ArgumentOutOfRangeException(StringTable.GetString(-305635291));
            time = 0;
            int temp;
            // The count is split into BCD digits. For 123, the hundreds digit 1 goes to bits 8–11.
            temp = (val / 100);
            time = (ushort)(temp << 8);
            val -= (ushort)(temp * 100);
            // The tens digit 2 goes to bits 4–7, leaving 3 as the units digit.
            temp = (val / 10);
            time |= (ushort)(temp << 4);
            val -= (ushort)(temp * 10);
            time |= val;
            // The origin goes into bits 12–15. For example, 123 with OneSecond gives 0x2123, which
            // is the value DecodeS5Time reads back as 123 s.
            return (ushort)((((ushort)specifiedOrigin.Value & 0xF) << 12) | time);
        }
        
        /// <summary>
        /// <para>
        /// Returns a copy of the member's value obtained from the device specified.
        /// </para>
        /// </summary>
        /// <param name="connection">The connection that performs the actual communication.</param>
        /// <returns>A copy of the member's value obtained from the device specified.</returns>
        /// <exception cref="ArgumentException">No local copy found for this member.</exception>
        protected override TimeSpan GetValueCore(PlcDeviceConnection connection)
        {
            // The result is assigned through the Value setter. An out-of-range device value throws
            // there, and a valid value updates the origin.
            Value = connection.ReadS5Time((PlcS5TimeType)Type);
            return Value;
        }

        /// <summary>
        /// <para>
        /// Returns a copy of the property relocated at the address specified.
        /// </para>
        /// </summary>
        /// <param name="address">The property address.</param>
        /// <returns>A copy of the property relocated at the address specified.</returns>
        protected override IPlcValue RelocateCore(PlcAddress address)
        {
            // The relocated copy keeps the name and value. Its constructor checks the range again
            // and recomputes the origin.
            return new PlcS5Time(address, Name, Value);
        }

        /// <summary>
        /// <para>
        /// Sets the member's value on the device specified.
        /// </para>
        /// </summary>
        /// <param name="connection">The connection that performs the actual communication.</param>
        /// <param name="value">The value to set.</param>
        /// <exception cref="ArgumentException">No local copy found for this member.</exception>
        protected override void SetValueCore(PlcDeviceConnection connection, TimeSpan value)
        {
            // The write happens first. If it throws, the local value and origin stay unchanged.
            connection.WriteS5Time((PlcS5TimeType)Type, value);
            Value = value;
        }

        /// <summary>
        /// The origin is taken from the first range that contains the value, finest first. Values
        /// below 10 ms, zero included, get TenMilliseconds. A value in no range leaves the origin
        /// null.
        /// </summary>
        private void initializeOrigin(TimeSpan value)
        {
            // TenMilliseconds is the default origin
            if (value < PlcS5TimeRanges.TenMilliseconds.Start)
                origin = PlcS5TimeOrigin.TenMilliseconds;
            else if (PlcS5TimeRanges.TenMilliseconds.Contains(value))
                origin = PlcS5TimeOrigin.TenMilliseconds;
            else if (PlcS5TimeRanges.OneHundredMilliseconds.Contains(value))
                origin = PlcS5TimeOrigin.OneHundredMilliseconds;
            else if (PlcS5TimeRanges.OneSecond.Contains(value))
                origin = PlcS5TimeOrigin.OneSecond;
            else if (PlcS5TimeRanges.TenSeconds.Contains(value))
                origin = PlcS5TimeOrigin.TenSeconds;
            else origin = null;
        }
    }
}
