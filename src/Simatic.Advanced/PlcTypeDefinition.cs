using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Simatic.Advanced
{
    /// <summary>
    /// Holds what defines a <see cref="PlcType"/>: its type code, CLR type, identity, name, length, layout
    /// and members. Two equal definitions describe the same type.
    /// </summary>
    public sealed class PlcTypeDefinition : IEquatable<PlcTypeDefinition>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly PlcTypeCode typeCode;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Type frameworkType;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly PlcIdentity identity;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly PlcName name;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly int length;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly PlcTypeLayout layout;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly IPlcMemberInfo[] members;

        /// <summary>
        /// Initializes a new instance of the <see cref="PlcTypeDefinition"/> class.
        /// </summary>
        /// <param name="typeCode">The PLC type code.</param>
        /// <param name="frameworkType">The CLR type of the value (or of an element, for arrays).</param>
        /// <param name="identity">The address, operand or name of the entity.</param>
        /// <param name="name">The name of the type.</param>
        /// <param name="length">The array or string length; -1 for scalars.</param>
        /// <param name="layout">The memory layout of the members.</param>
        /// <param name="members">The members of a structure.</param>
        public PlcTypeDefinition(PlcTypeCode typeCode, Type frameworkType, PlcIdentity identity, PlcName name, int length, PlcTypeLayout layout, IEnumerable<IPlcMemberInfo> members)
        {
            ArgumentGuard.NotNull(frameworkType, "frameworkType", false);
            ArgumentGuard.NotNull(identity, "identity", false);

            if (length < -1 || length > PlcType.MaxLength)
            {
                throw new ArgumentOutOfRangeException("length");
            }

            if (length != -1 && !frameworkType.IsArray && typeCode != PlcTypeCode.String && typeCode != PlcTypeCode.Void
                && frameworkType != typeof(void))
            {
                frameworkType = frameworkType.MakeArrayType();
            }

            this.typeCode = typeCode;
            this.frameworkType = frameworkType;
            this.identity = identity;
            this.name = name ?? (PlcName)typeCode.ToString();
            this.length = length;
            this.layout = layout ?? PlcTypeLayout.Default;
            this.members = members == null ? new IPlcMemberInfo[0] : members.ToArray();
        }

        /// <summary>
        /// Gets the CLR type of the value.
        /// </summary>
        public Type FrameworkType
        {
            get { return this.frameworkType; }
        }

        /// <summary>
        /// Gets the address, operand or name of the entity.
        /// </summary>
        public PlcIdentity Identity
        {
            get { return this.identity; }
        }

        /// <summary>
        /// Gets the memory layout of the members.
        /// </summary>
        public PlcTypeLayout Layout
        {
            get { return this.layout; }
        }

        /// <summary>
        /// Gets the array or string length; -1 for scalars.
        /// </summary>
        public int Length
        {
            get { return this.length; }
        }

        /// <summary>
        /// Gets the members of a structure.
        /// </summary>
        public IPlcMemberInfo[] Members
        {
            get { return this.members; }
        }

        /// <summary>
        /// Gets the name of the type.
        /// </summary>
        public PlcName Name
        {
            get { return this.name; }
        }

        /// <summary>
        /// Gets the PLC type code.
        /// </summary>
        public PlcTypeCode TypeCode
        {
            get { return this.typeCode; }
        }

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            return this.Equals(obj as PlcTypeDefinition);
        }

        /// <summary>
        /// Determines whether this definition describes the same type as another one.
        /// </summary>
        public bool Equals(PlcTypeDefinition other)
        {
            if ((object)other == null)
            {
                return false;
            }

            if ((object)other == this)
            {
                return true;
            }

            return this.typeCode == other.typeCode
                && this.frameworkType == other.frameworkType
                && this.length == other.length
                && object.Equals(this.identity, other.identity)
                && this.identity.GetType() == other.identity.GetType()
                && object.Equals(this.name, other.name)
                && this.layout.Kind == other.layout.Kind
                && this.layout.Pack == other.layout.Pack
                && this.members.SequenceEqual(other.members);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            int hash = (int)this.typeCode;
            hash = (hash * 31) + this.frameworkType.GetHashCode();
            hash = (hash * 31) + this.length;
            hash = (hash * 31) + this.identity.GetHashCode();
            hash = (hash * 31) + (this.name == null ? 0 : this.name.GetHashCode());
            hash = (hash * 31) + this.members.Length;
            return hash;
        }
    }
}
