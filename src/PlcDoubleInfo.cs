/*
 * Describes a named member holding a single double, with an initial value that is 0d unless one is
 * given. Constructors without an identity use the shared PlcDoubleType.Relative; those with one
 * build the type with PlcDoubleType.Of.
 */
namespace Simatic.Advanced
{
    using System;

    public class PlcDoubleInfo : PlcValueInfo<double>
    {
        public PlcDoubleInfo(PlcName name)
            : this(name, 0d)
        {
            // Nothing to do
        }

        public PlcDoubleInfo(PlcName name, double initialValue)
            : this(PlcDoubleType.Relative, name, initialValue)
        {
            // Nothing to do
        }

        public PlcDoubleInfo(PlcIdentity identity, PlcName name)
            : this(PlcDoubleType.Of(identity), name)
        {
            // Nothing to do
        }

        public PlcDoubleInfo(PlcIdentity identity, PlcName name, double initialValue)
            : this(PlcDoubleType.Of(identity), name, initialValue)
        {
            // Nothing to do
        }

        public PlcDoubleInfo(PlcDoubleType type, PlcName name)
            : this(type, name, 0d)
        {
            // Nothing to do
        }

        public PlcDoubleInfo(PlcDoubleType type, PlcName name, double initialValue)
            : base(type, name, initialValue)
        {
            // Nothing to do
        }

        public override IPlcMemberInfo MakeAbsoluteMember(PlcIdentity identity)
        {
            ArgumentGuard.NotNull(identity, nameof(identity), false);

            if (Type.IsAbsolute)
            {
                // A member that is already absolute is returned itself.
                return this;
            }

            // The absolute copy keeps this member's name and initial value.
            return new PlcDoubleInfo((PlcDoubleType)Type.MakeAbsoluteType(identity), Name, InitialValue);
        }

        protected override PlcMemberInfo RelocateCore(PlcType type)
        {
            // The type passed in must be a PlcDoubleType, or the cast throws InvalidCastException.
            return new PlcDoubleInfo((PlcDoubleType)type, Name, InitialValue);
        }
    }
}
