/*
 * Defines the time-of-day value type, whose values are TimeSpans from 00:00:00.000 to 23:59:59.999
 * with midnight as the default. Relative returns one shared instance that is built on first use.
 * Of builds instances tied to an identity and, optionally, a name. CreateEntity produces a
 * PlcTimeOfDay bound to this type.
 */
using System;

namespace Simatic.Advanced
{
    public class PlcTimeOfDayType : PlcValueType
    {
        public static readonly TimeSpan MaxValue = new TimeSpan(0, 23, 59, 59, 999);

        public static readonly TimeSpan MinValue = new TimeSpan(0, 0, 0, 0, 0);
        
        private static PlcTimeOfDayType? s_relative;
        private static readonly object s_syncRoot = new object();
        
        internal PlcTimeOfDayType(PlcTypeDefinition type)
            : base(type)
        {
        }

        public static PlcTimeOfDayType Relative
        {
            get
            {
                // The lock makes sure that concurrent first calls build and cache a single
                // instance; later calls return the cached one.
                lock (s_syncRoot)
                {
                    s_relative ??= (PlcTimeOfDayType)PlcType.Of(PlcTypeCode.TimeOfDay, typeof(TimeSpan));
                }

                return s_relative;
            }
        }


        public override object DefaultValue
        {
            get
            {
                return MinValue;
            }
        }


        public static PlcTimeOfDayType Of(PlcIdentity identity)
        {
            return (PlcTimeOfDayType)PlcType.Of(PlcTypeCode.TimeOfDay, typeof(TimeSpan), identity);
        }

        public static PlcTimeOfDayType Of(PlcIdentity identity, PlcName name)
        {
            return (PlcTimeOfDayType)PlcType.Of(PlcTypeCode.TimeOfDay, typeof(TimeSpan), identity, name);
        }

        public override IPlcEntity CreateEntity()
        {
            return new PlcTimeOfDay(this);
        }
    }
}
