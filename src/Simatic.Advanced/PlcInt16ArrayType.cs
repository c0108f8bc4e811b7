using System;

namespace Simatic.Advanced
{
    /// <summary>
    /// Provides information on the PLC type ARRAY OF INT.
    /// </summary>
    public class PlcInt16ArrayType : PlcArrayType
    {
        internal PlcInt16ArrayType(PlcTypeDefinition definition) : base(definition) { }

        public override object DefaultValue
        {
            get { return new Int16[this.Length]; }
        }

        public static new PlcInt16ArrayType Of(int length)
        {
            return (PlcInt16ArrayType)Of(PlcTypeCode.Int, typeof(Int16), length);
        }
        public static new PlcInt16ArrayType Of(PlcIdentity identity, int length)
        {
            return (PlcInt16ArrayType)Of(PlcTypeCode.Int, typeof(Int16), identity, length);
        }
        public static new PlcInt16ArrayType Of(PlcIdentity identity, PlcName name, int length)
        {
            return (PlcInt16ArrayType)Of(PlcTypeCode.Int, typeof(Int16), identity, name, length);
        }

        public override IPlcEntity CreateEntity()
        {
            return new PlcInt16Array(this);
        }
    }
}
