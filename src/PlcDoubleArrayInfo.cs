/*
 * Describes a named double-array member. Without an identity its type is relative;
 * MakeAbsoluteMember gives a copy that is tied to an identity.
 */
namespace Simatic.Advanced
{
    public class PlcDoubleArrayInfo : PlcArrayInfo<double>
    {
        public PlcDoubleArrayInfo(PlcName name, int length)
            : this(PlcDoubleArrayType.Of(length), name)
        {
            // Nothing to do
        }

        public PlcDoubleArrayInfo(PlcIdentity identity, PlcName name, int length)
            : this(PlcDoubleArrayType.Of(identity, length), name)
        {
            // Nothing to do
        }

        public PlcDoubleArrayInfo(PlcDoubleArrayType type, PlcName name)
            : base(type, name)
        {
            // Nothing to do
        }

        public override IPlcMemberInfo MakeAbsoluteMember(PlcIdentity identity)
        {
            ArgumentGuard.NotNull(identity, nameof(identity), false);

            // A member that is already absolute is returned itself, not copied.
            if (Type.IsAbsolute)
            {
                return this;
            }

            return new PlcDoubleArrayInfo((PlcDoubleArrayType)Type.MakeAbsoluteType(identity), Name);
        }

        protected override PlcMemberInfo RelocateCore(PlcType type)
        {
            // The type passed in must be a PlcDoubleArrayType, or the cast throws
            // InvalidCastException.
            return new PlcDoubleArrayInfo((PlcDoubleArrayType)type, Name);
        }
    }
}
