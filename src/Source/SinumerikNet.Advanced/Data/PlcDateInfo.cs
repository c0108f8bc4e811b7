/*
 * Describes a named date member whose initial value is range-checked against PlcDate's bounds.
 * Constructors given neither an identity nor a type use the shared Relative type.
 * MakeAbsoluteMember and RelocateCore both return copies bound to another type that keep the same
 * name and initial value.
 */
using System;

namespace Simatic.Advanced
{
    public class PlcDateInfo : PlcValueInfo<DateTime>
    {
        public PlcDateInfo(PlcName name) : this(name, PlcDateType.MinValue) { }

        public PlcDateInfo(PlcName name, DateTime initialValue) : this(PlcDateType.Relative, name, initialValue) { }

        public PlcDateInfo(PlcIdentity identity, PlcName name) : this(PlcDateType.Of(identity), name, PlcDateType.MinValue) { }

        public PlcDateInfo(PlcIdentity identity, PlcName name, DateTime initialValue) : this(PlcDateType.Of(identity), name, initialValue) { }

        public PlcDateInfo(PlcDateType type, PlcName name) : this(type, name, PlcDateType.MinValue) { }

        public PlcDateInfo(PlcDateType type, PlcName name, DateTime initialValue) : base(type, name, initialValue)
        {
            if (initialValue < PlcDate.MinValue || initialValue > PlcDate.MaxValue)
            {
                throw new ArgumentOutOfRangeException(StringTable.GetString(-305631880));
            }
        }

        public override IPlcMemberInfo MakeAbsoluteMember(PlcIdentity identity)
        {
            ArgumentGuard.NotNull(identity, StringTable.GetString(-305632145), false);
            // A member that is already absolute is returned as is instead of being copied.
            if (Type.IsAbsolute)
            {
                return this;
            }
            return new PlcDateInfo((PlcDateType)Type.MakeAbsoluteType(identity), Name, InitialValue);
        }

        /// <summary>
        /// The type passed in must be a PlcDateType, or the cast throws.
        /// </summary>
        protected override PlcMemberInfo RelocateCore(PlcType type)
        {
            return new PlcDateInfo((PlcDateType)type, Name, InitialValue);
        }
    }
}
