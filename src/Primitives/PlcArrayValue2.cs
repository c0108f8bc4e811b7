/*
 * Typed PLC array value that picks a raw element type and a base-class transfer method from the
 * PLC type code. The constructor first reads ElementCount raw elements from the type's address and
 * then passes the initial value to SetValue. SetValue converts the object to the raw type, writes
 * it through the matching delegate, and stores it via base.SetValue. Each transfer passes the
 * address's operand type character, operand number and byte number, plus the bit number for Bool.
 */
using System;
using Simatic.Advanced;

internal sealed class PlcArrayValue2<TElement, TState> : TypedPlcValue<TElement[], TState>
{
    public PlcArrayValue2(PlcType type, TState value)
        : base(type, value)
    {
        // Any type code not listed here throws NotSupportedException, so construction never
        // reaches SetValue for other codes.
        switch (DataType().TypeCode)
        {
            case PlcTypeCode.Bool:
                // Bool is the only code that uses the bit-level delegate, which also takes the
                // address bit number.
                ReadBits<byte>(new BitReadDelegate<byte>(Bit));
                break;
            case PlcTypeCode.Byte:
                // Byte and Char both read through Byte, differing only in the raw element type.
                ReadValues<byte>(new ByteReadDelegate<byte>(Byte));
                break;
            case PlcTypeCode.Char:
                ReadValues<char>(new ByteReadDelegate<char>(Byte));
                break;
            case PlcTypeCode.Double:
                ReadValues<double>(new ByteReadDelegate<double>(Real));
                break;
            case PlcTypeCode.Int:
                ReadValues<short>(new ByteReadDelegate<short>(Int16));
                break;
            case PlcTypeCode.DInt:
                ReadValues<int>(new ByteReadDelegate<int>(Int32));
                break;
            case PlcTypeCode.LInt:
                ReadValues<long>(new ByteReadDelegate<long>(Int64));
                break;
            case PlcTypeCode.Real:
                ReadValues<float>(new ByteReadDelegate<float>(Real));
                break;
            case PlcTypeCode.LReal:
                ReadValues<double>(new ByteReadDelegate<double>(LReal));
                break;
            case PlcTypeCode.Word:
                ReadValues<ushort>(new ByteReadDelegate<ushort>(Word));
                break;
            case PlcTypeCode.DWord:
                ReadValues<uint>(new ByteReadDelegate<uint>(DWord));
                break;
            case PlcTypeCode.LWord:
                ReadValues<ulong>(new ByteReadDelegate<ulong>(UInt64));
                break;
            case PlcTypeCode.Date:
                ReadValues<ushort>(new ByteReadDelegate<ushort>(Word));
                break;
            case PlcTypeCode.DateTime:
                // DateTime and DateTimeLong are read as raw bytes, one per element, not as
                // composite values.
                ReadValues<byte>(new ByteReadDelegate<byte>(Byte));
                break;
            case PlcTypeCode.DateTimeLong:
                ReadValues<byte>(new ByteReadDelegate<byte>(Byte));
                break;
            case PlcTypeCode.S5Time:
                ReadValues<ushort>(new ByteReadDelegate<ushort>(Word));
                break;
            case PlcTypeCode.Time:
                ReadValues<int>(new ByteReadDelegate<int>(DWord));
                break;
            case PlcTypeCode.TimeOfDay:
                ReadValues<uint>(new ByteReadDelegate<uint>(DWord));
                break;
            default:
                throw new NotSupportedException();
        }

        // Runs after the read, so the supplied value is written out and recorded as the current
        // value.
        SetValue(value);
    }

    /// <summary>
    /// Delegate shapes for the base transfer methods: operand type character, operand number, start
    /// byte, an optional start bit, element count and element array.
    /// </summary>
    private delegate int BitWriteDelegate<TRawData>(char operandType, int operandNumber, int byteNumber, int bitNumber, int count, TRawData[] values);

    private delegate int ByteWriteDelegate<TRawData>(char operandType, int operandNumber, int byteNumber, int count, TRawData[] values);

    private delegate int BitReadDelegate<TRawData>(char operandType, int operandNumber, int byteNumber, int bitNumber, int count, TRawData[] values);

    private delegate int ByteReadDelegate<TRawData>(char operandType, int operandNumber, int byteNumber, int count, TRawData[] values);

    public override object GetValue()
    {
        return base.GetValue();
    }

    public override void SetValue(object value)
    {
        switch (DataType().TypeCode)
        {
            case PlcTypeCode.Bool:
                WriteBit<byte>(new BitWriteDelegate<byte>(Bit), Convert.ToByte(value));
                break;
            case PlcTypeCode.Byte:
                WriteValue<byte>(new ByteWriteDelegate<byte>(Byte), Convert.ToByte(value));
                break;
            case PlcTypeCode.Char:
                // Writes only the first byte of the array BigEndianCodec.GetBytes returns for the
                // char.
                WriteValue<byte>(new ByteWriteDelegate<byte>(Byte), BigEndianCodec.GetBytes(Convert.ToChar(value))[0]);
                break;
            case PlcTypeCode.Double:
                WriteValue<double>(new ByteWriteDelegate<double>(Real), Convert.ToDouble(value));
                break;
            case PlcTypeCode.Int:
                WriteValue<short>(new ByteWriteDelegate<short>(Int16), Convert.ToInt16(value));
                break;
            case PlcTypeCode.DInt:
                WriteValue<int>(new ByteWriteDelegate<int>(DWord), Convert.ToInt32(value));
                break;
            case PlcTypeCode.LInt:
                WriteValue<long>(new ByteWriteDelegate<long>(Int64), Convert.ToInt64(value));
                break;
            case PlcTypeCode.Real:
                WriteValue<float>(new ByteWriteDelegate<float>(Real), Convert.ToSingle(value));
                break;
            case PlcTypeCode.LReal:
                WriteValue<double>(new ByteWriteDelegate<double>(LReal), Convert.ToDouble(value));
                break;
            case PlcTypeCode.Word:
                WriteValue<ushort>(new ByteWriteDelegate<ushort>(Word), Convert.ToUInt16(value));
                break;
            case PlcTypeCode.DWord:
                WriteValue<uint>(new ByteWriteDelegate<uint>(DWord), Convert.ToUInt32(value));
                break;
            case PlcTypeCode.LWord:
                WriteValue<ulong>(new ByteWriteDelegate<ulong>(UInt64), Convert.ToUInt64(value));
                break;
            case PlcTypeCode.Date:
                // Writes the whole days since PlcDate.MinValue; a date 10.5 days after it is
                // written as 10.
                WriteValue<ushort>(new ByteWriteDelegate<ushort>(Word), (ushort)((DateTime)value).Subtract(PlcDate.MinValue).TotalDays);
                break;
            case PlcTypeCode.DateTime:
                // Writes the whole byte array from GetBytes in one call, so the count is that
                // array's length rather than 1.
                WriteValues<byte>(new ByteWriteDelegate<byte>(Byte), PlcDateTime.GetBytes((DateTime)value));
                break;
            case PlcTypeCode.DateTimeLong:
                WriteValues<byte>(new ByteWriteDelegate<byte>(Byte), PlcDateTimeLong.GetBytes((DateTime)value));
                break;
            case PlcTypeCode.S5Time:
                // The TimeSpan is encoded by PlcS5Time.EncodeS5Time before being written as a
                // word.
                WriteValue<ushort>(new ByteWriteDelegate<ushort>(Word), PlcS5Time.EncodeS5Time((TimeSpan)value));
                break;
            case PlcTypeCode.Time:
                // Milliseconds are truncated to an int, so 1.5 seconds is written as 1500.
                WriteValue<int>(new ByteWriteDelegate<int>(DWord), (int)((TimeSpan)value).TotalMilliseconds);
                break;
            case PlcTypeCode.TimeOfDay:
                WriteValue<uint>(new ByteWriteDelegate<uint>(DWord), (uint)((TimeSpan)value).TotalMilliseconds);
                break;
        }

        // Stores the object as passed, not the converted raw value.
        base.SetValue(value);
    }

    private void WriteValue<TRawData>(ByteWriteDelegate<TRawData> write, TRawData value)
    {
        // Wraps the value in a one-element array, so the transfer count is 1.
        WriteValues<TRawData>(write, new TRawData[] { value });
    }

    private void WriteValues<TRawData>(ByteWriteDelegate<TRawData> write, TRawData[] values)
    {
        PlcAddress address = DataType().Address;
        // An operand number of -1 is sent as 0; the count equals the array length.
        write(PlcOperandTypes.GetChar(address.OperandType), address.OperandNumber == -1 ? 0 : address.OperandNumber, address.ByteNumber, values.Length, values);
    }

    private void WriteBit<TRawData>(BitWriteDelegate<TRawData> write, TRawData value)
    {
        WriteBits<TRawData>(write, new TRawData[] { value });
    }

    private void WriteBits<TRawData>(BitWriteDelegate<TRawData> write, TRawData[] values)
    {
        PlcAddress address = DataType().Address;
        // Passes the address bit number as the starting bit within the start byte.
        write(PlcOperandTypes.GetChar(address.OperandType), address.OperandNumber == -1 ? 0 : address.OperandNumber, address.ByteNumber, address.BitNumber, values.Length, values);
    }

    private void ReadValues<TRawData>(ByteReadDelegate<TRawData> read)
    {
        PlcAddress address = DataType().Address;
        // The buffer is sized from ElementCount, so an array of n elements requests n raw items.
        TRawData[] buffer = new TRawData[ElementCount()];
        read(PlcOperandTypes.GetChar(address.OperandType), address.OperandNumber == -1 ? 0 : address.OperandNumber, address.ByteNumber, buffer.Length, buffer);
    }

    private void ReadBits<TRawData>(BitReadDelegate<TRawData> read)
    {
        PlcAddress address = DataType().Address;
        TRawData[] buffer = new TRawData[ElementCount()];
        read(PlcOperandTypes.GetChar(address.OperandType), address.OperandNumber == -1 ? 0 : address.OperandNumber, address.ByteNumber, address.BitNumber, buffer.Length, buffer);
    }
}
