/*
 * Reads from a stream in a loop until a required number of bytes has arrived, in a synchronous
 * span form and an asynchronous memory form. The exact-read methods ask for the whole buffer and
 * throw at end of stream. The at-least methods may instead return a short count.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
namespace SinumerikNet.Advanced
{
    internal static class StreamExtensions
    {
        public static void ReadExactly(this Stream stream, Span<byte> buffer)
        {
            StreamExtensions.ReadAtLeast(stream, buffer, buffer.Length, true);
        }
        /// <summary>
        /// Returns the total bytes read, which can exceed minimumBytes: with a 10-byte buffer and a
        /// minimum of 4, one read of 10 bytes returns 10.
        /// </summary>
        public static int ReadAtLeast(this Stream stream, Span<byte> buffer, int minimumBytes, bool throwOnEndOfStream)
        {
            if (minimumBytes < 0 || minimumBytes > buffer.Length)
            {
                throw new ArgumentOutOfRangeException(StringTable.GetString(-305503344));
            }
            int totalRead = 0;
            while (totalRead < minimumBytes)
            {
                // Each read fills the slice after the bytes already read, so earlier data is not
                // overwritten.
                int read = stream.Read(buffer.Slice(totalRead));
                if (read == 0)
                {
                    if (throwOnEndOfStream)
                    {
                        throw new EndOfStreamException();
                    }
                    // Without throwing, a stream that ends after 3 of 4 required bytes returns 3.
                    return totalRead;
                }
                else
                {
                    totalRead += read;
                }
            }
            return totalRead;
        }
        public static async ValueTask ReadExactlyAsync(this Stream stream, Memory<byte> buffer, CancellationToken cancellationToken)
        {
            await StreamExtensions.ReadAtLeastAsync(stream, buffer, buffer.Length, true, cancellationToken).ConfigureAwait(false);
        }
        public static async ValueTask<int> ReadAtLeastAsync(this Stream stream, Memory<byte> buffer, int minimumBytes, bool throwOnEndOfStream, CancellationToken cancellationToken)
        {
            if (minimumBytes < 0 || minimumBytes > buffer.Length)
            {
                throw new ArgumentOutOfRangeException(StringTable.GetString(-305503357));
            }
            int totalRead = 0;
            while (totalRead < minimumBytes)
            {
                // Each read gets the cancellation token, and reads go into the unfilled tail of
                // the buffer, as in the synchronous loop.
                int read = await stream.ReadAsync(buffer.Slice(totalRead), cancellationToken).ConfigureAwait(false);
                if (read == 0)
                {
                    if (throwOnEndOfStream)
                    {
                        throw new EndOfStreamException();
                    }
                    return totalRead;
                }
                totalRead += read;
            }
            return totalRead;
        }
    }
}
