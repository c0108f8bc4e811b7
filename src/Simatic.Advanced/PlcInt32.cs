using System;

namespace Simatic.Advanced
{
    /// <summary>
    /// Represents a DINT value (32 bit signed) in the PLC.
    /// </summary>
    public class PlcInt32 : PlcValue<Int32>
    {
        public PlcInt32(PlcIdentity identity) : this(identity, 0)
        { }

        public PlcInt32(PlcInt32Type type) : this(type, 0)
        { }

        public PlcInt32(PlcIdentity identity, Int32 value) : this(PlcInt32Type.Of(identity), value)
        { }

        public PlcInt32(PlcInt32Type type, Int32 value) : base(type, value)
        { }

        public PlcInt32(PlcIdentity identity, PlcName name) : this(identity, name, 0)
        { }

        public PlcInt32(PlcInt32Type type, PlcName name) : this(type, name, 0)
        { }

        public PlcInt32(PlcIdentity identity, PlcName name, Int32 value) : this(PlcInt32Type.Of(identity), name, value)
        { }

        public PlcInt32(PlcInt32Type type, PlcName name, Int32 value) : base(type, name, value)
        { }

        protected override int GetValueCore(PlcDeviceConnection connection)
        {
            this.Value = connection.ReadInt32((PlcInt32Type)this.Type);
            return this.Value;
        }

        protected override IPlcValue RelocateCore(PlcAddress address)
        {
            return new PlcInt32(address, this.Name, this.Value);
        }

        protected override void SetValueCore(PlcDeviceConnection connection, int value)
        {
            connection.WriteInt32((PlcInt32Type)this.Type, value);
            this.Value = value;
        }
    }
}
