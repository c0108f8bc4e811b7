using System;
using System.Runtime.Serialization;
using System.Text;

namespace Simatic.Advanced
{
    /// <summary>
    /// Represents a PLC peripheral input operand.
    /// </summary>
    [Serializable]
    public class PlcPeripheryInputOperand : PlcOperand, IEquatable<PlcPeripheryInputOperand>, IComparable<PlcPeripheryInputOperand>
    {
        /// <summary>
        /// The operand type is fixed to PeripheryInput here. The string conversion checks for this
        /// same value before it casts a parsed operand to this class. The constructor is internal,
        /// so outside code cannot create instances directly.
        /// </summary>
        internal PlcPeripheryInputOperand() : base(PlcOperandType.PeripheryInput) { }

        /// <summary>
        /// This is the serialization constructor. All state is restored by the base class because
        /// this class adds no fields of its own. The formatter finds it by this exact signature.
        /// </summary>
        protected PlcPeripheryInputOperand(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// <para>
        /// Represents an operator that returns a value indicating whether the specified <see cref="PlcPeripheryInputOperand"/> value is
        /// less than another specified <see cref="PlcPeripheryInputOperand"/> value.
        /// </para>
        /// </summary>
        /// <param name="left">The first value to compare.</param>
        /// <param name="right">The second value to compare.</param>
        /// <returns><see langword="true"/> if the value of <paramref name="left"/> is less than
        /// the value of <paramref name="right"/>; otherwise, <see langword="false"/>.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="left"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentException"><paramref name="left"/> refers to a member that was not
        /// assigned to a PLC device.</exception>
        public static bool operator <(PlcPeripheryInputOperand left, PlcPeripheryInputOperand right)
        {
            // This test goes through the overloaded == operator. For a null left it returns true
            // without calling Equals. A non-null left is compared with null through Equals and
            // CompareTo, so the base comparison runs.
            if (left == null) throw new ArgumentNullException(nameof(left));
            // Here left is known to be non-null. A null or unassigned right is handled by the base
            // comparison and may throw there.
            return left.CompareTo(right) < 0;
        }

        /// <summary>
        /// <para>
        /// Represents an operator that returns a value indicating whether the specified <see cref="PlcPeripheryInputOperand"/> value is
        /// less than or equal to another specified <see cref="PlcPeripheryInputOperand"/> value.
        /// </para>
        /// </summary>
        /// <param name="left">The first value to compare.</param>
        /// <param name="right">The second value to compare.</param>
        /// <returns><see langword="true"/> if the value of <paramref name="left"/> is less than
        /// or equal to the value of <paramref name="right"/>; otherwise, <see langword="false"/>.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="left"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentException"><paramref name="left"/> refers to a member that was not
        /// assigned to a PLC device.</exception>
        public static bool operator <=(PlcPeripheryInputOperand left, PlcPeripheryInputOperand right)
        {
            // The null check comes first for the same reason as in the < operator. Calling
            // CompareTo on a null left would throw NullReferenceException instead of
            // ArgumentNullException.
            if (left == null) throw new ArgumentNullException(nameof(left));
            return left.CompareTo(right) <= 0;
        }

        /// <summary>
        /// <para>
        /// Represents an operator that returns a value indicating whether the specified <see cref="PlcPeripheryInputOperand"/> values are
        /// not equal.
        /// </para>
        /// </summary>
        /// <param name="left">A <see cref="PlcPeripheryInputOperand"/>.</param>
        /// <param name="right">A <see cref="PlcPeripheryInputOperand"/>.</param>
        /// <returns><see langword="true"/> if the value of <paramref name="left"/> is not equal
        /// to the value of <paramref name="right"/>; otherwise, <see langword="false"/>.</returns>
        public static bool operator !=(PlcPeripheryInputOperand left, PlcPeripheryInputOperand right)
        {
            // This is defined as the negation of == so that the two operators can never disagree,
            // including when one or both operands are null.
            return !(left == right);
        }

        /// <summary>
        /// <para>
        /// Represents an operator that returns a value indicating whether the specified <see cref="PlcPeripheryInputOperand"/> values are
        /// equal.
        /// </para>
        /// </summary>
        /// <param name="left">A <see cref="PlcPeripheryInputOperand"/>.</param>
        /// <param name="right">A <see cref="PlcPeripheryInputOperand"/>.</param>
        /// <returns><see langword="true"/> if the value of <paramref name="left"/> is equal
        /// to the value of <paramref name="right"/>; otherwise, <see langword="false"/>.</returns>
        public static bool operator ==(PlcPeripheryInputOperand left, PlcPeripheryInputOperand right)
        {
            // ReferenceEquals is used so that this operator does not call itself. Two nulls are
            // equal, and null against non-null is unequal, without reaching Equals.
            if (ReferenceEquals(left, null)) return ReferenceEquals(right, null);
            // Equality here is "CompareTo returns zero". Because of that, == can throw the base
            // comparison exceptions when the operands are not comparable.
            return left.Equals(right);
        }

        /// <summary>
        /// <para>
        /// Represents an operator that returns a value indicating whether the specified <see cref="PlcPeripheryInputOperand"/> value is
        /// greater than another specified <see cref="PlcPeripheryInputOperand"/> value.
        /// </para>
        /// </summary>
        /// <param name="left">The first value to compare.</param>
        /// <param name="right">The second value to compare.</param>
        /// <returns><see langword="true"/> if the value of <paramref name="left"/> is greater than
        /// the value of <paramref name="right"/>; otherwise, <see langword="false"/>.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="left"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentException"><paramref name="left"/> refers to a member that was not
        /// assigned to a PLC device.</exception>
        public static bool operator >(PlcPeripheryInputOperand left, PlcPeripheryInputOperand right)
        {
            // The operands are swapped, so the null check in < now applies to right. For example,
            // a > null throws ArgumentNullException, reported for the parameter "left".
            return right < left;
        }

        /// <summary>
        /// <para>
        /// Represents an operator that returns a value indicating whether the specified <see cref="PlcPeripheryInputOperand"/> value is
        /// greater than or equal to another specified <see cref="PlcPeripheryInputOperand"/> value.
        /// </para>
        /// </summary>
        /// <param name="left">The first value to compare.</param>
        /// <param name="right">The second value to compare.</param>
        /// <returns><see langword="true"/> if the value of <paramref name="left"/> is greater than
        /// or equal to the value of <paramref name="right"/>; otherwise, <see langword="false"/>.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="left"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentException"><paramref name="left"/> refers to a member that was not
        /// assigned to a PLC device.</exception>
        public static bool operator >=(PlcPeripheryInputOperand left, PlcPeripheryInputOperand right)
        {
            // The operands are swapped as in the > operator, so a null right throws from the <=
            // operator.
            return right <= left;
        }

        /// <summary>
        /// <para>
        /// Converts a <see cref="string"/> value into <see cref="PlcPeripheryInputOperand"/>.
        /// </para>
        /// </summary>
        /// <param name="value">A string that represents a PLC value.</param>
        /// <returns><see cref="PlcPeripheryInputOperand"/> result of conversion.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="value"/> is <see langword="null"/>.</exception>
        /// <exception cref="FormatException">Value does not represent a correct PLC value.</exception>
        public static implicit operator PlcPeripheryInputOperand(string value)
        {
            // Parse can return an operand of any kind. The type test below narrows the result to
            // periphery inputs.
            PlcOperand operand = Parse(value);
            // A string that parses to a different operand kind is reported as FormatException, not
            // as InvalidCastException from the cast below.
            if (operand.Type != PlcOperandType.PeripheryInput)
                throw new FormatException(StringTable.GetString(-305634390));
            // This cast relies on the type test above having passed.
            return (PlcPeripheryInputOperand)operand;
        }

        /// <summary>
        /// <para>
        /// Compares this instance to a specified <see cref="object"/> value and returns
        /// an integer that indicates whether this instance's value "precedes", "is equal to"
        /// or "follows" the other object's one.
        /// </para>
        /// </summary>
        /// <param name="other">The object to compare to this instance, or <see langword="null"/>.</param>
        /// <returns>An integer that indicates whether this instance's value "precedes", "is equal to"
        /// or "follows" the other object's one. A negative integer indicates that this instance's value "precedes"
        /// the other object's one. Zero indicates that both instances' values are equal. A positive integer
        /// indicates that this instance "follows" the other object's one.</returns>
        /// <exception cref="ArgumentException"><paramref name="other"/> is not <see langword="null"/> and
        /// does not represent a PLC device members.</exception>
        /// <exception cref="InvalidOperationException">Both device members can not be compared.</exception>
        /// <exception cref="InvalidOperationException">This instance nor at least one of the <paramref name="other"/> objects
        /// context correspond to a PLC devices.</exception>
        public override int CompareTo(object other)
        {
            // The as operator turns objects of any other class, including other operand kinds,
            // into null. They are then compared the same way as null.
            return CompareTo(other as PlcPeripheryInputOperand);
        }

        /// <summary>
        /// <para>
        /// Compares this instance to a specified peripheral input operand and returns an integer that indicates
        /// whether this instance's value "precedes", "is equal to" or "follows" the other object's one.
        /// </para>
        /// </summary>
        /// <param name="other">The object to compare to this instance, or <see langword="null"/>.</param>
        /// <returns>An integer that indicates whether this instance's value "precedes", "is equal to"
        /// or "follows" the other peripheral input value operand's one. A negative integer indicates that this
        /// instance's value "precedes" the other peripheral input value operand's one. Zero indicates that
        /// both peripheral operands are equal. A positive integer indicates that this instance "follows"
        /// the other peripheral input value operand's one.</returns>
        /// <exception cref="InvalidOperationException">One of the objects does not belong to a device.</exception>
        /// <exception cref="InvalidOperationException">The devices types are not the same.</exception>
        public new int CompareTo(PlcPeripheryInputOperand other)
        {
            // The new modifier hides the base typed overload. The ordering itself is defined
            // entirely by the base class.
            return base.CompareTo(other);
        }

        /// <summary>
        /// <para>
        /// Returns a value indicating whether this instance is equal to a specified object.
        /// </para>
        /// </summary>
        /// <param name="other">The object to compare to this instance, or <see langword="null"/>.</param>
        /// <returns><see langword="true"/> if the <paramref name="other"/> parameter is a <see cref="PlcPeripheryInputOperand"/>
        /// that has the same value as this instance; otherwise, <see langword="false"/>.</returns>
        /// <exception cref="InvalidOperationException">One of the objects does not belong to a device.</exception>
        /// <exception cref="InvalidOperationException">The devices types are not the same.</exception>
        public override bool Equals(object other)
        {
            // An object that is not a periphery input operand becomes null here and is compared as
            // null.
            return Equals(other as PlcPeripheryInputOperand);
        }

        /// <summary>
        /// <para>
        /// Returns a value indicating whether this instance is equal to a specified <see cref="PlcPeripheryInputOperand"/>
        /// value.
        /// </para>
        /// </summary>
        /// <param name="other">A <see cref="PlcPeripheryInputOperand"/> to compare to this instance.</param>
        /// <returns><see langword="true"/> if the <paramref name="other"/> parameter has the same value
        /// as this instance; otherwise, <see langword="false"/>.</returns>
        /// <exception cref="InvalidOperationException">One of the objects does not belong to a device.</exception>
        /// <exception cref="InvalidOperationException">The devices types are not the same.</exception>
        public bool Equals(PlcPeripheryInputOperand other)
        {
            // Equals is defined through CompareTo, so equality and ordering always agree. Equals
            // can therefore throw wherever CompareTo throws.
            return CompareTo(other) == 0;
        }

        /// <summary>
        /// <para>
        /// Returns the hash code for this instance.
        /// </para>
        /// </summary>
        /// <returns>A 32-bit signed integer that is the hash code for this instance.</returns>
        public override int GetHashCode()
        {
            // Equal instances must produce equal hash codes. This relies on the base hash
            // depending only on what the base comparison compares.
            return base.GetHashCode();
        }

        /// <summary>
        /// <para>
        /// Populates a <see cref="SerializationInfo"/> with the data needed to serialize the target object.
        /// </para>
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo"/> to populate with data.</param>
        /// <param name="context">The destination (see <see cref="StreamingContext"/>) for this serialization.</param>
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.SerializationFormatter)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // No extra data is written because this class declares no fields beyond those of the
            // base class.
            base.GetObjectData(info, context);
        }

        /// <summary>
        /// <para>
        /// Returns a <see cref="PlcByteAddress"/> that refers to the specified byte within the PLC.
        /// </para>
        /// </summary>
        /// <param name="byteNumber">Number of the byte within the PLC.</param>
        /// <returns>The <see cref="PlcByteAddress"/> that refers to the specified byte.</returns>
        /// <exception cref="ArgumentOutOfRangeException">Byte number is out of allowed range.</exception>
        public PlcByteAddress Byte(int byteNumber)
        {
            // The byte address constructor validates byteNumber. This method passes it through
            // unchecked.
            return new PlcByteAddress(this, byteNumber);
        }

        /// <summary>
        /// <para>
        /// Returns a <see cref="PlcWordAddress"/> that refers to the specified word within the PLC.
        /// </para>
        /// </summary>
        /// <param name="byteNumber">Number of the first byte within the PLC.</param>
        /// <returns>The <see cref="PlcWordAddress"/> that refers to the specified word.</returns>
        /// <exception cref="ArgumentOutOfRangeException">Byte number is out of allowed range.</exception>
        public PlcWordAddress Word(int byteNumber)
        {
            // Here byteNumber is the first of the two bytes of the word. Range checks belong to
            // the word address constructor.
            return new PlcWordAddress(this, byteNumber);
        }

        /// <summary>
        /// <para>
        /// Returns a <see cref="PlcDWordAddress"/> that refers to the specified double word within the PLC.
        /// </para>
        /// </summary>
        /// <param name="byteNumber">Number of the first byte within the PLC.</param>
        /// <returns>The <see cref="PlcDWordAddress"/> that refers to the specified double word.</returns>
        /// <exception cref="ArgumentOutOfRangeException">Byte number is out of allowed range.</exception>
        public PlcDWordAddress DWord(int byteNumber)
        {
            // Here byteNumber is the first of the four bytes of the double word. Range checks
            // belong to the double word address constructor.
            return new PlcDWordAddress(this, byteNumber);
        }
    }
}
