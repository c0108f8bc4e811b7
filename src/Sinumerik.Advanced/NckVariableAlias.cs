/*
 * Models an alias name with up to two integer indices and turns text such as "prefix/R[1,2]" into
 * one. TryParse strips any slash-separated prefix, cuts out and validates the bracketed indices,
 * hands the remaining name to NckName.TryParse and builds the alias from the result. Ordering,
 * equality and hashing first use the base comparison, then compare the upper-cased ToString text,
 * which includes the indices. The serialization constructor and GetObjectData share the key scheme
 * "IndexCount" plus one "_Indices[" + i entry per index.
 */
using System;
using System.CodeDom;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Security.Permissions;
using System.Linq;
using System.Runtime.Serialization;

namespace Sinumerik.Advanced
{
    /// <summary>
    /// Represents an NCK variable alias name in a SINUMERIK operate system.
    /// </summary>
    [Serializable]
    public class NckVariableAlias : NckName, IEquatable<NckVariableAlias>, IComparable<NckVariableAlias>, ISerializable
    {

        #region Non-Public Members

        /// <summary>
        /// The input representation of the address.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _originalString;

        /// <summary>
        /// The access index of the alias name.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly ReadOnlyCollection<int> _Indices;

        #endregion
        #region Constructors

        public NckVariableAlias(string value)
            : base
            (
                value
            )
        {
            _originalString = string.Empty;
            // Starts with an empty index list, so Indices is never null; the other constructors
            // chain here and then overwrite it.
            _Indices = new ReadOnlyCollection<int>(new int[0]);
        }

        public NckVariableAlias(string value, IEnumerable<int> indices)
            : this(value)
        {
            // A null sequence gives the same empty list as the single-argument constructor.
            if (indices == null)
            {
                _Indices = new ReadOnlyCollection<int>(new int[0]);
                return;
            }

            // ToArray copies the sequence, so later changes to the caller's collection do not
            // reach the alias.
            _Indices = new ReadOnlyCollection<int>(indices.ToArray());
        }

        public NckVariableAlias(string value, params int[] indices)
            : this(value)
        {
            if (indices == null)
            {
                _Indices = new ReadOnlyCollection<int>(new int[0]);
                return;
            }

            // The array is wrapped without copying, so the collection reflects later writes to an
            // array the caller passed explicitly.
            _Indices = new ReadOnlyCollection<int>(indices);
        }

        [DebuggerStepThrough]
        protected NckVariableAlias(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            Guard.NotNull(info, nameof(info), false);

            var indices = new System.Collections.Generic.List<int>();
            // The keys must match those written by GetObjectData exactly; two indices are read
            // from "_Indices[0" and "_Indices[1".
            var count = info.GetInt32("IndexCount");

            for (var index = 0; index < count; index++)
                indices.Add(info.GetInt32("_Indices[" + index));

            _Indices = new ReadOnlyCollection<int>(indices);
        }

        #endregion
        #region Public Members

        /// <summary>
        /// Gets the indices of the alias.
        /// </summary>
        public ReadOnlyCollection<int> Indices
        {
            get 
            {
                return _Indices; 
            }
        }

        /// <summary>
        /// Gets the original string representation of the NCK variable alias name.
        /// </summary>
        public string OriginalString
        {
            get 
            {
                return this._originalString; 
            }
        }

        #endregion
        #region Operators

        [DebuggerStepThrough]
        public static bool operator < (NckVariableAlias left, NckVariableAlias right)
        {
            // Only the left operand is checked; a null right operand compares as smaller because
            // CompareTo returns 1 for null.
            Guard.NotNull(left, nameof(left), false);

            return left.CompareTo(right) < 0;
        }

        [DebuggerStepThrough]
        public static bool operator <= (NckVariableAlias left, NckVariableAlias right)
        {
            Guard.NotNull(left, nameof(left), false);

            return left.CompareTo(right) <= 0;
        }

        [DebuggerStepThrough]
        public static bool operator != (NckVariableAlias left, NckVariableAlias right)
        {
            return !(left == right);
        }

        [DebuggerStepThrough]
        public static bool operator == (NckVariableAlias left, NckVariableAlias right)
        {
            if (left is null)
                return right is null;

            return left.Equals(right);
        }

        [DebuggerStepThrough]
        public static bool operator > (NckVariableAlias left, NckVariableAlias right)
        {
            // The operands are swapped, so the null check in the less-than operators applies to
            // this right-hand operand.
            return right < left;
        }

        [DebuggerStepThrough]
        public static bool operator >= (NckVariableAlias left, NckVariableAlias right)
        {
            return right <= left;
        }

        [DebuggerStepThrough]
        public static implicit operator NckVariableAlias(string value)
        {
            // Invalid or null text ends in the FormatException thrown by Parse.
            return Parse(value);
        }

        #endregion
        #region Methods

        /// <summary>
        /// Parses a string representation of an NCK variable alias name.
        /// </summary>
        /// <param name="value">A string representation of an alias name.</param>
        /// <returns>A <see cref="NckVariableAlias"/> value whose identity is represented by <paramref name="value"/>.</returns>
        public static NckVariableAlias Parse(string value)
        {
            var @alias = default(NckVariableAlias);

            if (!TryParse(value, out @alias))
                throw new FormatException("An NCK variable alias name could not be parsed from a string.");

            return @alias;
        }

        /// <summary>
        /// Parses a string representation of a <see cref="NckVariableAlias"/>.
        /// A value indicates whether the parse operation succeeded.
        /// </summary>
        /// <param name="value">A string representation of a <see cref="NckVariableAlias"/>.</param>
        /// <param name="address">When this method returns, contains a <see cref="NckVariableAlias"/> equivalent to the address contained in <paramref name="value"/>.</param>
        /// <returns><c>true</c> if parse operation succeeded; otherwise, <c>false</c>.</returns>
        public static bool TryParse(string value, out NckVariableAlias @alias)
        {
            @alias = null;

            if (value == null)
                return false; 

            value = value.Trim(); 

            if (value.Length == 0)
                return false;

            {
                //
                // First remove the prefix which is only used for GUI representation purposes until
                // indices are evaluated.
                //

                var fullname = value.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);

                // Only the last segment is kept when there are several, so "/a/b/R[3]" becomes
                // "R[3]"; a single segment such as "/R" is left as it is, including its slash.
                if (fullname.Length > 1)
                {
                    // Take the last name, which is actual alias name.
                    value = fullname.Last().Trim(); 
                }
            }

            var index1 = default(int);
            var index2 = default(int);
            var indices = new System.Collections.Generic.List<int>(2);

            //
            // Has indices?
            //

            var nameCache = value;

            index1 = value.LastIndexOf('[');
            index2 = value.LastIndexOf(']'); 

            // Either bracket makes both of them required, with '[' placed before ']'.
            if ((index1 > -1) || (index2 > -1))
            {
                if ((index1 == -1) || (index2 == -1) || (index1 > index2))
                    return false;

                // Empty entries are dropped, so "R[]" yields no indices and "R[1,,2]" yields 1 and
                // 2.
                var strings = value.Substring(index1 + 1, index2 - 1 - index1).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                foreach (var x in strings)
                {
                    var index = 0;

                    // int.TryParse with default styles accepts a sign and surrounding spaces, so "
                    // -5" is accepted; only the upper bound is checked below.
                    if (!int.TryParse(x, out index))
                        return false;

                    //
                    // The index must not exceed int16 max value.
                    //

                    if (index > short.MaxValue - 1)
                        return false;

                    indices.Add(index);

                    // The count is checked after adding, so the third index makes the parse fail.
                    if (indices.Count > 2)
                        return false;
                }

                // Only the text before the last '[' becomes the name; any text after ']' is
                // ignored, so "R[1]x" parses as "R" with index 1.
                nameCache = value.Substring(0, index1);
            }
            
            var name = default(NckName);

            if (!NckName.TryParse(nameCache, out name))
                return false;

            // The name comes from the parsed NckName value, not from the raw text.
            @alias = new NckVariableAlias(name.Value, indices);
            // The stored original string is the trimmed text after the prefix was removed, not the
            // caller's input.
            @alias._originalString = value;
            
            // Always true here, because the alias was just constructed.
            return @alias != null;
        }

        /// <inheritdoc />
        public override int CompareTo(object other)
        {
            return CompareTo(other as NckVariableAlias);
        }

        /// <inheritdoc />
        public int CompareTo(NckVariableAlias other)
        {
            if (other == null)
                return 1;

            // The base comparison of the name part decides first; the text comparison only breaks
            // ties.
            var result = base.CompareTo(other);

            if (result != 0)
                return result;

            // The text comparison treats indices as characters, so "R[10]" sorts before "R[2]"
            // because '1' sorts before '2'.
            return ToString().ToUpperInvariant().CompareTo(other.ToString().ToUpperInvariant());
        }

        /// <inheritdoc />
        public override bool Equals(object other)
        {
            return Equals(other as NckVariableAlias);
        }

        /// <inheritdoc />
        public bool Equals(NckVariableAlias other)
        {
            return CompareTo(other) == 0;
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // Hashes the same upper-cased text that CompareTo uses, so aliases that differ only in
            // letter case give the same hash.
            return ToString().ToUpperInvariant().GetHashCode();
        }

        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            Guard.NotNull(info, nameof(info), false);

            base.GetObjectData(info, context);

            var indices = Indices;
            var count = indices.Count;

            // The count is written first so that the deserializing constructor knows how many
            // index entries to read.
            info.AddValue("IndexCount", count);

            for (var index = 0; index < count; index++)
                info.AddValue("_Indices[" + index, indices[index]);
        }

        /// <inheritdoc />
        public override string ToString()
        {
            var indices = Indices;
            var paramString = string.Empty;

            // With no indices no brackets are produced, so "R[]" comes back as plain "R".
            if (indices.Count > 0)
            {
                for (var index = 0; index < indices.Count; index++)
                {
                    if (index > 0)
                        paramString = paramString + ",";

                    // Indices are joined with commas and no spaces, so indices 1 and 2 give
                    // "R[1,2]".
                    paramString = paramString + $"{indices[index]}";
                }

                paramString = "[" + paramString + "]";
            }
            return Value + paramString;
        }

        #endregion
    }
}
