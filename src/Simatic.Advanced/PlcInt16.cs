using System;

namespace Simatic.Advanced
{
    /// <summary>
    /// Represents an INT value (16 bit signed) in the PLC.
    /// </summary>
    public class PlcInt16 : PlcValue<Int16>
    {
        public PlcInt16(PlcIdentity identity) : this(identity, 0)
        { }

        public PlcInt16(PlcInt16Type type) : this(type, 0)
        { }

        public PlcInt16(PlcIdentity identity, Int16 value) : this(PlcInt16Type.Of(identity), value)
        { }

        public PlcInt16(PlcInt16Type type, Int16 value) : base(type, value)
        { }

        public PlcInt16(PlcIdentity identity, PlcName name) : this(identity, name, 0)
        { }

        public PlcInt16(PlcInt16Type type, PlcName name) : this(type, name, 0)
        { }

        public PlcInt16(PlcIdentity identity, PlcName name, Int16 value) : this(PlcInt16Type.Of(identity), name, value)
        { }

        public PlcInt16(PlcInt16Type type, PlcName name, Int16 value) : base(type, name, value)
        { }

        protected override short GetValueCore(PlcDeviceConnection connection)
        {
            this.Value = connection.ReadInt16((PlcInt16Type)this.Type);
            return this.Value;
        }

        protected override IPlcValue RelocateCore(PlcAddress address)
        {
            return new PlcInt16(address, this.Name, this.Value);
        }

        protected override void SetValueCore(PlcDeviceConnection connection, short value)
        {
            connection.WriteInt16((PlcInt16Type)this.Type, value);
            this.Value = value;
        }
    }
}
