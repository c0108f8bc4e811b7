/*
 * Describes a named unsigned 16-bit member with an initial value that defaults to 0. Constructors
 * given neither a type nor an identity use the shared PlcUInt16Type.Relative. Constructors given
 * an identity resolve a type for it. Making the member absolute or relocating it keeps both the
 * name and the initial value.
 */
using System;

namespace Simatic.Advanced
{
    [CLSCompliant(false)]
    public class PlcUInt16Info : PlcValueInfo<ushort>
    {
        public PlcUInt16Info(PlcName name) : this(name, 0)
        { }
        public PlcUInt16Info(PlcName name, ushort initialValue) : this(PlcUInt16Type.Relative, name, initialValue)
        { }
        public PlcUInt16Info(PlcIdentity identity, PlcName name) : this(PlcUInt16Type.Of(identity), name)
        { }
        public PlcUInt16Info(PlcIdentity identity, PlcName name, ushort initialValue) : this(PlcUInt16Type.Of(identity), name, initialValue)
        { }
        public PlcUInt16Info(PlcUInt16Type type, PlcName name) : this(type, name, 0)
        { }
        public PlcUInt16Info(PlcUInt16Type type, PlcName name, ushort initialValue) : base(type, name, initialValue)
        { }

        public override IPlcMemberInfo MakeAbsoluteMember(PlcIdentity identity)
        {
            ArgumentGuard.NotNull(identity, "identity");

            // An already absolute member is returned unchanged rather than copied.
            if (this.Type.IsAbsolute)
                return this;

            return new PlcUInt16Info((PlcUInt16Type)this.Type.MakeAbsoluteType(identity), this.Name, this.InitialValue);
        }

        protected override PlcMemberInfo RelocateCore(PlcType type)
        {
            // The cast throws InvalidCastException if the given type is not a PlcUInt16Type.
            return new PlcUInt16Info((PlcUInt16Type)type, this.Name, this.InitialValue);
        }
    }
}
