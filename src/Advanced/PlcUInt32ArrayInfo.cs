/*
 * Describes a named member of unsigned 32-bit array type inside a structure. The member is either
 * relative, with no address yet, or tied to an identity. MakeAbsoluteMember and RelocateCore both
 * rebuild it with a new type and keep the name.
 */
using System;

namespace Simatic.Advanced
{
    [CLSCompliant(false)]
    public class PlcUInt32ArrayInfo : PlcArrayInfo<UInt32>
    {
        public PlcUInt32ArrayInfo(PlcName name, int length) : this(PlcUInt32ArrayType.Of(length), name) 
        { }
        public PlcUInt32ArrayInfo(PlcIdentity identity, PlcName name, int length) : this(PlcUInt32ArrayType.Of(identity, length), name)
        { }
        public PlcUInt32ArrayInfo(PlcUInt32ArrayType type, PlcName name) :
            base(type, name)
        { }

        public override IPlcMemberInfo MakeAbsoluteMember(PlcIdentity identity)
        {
            ArgumentGuard.NotNull(identity, "identity");

            // An already absolute member is returned as is, not copied.
            if (this.Type.IsAbsolute)
                return this;

            return new PlcUInt32ArrayInfo((PlcUInt32ArrayType)this.Type.MakeAbsoluteType(identity), this.Name);
        }

        protected override PlcMemberInfo RelocateCore(PlcType type)
        {
            // The cast throws if the given type is not a PlcUInt32ArrayType.
            return new PlcUInt32ArrayInfo((PlcUInt32ArrayType)type, this.Name);
        }
    }
}
