/*
 * Describes a named unsigned 32-bit member with an initial value that defaults to 0. Constructors
 * given neither a type nor an identity use the shared PlcUInt32Type.Relative. Constructors given
 * an identity resolve a type for it. Making the member absolute or relocating it keeps both the
 * name and the initial value.
 */
using System;

namespace Simatic.Advanced
{
    [CLSCompliant(false)]
    public class PlcUInt32Info : PlcValueInfo<uint>
    {
        public PlcUInt32Info(PlcName name) : this(name, 0)
        { }
        public PlcUInt32Info(PlcName name, uint initialValue) : this(PlcUInt32Type.Relative, name, initialValue)
        { }
        public PlcUInt32Info(PlcIdentity identity, PlcName name) : this(PlcUInt32Type.Of(identity), name)
        { }
        public PlcUInt32Info(PlcIdentity identity, PlcName name, uint initialValue) : this(PlcUInt32Type.Of(identity), name, initialValue)
        { }
        public PlcUInt32Info(PlcUInt32Type type, PlcName name) : this(type, name, 0)
        { }
        public PlcUInt32Info(PlcUInt32Type type, PlcName name, uint initialValue) : base(type, name, initialValue)
        { }

        public override IPlcMemberInfo MakeAbsoluteMember(PlcIdentity identity)
        {
            ArgumentGuard.NotNull(identity, "identity");

            // An already absolute member is returned unchanged rather than copied.
            if (Type.IsAbsolute)
                return this;

            return new PlcUInt32Info((PlcUInt32Type)this.Type.MakeAbsoluteType(identity), this.Name, this.InitialValue);
        }

        protected override PlcMemberInfo RelocateCore(PlcType type)
        {
            // The cast throws InvalidCastException if the given type is not a PlcUInt32Type.
            return new PlcUInt32Info((PlcUInt32Type)type, this.Name, this.InitialValue);
        }
    }
}
