/*
 * Describes the array type with LWord code and UInt64 elements, and creates PlcUInt64Array
 * entities for it. Each Of overload passes PlcTypeCode.LWord and UInt64 to the base factory and
 * casts the result, so that factory must return this class for that pair.
 */
using System;

namespace Simatic.Advanced
{
    [CLSCompliant(false)]
    public class PlcUInt64ArrayType : PlcArrayType
    {
        internal PlcUInt64ArrayType(PlcTypeDefinition definition) : base(definition) { }

        public override object DefaultValue
        {
            // Each read builds a fresh zero-filled array of Length elements.
            get { return new UInt64[this.Length]; }
        }

        public static new PlcUInt64ArrayType Of(int length)
        {
            return (PlcUInt64ArrayType)Of(PlcTypeCode.LWord, typeof(UInt64), length);
        }
        public static new PlcUInt64ArrayType Of(PlcIdentity identity, int length)
        {
            return (PlcUInt64ArrayType)Of(PlcTypeCode.LWord, typeof(UInt64), identity, length);
        }
        public static new PlcUInt64ArrayType Of(PlcIdentity identity, PlcName name, int length)
        {
            return (PlcUInt64ArrayType)Of(PlcTypeCode.LWord, typeof(UInt64), identity, name, length);
        }

        public override IPlcEntity CreateEntity()
        {
            return new PlcUInt64Array(this);
        }
    }
}
