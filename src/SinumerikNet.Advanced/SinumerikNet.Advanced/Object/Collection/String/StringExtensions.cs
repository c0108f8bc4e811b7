/*
 * String helpers for ordinal and case-insensitive containment and equality on single strings and
 * sequences, invariant-culture formatting, trimming and null normalisation, fixed-width chunking,
 * encoding to bytes, and hex digests with MD5, SHA1 and SHA256. The chunking and hashing helpers
 * form chains: ChunkByFour calls ChunkBy, which calls ChunkAndPad, and each digest calls ToBytes
 * before hashing. Overloads without an Encoding use Encoding.Default. The Equals, IsNullOrEmpty
 * and Trim helpers accept null, while the others guard their string through ArgumentGuard.
 */
using System.Linq;
using System.Text;

/// <summary>
/// 字符串扩展
/// </summary>
internal static class StringExtensions
{
    /// <summary>
    /// true 包含
    /// </summary>
    public static bool ContainsOrdinal(this string source, string value)
    {
        ArgumentGuard.NotNull(source, StringTable.GetString(-305633985));

        // Only source is guarded; string.Contains throws ArgumentNullException for a null value.
        return source.Contains(value, System.StringComparison.Ordinal);
    }
    /// <summary>
    /// true 存在相等项
    /// </summary>
    public static bool ContainsOrdinal(this System.Collections.Generic.IEnumerable<string> source, string value)
    {
        ArgumentGuard.NotNull(source, StringTable.GetString(-305633985));
        // A linear scan that stops at the first exact match; null items and a null value compare
        // equal, so a null value finds a null item.
        foreach (var _source in source)
        {
            if (string.Equals(_source, value, System.StringComparison.Ordinal))
                return true;
        }
        return false;
    }

    /// <summary>
    /// true 包含,但忽略大小写
    /// </summary>
    public static bool ContainsIgnoreCase(this string source, string value)
    {
        ArgumentGuard.NotNull(source, StringTable.GetString(-305633985));

        // OrdinalIgnoreCase compares without regard to the current culture.
        return source.Contains(value, System.StringComparison.OrdinalIgnoreCase);
    }
    /// <summary>
    /// true 存在相等项,但忽略大小写
    /// </summary>
    public static bool ContainsIgnoreCase(this System.Collections.Generic.IEnumerable<string> source, string value)
    {
        ArgumentGuard.NotNull(source, StringTable.GetString(-305633985));
        foreach (var _source in source)
        {
            if (string.Equals(_source, value, System.StringComparison.OrdinalIgnoreCase))
                return true;
        }
        return false;
    }
    /// <summary>
    /// true 等于
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    public static bool EqualsOrdinal(this string source, string value)
    {
        // Either side may be null, and two nulls are equal.
        return string.Equals(source, value, System.StringComparison.Ordinal);
    }

    /// <summary>
    /// true 等于,但忽略大小写
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    public static bool EqualsIgnoreCase(this string source, string value)
    {
        return string.Equals(source, value, System.StringComparison.OrdinalIgnoreCase);
    }
    /// <summary>
    /// 格式化字符串输出
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    public static string FormatInvariant(this string format, object[] args)
    {
        // The invariant culture makes numbers and dates format the same on every machine.
        return string.Format(System.Globalization.CultureInfo.InvariantCulture, format, args);
    }
    /// <summary>
    /// true 为空引用或空字符串
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    public static bool IsNullOrEmpty(this string value)
    {
        return string.IsNullOrEmpty(value);
    }
    /// <summary>
    /// 按每4个字符分组,以空格分隔
    /// </summary>
    public static string ChunkByFour(this string value)
    {
        // Same as ChunkBy with width 4, padding with spaces.
        return value.ChunkBy(4);
    }
    /// <summary>
    /// 按指定长度分组,以空格分隔,不足部分左侧以空格补齐
    /// </summary>
    public static string ChunkBy(this string value, int length)
    {
        return value.ChunkAndPad(length, ' ');
    }
    /// <summary>
    /// 按指定长度分组,以空格分隔,不足部分左侧以指定字符补齐
    /// </summary>
    public static string ChunkAndPad(this string value, int length, char padding)
    {
        ArgumentGuard.NotNull(value, StringTable.GetString(-305629073));
        ArgumentGuard.InRange<int>(length, StringTable.GetString(-305503251), 0, int.MaxValue);

        // Groups are counted from the right end, so only the first group can be short and gets
        // left-padded. Example: "ABCDEFG" with length 4 gives 2 parts, ends at 3 then 7, and
        // returns " ABC DEFG". An empty string gives zero parts and returns "".
        int _parts = (int)System.Math.Ceiling((double)value.Length / length);
        // Capacity covers each group plus one separator.
        var _result = new StringBuilder(_parts * (length + 1));

        for (int _start = 0, _i = _parts; _i > 0; _i--)
        {
            var _end = value.Length - _i * length + length;
            // Separators go only between groups, never before the first.
            if (_result.Length != 0)
                _result.Append(' ');
            string _s = value.Substring(_start, _end - _start);
            _result.Append(_s.PadLeft(length, padding));
            _start = _end;
        }

        return _result.ToString();
    }
    /// <summary>
    /// 以默认方式进行编码
    /// </summary>
    public static byte[] ToBytes(this string value)
    {
        // Encoding.Default depends on the runtime, so the same string can encode differently
        // across platforms.
        return value.ToBytes(Encoding.Default);
    }
    /// <summary>
    /// 以指定方式进行编码
    /// </summary>
    public static byte[] ToBytes(this string value, Encoding encoding)
    {
        ArgumentGuard.NotNull(value, StringTable.GetString(-305629073));
        ArgumentGuard.NotNull(encoding, StringTable.GetString(-305503247));

        return encoding.GetBytes(value);
    }

    /// <summary>
    /// MD5
    /// </summary>
    public static string Md5Hex(this string value)
    {
        return value.Md5Hex(Encoding.Default);
    }
    /// <summary>
    /// MD5
    /// </summary>
    public static string Md5Hex(this string value, Encoding encoding)
    {
        ArgumentGuard.NotNull(value, StringTable.GetString(-305629073));
        ArgumentGuard.NotNull(encoding, StringTable.GetString(-305503247));

        byte[] _result = null;

        // The hash instance is disposed as soon as the digest is computed.
        using (var _hash = System.Security.Cryptography.MD5.Create())
        {
            _result = _hash.ComputeHash(value.ToBytes(encoding));
        }

        // Each digest byte is formatted with a format string from StringTable under the invariant
        // culture and concatenated with no separators.
        return string.Concat(_result.Select(y => y.ToString(StringTable.GetString(-305503294), System.Globalization.CultureInfo.InvariantCulture)));
    }
    /// <summary>
    /// SHA1
    /// </summary>
    public static string Sha1Hex(this string value)
    {
        // Hashes the Encoding.Default bytes, so the digest can differ between runtimes.
        return value.Sha1Hex(Encoding.Default);
    }
    /// <summary>
    /// SHA1
    /// </summary>
    public static string Sha1Hex(this string value, Encoding encoding)
    {
        ArgumentGuard.NotNull(value, StringTable.GetString(-305629073));
        ArgumentGuard.NotNull(encoding, StringTable.GetString(-305503247));

        byte[] _result = null;

        using (var _hash = System.Security.Cryptography.SHA1.Create())
        {
            _result = _hash.ComputeHash(value.ToBytes(encoding));
        }
        return string.Concat(_result.Select(y => y.ToString(StringTable.GetString(-305503294), System.Globalization.CultureInfo.InvariantCulture)));
    }
    /// <summary>
    /// SHA256
    /// </summary>
    public static string Sha256Hex(this string value)
    {
        // Hashes the Encoding.Default bytes, so the digest can differ between runtimes.
        return value.Sha256Hex(Encoding.Default);
    }
    /// <summary>
    /// SHA256
    /// </summary>
    public static string Sha256Hex(this string value, Encoding encoding)
    {
        ArgumentGuard.NotNull(value, StringTable.GetString(-305629073));
        ArgumentGuard.NotNull(encoding, StringTable.GetString(-305503247));

        byte[] _result = null;

        using (var _hash = System.Security.Cryptography.SHA256.Create())
        {
            _result = _hash.ComputeHash(value.ToBytes(encoding));
        }

        return string.Concat(_result.Select(y => y.ToString(StringTable.GetString(-305503294), System.Globalization.CultureInfo.InvariantCulture)));
    }

    /// <summary>
    /// 清除两端空格,如果null返回空字符串
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    public static string TrimOrEmpty(this string value)
    {
        // Null becomes the empty string; otherwise "  a " becomes "a".
        if (value == null)
            return string.Empty;
        return value.Trim();
    }
    /// <summary>
    /// 清除两端空格,如果长度为零,返回null
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    public static string TrimOrNull(this string value)
    {
        // Null, empty and whitespace-only input all return null, so callers only need a null
        // check; "  a " returns "a".
        if (value == null || value.Length == 0)
            return null;
        value = value.Trim();
        if (value.Length == 0)
            return null;
        return value;
    }
}
