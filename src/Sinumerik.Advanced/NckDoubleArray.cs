/*
 * Represents an array of doubles on a device. Constructors derive the array type from an identity
 * plus a length or the count of the values given, element access builds a named NckDouble per
 * index, and reads and writes go through the connection while the cached array is updated in
 * place.
 */
namespace Sinumerik.Advanced;

using System;

public class NckDoubleArray : NckArray<double, NckDouble>
{
    public NckDoubleArray(NckDoubleArrayType type)
        : base(type, new double[0])
    {
    }

    public NckDoubleArray(NckIdentity identity, int length)
        : this(NckDoubleArrayType.Of(identity, length))
    {
    }

    public NckDoubleArray(NckIdentity identity, params double[] values)
        : this(NckDoubleArrayType.Of(identity, values.Length), values)
    {
    }

    public NckDoubleArray(NckDoubleArrayType type, params double[] values)
        : base(type, values)
    {
    }

    public NckDoubleArray(NckIdentity identity, NckName name, int length)
        : base(NckDoubleArrayType.Of(identity, length), name, new double[0])
    {
    }

    public NckDoubleArray(NckIdentity identity, NckName name, params double[] values)
        : base(NckDoubleArrayType.Of(identity, values.Length), name, values)
    {
    }

    public NckDoubleArray(NckDoubleArrayType type, NckName name, params double[] values)
        : base(type, name, values)
    {
    }

    /// <summary>
    /// Each element takes its type from the array type for that index, a name formatted from this
    /// array's Name and the index, and the currently cached value at that index.
    /// </summary>
    protected override NckDouble GetElementCore(int index)
    {
        var elementType = (NckDoubleType)Type.GetElementType(index);
        string name = string.Format(StringTable.GetString(-305632227), Name, index);
        return new NckDouble(elementType, (NckName)name, this[index]);
    }

    protected override double[] GetValueCore(NckDeviceConnection connection)
    {
        double[] values = connection.ReadDouble((NckDoubleArrayType)Type);
        double[] current = Value;
        // Copies into the existing cached array instead of replacing it, and only as many values
        // as both hold: reading 5 values into a cache of 3 keeps the first 3 and drops the rest.
        Array.Copy(values, current, Math.Min(values.Length, current.Length));
        return Value;
    }

    protected override void SetValueCore(NckDeviceConnection connection, double[] value)
    {
        connection.WriteDouble((NckDoubleArrayType)Type, value);
        double[] current = Value;
        Array.Copy(value, current, Math.Min(value.Length, current.Length));
    }
}
