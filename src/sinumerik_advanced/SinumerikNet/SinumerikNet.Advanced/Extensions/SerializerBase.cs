using System;
using System.Buffers.Binary;
using System.Diagnostics;
using System.Text;

/// <summary>
/// Converts the primitive values (Boolean, Char, SByte, Byte, Int16, UInt16, Int32, UInt32, Int64, UInt64, Single,
/// Double and String) to and from bytes in little or big endian order.
/// </summary>
/// <typeparam name="T">The type of the values.</typeparam>
internal class SerializerBase<T> : Encoder<T>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly SerializerBase<T> littleEndian = new SerializerBase<T>(false);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly SerializerBase<T> bigEndian = new SerializerBase<T>(true);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly bool isBigEndian;

    /// <summary>Initializes a new instance that uses the big endian order (the order of the wire).</summary>
    protected SerializerBase()
        : this(true)
    {
    }

    private SerializerBase(bool isBigEndian)
    {
        this.isBigEndian = isBigEndian;
    }

    /// <summary>Gets the codec in big endian order (the order of the wire).</summary>
    public static Encoder<T> Default()
    {
        return bigEndian;
    }

    /// <summary>Gets the default codec: for <see cref="int"/> one BCD-coded byte (the fields of the S7 date and time); otherwise <see cref="Default"/>.</summary>
    public static Encoder<T> GetDefault()
    {
        if (typeof(T) == typeof(int))
            return (Encoder<T>)(object)BcdByteEncoder.Instance;
        return bigEndian;
    }

    /// <summary>Gets the codec in little endian order.</summary>
    public static Encoder<T> GetLittleEndian()
    {
        return littleEndian;
    }

    /// <summary>Gets the codec in big endian order.</summary>
    public static Encoder<T> GetBigEndian()
    {
        return bigEndian;
    }

    /// <summary>Gets the name of the codec.</summary>
    public virtual string GetStorageName()
    {
        return typeof(T).Name;
    }

    /// <inheritdoc/>
    public override int GetSize(T value)
    {
        object boxed = value;
        if (boxed is string text)
            return Encoding.Latin1.GetByteCount(text);
        return GetFixedSize(typeof(T));
    }

    /// <inheritdoc/>
    public override byte[] Encode(T value)
    {
        object boxed = value;
        if (boxed is string text)
            return Encoding.Latin1.GetBytes(text);
        byte[] data = new byte[GetFixedSize(typeof(T))];
        Span<byte> span = data;
        switch (boxed)
        {
            case bool b: data[0] = b ? (byte)1 : (byte)0; break;
            case char c: data[0] = (byte)c; break;
            case sbyte sb: data[0] = (byte)sb; break;
            case byte by: data[0] = by; break;
            case short s: if (isBigEndian) BinaryPrimitives.WriteInt16BigEndian(span, s); else BinaryPrimitives.WriteInt16LittleEndian(span, s); break;
            case ushort us: if (isBigEndian) BinaryPrimitives.WriteUInt16BigEndian(span, us); else BinaryPrimitives.WriteUInt16LittleEndian(span, us); break;
            case int i: if (isBigEndian) BinaryPrimitives.WriteInt32BigEndian(span, i); else BinaryPrimitives.WriteInt32LittleEndian(span, i); break;
            case uint ui: if (isBigEndian) BinaryPrimitives.WriteUInt32BigEndian(span, ui); else BinaryPrimitives.WriteUInt32LittleEndian(span, ui); break;
            case long l: if (isBigEndian) BinaryPrimitives.WriteInt64BigEndian(span, l); else BinaryPrimitives.WriteInt64LittleEndian(span, l); break;
            case ulong ul: if (isBigEndian) BinaryPrimitives.WriteUInt64BigEndian(span, ul); else BinaryPrimitives.WriteUInt64LittleEndian(span, ul); break;
            case float f: if (isBigEndian) BinaryPrimitives.WriteSingleBigEndian(span, f); else BinaryPrimitives.WriteSingleLittleEndian(span, f); break;
            case double d: if (isBigEndian) BinaryPrimitives.WriteDoubleBigEndian(span, d); else BinaryPrimitives.WriteDoubleLittleEndian(span, d); break;
            default: throw new NotSupportedException();
        }
        return data;
    }

    /// <inheritdoc/>
    public override T ReadValue(byte[] data)
    {
        if (typeof(T) == typeof(string))
            return (T)(object)Encoding.Latin1.GetString(data);
        return ReadValueAt(data, 0);
    }

    /// <inheritdoc/>
    public override T ReadValueAt(byte[] data, int offset)
    {
        Type type = typeof(T);
        if (type == typeof(string))
            return (T)(object)Encoding.Latin1.GetString(data, offset, data.Length - offset);
        ReadOnlySpan<byte> span = new ReadOnlySpan<byte>(data, offset, GetFixedSize(type));
        object value;
        if (type == typeof(bool)) value = span[0] != 0;
        else if (type == typeof(char)) value = (char)span[0];
        else if (type == typeof(sbyte)) value = (sbyte)span[0];
        else if (type == typeof(byte)) value = span[0];
        else if (type == typeof(short)) value = isBigEndian ? BinaryPrimitives.ReadInt16BigEndian(span) : BinaryPrimitives.ReadInt16LittleEndian(span);
        else if (type == typeof(ushort)) value = isBigEndian ? BinaryPrimitives.ReadUInt16BigEndian(span) : BinaryPrimitives.ReadUInt16LittleEndian(span);
        else if (type == typeof(int)) value = isBigEndian ? BinaryPrimitives.ReadInt32BigEndian(span) : BinaryPrimitives.ReadInt32LittleEndian(span);
        else if (type == typeof(uint)) value = isBigEndian ? BinaryPrimitives.ReadUInt32BigEndian(span) : BinaryPrimitives.ReadUInt32LittleEndian(span);
        else if (type == typeof(long)) value = isBigEndian ? BinaryPrimitives.ReadInt64BigEndian(span) : BinaryPrimitives.ReadInt64LittleEndian(span);
        else if (type == typeof(ulong)) value = isBigEndian ? BinaryPrimitives.ReadUInt64BigEndian(span) : BinaryPrimitives.ReadUInt64LittleEndian(span);
        else if (type == typeof(float)) value = isBigEndian ? BinaryPrimitives.ReadSingleBigEndian(span) : BinaryPrimitives.ReadSingleLittleEndian(span);
        else if (type == typeof(double)) value = isBigEndian ? BinaryPrimitives.ReadDoubleBigEndian(span) : BinaryPrimitives.ReadDoubleLittleEndian(span);
        else throw new NotSupportedException();
        return (T)value;
    }

    private static int GetFixedSize(Type type)
    {
        if (type == typeof(bool) || type == typeof(char) || type == typeof(sbyte) || type == typeof(byte))
            return 1;
        if (type == typeof(short) || type == typeof(ushort))
            return 2;
        if (type == typeof(int) || type == typeof(uint) || type == typeof(float))
            return 4;
        if (type == typeof(long) || type == typeof(ulong) || type == typeof(double))
            return 8;
        throw new NotSupportedException();
    }

    /// <summary>Converts an integer between 0 and 99 to and from one BCD-coded byte.</summary>
    private sealed class BcdByteEncoder : Encoder<int>
    {
        public static readonly BcdByteEncoder Instance = new BcdByteEncoder();

        public override int GetSize(int value)
        {
            return 1;
        }

        public override byte[] Encode(int value)
        {
            return new[] { Simatic.Advanced.BcdConverter.GetBcd(value) };
        }

        public override int ReadValueAt(byte[] data, int offset)
        {
            return Simatic.Advanced.BcdConverter.ToInt32(data[offset]);
        }
    }
}
