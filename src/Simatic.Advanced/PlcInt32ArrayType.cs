using System;

namespace Simatic.Advanced
{
    /// <summary>
    /// Provides information on the PLC type ARRAY OF DINT.
    /// </summary>
    public class PlcInt32ArrayType : PlcArrayType
    {
        internal PlcInt32ArrayType(PlcTypeDefinition definition) : base(definition) { }

        public override object DefaultValue
        {
            get { return new Int32[this.Length]; }
        }

        public static new PlcInt32ArrayType Of(int length)
        {
            return (PlcInt32ArrayType)Of(PlcTypeCode.DInt, typeof(Int32), length);
        }
        public static new PlcInt32ArrayType Of(PlcIdentity identity, int length)
        {
            return (PlcInt32ArrayType)Of(PlcTypeCode.DInt, typeof(Int32), identity, length);
        }
        public static new PlcInt32ArrayType Of(PlcIdentity identity, PlcName name, int length)
        {
            return (PlcInt32ArrayType)Of(PlcTypeCode.DInt, typeof(Int32), identity, name, length);
        }

        public override IPlcEntity CreateEntity()
        {
            return new PlcInt32Array(this);
        }
    }
}
