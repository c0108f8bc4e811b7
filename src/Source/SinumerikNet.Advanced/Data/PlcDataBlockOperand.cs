/*
 * Identifies a data block by number and gives it ordering and equality, text parsing and helpers
 * that build byte, word and double-word addresses inside the block. Ordering and equality both
 * come from the base CompareTo, so ==, Equals and the relational operators agree with one another.
 */
using System;
using System.Diagnostics;
using System.Security.Permissions;

namespace Simatic.Advanced
{
    [Serializable]
    public class PlcDataBlockOperand : PlcOperand, IEquatable<PlcDataBlockOperand>, IComparable<PlcDataBlockOperand>
    {
        [DebuggerStepThrough]
        internal PlcDataBlockOperand(int number) : base(PlcOperandType.DataBlock, number) { }

        [DebuggerStepThrough]
        protected PlcDataBlockOperand(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }

        [DebuggerStepThrough]
        public static bool operator <(PlcDataBlockOperand left, PlcDataBlockOperand right)
        {
            // The left operand must be non-null. A null right operand is passed on to CompareTo.
            ArgumentGuard.NotNull(left, StringTable.GetString(-305631697), false);
            return left.CompareTo(right) < 0;
        }

        [DebuggerStepThrough]
        public static bool operator <=(PlcDataBlockOperand left, PlcDataBlockOperand right)
        {
            ArgumentGuard.NotNull(left, StringTable.GetString(-305631697), false);
            return left.CompareTo(right) <= 0;
        }

        [DebuggerStepThrough]
        public static bool operator !=(PlcDataBlockOperand left, PlcDataBlockOperand right) => !(left == right);

        [DebuggerStepThrough]
        public static bool operator ==(PlcDataBlockOperand left, PlcDataBlockOperand right) => (object)left == null ? (object)right == null : left.Equals(right);

        /// <summary>
        /// Swaps the operands and reuses &lt;, so here it is the right operand that must be
        /// non-null.
        /// </summary>
        [DebuggerStepThrough]
        public static bool operator >(PlcDataBlockOperand left, PlcDataBlockOperand right) => right < left;

        [DebuggerStepThrough]
        public static bool operator >=(PlcDataBlockOperand left, PlcDataBlockOperand right) => right <= left;

        [DebuggerStepThrough]
        public static implicit operator PlcDataBlockOperand(string value)
        {
            // Parsing accepts any operand kind, so text naming another kind parses without error
            // and is then rejected by the type check below with a FormatException.
            var o = PlcOperand.Parse(value);
            if (o.Type != PlcOperandType.DataBlock)
            {
                throw new FormatException(StringTable.GetString(-305632042));
            }
            return (PlcDataBlockOperand)o;
        }

        /// <summary>
        /// Any object that is not a PlcDataBlockOperand reaches the typed overload as null.
        /// </summary>
        public override int CompareTo(object other) => CompareTo(other as PlcDataBlockOperand);

        public int CompareTo(PlcDataBlockOperand other) => base.CompareTo(other);

        public override bool Equals(object other) => Equals(other as PlcDataBlockOperand);

        public bool Equals(PlcDataBlockOperand other) => CompareTo(other) == 0;

        public override int GetHashCode() => base.GetHashCode();

        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) => base.GetObjectData(info, context);

        /// <summary>
        /// Byte, Word and DWord each create a new address at the given byte offset in this block on
        /// every call.
        /// </summary>
        public PlcByteAddress Byte(int byteNumber) => new PlcByteAddress(this, byteNumber);

        public PlcWordAddress Word(int byteNumber) => new PlcWordAddress(this, byteNumber);

        public PlcDWordAddress DWord(int byteNumber) => new PlcDWordAddress(this, byteNumber);
    }
}
