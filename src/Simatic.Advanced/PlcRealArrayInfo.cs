using System;

namespace Simatic.Advanced
{
    /// <summary>
    /// <para>
    /// Represents a PLC real array info.
    /// </para>
    /// </summary>
    public class PlcRealArrayInfo : PlcArrayInfo<float>
    {
        /// <summary>
        /// <para>
        /// Initializes a new instance of the <see cref="PlcRealArrayInfo"/> class.
        /// </para>
        /// </summary>
        /// <param name="name">The member name.</param>
        /// <param name="length">The number of elements.</param>
        /// <exception cref="ArgumentNullException"><paramref name="name"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="length"/> is negative.</exception>
        public PlcRealArrayInfo(PlcName name, int length) : this(PlcRealArrayType.Of(length), name) { }

        /// <summary>
        /// <para>
        /// Initializes a new instance of the <see cref="PlcRealArrayInfo"/> class.
        /// </para>
        /// </summary>
        /// <param name="identity">The member identity.</param>
        /// <param name="name">The member name.</param>
        /// <param name="length">The number of elements.</param>
        /// <exception cref="ArgumentNullException"><paramref name="identity"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="name"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="length"/> is negative.</exception>
        public PlcRealArrayInfo(PlcIdentity identity, PlcName name, int length) : this(PlcRealArrayType.Of(identity, length), name) { }

        /// <summary>
        /// <para>
        /// Initializes a new instance of the <see cref="PlcRealArrayInfo"/> class.
        /// </para>
        /// </summary>
        /// <param name="type">The member type.</param>
        /// <param name="name">The member name.</param>
        /// <exception cref="ArgumentNullException"><paramref name="type"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="name"/> is <see langword="null"/>.</exception>
        public PlcRealArrayInfo(PlcRealArrayType type, PlcName name) : base(type, name) { }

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
            // The null check comes before IsAbsolute, so a null identity is rejected even when the
            // member is already absolute.
            if (identity == null) throw new ArgumentNullException(nameof(identity));
            // An absolute member is returned as the same instance, not as a copy.
            if (Type.IsAbsolute) return this;
            // Only the type changes. The name is kept, and the cast expects MakeAbsoluteType to
            // return a real array type.
            return new PlcRealArrayInfo((PlcRealArrayType)Type.MakeAbsoluteType(identity), Name);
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
            // The cast requires a real array type. The member name is kept.
            return new PlcRealArrayInfo((PlcRealArrayType)type, Name);
        }
    }
}
