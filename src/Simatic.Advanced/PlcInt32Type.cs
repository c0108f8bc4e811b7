using System;
using System.Diagnostics;

namespace Simatic.Advanced
{
    /// <summary>
    /// Provides information on the PLC type DINT (32 bit signed).
    /// </summary>
    public class PlcInt32Type : PlcValueType
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static PlcInt32Type? relativeType;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static object relativeTypeSync = new object();

        internal PlcInt32Type(PlcTypeDefinition definition) : base(definition) { }

        public static PlcInt32Type Relative
        {
            get
            {
                lock (relativeTypeSync)
                {
                    if (relativeType == null)
                    {
                        relativeType = (PlcInt32Type)Of(PlcTypeCode.DInt, typeof(Int32));
                    }
                }

                return relativeType;
            }
        }

        public override object DefaultValue
        {
            get { return 0; }
        }

        public static new PlcInt32Type Of(PlcIdentity identity)
        {
            return (PlcInt32Type)Of(PlcTypeCode.DInt, typeof(Int32), identity);
        }
        public static new PlcInt32Type Of(PlcIdentity identity, PlcName name)
        {
            return (PlcInt32Type)Of(PlcTypeCode.DInt, typeof(Int32), identity, name);
        }

        public override IPlcEntity CreateEntity()
        {
            return new PlcInt32(this);
        }
    }
}
