/*
 * Identifies a module together with a non-empty range, building on the module identity from the
 * base class. Equality, ordering and hashing all start from the base comparison and then use the
 * upper-cased ToString text, which is the module text, a separator and the range. The range is
 * serialized as its string form and parsed back in the deserialization constructor. With and both
 * Relocate overloads produce new addresses instead of changing this one, whose range field is
 * read-only.
 */
using System;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Sinumerik.Advanced
{
    [Serializable]
    public class NckAddress : NckModuleIdentity, IEquatable<NckAddress>, IComparable<NckAddress>, ISerializable
    {
        /// <exception cref="ArgumentException">
        ///     <paramref name="range" /> equals <see cref="NckRange.Empty" />.
        /// </exception>
        public NckAddress (NckModule module, NckRange range) : base(module)
        {
            // Refusing NckRange.Empty means every instance built through this constructor carries
            // a real range.
            if (range == NckRange.Empty)
            {
                throw new ArgumentException (StringTable.GetString(-305642455));
            }

            this.range = range;
        }

        [DebuggerStepThrough]
        protected NckAddress (SerializationInfo info, StreamingContext context) : base (info, context)
        {
            Guard.NotNull (info, StringTable.GetString(-305630833), false);
            // Restores the range from the string that GetObjectData stores under the same key.
            this.range = NckRange.Parse (info.GetString (StringTable.GetString(-305642445)));
        }

        public NckRange Range => this.range;

        /// <exception cref="ArgumentNullException">
        ///     <paramref name="left" /> is <see langword="null" />.
        /// </exception>
        [DebuggerStepThrough]
        public static bool operator < (NckAddress left, NckAddress right)
        {
            // Only the left operand is guarded. A null right operand reaches CompareTo, which
            // ranks any instance after null.
            Guard.NotNull (left, StringTable.GetString(-305631697), false);
            return left.CompareTo (right) < 0;
        }

        /// <exception cref="ArgumentNullException">
        ///     <paramref name="left" /> is <see langword="null" />.
        /// </exception>
        [DebuggerStepThrough]
        public static bool operator <= (NckAddress left, NckAddress right)
        {
            Guard.NotNull (left, StringTable.GetString(-305631697), false);
            return left.CompareTo (right) <= 0;
        }

        [DebuggerStepThrough]
        public static bool operator != (NckAddress left, NckAddress right)
        {
            return !(left == right);
        }

        [DebuggerStepThrough]
        public static bool operator == (NckAddress left, NckAddress right)
        {
            // Null on the left is handled before Equals is called, so two nulls are equal and null
            // never equals an instance.
            if (left is null)
            {
                return right is null;
            }

            return left.Equals (right);
        }

        [DebuggerStepThrough]
        public static bool operator > (NckAddress left, NckAddress right)
        {
            // Swapping the operands makes the right operand the guarded left of <, so a > null
            // throws instead of returning true.
            return right < left;
        }

        [DebuggerStepThrough]
        public static bool operator >= (NckAddress left, NckAddress right)
        {
            return right <= left;
        }

        public override int CompareTo (object other)
        {
            // An object of another type becomes null through the as cast and therefore compares as
            // greater, returning 1.
            return this.CompareTo (other as NckAddress);
        }

        public int CompareTo (NckAddress other)
        {
            if (other == null)
            {
                return 1;
            }

            // The base module comparison decides first, and the text comparison only breaks ties.
            int num = base.CompareTo (other);
            if (num != 0)
            {
                return num;
            }

            // Upper-casing both sides makes the tie-break ignore letter case. String CompareTo
            // uses the current culture.
            return this.ToString().ToUpperInvariant().CompareTo (other.ToString ().ToUpperInvariant());
        }

        public override bool Equals (object other)
        {
            return this.Equals (other as NckAddress);
        }

        public bool Equals (NckAddress other)
        {
            // Equality is defined as a zero comparison, so it ignores letter case in the text
            // form.
            return this.CompareTo (other) == 0;
        }

        public override int GetHashCode ()
        {
            // Hashes the same upper-cased text that the comparison uses, so addresses that differ
            // only in case hash alike.
            return this.ToString ().ToUpperInvariant ().GetHashCode ();
        }

        /// <exception cref="ArgumentNullException">
        ///     <paramref name="info" /> is <see langword="null" />.
        /// </exception>
        [SecurityPermission (SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public override void GetObjectData (SerializationInfo info, StreamingContext context)
        {
            Guard.NotNull (info, StringTable.GetString(-305630833), false);
            base.GetObjectData (info, context);
            // Stored under the key that the serialization constructor reads back.
            info.AddValue (StringTable.GetString(-305642445), this.Range.ToString());
        }

        public override string ToString ()
        {
            return Module.ToString() + StringTable.GetString(-305642481) + Range;
        }

        public NckVariableAddress With (string variableName)
        {
            // Keeps this range and names a variable inside the same module.
            return new NckVariableAddress(new NckVariableName(Module, variableName), Range);
        }

        protected internal override NckIdentity Relocate (NckModule module)
        {
            Guard.NotNull (module, StringTable.GetString(-305642472), false);
            // Moves the address to another module and keeps the range unchanged.
            return new NckAddress(module, Range);
        }

        protected internal virtual NckIdentity Relocate (NckModule module, NckRange range)
        {
            Guard.NotNull (module, StringTable.GetString(-305642472), false);
            // Combines the current range with the given one through NckRange.Merge before building
            // the new address.
            return new NckAddress(module, Range.Merge(range));
        }

        [DebuggerBrowsable (DebuggerBrowsableState.Never)]
        private readonly NckRange range;
    }
}
