/*
 * Describes the array type with DWord code and UInt32 elements, and creates PlcUInt32Array
 * entities for it. Each Of overload passes PlcTypeCode.DWord and UInt32 to the base factory and
 * casts the result, so that factory must return this class for that pair.
 */
using System;

namespace Simatic.Advanced
{
    [CLSCompliant(false)]
    public class PlcUInt32ArrayType : PlcArrayType
    {
        internal PlcUInt32ArrayType(PlcTypeDefinition definition) : base(definition) { }

        public override object DefaultValue
        {
            // Each read builds a fresh zero-filled array of Length elements.
            get { return new UInt32[this.Length]; }
        }

        public static new PlcUInt32ArrayType Of(int length)
        {
            return (PlcUInt32ArrayType)Of(PlcTypeCode.DWord, typeof(UInt32), length);
        }
        public static new PlcUInt32ArrayType Of(PlcIdentity identity, int length)
        {
            return (PlcUInt32ArrayType)Of(PlcTypeCode.DWord, typeof(UInt32), identity, length);
        }
        public static new PlcUInt32ArrayType Of(PlcIdentity identity, PlcName name, int length)
        {
            return (PlcUInt32ArrayType)Of(PlcTypeCode.DWord, typeof(UInt32), identity, name, length);
        }

        public override IPlcEntity CreateEntity()
        {
            return new PlcUInt32Array(this);
        }
    }
}
