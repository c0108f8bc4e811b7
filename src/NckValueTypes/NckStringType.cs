using System;
using System.Linq;
using System.Text;

namespace Sinumerik.Advanced;

/// <summary>
/// Define a value type of <see cref="string" /> type.
/// </summary>
public class NckStringType : NckValueType
{
    /// <summary>
    /// Maximum length of strings.
    /// </summary>
    public const int MaxLength = 255;

    /// <summary>
    /// Minimum length of strings.
    /// </summary>
    public const int MinLength = 0;

    /// <summary>
    /// Initialize new <see cref="NckStringType" /> instance.
    /// </summary>
    internal NckStringType(NckTypeInfo info) : base(info)
    {
    }

    /// <summary>
    /// Get value which default to this type.
    /// </summary>
    public sealed override object DefaultValue => string.Empty;

    /// <summary>
    /// Get size occupied by an <c>NckString</c> matching this type.
    /// </summary>
    public sealed override int Size => (2 * Length) + 1; // 最后一个字符为 '\0'

    #region STATIC METHODS

    /// <summary>
    /// Create a type uses <see href="https://en.wikipedia.org/wiki/Endianness#Little-endian">
    /// little-endian</see> and matches with <see cref="string" /> values.
    /// </summary>
#pragma warning disable S2368
    public static new NckStringType Of(int length) => (NckStringType)NckType.Of(NckTypeCode.String, NckTypeEndianness.LittleEndian, typeof(string), length);
#pragma warning restore S2368
    /// <summary>
    /// Create a type uses specified identity.
    /// </summary>
#pragma warning disable S2368
    public static new NckStringType Of(NckIdentity identity, int length) => (NckStringType)NckType.Of(NckTypeCode.String, NckTypeEndianness.LittleEndian, typeof(string), identity, length);
#pragma warning restore S2368
    /// <summary>
    /// Create a type uses specified name and identity.
    /// </summary>
#pragma warning disable S2368
    public static new NckStringType Of(NckIdentity identity, NckName name, int length) => (NckStringType)NckType.Of(NckTypeCode.String, NckTypeEndianness.LittleEndian, typeof(string), identity, name, length);
#pragma warning restore S2368
    /// <summary>
    /// Create a type uses specified endianness.
    /// </summary>
#pragma warning disable S2368
    public static new NckStringType Of(NckTypeEndianness endianness, int length) => (NckStringType)NckType.Of(NckTypeCode.String, endianness, typeof(string), length);
#pragma warning restore S2368
    /// <summary>
    /// Create a type uses specified endianness and identity.
    /// </summary>
#pragma warning disable S2368
    public static new NckStringType Of(NckIdentity identity, NckTypeEndianness endianness, int length) => (NckStringType)NckType.Of(NckTypeCode.String, endianness, typeof(string), identity, length);
#pragma warning restore S2368
    /// <summary>
    /// Create a type uses specified name, identity and endianness.
    /// </summary>
#pragma warning disable S2368
    public static new NckStringType Of(NckIdentity identity, NckTypeEndianness endianness, NckName name, int length) => (NckStringType)NckType.Of(NckTypeCode.String, endianness, typeof(string), identity, name, length);
#pragma warning restore S2368
    #endregion

    #region METHODS

    /// <summary>
    /// Initialize an <see cref="INckEntity" /> instance uses type from current instance.
    /// </summary>
    /// <returns>
    /// A new <see cref="NckString" /> of this type.
    /// </returns>
    public override INckEntity CreateEntity()
        => new NckString(this);

    /// <summary>
    /// Get <see cref="byte" /> array from an <see cref="object" />.
    /// </summary>
    /// <param name="value">
    /// A <see cref="string" /> value.
    /// </param>
    public override byte[] GetData(object value)
    {
        // A null value is also rejected here, because null is not a string.
        if (value is not string str)
        {
            throw new ArgumentException(StringTable.GetString(-305646146));
        }

        // One byte is allocated per character plus a terminating zero. For example, with Length 4,
        // "abcdef" gives the bytes of "abcd" followed by 0, in 5 bytes.
        var data = new byte[Length + 1];
        var index = 0;
        for (; index < Math.Min(str.Length, Length); index++)
        {
            // Only the low 8 bits of each char are kept. 'A' (0x41) stays 0x41, but characters
            // above U+00FF change.
            data[index] = (byte)str[index];
        }

        // Index equals min(str.Length, Length), so the zero always follows the last copied
        // character. Any remaining bytes are already zero.
        data[index] = 0;
        return data;
    }

    /// <summary>
    /// Get <see cref="string" /> from <see cref="byte" /> array.
    /// </summary>
    /// <param name="data">
    /// Array contains data.
    /// </param>
    public override object GetValue(byte[] data)
    {
        var length = data.Length;
        // Reads up to the first zero byte, or the whole array when there is none. For example,
        // {0x48, 0x69, 0, 0x41} gives "Hi".
        var index = Array.IndexOf(data, (byte)0);
        if (index >= 0)
        {
            length = index;
        }

        var chars = new char[length];
        for (var i = 0; i < length; i++)
        {
            // Each byte is widened to a char, so a string survives a round trip through GetData
            // only if all its characters are in U+0001 to U+00FF.
            chars[i] = (char)data[i];
        }

        return new string(chars);
    }
    #endregion

}
