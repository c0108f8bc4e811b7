/*
 * Defines the time value type, a TimeSpan handled in the same shape as PlcTimeOfDayType. It has a
 * lazily cached relative instance, identity-bound instances from Of, MinValue as the default, and
 * PlcTime entities from CreateEntity.
 */
using System;

namespace Simatic.Advanced
{
    public class PlcTimeType : PlcValueType
    {
        /// <summary>
        /// 24 days 20:31:23.647 is 2,147,483,647 milliseconds, which is the largest signed 32-bit
        /// integer.
        /// </summary>
        public static readonly TimeSpan MaxValue = new TimeSpan(24, 20, 31, 23, 647);

        public static readonly TimeSpan MinValue = new TimeSpan(0, 0, 0, 0, 0);
        
        private static PlcTimeType? s_relative;
        private static readonly object s_syncRoot = new object();
        
        internal PlcTimeType(PlcTypeDefinition type)
            : base(type)
        {
        }

        public static PlcTimeType Relative
        {
            get
            {
                // Builds the shared relative type once, under the lock; every later call returns
                // that cached instance.
                lock (s_syncRoot)
                {
                    s_relative ??= (PlcTimeType)PlcType.Of(PlcTypeCode.Time, typeof(TimeSpan));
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


        public static PlcTimeType Of(PlcIdentity identity)
        {
            return (PlcTimeType)PlcType.Of(PlcTypeCode.Time, typeof(TimeSpan), identity);
        }

        public static PlcTimeType Of(PlcIdentity identity, PlcName name)
        {
            return (PlcTimeType)PlcType.Of(PlcTypeCode.Time, typeof(TimeSpan), identity, name);
        }

        public override IPlcEntity CreateEntity()
        {
            return new PlcTime(this);
        }
    }
}
