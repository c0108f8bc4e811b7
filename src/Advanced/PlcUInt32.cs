/*
 * Represents one unsigned 32-bit PLC value and keeps a local copy of it in Value. Every
 * constructor ends in a base constructor that takes a type, with or without a name, and an
 * identity is first turned into a type through PlcUInt32Type.Of. Reads and writes go through the
 * connection and refresh the local copy.
 */
using System;

namespace Simatic.Advanced
{
    [CLSCompliant(false)]
    public class PlcUInt32 : PlcValue<UInt32>
    {
        public PlcUInt32(PlcIdentity identity) : this(identity, 0)
        { }

        public PlcUInt32(PlcUInt32Type type) : this(type, 0)
        { }

        public PlcUInt32(PlcIdentity identity, UInt32 value) : this(PlcUInt32Type.Of(identity), value)
        { }

        public PlcUInt32(PlcUInt32Type type, UInt32 value) : base(type, value)
        { }

        public PlcUInt32(PlcIdentity identity, PlcName name) : this(identity, name, 0)
        { }

        public PlcUInt32(PlcUInt32Type type, PlcName name) : this(type, name, 0)
        { }

        public PlcUInt32(PlcIdentity identity, PlcName name, UInt32 value) : this(PlcUInt32Type.Of(identity), name, value)
        { }

        public PlcUInt32(PlcUInt32Type type, PlcName name, UInt32 value) : base(type, name, value)
        { }

        protected override uint GetValueCore(PlcDeviceConnection connection)
        {
            // The value read from the device replaces the cached Value before it is returned.
            this.Value = connection.ReadUInt32((PlcUInt32Type)this.Type);
            return this.Value;
        }

        protected override IPlcValue RelocateCore(PlcAddress address)
        {
            return new PlcUInt32(address, this.Name, this.Value);
        }

        protected override void SetValueCore(PlcDeviceConnection connection, uint value)
        {
            // The device write happens first, so if it throws, the cached Value keeps its old
            // content.
            connection.WriteUInt32((PlcUInt32Type)this.Type, value);
            this.Value = value;
        }
    }
}
