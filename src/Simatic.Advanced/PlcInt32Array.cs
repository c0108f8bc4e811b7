using System;

namespace Simatic.Advanced
{
    /// <summary>
    /// Represents an ARRAY OF DINT in the PLC.
    /// </summary>
    public class PlcInt32Array : PlcArray<Int32, PlcInt32>
    {
        public PlcInt32Array(PlcInt32ArrayType type) :
            base(type, new Int32[0])
        { }
        public PlcInt32Array(PlcIdentity identity, int length) : this(PlcInt32ArrayType.Of(identity, length))
        { }
        public PlcInt32Array(PlcIdentity identity, params Int32[] values) : this(PlcInt32ArrayType.Of(identity, values.Length), values)
        { }
        public PlcInt32Array(PlcInt32ArrayType type, params Int32[] values) :
            base(type, values)
        { }
        public PlcInt32Array(PlcIdentity identity, PlcName name, Int32 length) :
            base(PlcInt32ArrayType.Of(identity, length), name, new Int32[0])
        { }
        public PlcInt32Array(PlcIdentity identity, PlcName name, params Int32[] values) :
            base(PlcInt32ArrayType.Of(identity, values.Length), name, values)
        { }
        public PlcInt32Array(PlcInt32ArrayType type, PlcName name, params Int32[] values) :
            base(type, name, values)
        { }

        protected override PlcInt32 GetElementCore(Int32 index)
        {
            var type = (PlcInt32Type)this.Type.GetElementType(index);
            var name = String.Format("{0}[{1}]", this.Name, index);
            return new PlcInt32(type, name, this[index]);
        }

        protected override Int32[] GetValueCore(PlcDeviceConnection connection)
        {
            var v = connection.ReadInt32((PlcInt32ArrayType)this.Type);
            var i = this.Value; 
            
            Array.Copy(v, i, Math.Min(v.Length, i.Length));
            return this.Value;
        }

        protected override IPlcValue RelocateCore(PlcAddress address)
        {
            return new PlcInt32Array(address, this.Name, (Int32[])this.Value.Clone());
        }

        protected override void SetValueCore(PlcDeviceConnection connection, Int32[] value)
        {
            connection.WriteInt32((PlcInt32ArrayType)this.Type, value);
            var v = this.Value;

            Array.Copy(value, v, Math.Min(value.Length, v.Length));
        }
    }
}
