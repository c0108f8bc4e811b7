using System;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Simatic.Advanced
{
    /// <summary>
    /// Represents the address of a word (two bytes) in the PLC, for example <c>MW20</c> or <c>DB1.DBW2</c>.
    /// </summary>
    [Serializable]
    public class PlcWordAddress : PlcAddress, IEquatable<PlcWordAddress>, IComparable<PlcWordAddress>
    {
        [DebuggerStepThrough]
        public PlcWordAddress(PlcOperand operand, int byteNumber) : base(operand, PlcRawType.Word, byteNumber)
        {
            return;
        }

        [DebuggerStepThrough]
        public PlcWordAddress(PlcOperandType operandType, int operandNumber, int byteNumber) : base(operandType, operandNumber, PlcRawType.Word, byteNumber)
        {
            return;
        }

        [DebuggerStepThrough]
        public PlcWordAddress(PlcOperandType operandType, int byteNumber) : base(operandType, PlcRawType.Word, byteNumber)
        {
            return;
        }

        protected PlcWordAddress(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            return;
        }

        [DebuggerStepThrough]
        public static bool operator <(PlcWordAddress left, PlcWordAddress right)
        {
            ArgumentGuard.NotNull(left, StringTable.GetString(-305631697), false);
            return left.CompareTo(right) < 0;
        }

        [DebuggerStepThrough]
        public static bool operator <=(PlcWordAddress left, PlcWordAddress right)
        {
            ArgumentGuard.NotNull(left, StringTable.GetString(-305631697), false);
            return left.CompareTo(right) <= 0;
        }

        [DebuggerStepThrough]
        public static bool operator !=(PlcWordAddress left, PlcWordAddress right)
        {
            return !(left == right);
        }

        [DebuggerStepThrough]
        public static bool operator ==(PlcWordAddress left, PlcWordAddress right)
        {
            if (left is null)
            {
                return right is null;
            }
            else
            {
                return left.Equals(right);
            }
        }

        [DebuggerStepThrough]
        public static bool operator >(PlcWordAddress left, PlcWordAddress right)
        {
            return right < left;
        }

        [DebuggerStepThrough]
        public static bool operator >=(PlcWordAddress left, PlcWordAddress right)
        {
            return right <= left;
        }

        [DebuggerStepThrough]
        public static implicit operator PlcWordAddress(string value)
        {
            PlcAddress address = PlcAddress.Parse(value);
            if (address.RawType != PlcRawType.Word)
            {
                throw new FormatException(StringTable.GetString(-305632014));
            }
            return (PlcWordAddress)address;
        }

        public override int CompareTo(object other)
        {
            return CompareTo(other as PlcWordAddress);
        }

        public int CompareTo(PlcWordAddress other)
        {
            return base.CompareTo((PlcAddress)other);
        }

        public override bool Equals(object other)
        {
            return Equals(other as PlcWordAddress);
        }

        public bool Equals(PlcWordAddress other)
        {
            return CompareTo(other) == 0;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
