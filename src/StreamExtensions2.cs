/*
 * Reads and writes primitive values, length-prefixed strings and byte blocks, and serializable
 * objects on a Stream, with sync, async and Try variants. Multi-byte integers use big-endian
 * order. Strings, sized byte blocks and arrays carry a one-byte length prefix, so they hold at
 * most 255 entries or bytes. Objects are either IStreamSerializable, which read and write
 * themselves, or go through an Encoder<T> chosen by ReadObject/WriteObject. The async readers can
 * share a small per-stream scratch buffer from WithScratch, held in a locked static dictionary.
 */
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using SinumerikNet.Advanced;

#nullable enable

/// <summary>
/// Provides helper methods for binary stream options.
/// </summary>
internal static class StreamExtensions2
{
    /// <summary>
    /// Reusable 8-byte buffers for the async readers, keyed by stream instance; entries for streams
    /// that can neither read nor write are dropped when a new stream is added.
    /// </summary>
    static Dictionary<Stream, byte[]> scratch = new();
    /// <summary>
    /// Guards every access to scratch, because the async readers may call WithScratch from several
    /// threads at once.
    /// </summary>
    static object scratchLock = new();

    /// <summary>
    /// Builds a fresh T and fills it from the stream. A value that implements IStreamSerializable
    /// reads itself. Otherwise the encoder is chosen in this order: the value's own
    /// ISerializerSelector, then the formatter argument, then SerializerBase&lt;T&gt;.Default(). A
    /// selector on the value overrides any formatter that was passed in.
    /// </summary>
    public static T ReadObject<T>(this Stream s, Encoder<T>? formatter) where T : new()
    {
        T value = new();

        if (value is IStreamSerializable extendedValue)
        {
            extendedValue.ReadFrom(s);
            value = (T)(object)extendedValue;
        }
        else
        {
            if (value is ISerializerSelector<T> provider)
            {
                formatter = provider.GetFormatter();
            }
            else if (formatter == null)
            {
                formatter = SerializerBase<T>.Default();
            }

            // The byte count comes from GetSize on the newly built default instance, so an encoder
            // must report its size before any content is known.
            byte[] data = ReadExactBytes(
                s: s,
                bytes: formatter.GetSize(value),
                buffer: null);

            value = formatter.Decode(data);
        }

        return value;
    }

    /// <summary>
    /// Same encoder selection as ReadObject, but a short stream returns false instead of throwing.
    /// Bytes already consumed are not put back, and value may be left as a half-built or default
    /// instance.
    /// </summary>
    public static bool TryReadObject<T>(this Stream s, Encoder<T>? formatter, out T value) where T : new()
    {
        value = new();

        if (value is IStreamSerializable extendedValue)
        {
            if (extendedValue.TryReadFrom(s) == false)
            {
                return false;
            }

            value = (T)(object)extendedValue;
        }
        else
        {
            if (value is ISerializerSelector<T> provider)
            {
                formatter = provider.GetFormatter();
            }
            else if (formatter == null)
            {
                formatter = SerializerBase<T>.Default();
            }

            if (TryReadExactBytes(s, formatter.GetSize(value), out byte[] data) == false)
            {
                return false;
            }

            value = formatter.Decode(data);
        }

        return true;
    }

    /// <summary>
    /// Reads a one-byte count and then that many objects, so arrays hold 0 to 255 items. A count of
    /// 0 returns the shared empty array. The count goes through ReadObject&lt;byte&gt; with no
    /// formatter, so the default byte encoder must use one byte for it to match WriteArray.
    /// </summary>
    public static T[] ReadArray<T>(this Stream s, Encoder<T>? formatter) where T : new()
    {
        byte size = ReadObject<byte>(s, null);

        if (size > 0)
        {
            T[] result = new T[size];
            for (int i = 0; i < size; i++)
            {
                result[i] = ReadObject(s, formatter);
            }
            return result;
        }

        return Array.Empty<T>();
    }

    /// <summary>
    /// Mirror of ReadObject. A runtime byte[] is written raw with no length prefix, so the reader
    /// must know its size some other way. IStreamSerializable values write themselves. Everything
    /// else is encoded with the same selector, then argument, then default order.
    /// </summary>
    public static void WriteObject<T>(this Stream s, T value, Encoder<T>? formatter) where T : new()
    {
        if (value is byte[] value1)
        {
            s.Write(value1);
        }
        else if (value is IStreamSerializable value2)
        {
            value2.WriteTo(s);
        }
        else
        {
            if (value is ISerializerSelector<T> provider)
            {
                formatter = provider.GetFormatter();
            }
            else if (formatter == null)
            {
                formatter = SerializerBase<T>.Default();
            }

            byte[] data = formatter.Encode(value);
            s.Write(data);
        }
    }

    /// <summary>
    /// The count check runs before anything is written, so an array of 256 or more items throws
    /// without leaving a partial count on the stream.
    /// </summary>
    public static void WriteArray<T>(this Stream s, T[] values, Encoder<T>? formatter) where T : new()
    {
        if (values.Length > byte.MaxValue)
        {
            throw new ArgumentOutOfRangeException(nameof(values));
        }

        WriteObject<byte>(s, (byte)values.Length, null);

        for (int i = 0; i < values.Length; i++)
        {
            WriteObject(s, values[i], formatter);
        }
    }

    /// <summary>
    /// Returns this stream's 8-byte scratch buffer, zeroed before reuse. The same array is handed
    /// back on every call for that stream, so its contents are only valid until the next async read
    /// on the same stream.
    /// </summary>
    private static byte[] WithScratch(this Stream stream)
    {
        lock (scratchLock)
        {
            byte[]? memory;

            if (scratch.TryGetValue(stream, out memory))
            {
                Array.Clear(memory, 0, memory.Length);
            }
            else
            {
                // New buffers are 8 bytes, enough for the widest integer; callers needing more
                // allocate their own.
                memory = new byte[8];

                scratch.Add(stream, memory);

                // Keys are copied to an array first because entries are removed inside the loop.
                // Streams that report CanRead and CanWrite both false, which is how a disposed
                // stream usually looks, are dropped. The stream just added is skipped so its entry
                // survives.
                Stream[] collectableStreams = scratch.Keys.ToArray();
                foreach (Stream collectableStream in collectableStreams)
                {
                    if (ReferenceEquals(collectableStream, stream) == false
                        && collectableStream.CanRead == false
                        && collectableStream.CanWrite == false)
                    {
                        scratch.Remove(collectableStream);
                    }
                }
            }

            return memory;
        }
    }

    /// <summary>
    /// Fills the first bytes positions of buffer, or of a new array of exactly that size when
    /// buffer is null, and returns the whole buffer. For example, with a 16-byte buffer and bytes =
    /// 4, only indexes 0 to 3 are written and the other 12 keep their old contents.
    /// </summary>
    public static byte[] ReadExactBytes(this Stream s, int bytes, byte[]? buffer)
    {
        if (buffer == null)
        {
            buffer = new byte[bytes];
        }
        else if (bytes > buffer.Length)
        {
            throw new ArgumentOutOfRangeException(StringTable.GetString(-305502437));
        }

        StreamExtensions.ReadExactly(s, buffer.AsSpan().Slice(0, bytes));
        return buffer;
    }

    /// <summary>
    /// Async form of ReadExactBytes. When no buffer is given it uses the shared scratch buffer for
    /// reads of 8 bytes or fewer and allocates only for larger counts. The returned array can
    /// therefore be longer than bytes and can be reused by the next call on this stream.
    /// </summary>
    public static async Task<byte[]> ReadExactBytesAsync(this Stream s, int bytes, byte[]? buffer)
    {
        if (buffer == null)
        {
            buffer = s.WithScratch();
            if (buffer.Length < bytes)
            {
                buffer = new byte[bytes];
            }
        }
        else if (bytes > buffer.Length)
        {
            throw new ArgumentOutOfRangeException(StringTable.GetString(-305646002));
        }

        // ReadAsync may return fewer bytes than asked. The loop keeps reading into the remaining
        // slot until the count is met or a read returns 0, which marks end of stream. For example,
        // with bytes = 4, reads of 3 then 1 give total 4; reads of 3 then 0 stop at 3 and throw. A
        // count of 0 returns at once without throwing.
        int read = await s.ReadAsync(buffer, 0, bytes);
        int total = read;
        while (read > 0 && bytes - total > 0)
        {
            read = await s.ReadAsync(buffer, total, bytes - total);
            total += read;
        }
        if (total < bytes)
        {
            throw new EndOfStreamException();
        }
        return buffer;
    }

    /// <summary>
    /// Always allocates a new array of exactly bytes. A short read returns false, but value still
    /// holds the partial data and the stream has advanced past it.
    /// </summary>
    public static bool TryReadExactBytes(this Stream s, int bytes, out byte[] value)
    {
        value = new byte[bytes];
        if (StreamExtensions.ReadAtLeast(s, value.AsSpan().Slice(0, bytes), bytes, false) < bytes)
        {
            return false;
        }
        
        return true;
    }

    /// <summary>
    /// Throwing wrapper over TryReadByte; end of stream becomes EndOfStreamException.
    /// </summary>
    public static byte ReadRequiredByte(this Stream s)
    {
        if (s.TryReadByte(out byte value) == false)
        {
            throw new EndOfStreamException();
        }

        return value;
    }

    public static byte[] ReadBytes(this Stream s, int bytes) => s.ReadExactBytes(bytes, null);

    public static bool TryReadByte(this Stream s, out byte value)
    {
        value = 0;

        int result = s.ReadByte();
        if (result < 0)
        {
            return false;
        }

        value = (byte)result;
        return true;
    }

    /// <summary>
    /// Checks Position + bytes against Length before reading, so a too-short stream returns false
    /// without consuming anything. This needs a stream that supports Position and Length.
    /// </summary>
    public static bool TryReadBytesWithinLength(this Stream s, int bytes, out byte[]? value)
    {
        value = null;

        if (s.Position + bytes > s.Length)
        {
            return false;
        }

        value = s.ReadExactBytes(bytes, null);
        return true;
    }

    /// <summary>
    /// Uses the scratch path of ReadExactBytesAsync, and takes the byte out at once before another
    /// call can reuse the buffer.
    /// </summary>
    public static async Task<byte> ReadByteAsync(this Stream s)
    {
        byte[] buffer = await s.ReadExactBytesAsync(1, null);

        return buffer[0];
    }

    /// <summary>
    /// Reads a one-byte length and then that many bytes, so the block is 0 to 255 bytes. A zero
    /// length returns the shared empty array without another read.
    /// </summary>
    public static byte[] ReadSizedBytes(this Stream s)
    {
        byte size = s.ReadRequiredByte();

        if (size == 0)
        {
            return Array.Empty<byte>();
        }

        return s.ReadExactBytes(size, null);
    }

    public static async Task<byte[]> ReadSizedBytesAsync(this Stream s)
    {
        byte size = await s.ReadByteAsync();

        if (size == 0)
        {
            return Array.Empty<byte>();
        }

        // A new array of exactly size bytes is passed in so the result never aliases the shared
        // scratch buffer and has no trailing bytes.
        byte[] data = await s.ReadExactBytesAsync(size, new byte[size]);

        return data;
    }

    /// <summary>
    /// One byte per char: byte 0x41 becomes 'A', and bytes 0x80 to 0xFF map to U+0080 to U+00FF.
    /// </summary>
    public static char ReadChar(this Stream s) => (char)s.ReadRequiredByte();

    public static bool TryReadChar(this Stream s, out char value)
    {
        value = '\0';

        if (s.TryReadByte(out byte byteValue) == false)
        {
            return false;
        }

        value = (char)byteValue;

        return true;
    }

    public static async Task<char> ReadCharAsync(this Stream s) => (char)await s.ReadByteAsync();

    public static short ReadInt16(this Stream s)
    {
        if (s.TryReadInt16(out short value) == false)
        {
            throw new EndOfStreamException();
        }

        return value;
    }

    /// <summary>
    /// Reads exactly 2 bytes into a stack buffer and decodes them big-endian, so bytes 0x01 0x02
    /// give 258. Fewer than 2 available returns false. The 4- and 8-byte readers below follow the
    /// same pattern.
    /// </summary>
    public static bool TryReadInt16(this Stream s, out short value)
    {
        value = default;

        Span<byte> mem = stackalloc byte[2];
        if (StreamExtensions.ReadAtLeast(s, mem, mem.Length, false) < mem.Length)
        {
            return false;
        }

        value = BinaryPrimitives.ReadInt16BigEndian(mem);

        return true;
    }

    /// <summary>
    /// Decodes from index 0 only, because the scratch buffer from ReadExactBytesAsync can be 8
    /// bytes long for a 2-byte read.
    /// </summary>
    public static async Task<short> ReadInt16Async(this Stream s)
    {
        byte[] buffer = await s.ReadExactBytesAsync(2, null);

        return BigEndianCodec.ReadInt16(buffer, 0);
    }

    public static ushort ReadUInt16(this Stream s)
    {
        if (s.TryReadUInt16(out ushort value) == false)
        {
            throw new EndOfStreamException();
        }

        return value;
    }

    public static bool TryReadUInt16(this Stream s, out ushort value)
    {
        value = default;

        Span<byte> mem = stackalloc byte[2];
        if (StreamExtensions.ReadAtLeast(s, mem, mem.Length, false) < mem.Length)
        {
            return false;
        }

        value = BinaryPrimitives.ReadUInt16BigEndian(mem);

        return true;
    }

    public static async Task<ushort> ReadUInt16Async(this Stream s)
    {
        byte[] buffer = await s.ReadExactBytesAsync(2, null);

        return BigEndianCodec.ReadUInt16(buffer, 0);
    }

    public static int ReadInt32(this Stream s)
    {
        if (s.TryReadInt32(out int value) == false)
        {
            throw new EndOfStreamException();
        }

        return value;
    }

    public static bool TryReadInt32(this Stream s, out int value)
    {
        value = default;

        Span<byte> mem = stackalloc byte[4];
        if (StreamExtensions.ReadAtLeast(s, mem, mem.Length, false) < mem.Length)
        {
            return false;
        }

        value = BinaryPrimitives.ReadInt32BigEndian(mem);

        return true;
    }

    public static async Task<int> ReadInt32Async(this Stream s)
    {
        byte[] buffer = await s.ReadExactBytesAsync(4, null);

        return BigEndianCodec.ReadInt32(buffer, 0);
    }

    public static uint ReadUInt32(this Stream s)
    {
        if (s.TryReadUInt32(out uint value) == false)
        {
            throw new EndOfStreamException();
        }

        return value;
    }

    public static bool TryReadUInt32(this Stream s, out uint value)
    {
        value = default;

        Span<byte> mem = stackalloc byte[4];
        if (StreamExtensions.ReadAtLeast(s, mem, mem.Length, false) < mem.Length)
        {
            return false;
        }

        value = BinaryPrimitives.ReadUInt32BigEndian(mem);

        return true;
    }

    public static async Task<uint> ReadUInt32Async(this Stream s)
    {
        byte[] buffer = await s.ReadExactBytesAsync(4, null);

        return BigEndianCodec.ReadUInt32(buffer, 0);
    }

    public static long ReadInt64(this Stream s)
    {
        if (s.TryReadInt64(out long value) == false)
        {
            throw new EndOfStreamException();
        }

        return value;
    }

    public static bool TryReadInt64(this Stream s, out long value)
    {
        value = default;

        Span<byte> mem = stackalloc byte[8];
        if (StreamExtensions.ReadAtLeast(s, mem, mem.Length, false) < mem.Length)
        {
            return false;
        }

        value = BinaryPrimitives.ReadInt64BigEndian(mem);

        return true;
    }

    public static async Task<long> ReadInt64Async(this Stream s)
    {
        byte[] buffer = await s.ReadExactBytesAsync(8, null);

        return BigEndianCodec.ReadInt64(buffer, 0);
    }

    public static ulong ReadUInt64(this Stream s)
    {
        if (s.TryReadUInt64(out ulong value) == false)
        {
            throw new EndOfStreamException();
        }

        return value;
    }

    public static bool TryReadUInt64(this Stream s, out ulong value)
    {
        value = default;

        Span<byte> mem = stackalloc byte[8];
        if (StreamExtensions.ReadAtLeast(s, mem, mem.Length, false) < mem.Length)
        {
            return false;
        }

        value = BinaryPrimitives.ReadUInt64BigEndian(mem);

        return true;
    }

    public static async Task<ulong> ReadUInt64Async(this Stream s)
    {
        byte[] buffer = await s.ReadExactBytesAsync(8, null);

        return BigEndianCodec.ReadUInt64(buffer, 0);
    }

    /// <summary>
    /// The prefix counts encoded bytes, not characters. With the UTF-8 default, "é" is stored as
    /// 0x02 followed by its two bytes.
    /// </summary>
    public static string ReadString(this Stream s, Encoding? encoding)
    {
        byte size = s.ReadRequiredByte();
        byte[] data = s.ReadExactBytes(size, null);
        return (encoding ?? Encoding.UTF8).GetString(data);
    }

    public static bool TryReadString(this Stream s, out string value) => TryReadStringWithEncoding(s, null, out value);

    /// <summary>
    /// Fails on a missing length byte or a short body. In the second case the length byte and any
    /// partial body are already consumed.
    /// </summary>
    public static bool TryReadStringWithEncoding(this Stream s, Encoding? encoding, out string value)
    {
        value = null!;

        if (s.TryReadByte(out byte size) == false)
        {
            return false;
        }

        if (s.TryReadExactBytes(size, out var data) == false)
        {
            return false;
        }

        value = (encoding ?? Encoding.UTF8).GetString(data);

        return true;
    }

    public static async Task<string> ReadStringAsync(this Stream s, Encoding? encoding)
    {
        byte size = await s.ReadByteAsync();
        byte[] data = await s.ReadExactBytesAsync(size, null);
        // Decodes only the first size bytes, because for lengths up to 8 the data array is the
        // 8-byte scratch buffer and its tail is zero padding.
        return (encoding ?? Encoding.UTF8).GetString(data, 0, size);
    }

    /// <summary>
    /// Delegates to SerializableValue&lt;T&gt;; the local struct is filled in place and then
    /// unwrapped.
    /// </summary>
    public static T ReadValue<T>(this Stream s) where T : struct
    {
        SerializableValue<T> rw = default;
        rw.ReadFrom(s);
        return rw.GetValue();
    }

    public static async Task<T> ReadValueAsync<T>(this Stream s) where T : struct
    {
        SerializableValue<T> rw = default;
        await rw.ReadFromAsync(s);
        return rw.GetValue();
    }

    /// <summary>
    /// Chooses a reader by the exact type of T: fixed-width big-endian integers, one-byte chars,
    /// length-prefixed strings, or a new IStreamSerializable instance that reads itself. Any other
    /// type, such as bool or double, throws NotSupportedException.
    /// </summary>
    public static T Read<T>(this Stream s) where T : new()
    {
        if (typeof(T) == typeof(byte))
        {
            return (T)(object)s.ReadRequiredByte();
        }
        else if (typeof(T) == typeof(Int16))
        {
            return (T)(object)s.ReadInt16();
        }
        else if (typeof(T) == typeof(UInt16))
        {
            return (T)(object)s.ReadUInt16();
        }
        else if (typeof(T) == typeof(Int32))
        {
            return (T)(object)s.ReadInt32();
        }
        else if (typeof(T) == typeof(UInt32))
        {
            return (T)(object)s.ReadUInt32();
        }
        else if (typeof(T) == typeof(Int64))
        {
            return (T)(object)s.ReadInt64();
        }
        else if (typeof(T) == typeof(UInt64))
        {
            return (T)(object)s.ReadUInt64();
        }
        else if (typeof(T) == typeof(Char))
        {
            return (T)(object)s.ReadChar();
        }
        else if (typeof(T) == typeof(string))
        {
            return (T)(object)s.ReadString(null);
        }
        else if (typeof(IStreamSerializable).IsAssignableFrom(typeof(T)))
        {
            IStreamSerializable rw = (IStreamSerializable)(object)Activator.CreateInstance<T>()!;
            rw.ReadFrom(s);
            return (T)(object)rw;
        }

        throw new NotSupportedException();
    }

    public static void WriteBytes(this Stream s, byte[] value) => s.Write(value, 0, value.Length);

    public static Task WriteBytesAsync(this Stream s, byte[] value) => s.WriteAsync(value, 0, value.Length);

    /// <summary>
    /// Inside this call, s.WriteByte resolves to the Stream instance method, since instance methods
    /// win over extension methods, so it does not call itself.
    /// </summary>
    public static void WriteByte(this Stream s, byte value) => s.WriteByte(value);

    /// <summary>
    /// Allocates a one-element array because the async write path takes a byte array.
    /// </summary>
    public static Task WriteByteAsync(this Stream s, byte value) => WriteBytesAsync(s, new byte[] { value });

    /// <summary>
    /// Keeps only the low 8 bits, so characters above U+00FF do not round-trip through ReadChar.
    /// </summary>
    public static void WriteChar(this Stream s, char value) => WriteByte(s, (byte)value);

    public static Task WriteCharAsync(this Stream s, char value) => WriteByteAsync(s, (byte)value);

    /// <summary>
    /// Writes the value big-endian from a 2-byte stack buffer, so 258 becomes 0x01 0x02. The wider
    /// writers below use the same layout at 4 and 8 bytes.
    /// </summary>
    public static void WriteInt16(this Stream s, short value)
    {
        Span<byte> buffer = stackalloc byte[2];

        BinaryPrimitives.WriteInt16BigEndian(buffer, value);

        s.Write(buffer);
    }

    public static async Task WriteInt16Async(this Stream s, short value)
    {
        await s.WriteAsync(BigEndianCodec.GetBytes(value));
    }

    public static void WriteUInt16(this Stream s, ushort value)
    {
        Span<byte> buffer = stackalloc byte[2];

        BinaryPrimitives.WriteUInt16BigEndian(buffer, value);

        s.Write(buffer);
    }

    public static async Task WriteUInt16Async(this Stream s, ushort value)
    {
        await s.WriteAsync(BigEndianCodec.GetBytes(value));
    }

    public static void WriteInt32(this Stream s, int value)
    {
        Span<byte> buffer = stackalloc byte[4];

        BinaryPrimitives.WriteInt32BigEndian(buffer, value);

        s.Write(buffer);
    }

    public static async Task WriteInt32Async(this Stream s, int value)
    {
        await s.WriteAsync(BigEndianCodec.GetBytes(value));
    }

    public static void WriteUInt32(this Stream s, uint value)
    {
        Span<byte> buffer = stackalloc byte[4];

        BinaryPrimitives.WriteUInt32BigEndian(buffer, value);

        s.Write(buffer);
    }

    public static async Task WriteUInt32Async(this Stream s, uint value)
    {
        await s.WriteAsync(BigEndianCodec.GetBytes(value));
    }

    public static void WriteInt64(this Stream s, long value)
    {
        Span<byte> buffer = stackalloc byte[8];

        BinaryPrimitives.WriteInt64BigEndian(buffer, value);

        s.Write(buffer);
    }

    public static async Task WriteInt64Async(this Stream s, long value)
    {
        await s.WriteAsync(BigEndianCodec.GetBytes(value));
    }

    public static void WriteUInt64(this Stream s, ulong value)
    {
        Span<byte> buffer = stackalloc byte[8];

        BinaryPrimitives.WriteUInt64BigEndian(buffer, value);

        s.Write(buffer);
    }

    /// <summary>
    /// Reuses the signed writer. The cast keeps the same 64 bits, so the bytes match WriteUInt64.
    /// </summary>
    public static Task WriteUInt64Async(this Stream s, ulong value) => WriteInt64Async(s, (long)value);

    /// <summary>
    /// A null string is written as empty, which with a prefix is a single 0 byte. The size check
    /// runs before anything is written, so an encoded length over 255 throws with the stream
    /// untouched. Without includeSize, any length is written but a reader must know where it ends.
    /// </summary>
    public static void WriteString(this Stream s, string? value, Encoding? encoding, bool includeSize)
    {
        if (value == null)
        {
            value = string.Empty;
        }

        byte[] data = (encoding ?? Encoding.UTF8).GetBytes(value);
        if (includeSize && data.Length > byte.MaxValue)
        {
            throw new ArgumentException(StringTable.GetString(-305629073));
        }

        if (includeSize)
        {
            s.WriteByte((byte)data.Length);
        }
        s.Write(data);
    }

    /// <summary>
    /// Same rules as WriteString. The prefix byte goes through WriteByteAsync, so it is awaited
    /// before the body is written.
    /// </summary>
    public static async Task WriteStringAsync(this Stream s, string? value, Encoding? encoding, bool includeSize)
    {
        if (value == null)
        {
            value = string.Empty;
        }

        byte[] data = (encoding ?? Encoding.UTF8).GetBytes(value);
        if (includeSize && data.Length > byte.MaxValue)
        {
            throw new ArgumentException(StringTable.GetString(-305629073));
        }

        if (includeSize)
        {
            await WriteByteAsync(s, (byte)data.Length);
        }
        await s.WriteAsync(data);
    }

    public static void WriteValue<T>(this Stream s, T value) where T : struct
    {
        SerializableValue<T> rw = new(value);
        rw.WriteTo(s);
    }

    public static Task WriteValueAsync<T>(this Stream s, T value) where T : struct
    {
        SerializableValue<T> rw = new(value);
        return rw.WriteToAsync(s);
    }

    /// <summary>
    /// Chooses a writer by the runtime type of value, using the same layouts as the typed writers.
    /// A null value writes one 0 byte, the same as byte 0 or an empty sized string, so a reader
    /// cannot tell them apart. Byte arrays go out raw with no prefix.
    /// </summary>
    public static void WriteAny(this Stream s, object? value)
    {
        if (value is null)
        {
            s.WriteByte(0);
        }
        else if (value is byte value1)
        {
            s.WriteByte(value1);
        }
        else if (value is byte[] value2)
        {
            s.Write(value2);
        }
        else if (value is Int16 value3)
        {
            WriteInt16(s, value3);
        }
        else if (value is UInt16 value4)
        {
            WriteUInt16(s, value4);
        }
        else if (value is Int32 value5)
        {
            WriteInt32(s, value5);
        }
        else if (value is UInt32 value6)
        {
            WriteUInt32(s, value6);
        }
        else if (value is Int64 value7)
        {
            WriteInt64(s, value7);
        }
        else if (value is UInt64 value8)
        {
            WriteUInt64(s, value8);
        }
        else if (value is char value9)
        {
            WriteChar(s, value9);
        }
        else if (value is string value10)
        {
            WriteString(s, value10, null, true);
        }
        else if (value is IStreamSerializable value11)
        {
            value11.WriteTo(s);
        }
        else
        {
            // Types with no matching branch, such as bool or floating point, are rejected rather
            // than written in some default format.
            throw new NotSupportedException();
        }
    }
}
