/*
 * A tree node for a PlcType that holds its current value and one child node per member of the
 * type. Object types start with an entity from CreateEntity, and all other types start with
 * DefaultValue. Children come from the virtual CreateNode.
 */
using System.Diagnostics;

#nullable enable

namespace Simatic.Advanced
{
    public class PlcTypeNode : PlcDataNode
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PlcType type;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private object? value;

        public PlcTypeNode(PlcType type)
        {
            ArgumentGuard.NotNull(type, "type");
            this.type = type;

            if (this.type.TypeCode == PlcTypeCode.Object)
            {
                this.value = this.type.CreateEntity();
            }
            else
            {
                this.value = this.type.DefaultValue;
            }

            if (this.type.Members.Length != 0)
            {
                var nodes = Nodes;

                foreach (var member in this.type.Members)
                {
                    // CreateNode is virtual and called from this constructor, so an override runs
                    // before the derived constructor body and cannot rely on that class's fields
                    // being set.
                    nodes.Add(CreateNode(member));
                }
            }
        }

        public override PlcType Type
        {
            get { return type; }
        }

        public override object? Value
        {
            get { return value; }
            set { this.value = value; }
        }

        protected virtual PlcDataNode CreateNode(IPlcMemberInfo member)
        {
            ArgumentGuard.NotNull(member, "member");
            return new PlcTypeMemberNode(member);
        }
    }
}
