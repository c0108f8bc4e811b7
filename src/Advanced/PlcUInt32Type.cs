/*
 * Describes the DWord type that carries UInt32 values, either relative or tied to an identity, and
 * creates PlcUInt32 entities for it. One relative instance is built on first use and then shared.
 * The Of overloads ask the base factory for DWord with UInt32 and cast the result.
 */
using System;
using System.Diagnostics;

namespace Simatic.Advanced
{
    [CLSCompliant(false)]
    public class PlcUInt32Type : PlcValueType
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static PlcUInt32Type? relativeType;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static object relativeTypeSync = new object();

        internal PlcUInt32Type(PlcTypeDefinition definition) : base(definition) { }

        public static PlcUInt32Type Relative
        {
            get
            {
                // The lock makes concurrent first reads build and store only one relative
                // instance.
                lock (relativeTypeSync)
                {
                    if (relativeType == null)
                    {
                        relativeType = (PlcUInt32Type)Of(PlcTypeCode.DWord, typeof(UInt32));
                    }
                }

                return relativeType;
            }
        }

        public override object DefaultValue
        {
            // The literal 0u boxes as a uint rather than an int, so unboxing the value as uint
            // succeeds.
            get { return 0u; }
        }

        public static new PlcUInt32Type Of(PlcIdentity identity)
        {
            return (PlcUInt32Type)Of(PlcTypeCode.DWord, typeof(UInt32), identity);
        }
        public static new PlcUInt32Type Of(PlcIdentity identity, PlcName name)
        {
            return (PlcUInt32Type)Of(PlcTypeCode.DWord, typeof(UInt32), identity, name);
        }

        public override IPlcEntity CreateEntity()
        {
            return new PlcUInt32(this);
        }
    }
}
