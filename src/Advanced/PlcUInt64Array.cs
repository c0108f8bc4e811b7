/*
 * Maps a fixed-length array of unsigned 64-bit values in device memory to a value object. The
 * constructors either derive the array type from an identity plus a length or value count, or take
 * a ready-made type. Connection reads and writes use that type, their results refresh the local
 * Value array in place, and elements are exposed as single values named by index.
 */
using System;

namespace Simatic.Advanced
{
    [CLSCompliant(false)]
    public class PlcUInt64Array : PlcArray<UInt64, PlcUInt64>
    {
        public PlcUInt64Array(PlcUInt64ArrayType type) :
            base(type, new UInt64[0])
        { }
        public PlcUInt64Array(PlcIdentity identity, int length) : this(PlcUInt64ArrayType.Of(identity, length))
        { }
        /// <summary>
        /// Passing values sizes the array type to match, so five values describe five elements.
        /// </summary>
        public PlcUInt64Array(PlcIdentity identity, params UInt64[] values) : this(PlcUInt64ArrayType.Of(identity, values.Length), values)
        { }
        public PlcUInt64Array(PlcUInt64ArrayType type, params UInt64[] values) :
            base(type, values)
        { }
        public PlcUInt64Array(PlcIdentity identity, PlcName name, Int32 length) :
            base(PlcUInt64ArrayType.Of(identity, length), name, new UInt64[0])
        { }
        public PlcUInt64Array(PlcIdentity identity, PlcName name, params UInt64[] values) :
            base(PlcUInt64ArrayType.Of(identity, values.Length), name, values)
        { }
        public PlcUInt64Array(PlcUInt64ArrayType type, PlcName name, params UInt64[] values) :
            base(type, name, values)
        { }

        protected override PlcUInt64 GetElementCore(Int32 index)
        {
            // Each element gets the type the array type reports for that index.
            var type = (PlcUInt64Type)this.Type.GetElementType(index);
            var name = String.Format("{0}[{1}]", this.Name, index);
            return new PlcUInt64(type, name, this[index]);
        }

        protected override UInt64[] GetValueCore(PlcDeviceConnection connection)
        {
            var v = connection.ReadUInt64((PlcUInt64ArrayType)this.Type);
            var i = this.Value; 
            
            // Copying in place keeps the Value array's identity and length, so a read returning
            // more elements than Value holds is cut off at Value's length.
            Array.Copy(v, i, Math.Min(v.Length, i.Length));
            return this.Value;
        }

        protected override IPlcValue RelocateCore(PlcAddress address)
        {
            // Relocation builds a new array at the given address with its own copy of the values.
            return new PlcUInt64Array(address, this.Name, (UInt64[])this.Value.Clone());
        }

        protected override void SetValueCore(PlcDeviceConnection connection, UInt64[] value)
        {
            connection.WriteUInt64((PlcUInt64ArrayType)this.Type, value);
            var v = this.Value;

            // A failed write stops before this copy, so the local values still hold what was last
            // read or written.
            Array.Copy(value, v, Math.Min(value.Length, v.Length));
        }
    }
}
