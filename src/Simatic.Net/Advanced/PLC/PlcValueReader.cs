/*
 * Base for objects that read one PLC value of a given PlcType and report a numeric Result, where 0
 * means success. CreateReaders maps a type code to a reader whose generic arguments pair the raw
 * element type with the .NET result type. It chooses an array or scalar reader class from
 * type.IsArray. GetSize gives the number of elements the read covers.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Simatic;
using Simatic.Advanced;

internal abstract class PlcValueReader : IPS7RdMulti
{
    public abstract object ReadValue();

    protected PlcValueReader(PlcType type)
    {
        ArgumentGuard.NotNull(type, nameof(type), false);

        this.type = type;
        // Result starts at 0, so a reader reports success until some other code assigns an error
        // code.
        this.Result = 0;
    }

    public int GetSize()
    {
        // A Length of -1 counts as a single element; otherwise the type's Length is used. For
        // example, Length 10 gives 10 and Length -1 gives 1.
        var num = this.type.Length == -1 ? 1 : this.GetPlcType().Length;
        var typeCode = this.GetPlcType().TypeCode;
        // The two date-and-time codes use a raw byte element in CreateReaders, so their count is
        // the type's Size rather than its element count.
        if (typeCode == PlcTypeCode.DateTime || typeCode == PlcTypeCode.DateTimeLong) {
            num = this.type.Size;
        }

        return num;
    }

    public PlcStatusCode GetReadStatus()
    {
        // Result is cast directly to PlcStatusCode, so the stored numbers must match that enum's
        // values.
        return (PlcStatusCode)this.Result;
    }

    public bool IsSuccess()
    {
        return this.Result == 0;
    }

    public PlcType GetPlcType()
    {
        return this.type;
    }

    /// <summary>
    /// Yields at most one reader, and any type code not listed produces an empty sequence. Because
    /// this is an iterator, the null check and the switch run only when the sequence is enumerated,
    /// not when the method is called.
    /// </summary>
    public static IEnumerable<PlcValueReader> CreateReaders(PlcType type)
    {
        ArgumentGuard.NotNull(type, nameof(type), false);

        switch (type.TypeCode) {
            case PlcTypeCode.Bool:
                yield return PlcValueReader.CreateReader<byte, bool>(type);

                break;
            case PlcTypeCode.Byte:
                yield return PlcValueReader.CreateReader<byte, byte>(type);

                break;
            case PlcTypeCode.Char:
                yield return PlcValueReader.CreateReader<char, char>(type);

                break;
            case PlcTypeCode.Date:
                yield return PlcValueReader.CreateReader<ushort, DateTime>(type);

                break;
            case PlcTypeCode.DateTime:
                // DateTime and DateTimeLong both read raw bytes, which matches the Size-based
                // count in GetSize.
                yield return PlcValueReader.CreateReader<byte, DateTime>(type);

                break;
            case PlcTypeCode.DateTimeLong:
                yield return PlcValueReader.CreateReader<byte, DateTime>(type);

                break;
            case PlcTypeCode.Double:
                yield return PlcValueReader.CreateReader<double, double>(type);

                break;
            case PlcTypeCode.Int:
                yield return PlcValueReader.CreateReader<short, short>(type);

                break;
            case PlcTypeCode.DInt:
                yield return PlcValueReader.CreateReader<int, int>(type);

                break;
            case PlcTypeCode.LInt:
                yield return PlcValueReader.CreateReader<long, long>(type);

                break;
            case PlcTypeCode.Real:
                yield return PlcValueReader.CreateReader<float, float>(type);

                break;
            case PlcTypeCode.LReal:
                // LReal maps to the same double/double pair as Double.
                yield return PlcValueReader.CreateReader<double, double>(type);

                break;
            case PlcTypeCode.S5Time:
                yield return PlcValueReader.CreateReader<ushort, TimeSpan>(type);

                break;
            case PlcTypeCode.Time:
                yield return PlcValueReader.CreateReader<int, TimeSpan>(type);

                break;
            case PlcTypeCode.TimeOfDay:
                yield return PlcValueReader.CreateReader<uint, TimeSpan>(type);

                break;
            case PlcTypeCode.Word:
                yield return PlcValueReader.CreateReader<ushort, ushort>(type);

                break;
            case PlcTypeCode.DWord:
                yield return PlcValueReader.CreateReader<uint, uint>(type);

                break;
            case PlcTypeCode.LWord:
                yield return PlcValueReader.CreateReader<ulong, ulong>(type);

                break;
            case PlcTypeCode.String:
                // Strings always get PlcStringNode, whether or not the type is an array, and do
                // not go through CreateReader.
                yield return new PlcStringNode<string, string>(type);

                break;
        }
    }

    private static PlcValueReader CreateReader<TRaw, TResult>(PlcType type)
    {
        // Array types get PlcArrayAccessor and all others get PlcArrayNode, both with the same raw
        // and result type pair.
        if (type.IsArray) {
            return new PlcArrayAccessor<TRaw, TResult>(type);
        }

        return new PlcArrayNode<TRaw, TResult>(type);
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly PlcType type;
}
