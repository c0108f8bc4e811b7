/*
 * Represents a path and a block of bytes with a timestamp, and converts them to and from a flat
 * byte layout. The layout is a length text, then a timestamp text, then the path, a newline byte
 * and the raw data. Create stamps a new instance with the local current time, while Parse reads
 * the timestamp back out of the header. Parse skips the header's length field because the private
 * constructor always derives Length from the path and data. ToBytes writes the parts in the same
 * order that Parse consumes them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using Simatic.Advanced;

namespace Sinumerik.Advanced
{
    public class NcFile
    {
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="path" /> is <see langword="null" />.
        /// </exception>
        public static NcFile Create (string path, ReadOnlyMemory<byte> data)
        {
            // Rejects a null or empty path. The data may be empty, and Length then counts only the
            // path plus its newline.
            Guard.NotNullOrEmpty(path, StringTable.GetString(-305641757));
            return new NcFile (path, data);
        }

        public static NcFile Parse (ReadOnlyMemory<byte> content)
        {
            // The fixed header is 24 bytes, eight followed by sixteen, so shorter input cannot
            // hold both fields.
            if (content.Length < 24)
            {
                throw new FormatException(StringTable.GetString(-305641736));
            }

            Encoding ascii = Encoding.ASCII;

            if (ascii.GetString (content.Span.Slice (0, 8)).Length != 8)
            {
                throw new FormatException(StringTable.GetString(-305641771));
            }
            // Drops the first eight bytes without keeping their value, since Length is recomputed
            // from the path and data.
            content = content.Slice(8);

            ascii = Encoding.ASCII;
            // Despite its name, this sixteen-byte field holds the timestamp text, and only its
            // first 12 characters are parsed below.
            var hexLen = ascii.GetString(content.Span.Slice(0, 16));
            if (hexLen.Length != 16)
            {
                throw new FormatException(StringTable.GetString(-305641726));
            }
            content = content.Slice(16);

            string path = null;
            ReadOnlyMemory<byte>? data = null;
            // Input of exactly 24 bytes leaves the path and data null, so the instance has Length
            // 0.
            if (content.Length > 0)
            {
                // The first newline separates the path from the data, and any later newline bytes
                // belong to the data.
                int idx = content.Span.IndexOf((byte)0x0a);
                if (idx < 0)
                {
                    throw new FormatException(StringTable.GetString(-305641613));
                }

                ascii = Encoding.ASCII;
                path = ascii.GetString(content.Span.Slice(0, idx));
                // Paths containing this marker text are rejected as malformed.
                if (path?.Contains(StringTable.GetString(-305640269)) == true)
                {
                    throw new FormatException(StringTable.GetString(-305641564));
                }
                // Slicing a ReadOnlyMemory gives a view, so Data shares memory with the parsed
                // input instead of copying it.
                data = content.Slice(idx + 1);
            }

            // ParseExact with the invariant culture throws FormatException when the twelve
            // characters do not fit the format exactly.
            DateTime dateTime = DateTime.ParseExact(hexLen.Substring(0, 12),
                StringTable.GetString(-305641492),
                CultureInfo.InvariantCulture);

            return new NcFile(path, data, dateTime);
        }

        /// <summary>
        /// Sizes the whole result first, then writes each part into one array and advances a span
        /// past it. Example: if the two header texts take 8 and 16 bytes, path "P1" with 5 data
        /// bytes gives 8 + 16 + 2 + 1 + 5 = 32 bytes.
        /// </summary>
        internal byte[] ToBytes ()
        {
            Span<byte> span = null;
            string text = Length.ToString(StringTable.GetString(-305641487), CultureInfo.InvariantCulture);
            int byteCount = Encoding.ASCII.GetByteCount (text);

            string text2 = Timestamp.ToString(StringTable.GetString(-305641534), CultureInfo.InvariantCulture);
            int byteCount2 = Encoding.ASCII.GetByteCount (text2);

            string path = Path;
            ReadOnlyMemory<byte>? data = Data;
            int num = 0;
            int num2 = byteCount + byteCount2;
            int len = num2;
            ReadOnlyMemory<byte> readOnlyMemory;
            // The path, newline and data are sized and written only when both a path and data
            // exist. Otherwise the array holds just the two header texts.
            if (path != null && data.HasValue)
            {
                num = Encoding.ASCII.GetByteCount (path);
                int num3 = num2;
                int num4 = num + 1;
                readOnlyMemory = data.Value;
                len = num3 + (num4 + readOnlyMemory.Length);
            }

            byte[] array = new byte[len];
            span = array;
            Encoding.ASCII.GetBytes (text, span);
            span = span.Slice (byteCount);
            Encoding.ASCII.GetBytes (text2, span);
            span = span.Slice (byteCount2);
            if (path != null && data.HasValue)
            {
                Encoding.ASCII.GetBytes (path, span);
                span = span.Slice (num);
                // This newline byte ends the path and is the separator Parse searches for.
                span[0] = 10;
                span = span.Slice (1);
                readOnlyMemory = data.Value;
                readOnlyMemory.Span.CopyTo (span);
            }

            return array;
        }

        /// <summary>
        /// Used by Create, and stamps the instance with the local current time.
        /// </summary>
        private NcFile(string path, ReadOnlyMemory<byte>? data) : this(path, data, DateTime.Now) { }
        private NcFile(string path, ReadOnlyMemory<byte>? data, DateTime timestamp)
        {
            // Adds the path's bytes, plus one for the newline, to the data length. For example,
            // path "ABC" with 10 data bytes gives 3 + 1 + 10 = 14. The path term is counted even
            // when data is null.
            this.length = (path != null ? Encoding.ASCII.GetByteCount(path) + 1 : 0) + (data.HasValue ? data.GetValueOrDefault().Length : 0);
            this.path = path;
            this.data = data;
            this.timestamp = timestamp;
        }

        [DebuggerBrowsable (DebuggerBrowsableState.Never)]
        private readonly ReadOnlyMemory<byte>? data;

        [DebuggerBrowsable (DebuggerBrowsableState.Never)]
        private readonly int length;

        [DebuggerBrowsable (DebuggerBrowsableState.Never)]
        private readonly DateTime timestamp;

        [DebuggerBrowsable (DebuggerBrowsableState.Never)]
        private readonly string path;

        public ReadOnlyMemory<byte>? Data => this.data;

        public int Length => this.length;

        public DateTime Timestamp => this.timestamp;

        public string Path => this.path;
    }
}
