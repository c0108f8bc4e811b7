/*
 * Describes a named member that holds a time-of-day TimeSpan. Every constructor chains into the
 * one that takes a type, and that one checks the initial value against the range from midnight to
 * 23:59:59.999. Overloads without a type use the shared relative type. Those given an identity get
 * their type from PlcTimeOfDayType.Of.
 */
using System;

namespace Simatic.Advanced
{
    public class PlcTimeOfDayInfo : PlcValueInfo<TimeSpan>
    {
        public PlcTimeOfDayInfo(PlcName name)
            : this(name, PlcTimeOfDayType.MinValue)
        {
        }

        public PlcTimeOfDayInfo(PlcName name, TimeSpan initialValue)
            : this(PlcTimeOfDayType.Relative, name, initialValue)
        {
        }

        public PlcTimeOfDayInfo(PlcIdentity identity, PlcName name)
            : this(PlcTimeOfDayType.Of(identity), name, PlcTimeOfDayType.MinValue)
        {
        }

        public PlcTimeOfDayInfo(PlcIdentity identity, PlcName name, TimeSpan initialValue)
            : this(PlcTimeOfDayType.Of(identity), name, initialValue)
        {
        }

        public PlcTimeOfDayInfo(PlcTimeOfDayType type, PlcName name)
            : this(type, name, PlcTimeOfDayType.MinValue)
        {
        }

        public PlcTimeOfDayInfo(PlcTimeOfDayType type, PlcName name, TimeSpan initialValue)
            : base(type, name, initialValue)
        {
            // This check runs after the base constructor, so an out-of-range value still aborts
            // construction. For example, one full day (24:00:00) is above MaxValue and is
            // rejected.
            if (initialValue < PlcTimeOfDayType.MinValue || initialValue > PlcTimeOfDayType.MaxValue)
            {
                throw new ArgumentOutOfRangeException(nameof(initialValue));
            }
        }

        public override IPlcMemberInfo MakeAbsoluteMember(PlcIdentity identity)
        {
            ArgumentGuard.NotNull(identity, nameof(identity), false);

            // A member whose type is already absolute is returned unchanged rather than copied.
            if (Type.IsAbsolute)
            {
                return this;
            }

            // Keeps the name and the initial value; only the type is replaced by its absolute form
            // for the identity.
            return new PlcTimeOfDayInfo((PlcTimeOfDayType)Type.MakeAbsoluteType(identity), Name, InitialValue);
        }

        protected override PlcMemberInfo RelocateCore(PlcType type)
        {
            return new PlcTimeOfDayInfo((PlcTimeOfDayType)type, Name, InitialValue);
        }
    }
}
