/*
 * Holds a trimmed, non-empty NCK name that compares, equates and hashes case-insensitively by
 * upper-casing its text with the invariant culture. Strings enter through Parse, TryParse or the
 * implicit conversion, which turn away null and whitespace-only input before the protected
 * constructor stores the trimmed text. Every relational and equality operator ends in CompareTo,
 * so ordering and equality agree. Serialization writes and reads a single entry keyed "Value".
 */
using System;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Sinumerik.Advanced
{
    [Serializable()]
    public class NckName : NckIdentity, IEquatable<NckName>, IComparable<NckName>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly String _value;

        [DebuggerStepThrough()]
        protected NckName(String value)
        {
            Guard.NotNull(value, "value");
            // Trimming here means instances built directly through this constructor also carry no
            // surrounding whitespace.
            _value = value.Trim();
        }

        [DebuggerStepThrough()]
        protected NckName(SerializationInfo info, StreamingContext context)
        {
            Guard.NotNull(info, nameof(info), false);

            // The key must match the one GetObjectData writes, so both use nameof(Value).
            _value = info.GetString(nameof(Value));
        }

        public String Value { get { return _value; } }

        [DebuggerStepThrough()]
        public static Boolean operator <(NckName left, NckName right)
        {
            Guard.NotNull(left, nameof(left), false);

            return left.CompareTo(right) < 0;
        }

        [DebuggerStepThrough()]
        public static Boolean operator <=(NckName left, NckName right)
        {
            Guard.NotNull(left, nameof(left), false);

            return left.CompareTo(right) <= 0;
        }

        [DebuggerStepThrough()]
        public static Boolean operator !=(NckName left, NckName right)
        {
            return !(left == right);
        }

        [DebuggerStepThrough()]
        public static Boolean operator ==(NckName left, NckName right)
        {
            // A null left equals only a null right; otherwise Equals decides, so "  abc " == "ABC"
            // is true.
            return left?.Equals(right) ?? (right is null);
        }

        [DebuggerStepThrough()]
        public static Boolean operator >(NckName left, NckName right)
        {
            // Swapping operands reuses operator <, so a null right side reaches that operator's
            // guard on its left argument.
            return right < left;
        }

        [DebuggerStepThrough()]
        public static Boolean operator >=(NckName left, NckName right)
        {
            return right <= left;
        }

        [DebuggerStepThrough()]
        public static implicit operator NckName(String value)
        {
            return Parse(value);
        }

        [DebuggerStepThrough()]
        public static NckName Parse(String value)
        {
            // Null and input that trims to empty, such as "   ", both raise FormatException.
            if (value == null)
                throw new FormatException();

            value = value.Trim();

            if (value.Length == 0)
                throw new FormatException();

            return new NckName(value);
        }

        [DebuggerStepThrough()]
        public static Boolean TryParse(String value, out NckName name)
        {
            name = null;

            value = value?.Trim();

            // Whitespace-only input trims to "" and leaves name null, so the method returns false.
            if (!String.IsNullOrEmpty(value))
                name = new NckName(value);

            return name != null;
        }

        public override Int32 CompareTo(Object other)
        {
            return CompareTo(other as NckName);
        }

        public Int32 CompareTo(NckName other)
        {
            // This goes through operator ==, which for a non-null other calls
            // other.CompareTo(null), whose own check ends in null == null and returns true. A null
            // other sorts before every name.
            if (other == null)
                return 1;

            // Both sides are upper-cased first, so "abc" and "ABC" compare as 0.
            return Value.ToUpperInvariant().CompareTo(other.Value.ToUpperInvariant());
        }

        public override Boolean Equals(Object other)
        {
            return Equals(other as NckName);
        }

        public Boolean Equals(NckName other)
        {
            return CompareTo(other) == 0;
        }

        public override Int32 GetHashCode()
        {
            // Hashes the same upper-cased text CompareTo compares, so names equal by Equals share
            // a hash code.
            return Value.ToUpperInvariant().GetHashCode();
        }

        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            Guard.NotNull(info, nameof(info), false);

            info.AddValue(nameof(Value), Value);
        }

        public override String ToString()
        {
            return Value;
        }
    }
}
