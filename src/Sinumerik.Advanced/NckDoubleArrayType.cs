/*
 * Describes an array of 8-byte doubles and converts between double arrays and their byte form.
 * Each Of overload forwards to NckType.Of with the double type code, little-endian unless an
 * endianness is given, and casts the result, so a returned type of another class makes the cast
 * throw InvalidCastException. CreateEntity wraps the type in a new NckDoubleArray.
 */
namespace Sinumerik.Advanced;

using System;

public class NckDoubleArrayType : NckArrayType
{
    /// <summary>
    /// A new zeroed array on every read, so callers can modify it without affecting later reads.
    /// </summary>
    public sealed override object DefaultValue => new double[Length];

    /// <summary>
    /// Eight bytes per element: a length of 4 gives 32 bytes.
    /// </summary>
    public sealed override int Size => 8 * Length;

    internal NckDoubleArrayType(NckVariableInfo info)
        : base(info)
    {
    }

    public static NckDoubleArrayType Of(int length)
    {
        return (NckDoubleArrayType)NckType.Of(NckTypeCode.Double, NckTypeEndianness.LittleEndian, typeof(double), length);
    }

    public static NckDoubleArrayType Of(NckIdentity identity, int length)
    {
        return (NckDoubleArrayType)NckType.Of(NckTypeCode.Double, NckTypeEndianness.LittleEndian, typeof(double), identity, length);
    }

    public static NckDoubleArrayType Of(NckIdentity identity, NckName name, int length)
    {
        return (NckDoubleArrayType)NckType.Of(NckTypeCode.Double, NckTypeEndianness.LittleEndian, typeof(double), identity, name, length);
    }

    public static NckDoubleArrayType Of(NckTypeEndianness endianness, int length)
    {
        return (NckDoubleArrayType)NckType.Of(NckTypeCode.Double, endianness, typeof(double), length);
    }

    public static NckDoubleArrayType Of(NckIdentity identity, NckTypeEndianness endianness, int length)
    {
        return (NckDoubleArrayType)NckType.Of(NckTypeCode.Double, endianness, typeof(double), identity, length);
    }

    public static NckDoubleArrayType Of(NckIdentity identity, NckTypeEndianness endianness, NckName name, int length)
    {
        return (NckDoubleArrayType)NckType.Of(NckTypeCode.Double, endianness, typeof(double), identity, name, length);
    }

    public override INckEntity CreateEntity()
    {
        return new NckDoubleArray(this);
    }

    public override byte[] GetData(object value)
    {
        // Only a double[] is accepted; a single double or an array of any other element type
        // throws ArgumentException.
        if (value is not double[] values)
        {
            throw new ArgumentException(StringTable.GetString(-305643710));
        }

        return GetData<double>(values, 8);
    }

    public override object GetValue(byte[] data)
    {
        return GetValue<double>(data, 8);
    }
}
