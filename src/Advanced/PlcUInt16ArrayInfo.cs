/*
 * Describes a named member of unsigned 16-bit array type inside a structure. The member is either
 * relative, with no address yet, or tied to an identity. MakeAbsoluteMember and RelocateCore both
 * rebuild it with a new type and keep the name.
 */
using System;

namespace Simatic.Advanced
{
    [CLSCompliant(false)]
    public class PlcUInt16ArrayInfo : PlcArrayInfo<UInt16>
    {
        public PlcUInt16ArrayInfo(PlcName name, int length) : this(PlcUInt16ArrayType.Of(length), name) 
        { }
        public PlcUInt16ArrayInfo(PlcIdentity identity, PlcName name, int length) : this(PlcUInt16ArrayType.Of(identity, length), name)
        { }
        public PlcUInt16ArrayInfo(PlcUInt16ArrayType type, PlcName name) :
            base(type, name)
        { }

        public override IPlcMemberInfo MakeAbsoluteMember(PlcIdentity identity)
        {
            ArgumentGuard.NotNull(identity, "identity");

            // An already absolute member is returned as is, not copied.
            if (this.Type.IsAbsolute)
                return this;

            return new PlcUInt16ArrayInfo((PlcUInt16ArrayType)this.Type.MakeAbsoluteType(identity), this.Name);
        }

        protected override PlcMemberInfo RelocateCore(PlcType type)
        {
            // The cast throws if the given type is not a PlcUInt16ArrayType.
            return new PlcUInt16ArrayInfo((PlcUInt16ArrayType)type, this.Name);
        }
    }
}
