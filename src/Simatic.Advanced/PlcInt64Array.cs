using System;

namespace Simatic.Advanced
{
    /// <summary>
    /// Represents an ARRAY OF LINT in the PLC.
    /// </summary>
    public class PlcInt64Array : PlcArray<Int64, PlcInt64>
    {
        public PlcInt64Array(PlcInt64ArrayType type) :
            base(type, new Int64[0])
        { }
        public PlcInt64Array(PlcIdentity identity, int length) : this(PlcInt64ArrayType.Of(identity, length))
        { }
        public PlcInt64Array(PlcIdentity identity, params Int64[] values) : this(PlcInt64ArrayType.Of(identity, values.Length), values)
        { }
        public PlcInt64Array(PlcInt64ArrayType type, params Int64[] values) :
            base(type, values)
        { }
        public PlcInt64Array(PlcIdentity identity, PlcName name, Int32 length) :
            base(PlcInt64ArrayType.Of(identity, length), name, new Int64[0])
        { }
        public PlcInt64Array(PlcIdentity identity, PlcName name, params Int64[] values) :
            base(PlcInt64ArrayType.Of(identity, values.Length), name, values)
        { }
        public PlcInt64Array(PlcInt64ArrayType type, PlcName name, params Int64[] values) :
            base(type, name, values)
        { }

        protected override PlcInt64 GetElementCore(Int32 index)
        {
            var type = (PlcInt64Type)this.Type.GetElementType(index);
            var name = String.Format("{0}[{1}]", this.Name, index);
            return new PlcInt64(type, name, this[index]);
        }

        protected override Int64[] GetValueCore(PlcDeviceConnection connection)
        {
            var v = connection.ReadInt64((PlcInt64ArrayType)this.Type);
            var i = this.Value; 
            
            Array.Copy(v, i, Math.Min(v.Length, i.Length));
            return this.Value;
        }

        protected override IPlcValue RelocateCore(PlcAddress address)
        {
            return new PlcInt64Array(address, this.Name, (Int64[])this.Value.Clone());
        }

        protected override void SetValueCore(PlcDeviceConnection connection, Int64[] value)
        {
            connection.WriteInt64((PlcInt64ArrayType)this.Type, value);
            var v = this.Value;

            Array.Copy(value, v, Math.Min(value.Length, v.Length));
        }
    }
}
