/*
 * Type descriptor for long date-and-time values. It fixes their range, their default and the
 * entity class they create. It maps identities to typed instances through the base Of lookup with
 * the DateTimeLong code. Relative is an instance with no identity, built on first use, for members
 * that are not yet bound.
 */
using System;
using System.Diagnostics;

namespace Simatic.Advanced
{
    public class PlcDateTimeLongType : PlcValueType
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static volatile PlcDateTimeLongType relative = null;

        internal PlcDateTimeLongType(PlcTypeDefinition definition) : base(definition) { }

        public static readonly DateTime MaxValue = new DateTime(2262, 4, 11, 23, 47, 16).AddTicks(8547758L);

        public static readonly DateTime MinValue = new DateTime(1970, 1, 1, 0, 0, 0, 0);

        public static PlcDateTimeLongType Relative
        {
            get
            {
                // There is no lock here. Threads racing on first access may each call Of, and the
                // volatile field keeps whichever result is written last.
                if (relative == null)
                {
                    relative = (PlcDateTimeLongType)Of(PlcTypeCode.DateTimeLong, typeof(DateTime));
                }
                return relative;
            }
        }

        public override object DefaultValue
        {
            get { return MinValue; }
        }

        public static PlcDateTimeLongType Of(PlcIdentity identity)
        {
            return (PlcDateTimeLongType)Of(PlcTypeCode.DateTimeLong, typeof(DateTime), identity);
        }

        public static PlcDateTimeLongType Of(PlcIdentity identity, PlcName name)
        {
            return (PlcDateTimeLongType)Of(PlcTypeCode.DateTimeLong, typeof(DateTime), identity, name);
        }

        /// <summary>
        /// The new entity starts at MinValue, matching DefaultValue.
        /// </summary>
        public override IPlcEntity CreateEntity()
        {
            return new PlcDateTimeLong(this);
        }
    }
}
