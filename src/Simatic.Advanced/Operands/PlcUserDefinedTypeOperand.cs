/*
 * Represents a user-defined-type operand built from a number, whose ordering, equality, hashing
 * and serialization all come from the PlcOperand base. The < and <= operators require a non-null
 * left side. Because > and >= swap their arguments onto < and <=, they require a non-null right
 * side. == and != treat two nulls as equal. A string converts implicitly by parsing it as a
 * general operand and rejecting any other operand kind.
 */
namespace Simatic.Advanced;

using System;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Security.Permissions;

[Serializable]
public class PlcUserDefinedTypeOperand : PlcOperand,
    IEquatable<PlcUserDefinedTypeOperand>, IComparable<PlcUserDefinedTypeOperand>
{
    /// <summary>
    /// Fixes the operand kind to UserDefinedType, leaving only the number to vary.
    /// </summary>
    [DebuggerStepThrough]
    internal PlcUserDefinedTypeOperand(int number) : base(PlcOperandType.UserDefinedType, number) { }

    [DebuggerStepThrough]
    protected PlcUserDefinedTypeOperand(SerializationInfo info, StreamingContext context) : base(info, context) { }

    [DebuggerStepThrough]
    public static bool operator <(PlcUserDefinedTypeOperand? left, PlcUserDefinedTypeOperand? right)
    {
        ArgumentGuard.ThrowIfNull(left, nameof(left), false);
        // A null right is passed on to CompareTo, so where null sorts is decided by the base
        // comparison.
        return left!.CompareTo(right) < 0;
    }

    [DebuggerStepThrough]
    public static bool operator <=(PlcUserDefinedTypeOperand? left, PlcUserDefinedTypeOperand? right)
    {
        ArgumentGuard.ThrowIfNull(left, nameof(left), false);
        return left!.CompareTo(right) <= 0;
    }

    [DebuggerStepThrough]
    public static bool operator !=(PlcUserDefinedTypeOperand? left, PlcUserDefinedTypeOperand? right) =>
        !(left == right);

    [DebuggerStepThrough]
    public static bool operator ==(PlcUserDefinedTypeOperand? left, PlcUserDefinedTypeOperand? right) =>
        (left is null) ? (right is null) : left.Equals(right);

    [DebuggerStepThrough]
    public static bool operator >(PlcUserDefinedTypeOperand? left, PlcUserDefinedTypeOperand? right) =>
        right < left;

    [DebuggerStepThrough]
    public static bool operator >=(PlcUserDefinedTypeOperand? left, PlcUserDefinedTypeOperand? right) =>
        right <= left;

    [DebuggerStepThrough]
    public static implicit operator PlcUserDefinedTypeOperand?(string? value)
    {
        var opnd = PlcOperand.Parse(value);

        // Parsing can succeed with a different operand kind, which is refused here so that the
        // cast below cannot fail.
        if (opnd.Type != PlcOperandType.UserDefinedType)
        {
            throw new FormatException(StringTable.GetString(-305632042));
        }

        return (PlcUserDefinedTypeOperand)opnd;
    }

    /// <summary>
    /// An object of any other type becomes null through as and so compares as null does.
    /// </summary>
    public override int CompareTo(object? other) => CompareTo(other as PlcUserDefinedTypeOperand);

    public int CompareTo(PlcUserDefinedTypeOperand? other) => base.CompareTo(other);

    public override bool Equals(object? other) => Equals(other as PlcUserDefinedTypeOperand);

    /// <summary>
    /// Equality means a comparison result of zero, so it follows whatever the base ordering treats
    /// as equal.
    /// </summary>
    public bool Equals(PlcUserDefinedTypeOperand? other) => CompareTo(other) == 0;

    public override int GetHashCode() => base.GetHashCode();

    /// <summary>
    /// The link demand limits direct callers to code holding serialization formatter permission,
    /// while the data itself is written by the base.
    /// </summary>
    [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
    public override void GetObjectData(SerializationInfo info, StreamingContext context) => base.GetObjectData(info, context);
}
