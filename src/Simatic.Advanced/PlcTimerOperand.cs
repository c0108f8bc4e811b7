/*
 * Represents an operand of the Timer operand type, with ordering and equality delegated to the
 * PlcOperand comparison. Instances come from the internal constructor, from deserialization, or
 * from the implicit conversion from text. That conversion parses any operand and accepts it only
 * when its type is Timer. Word builds a word address at a given byte number on this timer.
 */
using System;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Simatic.Advanced
{
    [Serializable]
    public class PlcTimerOperand : PlcOperand, IEquatable<PlcTimerOperand>, IComparable<PlcTimerOperand>
    {
        [DebuggerStepThrough]
        internal PlcTimerOperand()
            : base(PlcOperandType.Timer)
        {
        }

        /// <summary>
        /// Deserialization constructor; the base class restores all of the state.
        /// </summary>
        [DebuggerStepThrough]
        protected PlcTimerOperand(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Only left is checked for null here. The &gt; and &gt;= operators swap their arguments,
        /// so for them the checked operand is the right one.
        /// </summary>
        [DebuggerStepThrough]
        public static bool operator <(PlcTimerOperand left, PlcTimerOperand right)
        {
            ArgumentGuard.NotNull(left, nameof(left), false);

            return left.CompareTo(right) < 0;
        }

        [DebuggerStepThrough]
        public static bool operator <=(PlcTimerOperand left, PlcTimerOperand right)
        {
            ArgumentGuard.NotNull(left, nameof(left), false);

            return left.CompareTo(right) <= 0;
        }

        [DebuggerStepThrough]
        public static bool operator !=(PlcTimerOperand left, PlcTimerOperand right)
        {
            return !(left == right);
        }

        /// <summary>
        /// Two nulls are equal and a single null is unequal; otherwise Equals decides, through
        /// CompareTo.
        /// </summary>
        [DebuggerStepThrough]
        public static bool operator ==(PlcTimerOperand? left, PlcTimerOperand? right)
        {
            return left is null ? right is null : left.Equals(right);
        }

        [DebuggerStepThrough]
        public static bool operator >(PlcTimerOperand left, PlcTimerOperand right)
        {
            return right < left;
        }

        [DebuggerStepThrough]
        public static bool operator >=(PlcTimerOperand left, PlcTimerOperand right)
        {
            return right <= left;
        }

        [DebuggerStepThrough]
        public static implicit operator PlcTimerOperand(string value)
        {
            PlcOperand other = PlcOperand.Parse(value);

            // A string that names a valid operand of another kind still fails here with a
            // FormatException.
            if (other.Type != PlcOperandType.Timer)
            {
                throw new FormatException(StringTable.GetString(-305636709));
            }

            return (PlcTimerOperand)other;
        }

        public override int CompareTo(object? other)
        {
            // An object that is not a PlcTimerOperand reaches the typed overload as null.
            return CompareTo(other as PlcTimerOperand);
        }

        public int CompareTo(PlcTimerOperand? other)
        {
            return base.CompareTo(other);
        }

        public override bool Equals(object? other)
        {
            return Equals(other as PlcTimerOperand);
        }

        /// <summary>
        /// Equality means a comparison result of zero, so ==, Equals and CompareTo agree with each
        /// other.
        /// </summary>
        public bool Equals(PlcTimerOperand? other)
        {
            return CompareTo(other) == 0;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        [SecurityPermission(SecurityAction.LinkDemand, Flags=SecurityPermissionFlag.SerializationFormatter)]
        public override void GetObjectData(SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);
        }

        /// <summary>
        /// The timer itself is passed as the operand of the new word address.
        /// </summary>
        public PlcWordAddress Word(int byteNumber)
        {
            return new PlcWordAddress(this, byteNumber);
        }
    }
}
