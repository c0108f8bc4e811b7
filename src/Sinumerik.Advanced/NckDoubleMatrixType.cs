/*
 * Describes a matrix of 8-byte doubles and converts matrix values to and from bytes through the
 * shared matrix helpers, with sizeof(double) as the element width. Each Of overload passes the
 * double type code to NckType.Of, little-endian unless an endianness is given, and casts the
 * result. Unlike the double value and array types, CreateEntity returns the type itself.
 */
namespace Sinumerik.Advanced;

using System;

public class NckDoubleMatrixType : NckMatrixType
{
    /// <summary>
    /// Rank 1 yields a flat array of Length elements; any other rank yields a two-dimensional array
    /// sized by the upper bounds of dimensions 0 and 1, and only those two dimensions are used.
    /// </summary>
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

    /// <summary>
    /// Every element counts at 8 bytes: a Length of 6 gives 48 bytes.
    /// </summary>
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

    /// <summary>Returns the current type: a matrix type is an entity of its own, not a value.</summary>
    /// <returns>The current type.</returns>
    public override INckEntity CreateEntity()
    {
        return this;
    }

    /// <inheritdoc/>
    public override byte[] GetData(object value)
    {
        return this.GetMatrixData<double>(value, sizeof(double));
    }

    /// <inheritdoc/>
    public override object GetValue(byte[] data)
    {
        return this.GetMatrixValue<double>(data, sizeof(double));
    }
}
