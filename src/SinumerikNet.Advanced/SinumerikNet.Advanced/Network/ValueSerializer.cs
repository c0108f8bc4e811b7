/*
 * Converts integers wrapped in SerializableValue to and from a variable-length format that puts
 * the most significant group first, with each byte except the last carrying a 0x80 continuation
 * bit. Signed values keep a sign bit in the first byte, and a ninth byte, when needed, carries a
 * full eight bits. Writers go through ToBytes to Encode7Bit; readers go through ReadOptional to
 * Decode7Bit, and the Try, async and byte-array helpers all route through ReadOptional.
 */
using System.Threading.Tasks;

/// <summary>
/// 7-bit encoded value serialization
/// </summary>
internal static class ValueSerializer
{
    /// <summary>
    /// Gets the bytes from a value type
    /// </summary>
    public static byte[] ToBytes<T>(SerializableValue<T> value) where T : struct
    {
        // For a non-integer T this returns an empty array, so the Write methods write nothing;
        // IsOddInteger selects the signed layout in Encode7Bit.
        if (value.IsInteger() == false) return new byte[0];
        return ValueSerializer.Encode7Bit(value.GetInt64(), value.IsOddInteger());
    }

    /// <summary>
    /// Returns the generic argument of a SerializableValue type, unwrapped if nullable
    /// </summary>
    public static System.Type GetUnderlyingValueType(System.Type type)
    {
        ArgumentGuard.NotNull(type, StringTable.GetString(-305497874));

        System.Type _result = null;

        // Only a closed SerializableValue<> qualifies; anything else, including the open
        // definition, returns null. Example: SerializableValue<int?> gives int.
        if (type.IsGenericType && !type.IsGenericTypeDefinition)
        {
            if (type.GetGenericTypeDefinition() == typeof(SerializableValue<>))
            {
                _result = type.GetGenericArguments()[0];
                _result = System.Nullable.GetUnderlyingType(_result) ?? _result;
            }
        }
        return _result;
    }

    /// <summary>
    /// Reads a value type 
    /// </summary>
    public static SerializableValue<T> ReadOptional<T>(System.IO.Stream stream) where T : struct
    {
        // A default instance is queried for IsInteger, IsOddInteger and GetSize before any data is
        // read; if it is not an integer, that default is returned and the stream is untouched.
        SerializableValue<T> _result = default;
        if (_result.IsInteger() == false) return _result;

        var _value = ValueSerializer.Decode7Bit(stream, _result.IsOddInteger(), _result.GetSize());
        // Large ulong values decode to a negative long (ulong.MaxValue comes back as -1), which
        // Convert.ChangeType would reject with OverflowException; the direct cast keeps the bit
        // pattern.
        if (typeof(T) == typeof(ulong))
        {
            return new SerializableValue<T>((T)(object)(ulong)_value);
        }
        return new SerializableValue<T>((T)System.Convert.ChangeType(_value, typeof(T)));
    }

    /// <summary>
    /// Reads a value type (Async)
    /// </summary>
    public static Task<SerializableValue<T>> ReadOptionalAsync<T>(System.IO.Stream stream) where T : struct
    {
        // The read runs synchronously on the calling thread, and the returned task is already
        // complete.
        return Task.FromResult(ValueSerializer.ReadOptional<T>(stream));
    }

    /// <summary>
    /// Tries to read a value type
    /// </summary>
    public static bool TryReadOptional<T>(System.IO.Stream stream, out SerializableValue<T> value) where T : struct
    {
        value = default;
        // Any exception, such as InvalidDataException from an over-long encoding, becomes false
        // with value reset to default; bytes already consumed stay consumed.
        try
        {
            value = ValueSerializer.ReadOptional<T>(stream);
            return true;
        }
        catch (System.Exception)
        {
            return false;
        }
    }

    public static short ReadInt16(byte[] data)
    {
        // Each ReadXxx helper decodes from the start of the array and ignores any bytes after the
        // terminating byte.
        var _ms = new System.IO.MemoryStream(data);
        try
        {
            return ValueSerializer.ReadOptional<short>(_ms).GetValue();
        }
        finally
        {
            _ms.Dispose();
        }
    }
    public static ushort ReadUInt16(byte[] data)
    {
        var _ms = new System.IO.MemoryStream(data);
        try
        {
            return ValueSerializer.ReadOptional<ushort>(_ms).GetValue();
        }
        finally
        {
            _ms.Dispose();
        }
    }
    public static int ReadInt32(byte[] data)
    {
        var _ms = new System.IO.MemoryStream(data);
        try
        {
            return ValueSerializer.ReadOptional<int>(_ms).GetValue();
        }
        finally
        {
            _ms.Dispose();
        }
    }
    public static uint ReadUInt32(byte[] data)
    {
        var _ms = new System.IO.MemoryStream(data);
        try
        {
            return ValueSerializer.ReadOptional<uint>(_ms).GetValue();
        }
        finally
        {
            _ms.Dispose();
        }
    }
    public static long ReadInt64(byte[] data)
    {
        var _ms = new System.IO.MemoryStream(data);
        try
        {
            return ValueSerializer.ReadOptional<long>(_ms).GetValue();
        }
        finally
        {
            _ms.Dispose();
        }
    }
    public static ulong ReadUInt64(byte[] data)
    {
        var _ms = new System.IO.MemoryStream(data);
        try
        {
            return ValueSerializer.ReadOptional<ulong>(_ms).GetValue();
        }
        finally
        {
            _ms.Dispose();
        }
    }

    /// <summary>
    /// Writes a value type
    /// </summary>
    public static void WriteOptional<T>(System.IO.Stream stream, SerializableValue<T> value) where T : struct
    {
        stream.Write(ValueSerializer.ToBytes(value));
    }

    /// <summary>
    /// Writes a value type (Async)
    /// </summary>
    public static async Task WriteOptionalAsync<T>(System.IO.Stream stream, SerializableValue<T> value) where T : struct
    {
        await stream.WriteAsync(ValueSerializer.ToBytes(value));
    }

    /// <summary>
    /// Returns 7-bit encoded value
    /// </summary>
    /// <param name="value"></param>
    /// <param name="signed"></param>
    private static byte[] Encode7Bit(long value, bool signed)
    {
        // Negative signed values set 0x40 in the first byte, which Decode7Bit uses to fill the
        // high bits with ones.
        bool _add = (signed == true && value < 0);
        int _digits = 1;

        // Counts the bytes needed. The first signed byte holds only 6 value bits, so this loop
        // starts from value >> 6 and stops once the remainder is pure sign (0 or -1); the unsigned
        // loop starts from >> 7. Both are capped at 9. Example: signed 100 needs 2 bytes, signed
        // -1 needs 1.
        if (signed == true)
        {
            for (long _value = value >> 6;
                _digits < 9 && (_value > 0 || _value < -1);
                _digits++, _value >>= 7)
            {
            }
        }
        else
        {
            for (ulong _value = (ulong)value >> 7;
                _digits < 9 && (_value > 0);
                _digits++, _value >>= 7)
            {
            }
        }

        var _buff = new byte[_digits];
        for (int i = 0; i < _digits; i++)
        {
            byte _byte = 0;
            // With 9 bytes, every shift gains 1, so the first eight bytes carry the bits above the
            // lowest 8 and the ninth takes the low byte whole.
            var _shift = (value >> (7 * ((_digits - 1) - i) + ((_digits == 9) ? 1 : 0)));

            // Examples: signed -1 becomes 0x3F | 0x40 = 0x7F; signed 100 becomes 0x80, 0x64;
            // unsigned 300 becomes 0x82, 0x2C.
            if ((signed == true && i == 0))
            {
                _byte = (byte)(_shift & 0x3F);
                if (_add == true)
                    _byte |= 0x40;
            }
            else if (i < 8)
            {
                _byte = (byte)(_shift & 0x7F);
            }
            else
            {
                _byte = (byte)(value);
            }

            if (i < _digits - 1)
                _byte |= 0x80;

            _buff[i] = _byte;
        }

        return _buff;
    }

    /// <summary>
    /// Returns 7-bit decoded value
    /// </summary>
    /// <param name="stream"></param>
    /// <param name="signed"></param>
    /// <param name="maxLength"></param>
    private static long Decode7Bit(System.IO.Stream stream, bool signed, int maxLength)
    {
        // The limit allows one byte more than GetSize reports and throws InvalidDataException past
        // it; if the incremented value is negative, no limit is checked.
        maxLength++;
        long _value = 0;
        for (int _i = 0; true; _i++)
        {
            if (maxLength >= 0 && _i >= maxLength)
            {
                throw new System.IO.InvalidDataException(StringTable.GetString(-305497869));
            }

            byte _byte = StreamExtensions2.ReadRequiredByte(stream);
            bool _hbit = false;
            // The first eight bytes add 7 bits each; a ninth byte is shifted in whole with 8 bits,
            // matching the encoder.
            if (_i < 8)
            {
                _hbit = (_byte & 0x80) != 0;
                _byte &= 0x7F;
                bool _sign = false;
                if (signed == true && _i == 0)
                {
                    _sign = (_byte & 0x40) != 0;
                    _byte &= 0x3F;
                }

                // The sign bit only appears on the first byte, where it sets every bit above the
                // low 6; OR-ing the payload then gives a negative number, so 0x7F decodes to -1.
                if (_sign == true)
                    _value = unchecked((long)0xFFFFFFFFFFFFFFC0);
                else
                    _value <<= 7;
            }
            else
            {
                _value <<= 8;
            }
            _value |= _byte;

            if (_hbit == false)
                break;
        }
        return _value;
    }
}
