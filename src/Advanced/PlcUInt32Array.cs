/*
 * Maps a fixed-length array of unsigned 32-bit values in device memory to a value object. The
 * array type sets the address and length used for each connection read and write. Values read or
 * written are copied into the existing local Value array, and each element can be exposed as its
 * own single value.
 */
using System;

namespace Simatic.Advanced
{
    [CLSCompliant(false)]
    public class PlcUInt32Array : PlcArray<UInt32, PlcUInt32>
    {
        public PlcUInt32Array(PlcUInt32ArrayType type) :
            base(type, new UInt32[0])
        { }
        public PlcUInt32Array(PlcIdentity identity, int length) : this(PlcUInt32ArrayType.Of(identity, length))
        { }
        public PlcUInt32Array(PlcIdentity identity, params UInt32[] values) : this(PlcUInt32ArrayType.Of(identity, values.Length), values)
        { }
        public PlcUInt32Array(PlcUInt32ArrayType type, params UInt32[] values) :
            base(type, values)
        { }
        /// <summary>
        /// The array type takes the given length while the local values start as an empty array.
        /// </summary>
        public PlcUInt32Array(PlcIdentity identity, PlcName name, Int32 length) :
            base(PlcUInt32ArrayType.Of(identity, length), name, new UInt32[0])
        { }
        public PlcUInt32Array(PlcIdentity identity, PlcName name, params UInt32[] values) :
            base(PlcUInt32ArrayType.Of(identity, values.Length), name, values)
        { }
        public PlcUInt32Array(PlcUInt32ArrayType type, PlcName name, params UInt32[] values) :
            base(type, name, values)
        { }

        protected override PlcUInt32 GetElementCore(Int32 index)
        {
            var type = (PlcUInt32Type)this.Type.GetElementType(index);
            // Element names append the index to the array name, for example "Totals[0]".
            var name = String.Format("{0}[{1}]", this.Name, index);
            return new PlcUInt32(type, name, this[index]);
        }

        protected override UInt32[] GetValueCore(PlcDeviceConnection connection)
        {
            var v = connection.ReadUInt32((PlcUInt32ArrayType)this.Type);
            var i = this.Value; 
            
            // The copy length is the smaller of the two lengths: if the read gives 4 elements and
            // Value holds 6, only the first 4 change and the last 2 keep their old contents.
            Array.Copy(v, i, Math.Min(v.Length, i.Length));
            return this.Value;
        }

        protected override IPlcValue RelocateCore(PlcAddress address)
        {
            // Copying the values means later changes to either instance do not affect the other.
            return new PlcUInt32Array(address, this.Name, (UInt32[])this.Value.Clone());
        }

        protected override void SetValueCore(PlcDeviceConnection connection, UInt32[] value)
        {
            // Value is updated only after WriteUInt32 returns, and only up to the shorter of the
            // two lengths.
            connection.WriteUInt32((PlcUInt32ArrayType)this.Type, value);
            var v = this.Value;

            Array.Copy(value, v, Math.Min(value.Length, v.Length));
        }
    }
}
