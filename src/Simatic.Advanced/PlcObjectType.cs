/*
 * Describes PLC object types: every static Of overload ends in PlcType.Of with the Object type
 * code and PlcObject as framework type, params overloads forward to their enumerable twins, and
 * the overload without members passes an empty list. Instances then create PlcObject entities and
 * default values.
 */
using System;
using System.Collections.Generic;

namespace Simatic.Advanced
{
    public class PlcObjectType : PlcType
    {
        internal PlcObjectType(PlcTypeDefinition descriptor) : base(descriptor) { }

        public override object DefaultValue
        {
            get
            {
                // Only an exact PlcObject framework type takes this branch, and each read returns
                // a new PlcObject, so callers never share one mutable default; any other framework
                // type falls back to the base default.
                if (this.FrameworkType == typeof(PlcObject))
                {
                    return new PlcObject();
                }

                return base.DefaultValue;
            }
        }

        public static PlcObjectType Of(PlcTypeLayout layout, IEnumerable<IPlcMemberInfo> members)
        {
            // If PlcType.Of returns anything other than a PlcObjectType, this runtime cast throws
            // InvalidCastException.
            return (PlcObjectType)(object)PlcType.Of(PlcTypeCode.Object, typeof(PlcObject), layout, members);
        }

        public static PlcObjectType Of(PlcTypeLayout layout, params IPlcMemberInfo[] members)
        {
            return PlcObjectType.Of(layout, (IEnumerable<IPlcMemberInfo>)members);
        }


        public static PlcObjectType Of(PlcIdentity identity, PlcTypeLayout layout)
        {
            return PlcObjectType.Of(identity, layout, System.Array.Empty<IPlcMemberInfo>());
        }

        public static PlcObjectType Of(PlcIdentity identity, PlcTypeLayout layout, IEnumerable<IPlcMemberInfo> members)
        {
            return (PlcObjectType)(object)PlcType.Of(PlcTypeCode.Object, typeof(PlcObject), identity, layout, members);
        }

        public static PlcObjectType Of(PlcIdentity identity, PlcTypeLayout layout, params IPlcMemberInfo[] members)
        {
            return PlcObjectType.Of(identity, layout, (IEnumerable<IPlcMemberInfo>)members);
        }


        public static PlcObjectType Of(PlcIdentity identity, PlcName name, PlcTypeLayout layout, IEnumerable<IPlcMemberInfo> members)
        {
            return (PlcObjectType)(object)PlcType.Of(PlcTypeCode.Object, typeof(PlcObject), identity, name, layout, members);
        }

        public static PlcObjectType Of(PlcIdentity identity, PlcName name, PlcTypeLayout layout, params IPlcMemberInfo[] members)
        {
            return PlcObjectType.Of(identity, name, layout, (IEnumerable<IPlcMemberInfo>)members);
        }


        public override IPlcEntity CreateEntity()
        {
            // Unlike DefaultValue, the new PlcObject is given this type instance.
            return new PlcObject(this);
        }
    }
}
