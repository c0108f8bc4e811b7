/*
 * Describes the array type with Word code and UInt16 elements, and creates PlcUInt16Array entities
 * for it. Each Of overload passes PlcTypeCode.Word and UInt16 to the base factory and casts the
 * result, so that factory must return this class for that pair.
 */
using System;

namespace Simatic.Advanced
{
    [CLSCompliant(false)]
    public class PlcUInt16ArrayType : PlcArrayType
    {
        internal PlcUInt16ArrayType(PlcTypeDefinition definition) : base(definition) { }

        public override object DefaultValue
        {
            // Each read builds a fresh zero-filled array of Length elements.
            get { return new UInt16[this.Length]; }
        }

        public static new PlcUInt16ArrayType Of(int length)
        {
            return (PlcUInt16ArrayType)Of(PlcTypeCode.Word, typeof(UInt16), length);
        }
        public static new PlcUInt16ArrayType Of(PlcIdentity identity, int length)
        {
            return (PlcUInt16ArrayType)Of(PlcTypeCode.Word, typeof(UInt16), identity, length);
        }
        public static new PlcUInt16ArrayType Of(PlcIdentity identity, PlcName name, int length)
        {
            return (PlcUInt16ArrayType)Of(PlcTypeCode.Word, typeof(UInt16), identity, name, length);
        }

        public override IPlcEntity CreateEntity()
        {
            return new PlcUInt16Array(this);
        }
    }
}
