/*
 * Represents one unsigned 16-bit PLC value and keeps a local copy of it in Value. Every
 * constructor ends in a base constructor that takes a type, with or without a name, and an
 * identity is first turned into a type through PlcUInt16Type.Of. Reads and writes go through the
 * connection and refresh the local copy.
 */
using System;

namespace Simatic.Advanced
{
    [CLSCompliant(false)]
    public class PlcUInt16 : PlcValue<UInt16>
    {
        public PlcUInt16(PlcIdentity identity) : this(identity, 0)
        { }

        public PlcUInt16(PlcUInt16Type type) : this(type, 0)
        { }

        public PlcUInt16(PlcIdentity identity, UInt16 value) : this(PlcUInt16Type.Of(identity), value)
        { }

        public PlcUInt16(PlcUInt16Type type, UInt16 value) : base(type, value)
        { }

        public PlcUInt16(PlcIdentity identity, PlcName name) : this(identity, name, 0)
        { }

        public PlcUInt16(PlcUInt16Type type, PlcName name) : this(type, name, 0)
        { }

        public PlcUInt16(PlcIdentity identity, PlcName name, UInt16 value) : this(PlcUInt16Type.Of(identity), name, value)
        { }

        public PlcUInt16(PlcUInt16Type type, PlcName name, UInt16 value) : base(type, name, value)
        { }

        protected override ushort GetValueCore(PlcDeviceConnection connection)
        {
            // The value read from the device replaces the cached Value before it is returned.
            this.Value = connection.ReadUInt16((PlcUInt16Type)this.Type);
            return this.Value;
        }

        protected override IPlcValue RelocateCore(PlcAddress address)
        {
            return new PlcUInt16(address, this.Name, this.Value);
        }

        protected override void SetValueCore(PlcDeviceConnection connection, ushort value)
        {
            // The device write happens first, so if it throws, the cached Value keeps its old
            // content.
            connection.WriteUInt16((PlcUInt16Type)this.Type, value);
            this.Value = value;
        }
    }
}
