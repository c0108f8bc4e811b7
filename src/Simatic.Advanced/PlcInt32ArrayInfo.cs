using System;

namespace Simatic.Advanced
{
    /// <summary>
    /// Describes an ARRAY OF DINT member of a PLC structure.
    /// </summary>
    public class PlcInt32ArrayInfo : PlcArrayInfo<Int32>
    {
        public PlcInt32ArrayInfo(PlcName name, int length) : this(PlcInt32ArrayType.Of(length), name) 
        { }
        public PlcInt32ArrayInfo(PlcIdentity identity, PlcName name, int length) : this(PlcInt32ArrayType.Of(identity, length), name)
        { }
        public PlcInt32ArrayInfo(PlcInt32ArrayType type, PlcName name) :
            base(type, name)
        { }

        public override IPlcMemberInfo MakeAbsoluteMember(PlcIdentity identity)
        {
            ArgumentGuard.NotNull(identity, "identity");

            if (this.Type.IsAbsolute)
                return this;

            return new PlcInt32ArrayInfo((PlcInt32ArrayType)this.Type.MakeAbsoluteType(identity), this.Name);
        }

        protected override PlcMemberInfo RelocateCore(PlcType type)
        {
            return new PlcInt32ArrayInfo((PlcInt32ArrayType)type, this.Name);
        }
    }
}
