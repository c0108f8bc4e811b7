using System;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Security.Permissions;


namespace Simatic.Advanced
{
    /// <summary>
    /// Represents the input area.
    /// </summary>
    [Serializable]
    public class PlcInputOperand : PlcOperand, IEquatable<PlcInputOperand>, IComparable<PlcInputOperand>
    {
        #region Static Operators

        /// <summary>
        /// Implements the operator &lt;.
        /// </summary>
        /// <param name="left">The left value.</param>
        /// <param name="right">The right value.</param>
        /// <returns>The result of operator &lt;.</returns>
        [DebuggerStepThrough]
        public static bool operator <(PlcInputOperand left, PlcInputOperand right)
        {
            ArgumentGuard.NotNull(left, "left", false);
            return (left.CompareTo(right) < 0);
        }

        /// <summary>
        /// Implements the operator &lt;=.
        /// </summary>
        /// <param name="left">The left value.</param>
        /// <param name="right">The right value.</param>
        /// <returns>The result of operator &lt;=.</returns>
        [DebuggerStepThrough]
        public static bool operator <=(PlcInputOperand left, PlcInputOperand right)
        {
            ArgumentGuard.NotNull(left, "left", false);
            return (left.CompareTo(right) <= 0);
        }

        /// <summary>
        /// Implements the operator !=.
        /// </summary>
        /// <param name="left">The left value.</param>
        /// <param name="right">The right value.</param>
        /// <returns>The result of operator !=.</returns>
        [DebuggerStepThrough]
        public static bool operator !=(PlcInputOperand left, PlcInputOperand right)
        {
            return !(left == right);
        }

        /// <summary>
        /// Implements operator ==.
        /// </summary>
        /// <param name="left">The left value.</param>
        /// <param name="right">The right value.</param>
        /// <returns>The result of operator ==.</returns>
        [DebuggerStepThrough]
        public static bool operator ==(PlcInputOperand left, PlcInputOperand right)
        {
            if ((object)left == null)
            {
                return ((object)right == null);
            }

            return left.Equals(right);
        }

        /// <summary>
        /// Implements the operator &gt;.
        /// </summary>
        /// <param name="left">The left value.</param>
        /// <param name="right">The right value.</param>
        /// <returns>The result of operator &gt;.</returns>
        [DebuggerStepThrough]
        public static bool operator >(PlcInputOperand left, PlcInputOperand right)
        {
            return (right < left);
        }

        /// <summary>
        /// Implements the operator &gt;=.
        /// </summary>
        /// <param name="left">The left value.</param>
        /// <param name="right">The right value</param>
        /// <returns>The result of operator &gt;=.</returns>
        [DebuggerStepThrough]
        public static bool operator >=(PlcInputOperand left, PlcInputOperand right)
        {
            return (right <= left);
        }

        /// <summary>
        /// Performs an implicit conversion from System.String to PlcInputOperand.
        /// </summary>
        /// <param name="value">A string representation of the operand.</param>
        /// <returns>The parsed input operand.</returns>
        [DebuggerStepThrough]
        public static implicit operator PlcInputOperand(string value)
        {
            PlcOperand operand = PlcOperand.Parse(value);

            if (operand.Type != PlcOperandType.Input)
            {
                throw new FormatException("The operand is not an input operand.");
            }

            return (PlcInputOperand)operand;
        }

        #endregion


        #region Constructors

        [DebuggerStepThrough]
        internal PlcInputOperand() : base(PlcOperandType.Input) { return; }

        #endregion


        #region Protected Constructors

        /// <summary>
        /// Initializes a new instance of the PlcInputOperand class.
        /// </summary>
        /// <param name="info">The serialization information.</param>
        /// <param name="context">The stream context.</param>
        [DebuggerStepThrough]
        protected PlcInputOperand(SerializationInfo info, StreamingContext context) : base(info, context) { return; }

        #endregion


        #region Interface Methods

        /// <summary>
        /// Compares this instance to a specified object and returns an indication of their relative values.
        /// </summary>
        /// <param name="other">An object to compare, or null.</param>
        /// <returns>
        /// A signed number indicating the relative values of this instance and value.
        /// </returns>
        public override int CompareTo(object other)
        {
            return CompareTo(other as PlcInputOperand);
        }

        /// <summary>
        /// Compares this instance to a specified operand and returns an indication of their relative values.
        /// </summary>
        /// <param name="other">An operand to compare, or null.</param>
        /// <returns>
        /// A signed number indicating the relative values of this instance and value.
        /// </returns>
        public int CompareTo(PlcInputOperand other)
        {
            return base.CompareTo((PlcOperand)other);
        }

        /// <summary>
        /// Returns a value indicating whether this instance is equal to a specified object.
        /// </summary>
        /// <param name="other">An object to compare to this instance.</param>
        /// <returns>
        /// True if other is a PlcInputOperand that has the same value as this instance; otherwise, false.
        /// </returns>
        public override bool Equals(object other)
        {
            return Equals(other as PlcInputOperand);
        }

        /// <summary>
        /// Returns a value indicating whether this instance is equal to a specified object.
        /// </summary>
        /// <param name="other">An operand to compare to this instance.</param>
        /// <returns>
        /// True if other is a PlcInputOperand that has the same value as this instance; otherwise, false.
        /// </returns>
        public bool Equals(PlcInputOperand other)
        {
            return (CompareTo(other) == 0);
        }

        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        /// <returns>
        /// The value to use when identifying objects.
        /// </returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Populates a SerializationInfo with the data needed to serialize the target object.
        /// </summary>
        /// <param name="info">The SerializationInfo to populate with data. </param>
        /// <param name="context">The destination for this serialization.</param>
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }

        #endregion


        #region Public Methods

        /// <summary>
        /// Gets the byte at the specified byte number.
        /// </summary>
        /// <param name="byteNumber">The byte number.</param>
        /// <returns>The byte address.</returns>
        public PlcByteAddress Byte(int byteNumber)
        {
            return new PlcByteAddress(this, byteNumber);
        }

        /// <summary>
        /// Gets the word at the specified byte number.
        /// </summary>
        /// <param name="byteNumber">The byte number.</param>
        /// <returns>The word address.</returns>
        public PlcWordAddress Word(int byteNumber)
        {
            return new PlcWordAddress(this, byteNumber);
        }

        /// <summary>
        /// Gets the double-word at the specified byte number.
        /// </summary>
        /// <param name="byteNumber">The byte number.</param>
        /// <returns>The double-word address.</returns>
        public PlcDWordAddress DWord(int byteNumber)
        {
            return new PlcDWordAddress(this, byteNumber);
        }

        #endregion
    }
}
