using System;

namespace Simatic.Advanced
{
    /// <summary>
    /// Describes an ARRAY OF INT member of a PLC structure.
    /// </summary>
    public class PlcInt16ArrayInfo : PlcArrayInfo<Int16>
    {
        public PlcInt16ArrayInfo(PlcName name, int length) : this(PlcInt16ArrayType.Of(length), name) 
        { }
        public PlcInt16ArrayInfo(PlcIdentity identity, PlcName name, int length) : this(PlcInt16ArrayType.Of(identity, length), name)
        { }
        public PlcInt16ArrayInfo(PlcInt16ArrayType type, PlcName name) :
            base(type, name)
        { }

        public override IPlcMemberInfo MakeAbsoluteMember(PlcIdentity identity)
        {
            ArgumentGuard.NotNull(identity, "identity");

            if (this.Type.IsAbsolute)
                return this;

            return new PlcInt16ArrayInfo((PlcInt16ArrayType)this.Type.MakeAbsoluteType(identity), this.Name);
        }

        protected override PlcMemberInfo RelocateCore(PlcType type)
        {
            return new PlcInt16ArrayInfo((PlcInt16ArrayType)type, this.Name);
        }
    }
}
