using System;
using System.CodeDom;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Linq;
using System.Security.Permissions;
using System.Runtime.Serialization;

namespace Sinumerik.Advanced
{
    /// <summary>
    /// Represents an NCK variable name in a SINUMERIK operate system.
    /// </summary>
    [Serializable]
    public class NckVariableName : NckModuleIdentity, IEquatable<NckVariableName>, IComparable<NckVariableName>, ISerializable
    {

        #region Non-Public Members

        /// <summary>
        /// Whether the area or module had to be inferred during the parse operation.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool __wasInferred;

        /// <summary>
        /// The original string passed to the <c>Parse/TryParse</c> methods.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _originalString;

        /// <summary>
        /// The value of the variable name.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly string _Value;

        #endregion
        #region Constructors

        public NckVariableName(NckModule module, string value)
            : base
            (
                module
            )
        {
            // Only the value is checked here; the module goes straight to the base constructor.
            Guard.NotNull(value, nameof(value));

            _Value = value;
            _originalString = string.Empty;
        }

        [DebuggerStepThrough]
        protected NckVariableName(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            Guard.NotNull(info, nameof(info), false);

            _Value = info.GetString("_Value");
        }

        #endregion
        #region Public Members

        /// <summary>
        /// Determines the separator used in variable names.
        /// </summary>
        public static readonly Char Separator = '/';

        /// <summary>
        /// Gets the full name of the current NCK variable name instance.
        /// </summary>
        [Pure]
        public string FullName
        {
            get 
            {
                // Example: area "A", module "M" and value "V" give "/A/M/V", which Parse splits
                // back into the same three parts.
                return Separator.ToString() +
                     Module.Area.Name +
                     Separator.ToString() +
                     Module.Name +
                     Separator.ToString() +
                     Value;
            }
        }

        /// <summary>
        /// Gets the original string representation of the NCK variable name.
        /// </summary>
        public string OriginalString
        {
            get
            {
                return _originalString;
            }
        }

        /// <summary>
        /// Gets the value of the NCK variable name.
        /// </summary>
        [Pure]
        public string Value
        {
            get 
            { 
                return _Value; 
            }
        }

        /// <summary>
        /// Returns true only when _Parse created the area or module, or found several modules with
        /// that name. Constructed and relocated names return false.
        /// </summary>
        internal override bool IsBound()
        {
            return __wasInferred;
        }

        #endregion
        #region Operators

        [DebuggerStepThrough]
        public static bool operator < (NckVariableName left, NckVariableName right)
        {
            Guard.NotNull(left, nameof(left), false);

            return left.CompareTo(right) < 0;
        }

        [DebuggerStepThrough]
        public static bool operator <= (NckVariableName left, NckVariableName right)
        {
            Guard.NotNull(left, nameof(left), false);

            return left.CompareTo(right) <= 0;
        }

        [DebuggerStepThrough]
        public static bool operator != (NckVariableName left, NckVariableName right)
        {
            return !(left == right);
        }

        [DebuggerStepThrough]
        public static bool operator == (NckVariableName left, NckVariableName right)
        {
            if (left is null)
                return right is null;

            return left.Equals(right);
        }

        [DebuggerStepThrough]
        public static bool operator > (NckVariableName left, NckVariableName right)
        {
            return right < left;
        }

        [DebuggerStepThrough]
        public static bool operator >= (NckVariableName left, NckVariableName right)
        {
            return right <= left;
        }

        [DebuggerStepThrough]
        public static implicit operator NckVariableName(string value)
        {
            return Parse(value);
        }

        #endregion
        #region Indexer

        /// <summary>
        /// Retrieves an address that can be used to access the variable without having to create a new one manually.
        /// </summary>
        /// <param name="range">The range string used to create an address from.</param>
        /// <returns>A new instance of <see cref="NckVariableAddress"/> or nullity if the address could not be created.</returns>
        public NckVariableAddress this[string range]
        {
            get
            {

                // Text of two or more characters gets brackets when it neither starts with '[' nor
                // ends with ']'. A one-character range or a half-bracketed one such as "[5" is
                // passed on as is. Null reaches NckRange.Parse unchanged.
                range = range?.Trim();

                if (range != null)
                {
                    if ((range.Length >= 2) && ((range[0] != '[') && (range[range.Length - 1] != ']')))
                        range = "[" + range + "]";
                }

                return new NckVariableAddress(this, NckRange.Parse(range));
            }
        }

        /// <summary>
        /// Retrieves an address that can be used to access the variable without having to create a new one manually.
        /// </summary>
        /// <param name="index">The starting index of the variable to access. Specify -1 if this is an SP-variable type.</param>
        /// <returns>A new instance of <see cref="NckVariableAddress"/> or nullity if the address could not be created.</returns>
        public NckVariableAddress this[int index]
        {
            get
            {
                // -1 marks the end index as unused; the overloads below do the same for unit and
                // column.
                return this[index, -1];
            }
        }

        /// <summary>
        /// Retrieves an address that can be used to access the variable without having to create a new one manually.
        /// </summary>
        /// <param name="index">The starting index of the variable to access. Specify -1 if this is an SP-variable type.</param>
        /// <param name="endIndex">The ending index -1 of the variable to access. Specify -1 if this is an SP-variable type or the
        /// end index is equal to the start index, see remarks.</param>
        /// <returns>
        /// A new instance of <see cref="NckVariableAddress"/> or nullity if the address could not be created.
        /// </returns>
        /// <remarks>
        /// It is only necessary to specify a <paramref name="endIndex"/> if the end index of the variable accessed via the current address
        /// should differ from the start index.
        /// </remarks>
        public NckVariableAddress this[int index, int endIndex = -1]
        {
            get
            {
                // The unit is left unset as -1.
                return this[-1, index, endIndex];
            }
        }

        /// <summary>
        /// Retrieves an address that can be used to access the variable without having to create a new one manually.
        /// </summary>
        /// <param name="unit">The starting unit of the variable to access. Specify -1 if this is an SP-variable type.</param>
        /// <param name="index">The starting index of the variable to access. Specify -1 if this is an SP-variable type.</param>
        /// <param name="endIndex">The ending index -1 of the variable to access. Specify -1 if this is an SP-variable type or the
        /// end index is equal to the start index, see remarks.</param>
        /// <returns>
        /// A new instance of <see cref="NckVariableAddress"/> or nullity if the address could not be created.
        /// </returns>
        /// <remarks>
        /// It is only necessary to specify a <paramref name="endIndex"/> if the end index of the variable accessed via the current address
        /// should differ from the start index.
        /// </remarks>
        public NckVariableAddress this[int unit, int index, int endIndex = -1]
        {
            get
            {
                // The column is left unset as -1.
                return this[unit, -1, index, endIndex];
            }
        }

        /// <summary>
        /// Retrieves an address that can be used to access the variable without having to create a new one manually.
        /// </summary>
        /// <param name="unit">The starting unit of the variable to access. Specify -1 if this is an SP-variable type.</param>
        /// <param name="column">The starting column of the variable to access. Specify -1 if this is an SP-variable type.</param>
        /// <param name="index">The starting index of the variable to access. Specify -1 if this is an SP-variable type.</param>
        /// <param name="endIndex">The ending index -1 of the variable to access. Specify -1 if this is an SP-variable type or the
        /// end index is equal to the start index, see remarks.</param>
        /// <returns>
        /// A new instance of <see cref="NckVariableAddress"/> or nullity if the address could not be created.
        /// </returns>
        /// <remarks>
        /// It is only necessary to specify a <paramref name="endIndex"/> if the end index of the variable accessed via the current address
        /// should differ from the start index.
        /// </remarks>
        public NckVariableAddress this[int unit, int column, int index, int endIndex = -1]
        {
            get
            {
                // With -1 the range is built without a length.
                if (endIndex == -1)
                    return new NckVariableAddress(this, new NckRange(unit, column, index));
                else
                {
                    // The end index is inclusive: index 3 and endIndex 7 give length 5. An
                    // endIndex below index yields a length of zero or less, which is passed to
                    // NckRange as is.
                    var length = (endIndex + 1) - index;
                    return new NckVariableAddress(this, new NckRange(unit, column, index, length));
                }
            }
        }

        #endregion
        #region Methods

        /// <summary>
        /// Parses a string representation of an NCK variable name.
        /// </summary>
        /// <param name="value">A string representation of an name.</param>
        /// <returns>An <see cref="NckVariableName"/> value whose identity is represented by <paramref name="value"/>.</returns>
        [Pure]
        public static NckVariableName Parse(string value)
        {
            if (value == null)
                throw new FormatException("A NCK variable name could not be parsed from a string.");

            value = value.Trim();

            if (value.Length == 0)
                throw new FormatException("A NCK variable name could not be parsed from a string.");

            // Empty parts are dropped, so leading or doubled separators are ignored. "/A/M/V" and
            // "A//M/V" both give three parts.
            var names = value.Split(new[] { Separator }, StringSplitOptions.RemoveEmptyEntries);

            //
            // Check whether a valid number of identity parts is given.
            //

            if (names.Length == 0)
                throw new FormatException("A NCK variable name could not be parsed from a string.");

            // Parts beyond the third are accepted but ignored by _Parse. "/A/M/V/X" names value
            // "V", while the original string keeps the full text.
            if (names.Length < 3)
                throw new FormatException("Not enough name parts of a NCK variable name are given.");

            return NckVariableName._Parse(
                value,
                names);
        }

        /// <summary>
        /// Parses a string representation of an NCK variable name.
        /// </summary>
        /// <param name="value">A string representation of an NCK variable name.</param>
        /// <param name="name">When this method returns, contains an <see cref="NckVariableName"/> value
        /// whose identity is represented by <paramref name="value"/>.</param>
        /// <returns>A value indicating whether the identity parse operation succeeded.</returns>
        [Pure]
        public static bool TryParse(string value, out NckVariableName name)
        {
            name = null;

            //
            // Initial check.
            //

            if (value == null)
                return false;

            value = value.Trim();

            if (value.Length == 0)
                return false;

            var names = value.Split(new[] { Separator }, StringSplitOptions.RemoveEmptyEntries);

            //
            // Check whether a valid number of identity parts is given.
            //

            if (names.Length < 3)
                return false;

            // Unlike Parse, failures are reported only by the return value. Unknown areas or
            // modules fail neither method.
            name = NckVariableName._Parse(
                value,
                names);

            return name != null;
        }

        /// <summary>
        /// Expects at least three parts: area, module and variable value. Never fails on unknown
        /// names; it creates the missing area or module instead and flags the result as inferred.
        /// </summary>
        [Pure]
        private static NckVariableName _Parse(string value, string[] names)
        {
            var wasInferred = false;

            //
            // Check whether a new NCK area must be created.
            //

            var areaName = names[0].Trim();
            // The first area whose MatchesName accepts the text is used.
            var area = NckAreas.All().Where(a => a.MatchesName(areaName)).FirstOrDefault(); 

            if (area == null)
            {
                // An unknown area is created from the text with 0 as its first argument, and the
                // result is flagged.
                area = new NckArea(0, areaName);
                wasInferred = true;
            }

            //
            // Check whether a new NCK module must be created.
            //

            var moduleName = names[1].Trim();
            // Module names match regardless of letter case.
            var modules = area.Modules().Where(a => NameComparer.EqualsIgnoreCase(a.Name, moduleName));

            // An ambiguous module name also flags the result, but the first match is still used.
            if (modules.Count() > 1)
                wasInferred = true;

            var module = modules.FirstOrDefault();

            if (module == null)
            {
                // An unknown module is created under the chosen area with the default module type.
                module = new NckModule(area, default(NckModuleType), moduleName);
                wasInferred = true;
            }

            //
            // Find the name.
            //

            var name = names[2].Trim();

            // The initializer runs after the constructor, replacing its empty original string with
            // the trimmed input.
            return new NckVariableName(
                module, 
                name)
            {
                __wasInferred = wasInferred,
                _originalString = value
            };
        }

        /// <inheritdoc />
        [Pure]
        public override int CompareTo(object other)
        {
            return CompareTo(other as NckVariableName);
        }

        /// <inheritdoc />
        [Pure]
        public int CompareTo(NckVariableName other)
        {
            if (other == null)
                return 1;

            var result = base.CompareTo(other);

            if (result != 0)
                return result;

            // Ties are settled by the value, ignoring case. Unlike NckVariableAddress, the
            // original string plays no part here.
            return Value.ToUpperInvariant().CompareTo(other.Value.ToUpperInvariant());
        }

        /// <inheritdoc />
        [Pure]
        public override bool Equals(object other)
        {
            return Equals(other as NckVariableName);
        }

        /// <inheritdoc />
        [Pure]
        public bool Equals(NckVariableName other)
        {
            return CompareTo(other) == 0;
        }

        /// <inheritdoc />
        [Pure]
        public override int GetHashCode()
        {
            // Hashes only the upper-cased value. Names in different modules with the same value
            // therefore share a hash, and equal names always do.
            return Value.ToUpperInvariant().GetHashCode();
        }

        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            Guard.NotNull(info, nameof(info), false);

            base.GetObjectData(info, context);

            info.AddValue("_Value", Value);
        }

        /// <inheritdoc />
        [Pure]
        public override string ToString()
        {
            // Parsed names echo their trimmed input, while constructed ones return FullName.
            if (!string.IsNullOrEmpty(_originalString))
                return _originalString;

            return FullName;
        }

        [Pure]
        protected internal override NckIdentity Relocate(NckModule module)
        {
            Guard.NotNull(module, nameof(module), false);

            // The relocated name keeps only the value. The original string and inferred flag are
            // not carried over, so its ToString is FullName and IsBound is false.
            return new NckVariableName(
                module,
                Value);
        }

        #endregion
    }
}
