/*
 * Type descriptor for date-only values. It fixes their range, their default and the entity class
 * they create. It maps identities to typed instances through the base Of with the Date code.
 * Relative is built once under a lock and reused for members not yet bound to an identity.
 */
using System;
using System.Diagnostics;

namespace Simatic.Advanced
{
    public class PlcDateType : PlcValueType
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static PlcDateType relative = null;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static object syncRoot = new object();

        internal PlcDateType(PlcTypeDefinition definition) : base(definition) { }

        /// <summary>
        /// Both bounds fall at midnight, which fits PlcDate storing only the date part.
        /// </summary>
        public static readonly DateTime MaxValue = new DateTime(2168, 12, 31, 0, 0, 0, 0);
        public static readonly DateTime MinValue = new DateTime(1990, 1, 1, 0, 0, 0, 0);

        public static PlcDateType Relative
        {
            get
            {
                lock (syncRoot)
                {
                    if (relative == null)
                    {
                        relative = (PlcDateType)Of(PlcTypeCode.Date, typeof(DateTime));
                    }
                }
                return relative;
            }
        }

        public override object DefaultValue
        {
            get { return MinValue; }
        }

        public static PlcDateType Of(PlcIdentity identity)
        {
            return (PlcDateType)Of(PlcTypeCode.Date, typeof(DateTime), identity);
        }

        public static PlcDateType Of(PlcIdentity identity, PlcName name)
        {
            return (PlcDateType)Of(PlcTypeCode.Date, typeof(DateTime), identity, name);
        }

        public override IPlcEntity CreateEntity()
        {
            // The new PlcDate starts at MinValue, which is also DefaultValue.
            return new PlcDate(this);
        }
    }
}
