using System;
using System.CodeDom;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Text;
using System.Security.Permissions;
using System.Runtime.Serialization;
using Simatic.Advanced;

namespace Sinumerik.Advanced
{
    /// <summary>
    /// Represents an absolute NCK variable address in a SINUMERIK operate system.
    /// </summary>
    [Serializable]
    public class NckVariableAddress : NckAddress, IEquatable<NckVariableAddress>, IComparable<NckVariableAddress>, ISerializable
    {

        #region Non-Public Members

        /// <summary>
        /// The input representation of the address.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _originalString;

        /// <summary>
        /// The NCK variable name part of the address.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly NckVariableName __Name;

        #endregion
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="NckVariableAddress"/> class 
        /// to the address specified by <paramref name="name"/> and <paramref name="range"/>.
        /// </summary>
        /// <param name="name">The NCK variable name.</param>
        /// <param name="range">The address range.</param>
        public NckVariableAddress(NckVariableName name, NckRange range)
            : base
            (
                name?.Module, 
                range
            )
        {
            // The base constructor runs before this check, which is why it receives name?.Module.
            // A null name therefore reaches this guard instead of failing inside the base call.
            Guard.NotNull(name, nameof(name), false);

            __Name = name;
            // An empty original string makes ToString build the text from Name and Range instead.
            _originalString = string.Empty;
        }

        [DebuggerStepThrough]
        protected NckVariableAddress(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            Guard.NotNull(info, nameof(info), false);

            // The name arrives as its ToString text under the key "Name" written by GetObjectData.
            // NckVariableName.Parse must accept that text, so it needs at least three
            // '/'-separated parts.
            __Name = NckVariableName.Parse(info.GetString("Name"));
        }

        #endregion
        #region Public Members

        /// <summary>
        /// Gets the NCK variable name part of the current NCK variable address.
        /// </summary>
        public NckVariableName Name
        {
            get 
            {
                return __Name;
            }
        }

        /// <summary>
        /// Gets the original string representation of the NCK variable address.
        /// </summary>
        public string OriginalString
        {
            get 
            {
                return this._originalString; 
            }
        }

        internal override bool IsBound()
        {
            // Reports the state of the name. For a parsed NckVariableName this is true when its
            // area or module had to be created or guessed while parsing.
            return Name.IsBound();
        }

        #endregion
        #region Operators

        [DebuggerStepThrough]
        public static bool operator < (NckVariableAddress left, NckVariableAddress right)
        {
            // Only the left operand is guarded. A null right operand makes CompareTo return 1, so
            // any address is greater than null.
            Guard.NotNull(left, nameof(left), false);

            return left.CompareTo(right) < 0;
        }

        [DebuggerStepThrough]
        public static bool operator <= (NckVariableAddress left, NckVariableAddress right)
        {
            Guard.NotNull(left, nameof(left), false);

            return left.CompareTo(right) <= 0;
        }

        [DebuggerStepThrough]
        public static bool operator != (NckVariableAddress left, NckVariableAddress right)
        {
            return !(left == right);
        }

        [DebuggerStepThrough]
        public static bool operator == (NckVariableAddress left, NckVariableAddress right)
        {
            // Two null operands are equal, and one null operand is unequal to any address.
            if (left is null)
                return right is null;

            return left.Equals(right);
        }

        [DebuggerStepThrough]
        public static bool operator > (NckVariableAddress left, NckVariableAddress right)
        {
            // The operands are swapped, so the null guard of < applies to the right operand here.
            return right < left;
        }

        [DebuggerStepThrough]
        public static bool operator >= (NckVariableAddress left, NckVariableAddress right)
        {
            return right <= left;
        }

        [DebuggerStepThrough]
        public static implicit operator NckVariableAddress(string value)
        {
            // Throws FormatException for null, blank or unparsable text, so this conversion never
            // yields null.
            return Parse(value);
        }

        #endregion
        #region Methods

        /// <summary>
        /// Parses a string representation of a <see cref="NckVariableAddress"/> object.
        /// A value indicates whether the parse operation succeeded.
        /// </summary>
        /// <param name="value">A string representation of a <see cref="NckVariableAddress"/>.</param>
        /// <param name="address">When this method returns, contains a <see cref="NckVariableAddress"/> equivalent to the address contained in <paramref name="value"/>.</param>
        /// <returns><c>true</c> if parse operation succeeded; otherwise, <c>false</c>.</returns>
        public static bool TryParse(string value, out NckVariableAddress address)
        {
            address = null;

            if (value == null)
                return false;

            value = value.Trim();

            if (value.Length == 0)
                return false;

            // The range is the last bracket pair, so brackets earlier in the text stay in the name
            // part. Text after the last ']' goes to neither parser.
            var index1 = value.LastIndexOf('[');
            var index2 = value.LastIndexOf(']');

            // A missing bracket, or a ']' before the last '[', fails the parse.
            if ((index1 == -1) || (index2 == -1) || (index1 > index2))
                return false;

            var range = default(NckRange);

            // The range text handed over keeps both brackets. For input ending in "...[abc]" it is
            // "[abc]".
            if (!NckRange.TryParse(value.Substring(index1, index2 - index1 + 1), out range))
                return false;

            var name = default(NckVariableName);

            if (!NckVariableName.TryParse(value.Substring(0, index1), out name))
                return false;

            address = new NckVariableAddress(name, range);
            // The trimmed input is kept as given and ToString returns it. Comparison, equality and
            // hashing all use ToString, so two addresses whose texts differ beyond letter case are
            // not equal.
            address._originalString = value;

            return address != null;
        }

        /// <summary>
        /// Parses a string representation of an NCK variable address.
        /// </summary>
        /// <param name="value">A string representation of an address.</param>
        /// <returns>A <see cref="NckVariableAddress"/> value whose identity is represented by <paramref name="value"/>.</returns>
        public static NckVariableAddress Parse(string value)
        {
            var address = default(NckVariableAddress);

            if (!TryParse(value, out address))
                throw new FormatException("A NCK variable address could not be parsed from a string.");

            return address;
        }

        /// <inheritdoc />
        public override int CompareTo(object other)
        {
            return CompareTo(other as NckVariableAddress);
        }

        /// <inheritdoc />
        public int CompareTo(NckVariableAddress other)
        {
            // Null, or a non-address object passed through CompareTo(object), sorts before every
            // address.
            if (other == null)
                return 1;

            // The base ordering decides first. Only ties fall through to the case-insensitive text
            // comparison.
            var result = base.CompareTo(other);

            if (result != 0)
                return result;

            return ToString().ToUpperInvariant().CompareTo(other.ToString().ToUpperInvariant());
        }

        /// <inheritdoc />
        public override bool Equals(object other)
        {
            return Equals(other as NckVariableAddress);
        }

        /// <inheritdoc />
        public bool Equals(NckVariableAddress other)
        {
            // Equality means ordering equality, so null never equals an address.
            return CompareTo(other) == 0;
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // Hashes the same upper-cased text that settles the last CompareTo step, so equal
            // addresses share a hash.
            return ToString().ToUpperInvariant().GetHashCode();
        }

        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            Guard.NotNull(info, nameof(info), false);

            base.GetObjectData(info, context);

            // This key must match the one read by the serialization constructor.
            info.AddValue("Name", Name.ToString());
        }

        /// <inheritdoc />
        public override string ToString()
        {
            // Parsed addresses echo their input, while constructed ones combine the name and range
            // texts.
            if (!string.IsNullOrEmpty(_originalString))
                return _originalString;

            return Name.ToString() + Range.ToString();
        }

        protected internal override NckIdentity Relocate(NckModule module)
        {
            Guard.NotNull(module, nameof(module), false);

            // If relocation does not return an NckVariableName, the cast gives null and null is
            // returned rather than an exception.
            var name = Name.Relocate(module) as NckVariableName;

            if (name == null)
                return null;

            return new NckVariableAddress(name, Range);
        }

        protected internal override NckIdentity Relocate(NckModule module, NckRange range)
        {
            Guard.NotNull(module, nameof(module), false);

            var name = Name.Relocate(module) as NckVariableName;

            if (name == null)
                return null;

            // Works like the overload above, but the new address uses the current range merged
            // with the given one.
            return new NckVariableAddress(name, Range.Merge(range));
        }

        #endregion
    }
}
