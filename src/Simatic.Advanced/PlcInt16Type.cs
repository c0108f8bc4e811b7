using System;
using System.Diagnostics;

namespace Simatic.Advanced
{
    /// <summary>
    /// Provides information on the PLC type INT (16 bit signed).
    /// </summary>
    public class PlcInt16Type : PlcValueType
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static PlcInt16Type? relativeType;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static object relativeTypeSync = new object();

        internal PlcInt16Type(PlcTypeDefinition definition) : base(definition) { }

        public static PlcInt16Type Relative
        {
            get
            {
                lock (relativeTypeSync)
                {
                    if (relativeType == null)
                    {
                        relativeType = (PlcInt16Type)Of(PlcTypeCode.Int, typeof(Int16));
                    }
                }

                return relativeType;
            }
        }

        public override object DefaultValue
        {
            get { return (short)0; }
        }

        public static new PlcInt16Type Of(PlcIdentity identity)
        {
            return (PlcInt16Type)Of(PlcTypeCode.Int, typeof(Int16), identity);
        }
        public static new PlcInt16Type Of(PlcIdentity identity, PlcName name)
        {
            return (PlcInt16Type)Of(PlcTypeCode.Int, typeof(Int16), identity, name);
        }

        public override IPlcEntity CreateEntity()
        {
            return new PlcInt16(this);
        }
    }
}
