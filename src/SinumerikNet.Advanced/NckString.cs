using System;
using System.Collections;
using System.Collections.Generic;

namespace Sinumerik.Advanced
{
    /// <summary>
    /// Specifies an NCK string.
    /// </summary>
    public class NckString : NckValue<string>, IEnumerable, IEnumerable<char>
    {
        #region Constructors

        /// <summary>
        /// Initializes a new NCK string initialized with <see cref="string.Empty"/>.
        /// </summary>
        /// <param name="type">An <see cref="NckStringType"/>.</param>
        /// <exception cref="ArgumentNullException"><paramref name="type"/> is <see langword="null"/>.</exception>
        public NckString(NckStringType type) : this(type, string.Empty)
        { }

        /// <summary>
        /// Initializes a new NCK string of the specified length initialized with
        /// <see cref="string.Empty"/>.
        /// </summary>
        /// <param name="identity">An NCK string identifier.</param>
        /// <param name="length">
        /// <para>A string length.</para>
        /// <para>-or-</para>
        /// <para>0 if the length is to be calculated with the first specified value,
        /// or <see cref="MaxLength"/> if the calculated length is 0 or greater than
        /// <see cref="MaxLength"/></para>
        /// </param>
        /// <exception cref="ArgumentNullException"><paramref name="identity"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="length"/> is not between 0 and <see cref="MaxLength"/>.
        /// </exception>
        public NckString(NckIdentity identity, int length) : this(identity, string.Empty, length)
        { }

        /// <summary>
        /// Initializes a new NCK string initialized with the specified value.
        /// </summary>
        /// <param name="identity">An NCK string identifier.</param>
        /// <param name="value">A string.</param>
        /// <exception cref="ArgumentNullException"><paramref name="identity"/> is <see langword="null"/>.</exception>
        public NckString(NckIdentity identity, string value) : this(identity, value, (value ?? string.Empty).Length)
        { }

        /// <summary>
        /// Initializes a new NCK string initialized with the specified value.
        /// </summary>
        /// <param name="type">An <see cref="NckStringType"/>.</param>
        /// <param name="value">A string.</param>
        /// <exception cref="ArgumentNullException"><paramref name="type"/> is <see langword="null"/>.</exception>
        public NckString(NckStringType type, string value) : base(type, value)
        {
            // The base constructor receives the untruncated value, and it is cut to the declared
            // length here. Example: declared length 5 and "ABCDEFG" keeps "ABCDE". A null value is
            // left as passed to the base.
            if (value != null && value.Length > Type.Length)
            {
                Value = value.Substring(0, Type.Length);
            }
        }

        /// <summary>
        /// Initializes a new NCK string of the specified length initialized with the specified
        /// value.
        /// </summary>
        /// <param name="identity">An NCK string identifier.</param>
        /// <param name="value">A string.</param>
        /// <param name="length">
        /// <para>A string length.</para>
        /// <para>-or-</para>
        /// <para>0 if the length is to be calculated with the first specified value,
        /// or <see cref="MaxLength"/> if the calculated length is 0 or greater than
        /// <see cref="MaxLength"/></para>
        /// </param>
        /// <exception cref="ArgumentNullException"><paramref name="identity"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="length"/> is not between 0 and <see cref="MaxLength"/>.
        /// </exception>
        public NckString(NckIdentity identity, string value, int length) : this(NckStringType.Of(identity, NckString.ResolveLength(value, length)), value)
        { }

        /// <summary>
        /// Initializes a new NCK string initialized with <see cref="string.Empty"/>.
        /// </summary>
        /// <param name="type">An <see cref="NckStringType"/>.</param>
        /// <param name="name">An <see cref="NckName"/>.</param>
        /// <exception cref="ArgumentNullException">
        /// <para><paramref name="type"/> is <see langword="null"/>.</para>
        /// <para>-or-</para>
        /// <para><paramref name="name"/> is <see langword="null"/>.</para>
        /// </exception>
        public NckString(NckStringType type, NckName name) : this(type, name, string.Empty)
        { }

        /// <summary>
        /// Initializes a new NCK string of the specified length initialized with
        /// <see cref="string.Empty"/>.
        /// </summary>
        /// <param name="identity">An NCK string identifier.</param>
        /// <param name="name">An <see cref="NckName"/>.</param>
        /// <param name="length">
        /// <para>A string length.</para>
        /// <para>-or-</para>
        /// <para>0 if the length is to be calculated with the first specified value,
        /// or <see cref="MaxLength"/> if the calculated length is 0 or greater than
        /// <see cref="MaxLength"/></para>
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// <para><paramref name="identity"/> is <see langword="null"/>.</para>
        /// <para>-or-</para>
        /// <para><paramref name="name"/> is <see langword="null"/>.</para>
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="length"/> is not between 0 and <see cref="MaxLength"/>.
        /// </exception>
        public NckString(NckIdentity identity, NckName name, int length) : this(identity, name, string.Empty, length)
        { }

        /// <summary>
        /// Initializes a new NCK string initialized with the specified value.
        /// </summary>
        /// <param name="identity">An NCK string identifier.</param>
        /// <param name="name">An <see cref="NckName"/>.</param>
        /// <param name="value">A string.</param>
        /// <exception cref="ArgumentNullException">
        /// <para><paramref name="identity"/> is <see langword="null"/>.</para>
        /// <para>-or-</para>
        /// <para><paramref name="name"/> is <see langword="null"/>.</para>
        /// </exception>
        public NckString(NckIdentity identity, NckName name, string value) : this(identity, name, value, (value ?? string.Empty).Length)
        { }

        /// <summary>
        /// Initializes a new NCK string initialized with the specified value.
        /// </summary>
        /// <param name="type">An <see cref="NckStringType"/>.</param>
        /// <param name="name">An <see cref="NckName"/>.</param>
        /// <param name="value">A string.</param>
        /// <exception cref="ArgumentNullException">
        /// <para><paramref name="type"/> is <see langword="null"/>.</para>
        /// <para>-or-</para>
        /// <para><paramref name="name"/> is <see langword="null"/>.</para>
        /// </exception>
        public NckString(NckStringType type, NckName name, string value) : base(type, name, value)
        {
            // Same truncation to the declared length as the constructor without a name.
            if (value != null && value.Length > Type.Length)
            {
                Value = value.Substring(0, Type.Length);
            }
        }

        /// <summary>
        /// Initializes a new NCK string of the specified length initialized with the specified
        /// value.
        /// </summary>
        /// <param name="identity">An NCK string identifier.</param>
        /// <param name="name">An <see cref="NckName"/>.</param>
        /// <param name="value">A string.</param>
        /// <param name="length">
        /// <para>A string length.</para>
        /// <para>-or-</para>
        /// <para>0 if the length is to be calculated with the first specified value,
        /// or <see cref="MaxLength"/> if the calculated length is 0 or greater than
        /// <see cref="MaxLength"/></para>
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// <para><paramref name="identity"/> is <see langword="null"/>.</para>
        /// <para>-or-</para>
        /// <para><paramref name="name"/> is <see langword="null"/>.</para>
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="length"/> is not between 0 and <see cref="MaxLength"/>.
        /// </exception>
        public NckString(NckIdentity identity, NckName name, string value, int length) : this(NckStringType.Of(identity, NckString.ResolveLength(value, length)), name, value ?? string.Empty)
        { }

        #endregion

        #region Members

        /// <summary>
        /// The maximum length of an NCK string.
        /// </summary>
        public const int MaxLength = 255;

        /// <summary>
        /// The minimum length of an NCK string.
        /// </summary>
        public const int MinLength = 0;

        /// <summary>
        /// Gets the declared length of this NCK string.
        /// </summary>
        public int Length => Type.Length;

        /// <summary>
        /// Gets or sets the value of this NCK string.
        /// </summary>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="value"/> is <see langword="null"/>.
        /// </exception>
        public override string Value
        {
            get => base.Value;

            set
            {
                // Null is rejected; an empty string is allowed.
                Guard.Argument(value, nameof(value), false);

                // Example: declared length 5 and "ABCDEFG" stores "ABCDE"; shorter values are
                // stored unpadded.
                if (value.Length > Type.Length)
                {
                    value = value.Substring(0, Type.Length);
                }

                base.Value = value;
            }
        }

        /// <summary>
        /// Gets the character at the specified character position in <see cref="Value"/>.
        /// </summary>
        /// <param name="index">A character position.</param>
        /// <returns>The character at position <em>index</em>.</returns>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="index"/> is
        /// not between 0 and <see cref="Length"/>.</exception>
        public char this[int index]
        {
            get
            {
                // The guard checks against the declared length, inclusive, not Value.Length. An
                // index from Value.Length up to Length passes it, and the string indexer then
                // throws IndexOutOfRangeException.
                Guard.Range(index, nameof(index), 0, Type.Length);
                return Value[index];
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            // Enumerates the current Value, which may be shorter than Length; there is no padding.
            return Value.GetEnumerator();
        }

        /// <summary>
        /// Returns an enumerator that iterates through the characters of <see cref="Value"/>.
        /// </summary>
        /// <returns>An enumerator over the characters of <see cref="Value"/>.</returns>
        public IEnumerator<char> GetEnumerator()
        {
            return ((IEnumerable<char>)Value).GetEnumerator();
        }

        /// <summary>
        /// Returns the fully qualified type name and value of this instance.
        /// </summary>
        /// <returns>The fully qualified type name and value of this instance.</returns>
        public override string ToString()
        {
            string text = Value;
            if (text == null) text = "<null>";
            else text = "\"" + text + "\"";
            // When the type's name equals this value's name, only the identity is printed instead
            // of the full type.
            if (Type.Name == Name)
            {
                return $"{Type.Identity}: {Name} = {text}";
            }
            else
            {
                return $"{Type.ToString()}: {Name} = {text}";
            }
        }

        /// <summary>
        /// 0 means the length is taken from the value. Examples: (null, 0) gives 255, ("", 0) gives
        /// 255, ("AB", 0) gives 2, ("ABCDEFG", 5) gives 5. A length outside 0..255 throws, so
        /// callers passing value.Length throw for values longer than 255 characters.
        /// </summary>
        internal static int ResolveLength(string value, int length)
        {
            Guard.Range(length, nameof(length), MinLength, MaxLength);

            if (length == 0)
            {
                if (value == null)
                {
                    length = MaxLength;
                }
                else if (value.Length > 0)
                {
                    length = value.Length;
                }
            }

            if (length == 0 || length > MaxLength)
            {
                length = MaxLength;
            }

            return length;
        }

        /// <summary>
        /// Reads the value from the specified NCK device connection, without
        /// <see cref="NckDeviceConnection.Options"/>.
        /// </summary>
        /// <param name="connection">An <see cref="NckDeviceConnection"/>.</param>
        /// <exception cref="ArgumentNullException"><paramref name="connection"/> is <see langword="null"/>.</exception>
        /// <exception cref="NckException">An exception occurred.</exception>
        /// <exception cref="NckProtocolException">This operation is not supported by the protocol.</exception>
        /// <returns>The value of this instance.</returns>
        protected override string GetValueCore(NckDeviceConnection connection)
        {
            // Assigned through the truncating setter, so the returned value is cut to the declared
            // length, and a null read is rejected by that setter.
            Value = connection.ReadString((NckStringType)Type);
            return Value;
        }

        /// <summary>
        /// Writes the value to the specified NCK device connection, without
        /// <see cref="NckDeviceConnection.Options"/>.
        /// </summary>
        /// <param name="connection">An <see cref="NckDeviceConnection"/>.</param>
        /// <param name="value">A value to be written.</param>
        /// <exception cref="ArgumentNullException">
        /// <para><paramref name="connection"/> is <see langword="null"/>.</para>
        /// <para>-or-</para>
        /// <para><paramref name="value"/> is <see langword="null"/>.</para>
        /// </exception>
        /// <exception cref="NckException">An exception occurred.</exception>
        /// <exception cref="NckProtocolException">This operation is not supported by the protocol.</exception>
        protected override void SetValueCore(NckDeviceConnection connection, string value)
        {
            // The write comes first, so a failed write leaves Value unchanged. Only the local copy
            // goes through the truncating setter.
            connection.WriteString((NckStringType)Type, value);
            Value = value;
        }

        #endregion
    }
}
