/*
 * Restricts PlcAddress to bit addresses: each constructor passes the Bit raw type to the matching
 * base constructor, so the base checks apply (bit 0..7, no timers or counters, and the data block
 * number rules). Comparison, equality and hashing all come from the base, behind operators typed
 * for this class.
 */
using System;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace Simatic.Advanced;

/// <summary>
/// 表示二进制地址。
/// </summary>
[Serializable]
public class PlcBitAddress : PlcAddress, IEquatable<PlcBitAddress>, IComparable<PlcBitAddress>
{
    /// <summary>
    /// 初始化<see cref="PlcBitAddress"/>类的新实例
    /// </summary>
    [DebuggerStepThrough]
    public PlcBitAddress(PlcOperand operand, Int32 byteNumber, Int32 bitNumber)
        : base(operand, PlcRawType.Bit, byteNumber, bitNumber)
    {
    }

    /// <summary>
    /// 初始化<see cref="PlcBitAddress"/>类的新实例
    /// </summary>
    [DebuggerStepThrough]
    public PlcBitAddress(PlcOperandType operandType, Int32 operandNumber, Int32 byteNumber, Int32 bitNumber)
        : base(operandType, operandNumber, PlcRawType.Bit, byteNumber, bitNumber)
    {
    }

    /// <summary>
    /// 初始化<see cref="PlcBitAddress"/>类的新实例
    /// </summary>
    [DebuggerStepThrough]
    public PlcBitAddress(PlcOperandType operandType, Int32 byteNumber, Int32 bitNumber)
        : base(operandType, PlcRawType.Bit, byteNumber, bitNumber)
    {
    }

    /// <summary>
    /// 序列化构造函数
    /// </summary>
    protected PlcBitAddress(SerializationInfo info, StreamingContext context) : base(info, context) { }


    [DebuggerStepThrough]
    public static bool operator <(PlcBitAddress left, PlcBitAddress right)
    {
        // Only left must be non-null; a null right sorts below any address.
        ArgumentGuard.NotNull(left, "left", false);
        return left.CompareTo(right) < 0;
    }


    [DebuggerStepThrough]
    public static bool operator <=(PlcBitAddress left, PlcBitAddress right)
    {
        ArgumentGuard.NotNull(left, "left", false);
        return left.CompareTo(right) <= 0;
    }


    [DebuggerStepThrough]
    public static bool operator !=(PlcBitAddress left, PlcBitAddress right) => !(left == right);

    [DebuggerStepThrough]
    public static bool operator ==(PlcBitAddress left, PlcBitAddress right)
    {
        if ((object)left == null) return (object)right == null;
        return left.Equals(right);
    }


    /// <summary>
    /// Swaps the operands into operator &lt;, so right must be non-null.
    /// </summary>
    [DebuggerStepThrough]
    public static bool operator >(PlcBitAddress left, PlcBitAddress right) => right < left;

    [DebuggerStepThrough]
    public static bool operator >=(PlcBitAddress left, PlcBitAddress right) => right <= left;


    [DebuggerStepThrough]
    public static implicit operator PlcBitAddress(string value)
    {
        // Parse returns a PlcBitAddress for bit raw types, which makes the cast valid once the raw
        // type check passes.
        var result = Parse(value);

        // A valid address of another raw type is rejected with FormatException rather than an
        // invalid cast.
        if (result.RawType != PlcRawType.Bit)
            throw new FormatException(StringTable.GetString(-305631294));
        return (PlcBitAddress)result;
    }


    /// <summary>
    /// Any argument that is not a PlcBitAddress becomes null and compares as greater. This includes
    /// a plain PlcAddress with a bit raw type, such as one returned by Offset.
    /// </summary>
    public override int CompareTo(object other) => CompareTo(other as PlcBitAddress);

    public int CompareTo(PlcBitAddress other) => base.CompareTo(other);

    public override bool Equals(object other) => Equals(other as PlcBitAddress);

    public bool Equals(PlcBitAddress other) => CompareTo(other) == 0;


    /// <summary>
    /// Uses the base hash, which stays consistent with the base ordering used for equality.
    /// </summary>
    public override int GetHashCode() => base.GetHashCode();
}
