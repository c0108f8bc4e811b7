using System.Diagnostics;

namespace Simatic.Advanced
{
    /// <summary>
    /// A member of a <see cref="PlcObject"/> whose value is kept by an <see cref="IPlcValue"/>.
    /// </summary>
    public class PlcValueMember : PlcMember
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly IPlcValue value;

        /// <summary>
        /// Initializes a new instance of the <see cref="PlcValueMember"/> class.
        /// </summary>
        /// <param name="name">The name of the member.</param>
        /// <param name="value">The value that keeps the member's value.</param>
        public PlcValueMember(PlcName name, IPlcValue value)
            : base(name, value == null ? null : value.Type)
        {
            this.value = value;
        }

        /// <summary>
        /// Gets the value that keeps the member's value.
        /// </summary>
        public IPlcValue Value
        {
            get { return this.value; }
        }

        /// <inheritdoc/>
        public override IPlcMemberInfo MakeAbsoluteMember(PlcIdentity identity)
        {
            ArgumentGuard.NotNull(identity, "identity", false);
            if (this.Type.IsAbsolute)
            {
                return this;
            }

            IPlcValue absolute = this.Type.MakeAbsoluteType(identity).CreateValue();
            absolute.Value = this.value.Value;
            return new PlcValueMember(this.Name, absolute);
        }

        /// <inheritdoc/>
        protected override object GetValueCore(PlcObject instance)
        {
            return this.value.Value;
        }

        /// <inheritdoc/>
        protected override bool HasValueCore(PlcObject instance)
        {
            return instance.Members.Contains(this);
        }

        /// <inheritdoc/>
        protected override PlcMember RelocateCore(PlcAddress address)
        {
            return new PlcValueMember(this.Name, (IPlcValue)this.value.Relocate(address));
        }

        /// <inheritdoc/>
        protected override void SetValueCore(PlcObject instance, object value)
        {
            this.value.Value = value;
        }
    }
}
