/*
 * Binds a typed array value to a PLC address and copies it to and from the controller through
 * handler delegates chosen by the value's PlcTypeCode. The constructor first reads ElementCount
 * elements from the address into m_rawValues. It then calls SetValue, which converts the given
 * values to the raw element type, writes them to the same address and finally stores them in the
 * base. Each read or write takes the operand letter, operand number, byte number, optional bit
 * number and element count from the DataType address. Type codes outside the listed ones make the
 * constructor throw NotSupportedException.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Linq;
using Simatic.Advanced;

internal sealed class PlcArrayValue<T0, T1> : TypedPlcValue<T0[], T1[]>
{
    /// <summary>
    /// Holds the raw array from the constructor's read; only Read sets it, and SetValue leaves it
    /// unchanged.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private T0[] m_rawValues;
    public PlcArrayValue(PlcType plcType, T1[] values) : base(plcType, values)
    {
        // Pairs each type code with a handler and a raw element type. Double and Real share the
        // Real handler, DInt and DWord share DWord, and Char is read as char through the Byte
        // handler.
        switch (this.DataType().TypeCode)
        {
            case PlcTypeCode.Bool:
            {
                Read<byte>(Bit);
                break;
            }
            case PlcTypeCode.Byte:
            {
                Read<byte>(Byte);
                break;
            }
            case PlcTypeCode.Char:
            {
                Read<char>(Byte);
                break;
            }
            case PlcTypeCode.Double:
            {
                Read<double>(Real);
                break;
            }
            case PlcTypeCode.Int:
            {
                Read<short>(Int16);
                break;
            }
            case PlcTypeCode.DInt:
            {
                Read<int>(DWord);
                break;
            }
            case PlcTypeCode.LInt:
            {
                Read<long>(Int64);
                break;
            }
            case PlcTypeCode.Real:
            {
                Read<float>(Real);
                break;
            }
            case PlcTypeCode.LReal:
            {
                Read<double>(LReal);
                break;
            }
            case PlcTypeCode.Word:
            {
                Read<ushort>(Word);
                break;
            }
            case PlcTypeCode.DWord:
            {
                Read<uint>(DWord);
                break;
            }
            case PlcTypeCode.LWord:
            {
                Read<ulong>(UInt64);
                break;
            }
            default: throw new NotSupportedException();
        }

        // Runs after the read, so once the read returns the constructor goes on to write the
        // supplied values to the same PLC address.
        SetValue(values);
    }

    public override object GetValue()
    {
        return base.GetValue();
    }

    /// <summary>
    /// The values must be enumerable, or the IEnumerable cast throws InvalidCastException. Each
    /// element is cast with CastAll, copied to an array and written before base.SetValue runs, so
    /// if the cast or the write throws, the base value is left unchanged. A type code with no case
    /// here writes nothing but still updates the base.
    /// </summary>
    public override void SetValue(object values)
    {
        switch (this.DataType().TypeCode)
        {
            case PlcTypeCode.Bool:
            {
                var values_1 = EnumerableExtensions.CastAll<byte>((IEnumerable) values).ToArray();
                Write<byte>(Bit, values_1);
                break;
            }
            case PlcTypeCode.Byte:
            {
                var rawValues_1 = EnumerableExtensions.CastAll<byte>((IEnumerable) values).ToArray();
                Write<byte>(Byte, rawValues_1);
                break;
            }
            case PlcTypeCode.Char:
            {
                // Char values are sent as bytes: each char keeps only the first byte that
                // BigEndianCodec.GetBytes returns for it.
                var rawValues_1 = EnumerableExtensions.CastAll<char>((IEnumerable) values).Select(s => BigEndianCodec.GetBytes(s)[0]).ToArray();
                Write<byte>(Byte, rawValues_1);
                break;
            }
            case PlcTypeCode.Double:
            {
                var rawValues_1 = EnumerableExtensions.CastAll<double>((IEnumerable) values).ToArray();
                Write<double>(Real, rawValues_1);
                break;
            }
            case PlcTypeCode.Int:
            {
                var rawValues_1 = EnumerableExtensions.CastAll<short>((IEnumerable) values).ToArray();
                Write<short>(Int16, rawValues_1);
                break;
            }
            case PlcTypeCode.DInt:
            {
                var rawValues_1 = EnumerableExtensions.CastAll<int>((IEnumerable) values).ToArray();
                Write<int>(DWord, rawValues_1);
                break;
            }
            case PlcTypeCode.LInt:
            {
                var rawValues_1 = EnumerableExtensions.CastAll<long>((IEnumerable) values).ToArray();
                Write<long>(Int64, rawValues_1);
                break;
            }
            case PlcTypeCode.Real:
            {
                var rawValues_1 = EnumerableExtensions.CastAll<float>((IEnumerable) values).ToArray();
                Write<float>(Real, rawValues_1);
                break;
            }
            case PlcTypeCode.LReal:
            {
                var rawValues_1 = EnumerableExtensions.CastAll<double>((IEnumerable) values).ToArray();
                Write<double>(LReal, rawValues_1);
                break;
            }
            case PlcTypeCode.Word:
            {
                var rawValues_1 = EnumerableExtensions.CastAll<ushort>((IEnumerable) values).ToArray();
                Write<ushort>(Word, rawValues_1);
                break;
            }
            case PlcTypeCode.DWord:
            {
                var rawValues_1 = EnumerableExtensions.CastAll<uint>((IEnumerable) values).ToArray();
                Write<uint>(DWord, rawValues_1);
                break;
            }
            case PlcTypeCode.LWord:
            {
                var rawValues_1 = EnumerableExtensions.CastAll<ulong>((IEnumerable) values).ToArray();
                Write<ulong>(UInt64, rawValues_1);
                break;
            }
        }


        base.SetValue(values);
    }

    /// <summary>
    /// Single-value convenience overload that wraps the value in a one-element array, so the count
    /// passed on is 1.
    /// </summary>
    private void Write<TRawData>(WriteHandler<TRawData> writeCore, TRawData value)
    {
        Write(writeCore, new[] {value});
    }

    /// <summary>
    /// An operand number of -1 is passed to the handler as 0. The element count is the array
    /// length, so an empty array is sent with count 0.
    /// </summary>
    private void Write<TRawData>(WriteHandler<TRawData> writeCore, TRawData[] values)
    {
        PlcAddress address = this.DataType().Address;
        TRawData[] rawValues = values;
        var result = writeCore(
            PlcOperandTypes.GetChar(address.OperandType),
            address.OperandNumber == -1 ? 0 : address.OperandNumber,
            address.ByteNumber,
            rawValues.Length,
            rawValues
        );
    }

    private void Write<TRawData>(BitWriteHandler<TRawData> writeCore, TRawData value)
    {
        Write(writeCore, new[] {value});
    }

    /// <summary>
    /// Bit-level variant, identical to the byte-level Write except that address.BitNumber is passed
    /// before the count.
    /// </summary>
    private void Write<TRawData>(BitWriteHandler<TRawData> writeCore, TRawData[] values)
    {
        PlcAddress address = this.DataType().Address;
        TRawData[] rawValues = values;
        var result = writeCore(
            PlcOperandTypes.GetChar(address.OperandType),
            address.OperandNumber == -1 ? 0 : address.OperandNumber,
            address.ByteNumber,
            address.BitNumber,
            rawValues.Length,
            rawValues
        );
    }


    private void Read<TRawData>(ReadHandler<TRawData> readCore)
    {
        // Read PLC-Data

        PlcAddress address = this.DataType().Address;
        // The buffer length sets how many elements the handler is asked to fill; with an
        // ElementCount of 0 the stored array is empty.
        TRawData[] rawValues = new TRawData[this.ElementCount()];
        int result = readCore(
            PlcOperandTypes.GetChar(address.OperandType),
            address.OperandNumber == -1 ? 0 : address.OperandNumber,
            address.ByteNumber,
            rawValues.Length,
            rawValues
        );

        // The cast through object succeeds only if the runtime array type fits T0[], for example
        // when TRawData is T0; otherwise it throws InvalidCastException.
        this.m_rawValues = (T0[]) (object) rawValues;
    }

    private void Read<TRawData>(BitReadHandler<TRawData> readCore)
    {
        // Read PLC-Data

        PlcAddress address = this.DataType().Address;
        // Same as the byte-level Read, with address.BitNumber passed before the count.
        TRawData[] rawValues = new TRawData[this.ElementCount()];
        int result = readCore(
            PlcOperandTypes.GetChar(address.OperandType),
            address.OperandNumber == -1 ? 0 : address.OperandNumber,
            address.ByteNumber,
            address.BitNumber,
            rawValues.Length,
            rawValues
        );

        this.m_rawValues = (T0[]) (object) rawValues;
    }

    /// <summary>
    /// The four handler shapes differ only in the bit number and share one argument order: operand
    /// letter, operand number, byte number, optional bit number, count, buffer.
    /// </summary>
    private delegate int BitWriteHandler<TRawData>(char operandType, int operandNumber, int byteNumber, int bitNumber, int count, TRawData[] values);

    private delegate int WriteHandler<TRawData>(char operandType, int operandNumber, int byteNumber, int count, TRawData[] values);

    private delegate int BitReadHandler<TRawData>(char operandType, int operandNumber, int byteNumber, int bitNumber, int count, TRawData[] values);

    private delegate int ReadHandler<TRawData>(char operandType, int operandNumber, int byteNumber, int count, TRawData[] values);
}
