/*
 * Describes a single 8-byte double variable with default 0.0 and converts one double to and from
 * bytes through the base type's generic helpers. The Of overloads forward to NckType.Of with the
 * double type code, little-endian unless given, and CreateEntity wraps the type in a new
 * NckDouble.
 */
namespace Sinumerik.Advanced;

using System;

public class NckDoubleType : NckValueType
{
    public sealed override object DefaultValue => 0.0;

    public sealed override int Size => 8;

    internal NckDoubleType(NckVariableInfo info)
        : base(info)
    {
    }

    public static NckDoubleType Of(NckIdentity identity)
    {
        return (NckDoubleType)NckType.Of(NckTypeCode.Double, NckTypeEndianness.LittleEndian, typeof(double), identity);
    }

    public static NckDoubleType Of(NckIdentity identity, NckName name)
    {
        return (NckDoubleType)NckType.Of(NckTypeCode.Double, NckTypeEndianness.LittleEndian, typeof(double), identity, name);
    }

    public static NckDoubleType Of(NckIdentity identity, NckTypeEndianness endianness)
    {
        return (NckDoubleType)NckType.Of(NckTypeCode.Double, endianness, typeof(double), identity);
    }

    public static NckDoubleType Of(NckIdentity identity, NckTypeEndianness endianness, NckName name)
    {
        return (NckDoubleType)NckType.Of(NckTypeCode.Double, endianness, typeof(double), identity, name);
    }

    public override INckEntity CreateEntity()
    {
        return new NckDouble(this);
    }

    public override byte[] GetData(object value)
    {
        // A non-empty array is reduced to its first element, so {1.5, 2.0} encodes 1.5; an empty
        // array is passed on unchanged and then fails the double check.
        if (value is Array array && array.Length > 0)
        {
            value = array.GetValue(0);
        }

        double doubleValue;
        // The pattern matches only a boxed double, so a boxed int such as 5 throws instead of
        // being widened.
        if (value is double number)
        {
            doubleValue = number;
        }
        else
        {
            throw new ArgumentException(StringTable.GetString(-305643603));
        }

        return GetData<double>(doubleValue);
    }

    public override object GetValue(byte[] data)
    {
        return GetValue<double>(data);
    }
}
