using System;

namespace Simatic.Advanced
{
    /// <summary>
    /// <para>
    /// Represents a PLC time info.
    /// </para>
    /// </summary>
    public class PlcS5TimeInfo : PlcValueInfo<TimeSpan>
    {
        /// <summary>
        /// <para>
        /// Initializes a new instance of the <see cref="PlcS5TimeInfo"/> class.
        /// </para>
        /// </summary>
        /// <param name="name">The member name.</param>
        /// <exception cref="ArgumentNullException"><paramref name="name"/> is <see langword="null"/>.</exception>
        public PlcS5TimeInfo(PlcName name) : this(name, PlcS5TimeType.MinValue) { }

        /// <summary>
        /// <para>
        /// Initializes a new instance of the <see cref="PlcS5TimeInfo"/> class.
        /// </para>
        /// </summary>
        /// <param name="name">The member name.</param>
        /// <param name="initialValue">The initial value.</param>
        /// <exception cref="ArgumentNullException"><paramref name="name"/> is <see langword="null"/>.</exception>
        public PlcS5TimeInfo(PlcName name, TimeSpan initialValue) : this(PlcS5TimeType.Relative, name, initialValue) { }

        /// <summary>
        /// <para>
        /// Initializes a new instance of the <see cref="PlcS5TimeInfo"/> class.
        /// </para>
        /// </summary>
        /// <param name="identity">The member identity.</param>
        /// <param name="name">The member name.</param>
        /// <exception cref="ArgumentNullException"><paramref name="identity"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="name"/> is <see langword="null"/>.</exception>
        public PlcS5TimeInfo(PlcIdentity identity, PlcName name) : this(PlcS5TimeType.Of(identity), name, PlcS5TimeType.MinValue) { }

        /// <summary>
        /// <para>
        /// Initializes a new instance of the <see cref="PlcS5TimeInfo"/> class.
        /// </para>
        /// </summary>
        /// <param name="identity">The member identity.</param>
        /// <param name="name">The member name.</param>
        /// <param name="initialValue">The initial value.</param>
        /// <exception cref="ArgumentNullException"><paramref name="identity"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="name"/> is <see langword="null"/>.</exception>
        public PlcS5TimeInfo(PlcIdentity identity, PlcName name, TimeSpan initialValue) : this(PlcS5TimeType.Of(identity), name, initialValue) { }

        /// <summary>
        /// <para>
        /// Initializes a new instance of the <see cref="PlcS5TimeInfo"/> class.
        /// </para>
        /// </summary>
        /// <param name="type">The member type.</param>
        /// <param name="name">The member name.</param>
        /// <exception cref="ArgumentNullException"><paramref name="type"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="name"/> is <see langword="null"/>.</exception>
        public PlcS5TimeInfo(PlcS5TimeType type, PlcName name) : this(type, name, PlcS5TimeType.MinValue) { }

        /// <summary>
        /// <para>
        /// Initializes a new instance of the <see cref="PlcS5TimeInfo"/> class.
        /// </para>
        /// </summary>
        /// <param name="type">The member type.</param>
        /// <param name="name">The member name.</param>
        /// <param name="initialValue">The initial value.</param>
        /// <exception cref="ArgumentNullException"><paramref name="type"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="name"/> is <see langword="null"/>.</exception>
        public PlcS5TimeInfo(PlcS5TimeType type, PlcName name, TimeSpan initialValue) : base(type, name, initialValue)
        {
            // The same bounds apply as for PlcS5Time, 0 to 02:46:30. The check runs after the base
            // constructor has stored the value.
            if (initialValue < PlcS5TimeType.MinValue || initialValue > PlcS5TimeType.MaxValue)
                throw new ArgumentOutOfRangeException(StringTable.GetString(-305635278));
        }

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
            // A null identity is rejected before the absolute test.
            if (identity == null) throw new ArgumentNullException(nameof(identity));
            // An absolute member is returned as the same instance.
            if (Type.IsAbsolute) return this;
            // InitialValue is passed on and checked again by the constructor.
            return new PlcS5TimeInfo((PlcS5TimeType)Type.MakeAbsoluteType(identity), Name, InitialValue);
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
            // The cast requires an S5 time type. The name and initial value are kept, and the
            // range is checked again.
            return new PlcS5TimeInfo((PlcS5TimeType)type, Name, InitialValue);
        }
    }
}
