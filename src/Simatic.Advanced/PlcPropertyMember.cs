using System.Diagnostics;
using System.Reflection;

namespace Simatic.Advanced
{
    /// <summary>
    /// A member of a <see cref="PlcObject"/> that is stored in a property marked with <see cref="PlcMemberAttribute"/>.
    /// </summary>
    internal sealed class PlcPropertyMember : PlcMember
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly PropertyInfo propertyInfo;

        /// <summary>
        /// Initializes a new instance of the <see cref="PlcPropertyMember"/> class.
        /// </summary>
        public PlcPropertyMember(PlcName name, PlcType type, PropertyInfo property)
            : base(name, type)
        {
            ArgumentGuard.NotNull(property, "property", false);
            this.propertyInfo = property;

            PlcMemberAttribute attribute = AttributeExtensions.GetAttribute<PlcMemberAttribute>(property);
            if (attribute != null)
            {
                this.CanRead = attribute.CanRead && property.CanRead;
                this.CanWrite = attribute.CanWrite && property.CanWrite;
            }
        }

        /// <inheritdoc/>
        public override IPlcMemberInfo MakeAbsoluteMember(PlcIdentity identity)
        {
            ArgumentGuard.NotNull(identity, "identity", false);
            if (this.Type.IsAbsolute)
            {
                return this;
            }

            return new PlcPropertyMember(this.Name, this.Type.MakeAbsoluteType(identity), this.propertyInfo);
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            return this.propertyInfo.ToString();
        }

        /// <inheritdoc/>
        protected override object GetValueCore(PlcObject instance)
        {
            return this.propertyInfo.GetValue(instance, null);
        }

        /// <inheritdoc/>
        protected override bool HasValueCore(PlcObject instance)
        {
            return instance.Members.Contains(this);
        }

        /// <inheritdoc/>
        protected override PlcMember RelocateCore(PlcAddress address)
        {
            return new PlcPropertyMember(this.Name, this.Type.Relocate(address), this.propertyInfo);
        }

        /// <inheritdoc/>
        protected override void SetValueCore(PlcObject instance, object value)
        {
            this.propertyInfo.SetValue(instance, value, null);
        }
    }
}
