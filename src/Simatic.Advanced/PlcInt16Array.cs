using System;

namespace Simatic.Advanced
{
    /// <summary>
    /// Represents an ARRAY OF INT in the PLC.
    /// </summary>
    public class PlcInt16Array : PlcArray<Int16, PlcInt16>
    {
        public PlcInt16Array(PlcInt16ArrayType type) :
            base(type, new Int16[0])
        { }
        public PlcInt16Array(PlcIdentity identity,int length) : this(PlcInt16ArrayType.Of(identity, length))
        { }
        public PlcInt16Array(PlcIdentity identity, params Int16[] values) : this(PlcInt16ArrayType.Of(identity, values.Length), values)
        { }
        public PlcInt16Array(PlcInt16ArrayType type, params Int16[] values) :
            base(type, values)
        { }
        public PlcInt16Array(PlcIdentity identity, PlcName name, Int32 length) :
            base(PlcInt16ArrayType.Of(identity, length), name, new Int16[0])
        { }
        public PlcInt16Array(PlcIdentity identity, PlcName name, params Int16[] values) :
            base(PlcInt16ArrayType.Of(identity, values.Length), name, values)
        { }
        public PlcInt16Array(PlcInt16ArrayType type, PlcName name, params Int16[] values) :
            base(type, name, values)
        { }

        protected override PlcInt16 GetElementCore(Int32 index)
        {
            var type = (PlcInt16Type)this.Type.GetElementType(index);
            var name = String.Format("{0}[{1}]", this.Name, index);
            return new PlcInt16(type, name, this[index]);
        }

        protected override Int16[] GetValueCore(PlcDeviceConnection connection)
        {
            var v = connection.ReadInt16((PlcInt16ArrayType)this.Type);
            var i = this.Value; 
            
            Array.Copy(v, i, Math.Min(v.Length, i.Length));
            return this.Value;
        }

        protected override IPlcValue RelocateCore(PlcAddress address)
        {
            return new PlcInt16Array(address, this.Name, (Int16[])this.Value.Clone());
        }

        protected override void SetValueCore(PlcDeviceConnection connection, Int16[] value)
        {
            connection.WriteInt16((PlcInt16ArrayType)this.Type, value);
            var v = this.Value;

            Array.Copy(value, v, Math.Min(value.Length, v.Length));
        }
    }
}
