using System;

namespace Simatic.Advanced
{
    /// <summary>
    /// Describes a DINT member of a PLC structure.
    /// </summary>
    public class PlcInt32Info : PlcValueInfo<int>
    {
        public PlcInt32Info(PlcName name) : this(name, 0)
        { }
        public PlcInt32Info(PlcName name, int initialValue) : this(PlcInt32Type.Relative, name, initialValue)
        { }
        public PlcInt32Info(PlcIdentity identity, PlcName name) : this(PlcInt32Type.Of(identity), name)
        { }
        public PlcInt32Info(PlcIdentity identity, PlcName name, int initialValue) : this(PlcInt32Type.Of(identity), name, initialValue)
        { }
        public PlcInt32Info(PlcInt32Type type, PlcName name) : this(type, name, 0)
        { }
        public PlcInt32Info(PlcInt32Type type, PlcName name, int initialValue) : base(type, name, initialValue)
        { }

        public override IPlcMemberInfo MakeAbsoluteMember(PlcIdentity identity)
        {
            ArgumentGuard.NotNull(identity, "identity");

            if (Type.IsAbsolute)
                return this;

            return new PlcInt32Info((PlcInt32Type)this.Type.MakeAbsoluteType(identity), this.Name, this.InitialValue);
        }

        protected override PlcMemberInfo RelocateCore(PlcType type)
        {
            return new PlcInt32Info((PlcInt32Type)type, this.Name, this.InitialValue);
        }
    }
}
