/*
 * Describes the Word type that carries UInt16 values, either relative or tied to an identity, and
 * creates PlcUInt16 entities for it. One relative instance is built on first use and then shared.
 * The Of overloads ask the base factory for Word with UInt16 and cast the result.
 */
using System;
using System.Diagnostics;

namespace Simatic.Advanced
{
    [CLSCompliant(false)]
    public class PlcUInt16Type : PlcValueType
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static PlcUInt16Type? relativeType;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static object relativeTypeSync = new object();

        internal PlcUInt16Type(PlcTypeDefinition definition) : base(definition) { }

        public static PlcUInt16Type Relative
        {
            get
            {
                // The lock makes concurrent first reads build and store only one relative
                // instance.
                lock (relativeTypeSync)
                {
                    if (relativeType == null)
                    {
                        relativeType = (PlcUInt16Type)Of(PlcTypeCode.Word, typeof(UInt16));
                    }
                }

                return relativeType;
            }
        }

        public override object DefaultValue
        {
            // The cast boxes a ushort rather than an int, so unboxing the value as ushort
            // succeeds.
            get { return (ushort)0; }
        }

        public static new PlcUInt16Type Of(PlcIdentity identity)
        {
            return (PlcUInt16Type)Of(PlcTypeCode.Word, typeof(UInt16), identity);
        }
        public static new PlcUInt16Type Of(PlcIdentity identity, PlcName name)
        {
            return (PlcUInt16Type)Of(PlcTypeCode.Word, typeof(UInt16), identity, name);
        }

        public override IPlcEntity CreateEntity()
        {
            return new PlcUInt16(this);
        }
    }
}
