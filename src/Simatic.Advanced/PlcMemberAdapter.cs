using System;
using System.Diagnostics;

namespace Simatic.Advanced
{
    /// <summary>
    /// A member of a <see cref="PlcObject"/> that is described by an <see cref="IPlcMemberInfo"/> of the
    /// object's type and keeps its value itself.
    /// </summary>
    internal sealed class PlcMemberAdapter : PlcMember
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly IPlcMemberInfo memberInfo;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private object value;

        /// <summary>
        /// Initializes a new instance of the <see cref="PlcMemberAdapter"/> class.
        /// </summary>
        /// <param name="memberInfo">The description of the member.</param>
        public PlcMemberAdapter(IPlcMemberInfo memberInfo)
            : base(memberInfo.Name, memberInfo.Type)
        {
            this.memberInfo = memberInfo;
        }

        /// <inheritdoc/>
        public override IPlcMemberInfo MakeAbsoluteMember(PlcIdentity identity)
        {
            ArgumentGuard.NotNull(identity, "identity", false);
            if (this.Type.IsAbsolute)
            {
                return this;
            }

            return new PlcMemberAdapter(this.memberInfo.MakeAbsoluteMember(identity));
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            return this.memberInfo.ToString();
        }

        /// <inheritdoc/>
        protected override object GetValueCore(PlcObject instance)
        {
            return this.value;
        }

        /// <inheritdoc/>
        protected override bool HasValueCore(PlcObject instance)
        {
            return instance.Members.Contains(this);
        }

        /// <inheritdoc/>
        protected override PlcMember RelocateCore(PlcAddress address)
        {
            IPlcRelocatable relocatable = this.memberInfo as IPlcRelocatable;
            if (relocatable == null)
            {
                throw new NotSupportedException();
            }

            PlcMemberAdapter result = new PlcMemberAdapter((IPlcMemberInfo)relocatable.Relocate(address));
            result.value = this.value;
            return result;
        }

        /// <inheritdoc/>
        protected override void SetValueCore(PlcObject instance, object value)
        {
            this.value = value;
        }
    }
}
