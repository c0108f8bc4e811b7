namespace Sinumerik.Advanced;

using System;

public class NckDoubleMatrixType : NckMatrixType
{
    public sealed override object DefaultValue
    {
        get
        {
            if (Rank == 1)
            {
                return new double[Length];
            }

            return new double[GetUpperBound(0), GetUpperBound(1)];
        }
    }

    public sealed override int Size => 8 * Length;

    internal NckDoubleMatrixType(NckVariableInfo info)
        : base(info)
    {
    }

    public static NckDoubleMatrixType Of(params int[] dimensions)
    {
        return (NckDoubleMatrixType)NckType.Of(NckTypeCode.Double, NckTypeEndianness.LittleEndian, typeof(double), dimensions);
    }

    public static NckDoubleMatrixType Of(NckIdentity identity, params int[] dimensions)
    {
        return (NckDoubleMatrixType)NckType.Of(NckTypeCode.Double, NckTypeEndianness.LittleEndian, typeof(double), identity, dimensions);
    }

    public static NckDoubleMatrixType Of(NckIdentity identity, NckName name, params int[] dimensions)
    {
        return (NckDoubleMatrixType)NckType.Of(NckTypeCode.Double, NckTypeEndianness.LittleEndian, typeof(double), identity, name, dimensions);
    }

    public static NckDoubleMatrixType Of(NckTypeEndianness endianness, params int[] dimensions)
    {
        return (NckDoubleMatrixType)NckType.Of(NckTypeCode.Double, endianness, typeof(double), dimensions);
    }

    public static NckDoubleMatrixType Of(NckIdentity identity, NckTypeEndianness endianness, params int[] dimensions)
    {
        return (NckDoubleMatrixType)NckType.Of(NckTypeCode.Double, endianness, typeof(double), identity, dimensions);
    }

    public static NckDoubleMatrixType Of(NckIdentity identity, NckTypeEndianness endianness, NckName name, params int[] dimensions)
    {
        return (NckDoubleMatrixType)NckType.Of(NckTypeCode.Double, endianness, typeof(double), identity, name, dimensions);
    }
}
