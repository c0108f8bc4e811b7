/*
 * Describes the LWord type that carries UInt64 values, either relative or tied to an identity, and
 * creates PlcUInt64 entities for it. One relative instance is built on first use and then shared.
 * The Of overloads ask the base factory for LWord with UInt64 and cast the result.
 */
using System;
using System.Diagnostics;

namespace Simatic.Advanced
{
    [CLSCompliant(false)]
    public class PlcUInt64Type : PlcValueType
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static PlcUInt64Type? relativeType;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static object relativeTypeSync = new object();

        internal PlcUInt64Type(PlcTypeDefinition definition) : base(definition) { }

        public static PlcUInt64Type Relative
        {
            get
            {
                // The lock makes concurrent first reads build and store only one relative
                // instance.
                lock (relativeTypeSync)
                {
                    if (relativeType == null)
                    {
                        relativeType = (PlcUInt64Type)Of(PlcTypeCode.LWord, typeof(UInt64));
                    }
                }

                return relativeType;
            }
        }

        public override object DefaultValue
        {
            // The literal 0ul boxes as a ulong rather than an int, so unboxing the value as ulong
            // succeeds.
            get { return 0ul; }
        }

        public static new PlcUInt64Type Of(PlcIdentity identity)
        {
            return (PlcUInt64Type)Of(PlcTypeCode.LWord, typeof(UInt64), identity);
        }
        public static new PlcUInt64Type Of(PlcIdentity identity, PlcName name)
        {
            return (PlcUInt64Type)Of(PlcTypeCode.LWord, typeof(UInt64), identity, name);
        }

        public override IPlcEntity CreateEntity()
        {
            return new PlcUInt64(this);
        }
    }
}
