/*
 * Adapts a text Encoding to the Encoder<string> abstraction. The constructor is private, so the
 * only instances are the three shared ones built in the static constructor, for the default, ASCII
 * and UTF-8 encodings. Every conversion method delegates directly to the wrapped encoding.
 */
using System.Text;

internal sealed class StringEncoder : Encoder<string>
{
    static StringEncoder()
    {
        // Encoding.Default is runtime dependent: it is UTF-8 on .NET Core and later, and the
        // system ANSI code page on .NET Framework.
        defaultEncoder = new StringEncoder(Encoding.Default);
        asciiEncoder = new StringEncoder(Encoding.ASCII);
        utf8Encoder = new StringEncoder(Encoding.UTF8);
    }

    private StringEncoder(Encoding encoding)
    {
        this.encoding = encoding;
    }

    public static StringEncoder GetAscii()
    {
        return asciiEncoder;
    }

    public static StringEncoder GetDefault()
    {
        return defaultEncoder;
    }

    public static StringEncoder GetUtf8()
    {
        return utf8Encoder;
    }

    public Encoding GetEncoding()
    {
        return encoding;
    }

    public string GetEncodingName()
    {
        return this.GetEncoding().EncodingName;
    }

    public int GetByteCount2(string value)
    {
        return this.GetEncoding().GetByteCount(value);
    }

    public byte[] EncodeText(string value)
    {
        return this.GetEncoding().GetBytes(value);
    }

    public string DecodeBytes(byte[] bytes)
    {
        return this.GetEncoding().GetString(bytes);
    }

    public string DecodeBytesFromOffset(byte[] bytes, int offset)
    {
        // Decodes from offset to the end of the array. For a 10-byte array and offset 4, bytes 4-9
        // are decoded; an offset past the end makes the count negative, and the encoding throws.
        return this.GetEncoding().GetString(bytes, offset, bytes.Length - offset);
    }

    public override string ToString()
    {
        return this.GetEncodingName();
    }

    private static readonly StringEncoder asciiEncoder;

    private static readonly StringEncoder defaultEncoder;

    private static readonly StringEncoder utf8Encoder;

    private readonly Encoding encoding;
}
