/*
 * Type descriptor for date-and-time values. It fixes their range, their default and the entity
 * class they create. It maps identities to typed instances through the base Of with the DateTime
 * code. Relative is built once under a lock and reused for members not yet bound to an identity.
 */
using System;
using System.Diagnostics;

namespace Simatic.Advanced
{
    public class PlcDateTimeType : PlcValueType
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static PlcDateTimeType relative = null;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static object syncRoot = new object();

        internal PlcDateTimeType(PlcTypeDefinition definition) : base(definition) { }

        /// <summary>
        /// The 1990 to 2089 range matches the two-digit year window that PlcDateTime's byte codec
        /// can round trip.
        /// </summary>
        public static readonly DateTime MaxValue = new DateTime(2089, 12, 31, 23, 59, 59, 999);

        public static readonly DateTime MinValue = new DateTime(1990, 1, 1, 0, 0, 0, 0);

        public static PlcDateTimeType Relative
        {
            get
            {
                // The lock makes concurrent first calls build Relative only once.
                lock (syncRoot)
                {
                    if (relative == null)
                    {
                        relative = (PlcDateTimeType)Of(PlcTypeCode.DateTime, typeof(DateTime));
                    }
                }
                return relative;
            }
        }

        public override object DefaultValue
        {
            get { return MinValue; }
        }

        public static PlcDateTimeType Of(PlcIdentity identity)
        {
            return (PlcDateTimeType)Of(PlcTypeCode.DateTime, typeof(DateTime), identity);
        }

        public static PlcDateTimeType Of(PlcIdentity identity, PlcName name)
        {
            return (PlcDateTimeType)Of(PlcTypeCode.DateTime, typeof(DateTime), identity, name);
        }

        public override IPlcEntity CreateEntity()
        {
            return new PlcDateTime(this);
        }
    }
}
