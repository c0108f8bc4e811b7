/*
 * A tree node for one member of a structured type that mirrors its value into the matching member
 * of the parent's object instance. The instance comes from a parent PlcTypeNode whose value is a
 * PlcObject, or from a parent PlcObjectNode. The member is found by this member's name. Without an
 * instance or a matching member, the node uses its own stored value.
 */
using System.Diagnostics;

#nullable enable

namespace Simatic.Advanced
{
    public class PlcTypeMemberNode : PlcTypeNode
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IPlcMemberInfo member;

        /// <summary>
        /// GetType rejects a null member before the base constructor uses it, because the
        /// constructor body runs only afterwards.
        /// </summary>
        public PlcTypeMemberNode(IPlcMemberInfo member) : base(GetType(member))
        {
            ArgumentGuard.NotNull(member, "member");
            this.member = member;
            var v = member as IPlcValueInfo;

            if (v != null)
            {
                // The overriding setter replaces the type default that the base constructor stored
                // with the initial value.
                Value = v.InitialValue;
            }
        }

        public IPlcMemberInfo Member
        {
            get { return member; }
        }

        public override object Value
        {
            get
            {
                PlcObject? instance = null;
                PlcMember? member = null;

                if (this.TryGetMember(out instance, out member))
                {
                    // If the instance member returns null, the node's stored value is returned
                    // instead.
                    return member.GetValue(instance!) ?? base.Value;
                }

                return base.Value;
            }
            set
            {
                PlcObject? instance = null;
                PlcMember? member = null;

                if (this.TryGetMember(out instance, out member))
                {
                    member.SetValue(instance!, value);
                }

                // The stored value is updated in every case, so it stays current as the fallback.
                base.Value = value;
            }
        }

        private static PlcType GetType(IPlcMemberInfo member)
        {
            ArgumentGuard.NotNull(member, "member");
            return member.Type;
        }

        private bool TryGetMember(out PlcObject? instance, out PlcMember? member)
        {
            instance = null;
            member = null;

            // A PlcTypeMemberNode is also a PlcTypeNode, so members nested inside members resolve
            // through their parent's value.
            if (Parent is PlcTypeNode node)
                instance = node.Value as PlcObject;

            else if (Parent is PlcObjectNode objNode)
                instance = objNode.Instance;

            if (instance != null)
            {
                var name = this.member.Name;
                var mms = instance.Members;

                if (mms.Contains(name))
                {
                    member = mms[name];
                }
            }

            return instance != null && member != null;
        }
    }
}
