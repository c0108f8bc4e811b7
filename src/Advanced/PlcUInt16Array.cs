/*
 * Maps a fixed-length array of unsigned 16-bit values in device memory to a value object. The
 * array type fixes the address and length, and reads and writes go through the connection using
 * that type. Results are then mirrored into the local Value array, and element access produces
 * single values named by index.
 */
using System;

namespace Simatic.Advanced
{
    [CLSCompliant(false)]
    public class PlcUInt16Array : PlcArray<UInt16, PlcUInt16>
    {
        public PlcUInt16Array(PlcUInt16ArrayType type) :
            base(type, new UInt16[0])
        { }
        public PlcUInt16Array(PlcIdentity identity,int length) : this(PlcUInt16ArrayType.Of(identity, length))
        { }
        /// <summary>
        /// The length comes from values.Length, so passing three values declares a three-element
        /// array.
        /// </summary>
        public PlcUInt16Array(PlcIdentity identity, params UInt16[] values) : this(PlcUInt16ArrayType.Of(identity, values.Length), values)
        { }
        public PlcUInt16Array(PlcUInt16ArrayType type, params UInt16[] values) :
            base(type, values)
        { }
        public PlcUInt16Array(PlcIdentity identity, PlcName name, Int32 length) :
            base(PlcUInt16ArrayType.Of(identity, length), name, new UInt16[0])
        { }
        public PlcUInt16Array(PlcIdentity identity, PlcName name, params UInt16[] values) :
            base(PlcUInt16ArrayType.Of(identity, values.Length), name, values)
        { }
        public PlcUInt16Array(PlcUInt16ArrayType type, PlcName name, params UInt16[] values) :
            base(type, name, values)
        { }

        protected override PlcUInt16 GetElementCore(Int32 index)
        {
            var type = (PlcUInt16Type)this.Type.GetElementType(index);
            // For an array named "Speeds", index 2 gives "Speeds[2]".
            var name = String.Format("{0}[{1}]", this.Name, index);
            return new PlcUInt16(type, name, this[index]);
        }

        protected override UInt16[] GetValueCore(PlcDeviceConnection connection)
        {
            var v = connection.ReadUInt16((PlcUInt16ArrayType)this.Type);
            var i = this.Value; 
            
            // Only the overlapping prefix is copied, so Value keeps its length: a 10-element read
            // into an 8-element Value updates the first 8 and drops the rest.
            Array.Copy(v, i, Math.Min(v.Length, i.Length));
            return this.Value;
        }

        protected override IPlcValue RelocateCore(PlcAddress address)
        {
            // The clone keeps the relocated instance from sharing element storage with this one.
            return new PlcUInt16Array(address, this.Name, (UInt16[])this.Value.Clone());
        }

        protected override void SetValueCore(PlcDeviceConnection connection, UInt16[] value)
        {
            // The write comes before the local copy, so a write that throws leaves Value
            // unchanged.
            connection.WriteUInt16((PlcUInt16ArrayType)this.Type, value);
            var v = this.Value;

            Array.Copy(value, v, Math.Min(value.Length, v.Length));
        }
    }
}
