using System;
using Simatic;
using Simatic.Advanced;

/// <summary>
/// A write item of a multi-item write request for a string type.
/// </summary>
/// <typeparam name="TRaw">The type the driver writes.</typeparam>
/// <typeparam name="TSource">The type of the written value.</typeparam>
internal sealed class PlcValueAccessor<TRaw, TSource> : TypedPlcValue<TRaw, TSource>
{
    public PlcValueAccessor(PlcType type, TSource value)
        : base(type, value)
    {
        if (type.TypeCode != PlcTypeCode.String)
        {
            throw new NotSupportedException();
        }

        this.SetValue(value);
    }

    public override void SetValue(object value)
    {
        PlcAddress address = this.DataType().Address;
        string text = (string)value ?? string.Empty;

        this.String(PlcOperandTypes.GetChar(address.OperandType), address.OperandNumber == -1 ? 0 : address.OperandNumber, address.ByteNumber, this.DataType().Length, text);
        base.SetValue(text);
    }
}
