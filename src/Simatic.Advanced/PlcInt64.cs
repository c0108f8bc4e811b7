using System;

namespace Simatic.Advanced
{
    /// <summary>
    /// Represents a LINT value (64 bit signed) in the PLC.
    /// </summary>
    public class PlcInt64 : PlcValue<Int64>
    {
        public PlcInt64(PlcIdentity identity) : this(identity, 0)
        { }

        public PlcInt64(PlcInt64Type type) : this(type, 0)
        { }

        public PlcInt64(PlcIdentity identity, Int64 value) : this(PlcInt64Type.Of(identity), value)
        { }

        public PlcInt64(PlcInt64Type type, Int64 value) : base(type, value)
        { }

        public PlcInt64(PlcIdentity identity, PlcName name) : this(identity, name, 0)
        { }

        public PlcInt64(PlcInt64Type type, PlcName name) : this(type, name, 0)
        { }

        public PlcInt64(PlcIdentity identity, PlcName name, Int64 value) : this(PlcInt64Type.Of(identity), name, value)
        { }

        public PlcInt64(PlcInt64Type type, PlcName name, Int64 value) : base(type, name, value)
        { }

        protected override long GetValueCore(PlcDeviceConnection connection)
        {
            this.Value = connection.ReadInt64((PlcInt64Type)this.Type);
            return this.Value;
        }

        protected override IPlcValue RelocateCore(PlcAddress address)
        {
            return new PlcInt64(address, this.Name, this.Value);
        }

        protected override void SetValueCore(PlcDeviceConnection connection, long value)
        {
            connection.WriteInt64((PlcInt64Type)this.Type, value);
            this.Value = value;
        }
    }
}
