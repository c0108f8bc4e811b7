using System;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Simatic.Advanced
{
    /// <summary>
    /// Represents a symbolic name that refers to an address.
    /// </summary>
    [Serializable]
    public class PlcName : PlcIdentity, IEquatable<PlcName>, IComparable<PlcName>
    {
        /// <summary>
        /// Stored trimmed and never changed after construction, so the hash code stays stable while
        /// the name is used as a key.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly String value;

        /// <summary>
        /// Initializes a new instance of the <see cref="PlcName"/> class with specified information.
        /// </summary>
        /// <param name="value">Value of this identity.</param>
        /// <exception cref="ArgumentException"><paramref name="value"/> is a null, empty string or white space.
        /// </exception>
        [DebuggerStepThrough]
        private PlcName(String value)
        {
            // Null, empty and all-whitespace strings are rejected, so every name built here has at
            // least one non-space character.
            ArgumentGuard.NotNullOrWhiteSpace(value, "value");
            // Trimmed, so " X1 " and "X1" are stored identically and compare equal.
            this.value = value.Trim();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlcName"/> class from serialization data.
        /// </summary>
        /// <param name="info">Serialization information of this identity.</param>
        /// <param name="context">The streaming context for this serialization.</param>
        /// <exception cref="ArgumentNullException"><paramref name="info"/> is <c>null</c>.</exception>
        [DebuggerStepThrough]
        protected PlcName(SerializationInfo info, StreamingContext context)
        {
            // Reads the "Name" entry written by GetObjectData. The key string must stay the same
            // in both places.
            ArgumentGuard.NotNull(info, "info", false);
            this.value = info.GetString("Name");
        }

        /// <summary>
        /// Gets a string value that represents the textual form of this identity.
        /// </summary>
        /// <value>A string value that represents the textual form of this identity.</value>
        public String Value { get { return this.value; } }

        #region Operators

        /// <summary>
        /// Determines whether one <see cref="PlcName"/> instance is less than another <see cref="PlcName"/> instance.
        /// </summary>
        /// <param name="left">The left instance to compare.</param>
        /// <param name="right">The right instance to compare.</param>
        /// <returns><c>true</c> if the value of <paramref name="left"/> is less than the value of <paramref name="right"/>;
        /// otherwise, <c>false</c>.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="left"/> is <c>null</c>.</exception>
        [DebuggerStepThrough]
        public static Boolean operator <(PlcName left, PlcName right)
        {
            // A null left operand throws here, while a null right operand compares as smaller, so
            // name < null is false.
            ArgumentGuard.NotNull(left, "left", false);
            return left.CompareTo(right) < 0;
        }

        /// <summary>
        /// Determines whether one <see cref="PlcName"/> instance is less than or equal to another <see
        /// cref="PlcName"/> instance.
        /// </summary>
        /// <param name="left">The left instance to compare.</param>
        /// <param name="right">The right instance to compare.</param>
        /// <returns><c>true</c> if the value of <paramref name="left"/> is less than or equal to the value of <paramref
        /// name="right"/>; otherwise, <c>false</c>.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="left"/> is <c>null</c>.</exception>
        [DebuggerStepThrough]
        public static Boolean operator <=(PlcName left, PlcName right)
        {
            ArgumentGuard.NotNull(left, "left", false);
            return left.CompareTo(right) <= 0;
        }

        /// <summary>
        /// Determines whether two specified instance have different values.
        /// </summary>
        /// <param name="left">The left instance to compare.</param>
        /// <param name="right">The right instance to compare.</param>
        /// <returns><c>true</c> if the value of <paramref name="left"/> is different from the value of <paramref
        /// name="right"/>; otherwise, <c>false</c>. If <paramref name="left"/> and <paramref name="right"/> are both
        /// <c>null</c>, the method returns <c>false</c>.</returns>
        [DebuggerStepThrough]
        public static Boolean operator !=(PlcName left, PlcName right)
        {
            // Defined through ==, so the two operators always give opposite answers, including for
            // nulls.
            return !(left == right);
        }

        /// <summary>
        /// Determines whether two specified instance have the same value.
        /// </summary>
        /// <param name="left">The left instance to compare.</param>
        /// <param name="right">The right instance to compare.</param>
        /// <returns><c>true</c> if the value of <paramref name="left"/> is the same as the value of <paramref
        /// name="right"/>; otherwise, <c>false</c>. If <paramref name="left"/> and <paramref name="right"/> are both
        /// <c>null</c>, the method returns <c>true</c>.</returns>
        [DebuggerStepThrough]
        public static Boolean operator ==(PlcName left, PlcName right)
        {
            // The casts to Object avoid calling this operator again. Two nulls are equal, and one
            // null is unequal to a non-null name.
            return ((Object)left == null) ? ((Object)right == null) : left.Equals(right);
        }

        /// <summary>
        /// Determines whether one <see cref="PlcName"/> instance is greater than another <see cref="PlcName"/>
        /// instance.
        /// </summary>
        /// <param name="left">The left instance to compare.</param>
        /// <param name="right">The right instance to compare.</param>
        /// <returns><c>true</c> if the value of <paramref name="left"/> is greater than the value of <paramref
        /// name="right"/>; otherwise, <c>false</c>.</returns>
        [DebuggerStepThrough]
        public static Boolean operator >(PlcName left, PlcName right)
        {
            // Swapping the operands reuses <. A null right operand therefore throws
            // ArgumentNullException.
            return (right < left);
        }

        /// <summary>
        /// Determines whether one <see cref="PlcName"/> instance is greater than or equal to another <see
        /// cref="PlcName"/> instance.
        /// </summary>
        /// <param name="left">The left instance to compare.</param>
        /// <param name="right">The right instance to compare.</param>
        /// <returns><c>true</c> if the value of <paramref name="left"/> is greater than or equal to the value of
        /// <paramref name="right"/>; otherwise, <c>false</c>.</returns>
        [DebuggerStepThrough]
        public static Boolean operator >=(PlcName left, PlcName right)
        {
            // Swapping the operands reuses <=. A null right operand therefore throws
            // ArgumentNullException.
            return (right <= left);
        }

        /// <summary>
        /// Converts a string value to a <see cref="PlcName"/> instance.
        /// </summary>
        /// <param name="value">Value of the identity.</param>
        /// <returns>A <see cref="PlcName"/> instance that represents the value of <paramref name="value"/>.</returns>
        /// <exception cref="FormatException"><paramref name="value"/> is an empty string or a null reference.</exception>
        [DebuggerStepThrough]
        public static implicit operator PlcName(String value)
        {
            // Lets strings be passed wherever a PlcName is expected. Null or blank strings throw
            // FormatException instead of producing a null name.
            return Parse(value);
        }

        #endregion

        #region PlcIdentity Implementation

        /// <summary>
        /// Converts the string representation of a name to its <see cref="PlcName"/> instance equivalent.
        /// </summary>
        /// <param name="value">Value of the identity.</param>
        /// <returns>A <see cref="PlcName"/> instance that represents the value of <paramref name="value"/>.</returns>
        /// <exception cref="FormatException"><paramref name="value"/> is an empty string or a null reference.</exception>
        [DebuggerStepThrough]
        public static PlcName Parse(String value)
        {
            // Null and blank input raise different messages, which are resolved at runtime.
            if (value == null)
            {
                throw new FormatException(StringTable.GetString(-305633975));
            }
            // Trimming before the length check makes an all-whitespace string count as empty.
            value = value.Trim();
            if (value.Length == 0)
            {
                throw new FormatException(StringTable.GetString(-305633919));
            }
            return new PlcName(value);
        }

        /// <summary>
        /// Converts the string representation of a name to its <see cref="PlcName"/> instance equivalent and returns
        /// a value that indicates whether the conversion succeeded.
        /// </summary>
        /// <param name="value">Value of the identity.</param>
        /// <param name="name">If the conversion succeeds, contains the converted name. If the conversion fails, this
        /// parameter is null. This parameter is passed uninitialized.</param>
        /// <returns><c>true</c> if <paramref name="value"/> was converted successfully; otherwise, <c>false</c>.</returns>
        [DebuggerStepThrough]
        public static Boolean TryParse(String value, out PlcName name)
        {
            // Set first so that a failed conversion leaves the out parameter null.
            name = null;
            // The whitespace test matches the constructor's guard, so the constructor cannot throw
            // on any value that passes it.
            if (String.IsNullOrWhiteSpace(value) == false)
            {
                name = new PlcName(value);
            }
            return name != null;
        }

        #endregion

        #region IComparable Implementation

        /// <summary>
        /// Compares the current instance with another object of the same type and returns an integer that indicates
        /// whether the current instance precedes, follows, or occurs in the same position in the sort order as the
        /// other object.
        /// </summary>
        /// <param name="other">An object to compare with this instance.</param>
        /// <returns>A value that indicates the relative order of the objects being compared. The return value has
        /// these meanings: Value Meaning Less than zero This instance precedes <paramref name="other"/> in the sort
        /// order. Zero This instance occurs in the same position in the sort order as <paramref name="other"/>.
        /// Greater than zero This instance follows <paramref name="other"/> in the sort order.</returns>
        public override Int32 CompareTo(Object other)
        {
            return CompareTo(other as PlcName);
        }

        #endregion

        #region IComparable<PlcName> Implementation

        /// <summary>
        /// Compares the current instance with another object of the same type and returns an integer that indicates
        /// whether the current instance precedes, follows, or occurs in the same position in the sort order as the
        /// other object.
        /// </summary>
        /// <param name="other">An object to compare with this instance.</param>
        /// <returns>A value that indicates the relative order of the objects being compared. The return value has
        /// these meanings: Value Meaning Less than zero This instance precedes <paramref name="other"/> in the sort
        /// order. Zero This instance occurs in the same position in the sort order as <paramref name="other"/>.
        /// Greater than zero This instance follows <paramref name="other"/> in the sort order.</returns>        
        public Int32 CompareTo(PlcName other)
        {
            if ((Object)other == null)
            {
                // A null other sorts before every name, which keeps CompareTo and Equals
                // consistent for null.
                return 1; /* By definition, any object compares greater than null. */
            }
            // The comparison is ordinal and ignores case, so "axis" and "AXIS" compare as 0 and
            // the result does not depend on the current culture.
            return String.Compare(this.Value, other.Value, StringComparison.OrdinalIgnoreCase);
        }

        #endregion

        #region IEquatable<PlcName>

        /// <summary>
        /// Determines whether the specified Object is equal to the current Object.
        /// </summary>
        /// <param name="other">The Object to compare with the current Object.</param>
        /// <returns><c>true</c> if the specified Object is equal to the current Object; otherwise, <c>false</c>.</returns>
        public override Boolean Equals(Object other)
        {
            // Any object that is not a PlcName becomes null here and is therefore unequal.
            return Equals(other as PlcName);
        }

        /// <summary>
        /// Indicates whether the current instance is equal to another instance of the same type.
        /// </summary>
        /// <param name="other">An instance to compare with this instance.</param>
        /// <returns><c>true</c> if the current instance is equal to the other instance; otherwise, <c>false</c>.</returns>
        public Boolean Equals(PlcName other)
        {
            // Equality is defined by the ordering, so Equals and CompareTo cannot disagree.
            return CompareTo(other) == 0;
        }

        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        /// <returns>32-bit signed integer hash code.</returns>
        public override Int32 GetHashCode()
        {
            // Uses the same ordinal case-insensitive rule as CompareTo, so names that are equal
            // always have equal hash codes. This is required for dictionary and keyed-collection
            // lookups.
            return StringComparer.OrdinalIgnoreCase.GetHashCode(Value);
        }

        #endregion

        #region ISerializable Implementation

        /// <summary>
        /// Sets the <paramref name="info"/> object with the name value.
        /// </summary>
        /// <param name="info">The object to be populated with serialization information.</param>
        /// <param name="context">The destination context of the serialization.</param>
        /// <exception cref="ArgumentNullException"><paramref name="info"/> is null.</exception>
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            ArgumentGuard.NotNull(info, "info", false);
            // Stores only the trimmed value under "Name". The serialization constructor reads back
            // this same key.
            info.AddValue("Name", Value);
        }

        #endregion

        #region Object Overrides
        /// <summary>
        /// Returns the name value.
        /// </summary>
        /// <returns>A <see cref="String"/> containing the name value.</returns>
        public override String ToString()
        {
            return Value;
        }
        #endregion
    }
}
