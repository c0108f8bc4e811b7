using System;
using System.Diagnostics;
using Simatic.Advanced;

/// <summary>
/// A read item of a multi-item read request for an array type: it reads the raw elements and converts each of them.
/// </summary>
/// <typeparam name="TRaw">The element type the driver reads.</typeparam>
/// <typeparam name="TResult">The element type of the read value.</typeparam>
internal sealed class PlcArrayAccessor<TRaw, TResult> : TypedPlcVariable<TRaw[], TResult[]>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private TRaw[] rawData;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte[] bitBytes;

    public PlcArrayAccessor(PlcType type)
        : base(type)
    {
        this.rawData = new TRaw[this.GetSize()];

        switch (this.GetPlcType().TypeCode)
        {
            case PlcTypeCode.Bool:
                // S7 reads bits one at a time: the bits are read as the bytes that hold them.
                PlcAddress address = this.GetPlcType().Address;
                this.bitBytes = new byte[(address.BitNumber + this.rawData.Length + 7) / 8];
                this.Byte(PlcOperandTypes.GetChar(address.OperandType), address.OperandNumber == -1 ? 0 : address.OperandNumber, address.ByteNumber, this.bitBytes.Length, this.bitBytes);
                break;
            case PlcTypeCode.Byte:
                this.Request<byte>(this.Byte);
                break;
            case PlcTypeCode.Char:
                this.Request<char>(this.Byte);
                break;
            case PlcTypeCode.Double:
                this.Request<double>(this.Real);
                break;
            case PlcTypeCode.Int:
                this.Request<short>(this.Int16);
                break;
            case PlcTypeCode.DInt:
                this.Request<int>(this.DWord);
                break;
            case PlcTypeCode.LInt:
                this.Request<long>(this.Int64);
                break;
            case PlcTypeCode.Real:
                this.Request<float>(this.Real);
                break;
            case PlcTypeCode.LReal:
                this.Request<double>(this.LReal);
                break;
            case PlcTypeCode.Word:
                this.Request<ushort>(this.Word);
                break;
            case PlcTypeCode.DWord:
                this.Request<uint>(this.DWord);
                break;
            case PlcTypeCode.LWord:
                this.Request<ulong>(this.UInt64);
                break;
            default:
                throw new NotSupportedException();
        }
    }

    public override TResult[] ReadValue2()
    {
        switch (this.GetPlcType().TypeCode)
        {
            case PlcTypeCode.Bool:
                return this.FetchBits();
            case PlcTypeCode.Byte:
                return this.Fetch<byte>(this.GetData, raw => (TResult)(object)raw);
            case PlcTypeCode.Char:
                return this.Fetch<char>(this.GetData, raw => (TResult)(object)raw);
            case PlcTypeCode.Double:
            case PlcTypeCode.LReal:
                return this.Fetch<double>(this.GetData, raw => (TResult)(object)raw);
            case PlcTypeCode.Int:
                return this.Fetch<short>(this.GetData, raw => (TResult)(object)raw);
            case PlcTypeCode.DInt:
                return this.Fetch<int>(this.GetData, raw => (TResult)(object)raw);
            case PlcTypeCode.LInt:
                return this.Fetch<long>(this.GetData, raw => (TResult)(object)raw);
            case PlcTypeCode.Real:
                return this.Fetch<float>(this.GetData, raw => (TResult)(object)raw);
            case PlcTypeCode.Word:
                return this.Fetch<ushort>(this.GetData, raw => (TResult)(object)raw);
            case PlcTypeCode.DWord:
                return this.Fetch<uint>(this.GetData, raw => (TResult)(object)raw);
            case PlcTypeCode.LWord:
                return this.Fetch<ulong>(this.GetData, raw => (TResult)(object)raw);
        }

        return null;
    }

    private TResult[] Fetch<TData>(ArrayReader<TData> read, Func<TData, TResult> convert)
    {
        TData[] buffer = (TData[])(object)this.rawData;
        read(buffer);
        return Array.ConvertAll(buffer, item => convert(item));
    }

    private TResult[] FetchBits()
    {
        this.GetData(this.bitBytes);

        int bitNumber = this.GetPlcType().Address.BitNumber;
        TResult[] result = new TResult[this.rawData.Length];
        for (int index = 0; index < result.Length; index++)
        {
            int bit = bitNumber + index;
            result[index] = (TResult)(object)((this.bitBytes[bit / 8] & (1 << (bit % 8))) != 0);
        }

        return result;
    }

    private void Request<TData>(ByteRequest<TData> request)
    {
        PlcAddress address = this.GetPlcType().Address;
        TData[] buffer = (TData[])(object)this.rawData;
        request(PlcOperandTypes.GetChar(address.OperandType), address.OperandNumber == -1 ? 0 : address.OperandNumber, address.ByteNumber, buffer.Length, buffer);
    }

    private delegate int ArrayReader<TData>(TData[] buffer);
    private delegate int ByteRequest<TData>(char operand, int operandNumber, int byteNumber, int length, TData[] buffer);
}
