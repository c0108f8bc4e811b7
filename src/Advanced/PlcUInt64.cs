/*
 * Represents one unsigned 64-bit PLC value and keeps a local copy of it in Value. Every
 * constructor ends in a base constructor that takes a type, with or without a name, and an
 * identity is first turned into a type through PlcUInt64Type.Of. Reads and writes go through the
 * connection and refresh the local copy.
 */
using System;

namespace Simatic.Advanced
{
    [CLSCompliant(false)]
    public class PlcUInt64 : PlcValue<UInt64>
    {
        public PlcUInt64(PlcIdentity identity) : this(identity, 0)
        { }

        public PlcUInt64(PlcUInt64Type type) : this(type, 0)
        { }

        public PlcUInt64(PlcIdentity identity, UInt64 value) : this(PlcUInt64Type.Of(identity), value)
        { }

        public PlcUInt64(PlcUInt64Type type, UInt64 value) : base(type, value)
        { }

        public PlcUInt64(PlcIdentity identity, PlcName name) : this(identity, name, 0)
        { }

        public PlcUInt64(PlcUInt64Type type, PlcName name) : this(type, name, 0)
        { }

        public PlcUInt64(PlcIdentity identity, PlcName name, UInt64 value) : this(PlcUInt64Type.Of(identity), name, value)
        { }

        public PlcUInt64(PlcUInt64Type type, PlcName name, UInt64 value) : base(type, name, value)
        { }

        protected override ulong GetValueCore(PlcDeviceConnection connection)
        {
            // The value read from the device replaces the cached Value before it is returned.
            this.Value = connection.ReadUInt64((PlcUInt64Type)this.Type);
            return this.Value;
        }

        protected override IPlcValue RelocateCore(PlcAddress address)
        {
            return new PlcUInt64(address, this.Name, this.Value);
        }

        protected override void SetValueCore(PlcDeviceConnection connection, ulong value)
        {
            // The device write happens first, so if it throws, the cached Value keeps its old
            // content.
            connection.WriteUInt64((PlcUInt64Type)this.Type, value);
            this.Value = value;
        }
    }
}
