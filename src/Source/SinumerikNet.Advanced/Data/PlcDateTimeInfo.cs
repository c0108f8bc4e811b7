/*
 * Describes a named date-and-time member whose initial value must lie between the PlcDateTimeType
 * bounds. Constructors without an identity or type bind to the shared Relative type, and those
 * without a value use MinValue. MakeAbsoluteMember binds a relative member to an identity, and
 * RelocateCore moves it to another type. Both copy the name and initial value.
 */
using System;

namespace Simatic.Advanced
{
    public class PlcDateTimeInfo : PlcValueInfo<DateTime>
    {
        public PlcDateTimeInfo(PlcName name) : this(name, PlcDateTimeType.MinValue) { }

        public PlcDateTimeInfo(PlcName name, DateTime initialValue) : this(PlcDateTimeType.Relative, name, initialValue) { }

        public PlcDateTimeInfo(PlcIdentity identity, PlcName name) : this(PlcDateTimeType.Of(identity), name, PlcDateTimeType.MinValue) { }

        public PlcDateTimeInfo(PlcIdentity identity, PlcName name, DateTime initialValue) : this(PlcDateTimeType.Of(identity), name, initialValue) { }

        public PlcDateTimeInfo(PlcDateTimeType type, PlcName name) : this(type, name, PlcDateTimeType.MinValue) { }

        public PlcDateTimeInfo(PlcDateTimeType type, PlcName name, DateTime initialValue) : base(type, name, initialValue)
        {
            if (initialValue < PlcDateTimeType.MinValue || initialValue > PlcDateTimeType.MaxValue)
            {
                throw new ArgumentOutOfRangeException(StringTable.GetString(-305631836));
            }
        }

        public override IPlcMemberInfo MakeAbsoluteMember(PlcIdentity identity)
        {
            ArgumentGuard.NotNull(identity, StringTable.GetString(-305632145), false);
            // Absolute members are returned unchanged, and the given identity is then not used.
            if (Type.IsAbsolute)
            {
                return this;
            }
            return new PlcDateTimeInfo((PlcDateTimeType)Type.MakeAbsoluteType(identity), Name, InitialValue);
        }

        protected override PlcMemberInfo RelocateCore(PlcType type)
        {
            return new PlcDateTimeInfo((PlcDateTimeType)type, Name, InitialValue);
        }
    }
}
