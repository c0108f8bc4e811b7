using System;

namespace Simatic.Advanced
{
    /// <summary>
    /// <para>
    /// Represents a PLC real info.
    /// </para>
    /// </summary>
    public class PlcRealInfo : PlcValueInfo<float>
    {
        /// <summary>
        /// <para>
        /// Initializes a new instance of the <see cref="PlcRealInfo"/> class.
        /// </para>
        /// </summary>
        /// <param name="name">The member name.</param>
        /// <exception cref="ArgumentNullException"><paramref name="name"/> is <see langword="null"/>.</exception>
        public PlcRealInfo(PlcName name) : this(name, 0) { }

        /// <summary>
        /// <para>
        /// Initializes a new instance of the <see cref="PlcRealInfo"/> class.
        /// </para>
        /// </summary>
        /// <param name="name">The member name.</param>
        /// <param name="initialValue">The default value.</param>
        /// <exception cref="ArgumentNullException"><paramref name="name"/> is <see langword="null"/>.</exception>
        public PlcRealInfo(PlcName name, float initialValue) : this(PlcRealType.Relative, name, initialValue) { }

        /// <summary>
        /// <para>
        /// Initializes a new instance of the <see cref="PlcRealInfo"/> class.
        /// </para>
        /// </summary>
        /// <param name="identity">The member identity.</param>
        /// <param name="name">The member name.</param>
        /// <exception cref="ArgumentNullException"><paramref name="identity"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="name"/> is <see langword="null"/>.</exception>
        public PlcRealInfo(PlcIdentity identity, PlcName name) : this(PlcRealType.Of(identity), name) { }

        /// <summary>
        /// <para>
        /// Initializes a new instance of the <see cref="PlcRealInfo"/> class.
        /// </para>
        /// </summary>
        /// <param name="identity">The member identity.</param>
        /// <param name="name">The member name.</param>
        /// <param name="initialValue">The initial value.</param>
        /// <exception cref="ArgumentNullException"><paramref name="identity"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="name"/> is <see langword="null"/>.</exception>
        public PlcRealInfo(PlcIdentity identity, PlcName name, float initialValue) : this(PlcRealType.Of(identity), name, initialValue) { }

        /// <summary>
        /// <para>
        /// Initializes a new instance of the <see cref="PlcRealInfo"/> class.
        /// </para>
        /// </summary>
        /// <param name="type">The member type.</param>
        /// <param name="name">The member name.</param>
        /// <exception cref="ArgumentNullException"><paramref name="type"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="name"/> is <see langword="null"/>.</exception>
        public PlcRealInfo(PlcRealType type, PlcName name) : this(type, name, 0) { }

        /// <summary>
        /// <para>
        /// Initializes a new instance of the <see cref="PlcRealInfo"/> class.
        /// </para>
        /// </summary>
        /// <param name="type">The member type.</param>
        /// <param name="name">The member name.</param>
        /// <param name="initialValue">The initial value.</param>
        /// <exception cref="ArgumentNullException"><paramref name="type"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="name"/> is <see langword="null"/>.</exception>
        public PlcRealInfo(PlcRealType type, PlcName name, float initialValue) : base(type, name, initialValue) { }

        /// <summary>
        /// <para>
        /// Makes a copy of this member setting the identity to the one specified
        /// if the copy of this member is relative, otherwise this member.
        /// </para>
        /// </summary>
        /// <param name="identity">New member identity.</param>
        /// <returns>A copy of the member setting the identity to the one specified
        /// if the copy of this member is relative, otherwise this member.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="identity"/> is <see langword="null"/>.</exception>
        public override IPlcMemberInfo MakeAbsoluteMember(PlcIdentity identity)
        {
            // The null check comes first, so a null identity is rejected even for an absolute
            // member.
            if (identity == null) throw new ArgumentNullException(nameof(identity));
            // An already absolute member is returned as is. The same instance is shared.
            if (Type.IsAbsolute) return this;
            // Unlike the real array info, this copy carries over InitialValue as well as the name.
            return new PlcRealInfo((PlcRealType)Type.MakeAbsoluteType(identity), Name, InitialValue);
        }

        /// <summary>
        /// <para>
        /// Returns a copy of the member relocated at the address specified.
        /// </para>
        /// </summary>
        /// <param name="type">The address of the member.</param>
        /// <returns>A copy of the member relocated at the address specified.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="type"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentException"><paramref name="type"/> is of the wrong member type.</exception>
        protected override PlcMemberInfo RelocateCore(PlcType type)
        {
            // The cast requires a real type. The name and initial value are kept.
            return new PlcRealInfo((PlcRealType)type, Name, InitialValue);
        }
    }
}
