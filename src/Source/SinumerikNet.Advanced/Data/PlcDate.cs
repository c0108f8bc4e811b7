/*
 * Holds a date-only PLC value, kept between the PlcDateType bounds. The Value setter checks the
 * range and drops the time of day. Reading from a connection passes the result through that
 * setter, so device values are also validated and truncated. Writing sends the value to the device
 * first and only then stores it locally.
 */
using System;

namespace Simatic.Advanced
{
    public class PlcDate : PlcValue<DateTime>
    {
        public PlcDate(PlcIdentity identity) : this(identity, MinValue) { }

        public PlcDate(PlcDateType type) : this(type, MinValue) { }

        public PlcDate(PlcIdentity identity, DateTime value) : this(PlcDateType.Of(identity), value) { }

        public PlcDate(PlcDateType type, DateTime value) : base(type, value)
        {
            if (value < MinValue || value > MaxValue)
            {
                throw new ArgumentOutOfRangeException(StringTable.GetString(-305631975));
            }
        }

        public PlcDate(PlcIdentity identity, PlcName name) : this(identity, name, MinValue) { }

        public PlcDate(PlcDateType type, PlcName name) : this(type, name, MinValue) { }

        public PlcDate(PlcIdentity identity, PlcName name, DateTime value) : this(PlcDateType.Of(identity), name, value) { }

        public PlcDate(PlcDateType type, PlcName name, DateTime value) : base(type, name, value)
        {
            if (value < MinValue || value > MaxValue)
            {
                throw new ArgumentOutOfRangeException(StringTable.GetString(-305631978));
            }
        }

        public static readonly DateTime MaxValue = PlcDateType.MaxValue;

        public static readonly DateTime MinValue = PlcDateType.MinValue;

        public override DateTime Value
        {
            get
            {
                return base.Value;
            }
            set
            {
                ArgumentGuard.NotNull(value, StringTable.GetString(-305629073), false);
                // The range check runs on the full value before truncation. Example: a value
                // carrying 14:30 is stored at midnight of the same day.
                if (value < MinValue || value > MaxValue)
                {
                    throw new ArgumentOutOfRangeException(StringTable.GetString(-305631901));
                }
                base.Value = value.Date;
            }
        }

        public override bool IsValidValue(object value)
        {
            bool flag = base.IsValidValue(value);
            if (flag)
            {
                // The cast holds only because the base check has already accepted the value.
                DateTime dateTime = (DateTime)value;
                flag = (dateTime >= MinValue && dateTime <= MaxValue);
            }
            return flag;
        }

        protected override DateTime GetValueCore(PlcDeviceConnection connection)
        {
            // Assigning through Value, instead of returning the connection's result directly,
            // applies the range check and the truncation.
            Value = connection.ReadDate((PlcDateType)Type);
            return Value;
        }

        protected override IPlcValue RelocateCore(PlcAddress address)
        {
            // Copies the current name and value into a new instance bound to the given address.
            return new PlcDate(address, Name, Value);
        }

        protected override void SetValueCore(PlcDeviceConnection connection, DateTime value)
        {
            // If the write throws, the local value stays as it was.
            connection.WriteDate((PlcDateType)Type, value);
            Value = value;
        }
    }
}
