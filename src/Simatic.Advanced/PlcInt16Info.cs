using System;

namespace Simatic.Advanced
{
    /// <summary>
    /// Describes an INT member of a PLC structure.
    /// </summary>
    public class PlcInt16Info : PlcValueInfo<short>
    {
        public PlcInt16Info(PlcName name) : this(name, 0)
        { }
        public PlcInt16Info(PlcName name, short initialValue) : this(PlcInt16Type.Relative, name, initialValue)
        { }
        public PlcInt16Info(PlcIdentity identity, PlcName name) : this(PlcInt16Type.Of(identity), name)
        { }
        public PlcInt16Info(PlcIdentity identity, PlcName name, short initialValue) : this(PlcInt16Type.Of(identity), name, initialValue)
        { }
        public PlcInt16Info(PlcInt16Type type, PlcName name) : this(type, name, 0)
        { }
        public PlcInt16Info(PlcInt16Type type, PlcName name, short initialValue) : base(type, name, initialValue)
        { }

        public override IPlcMemberInfo MakeAbsoluteMember(PlcIdentity identity)
        {
            ArgumentGuard.NotNull(identity, "identity");

            if (this.Type.IsAbsolute)
                return this;

            return new PlcInt16Info((PlcInt16Type)this.Type.MakeAbsoluteType(identity), this.Name, this.InitialValue);
        }

        protected override PlcMemberInfo RelocateCore(PlcType type)
        {
            return new PlcInt16Info((PlcInt16Type)type, this.Name, this.InitialValue);
        }
    }
}
