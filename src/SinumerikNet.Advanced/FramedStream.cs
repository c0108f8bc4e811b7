using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

/// <summary>
/// The client side of an ISO-on-TCP connection (RFC 1006): sends the connection request with the TSAPs
/// and takes the TPDU size from the connection confirm.
/// </summary>
internal sealed class FramedStream : FrameStreamBase
{
	/// <summary>
	/// Initializes a new instance of the <see cref="FramedStream" /> class.
	/// </summary>
	public FramedStream(Stream stream, int bufferSize = 8192, bool leaveOpen = false)
		: base(stream, bufferSize, leaveOpen)
	{
	}

	/// <summary>
	/// Checks the TSAPs and the buffer size of a connection request.
	/// </summary>
	/// <param name="bufferSize">The largest TPDU the request offers.</param>
	/// <param name="source">The calling (local) TSAP.</param>
	/// <param name="destination">The called (remote) TSAP.</param>
	/// <param name="sourceReference">The source reference of the request.</param>
	/// <param name="sizeCode">The TPDU size code offered (7: 128 ... 13: 8192 bytes).</param>
	/// <param name="length">The length of the connection request TPDU.</param>
	public static void ValidateAndMeasure(int bufferSize, ReadOnlyMemory<byte>? source, ReadOnlyMemory<byte>? destination, int sourceReference, out int sizeCode, out int length)
	{
		if (bufferSize < 128)
		{
			throw new ArgumentOutOfRangeException(nameof(bufferSize));
		}
		if (sourceReference < 0 || sourceReference > ushort.MaxValue)
		{
			throw new ArgumentOutOfRangeException(nameof(sourceReference));
		}
		if (source.HasValue && source.Value.Length > 32)
		{
			throw new ArgumentOutOfRangeException(nameof(source));
		}
		if (destination.HasValue && destination.Value.Length > 32)
		{
			throw new ArgumentOutOfRangeException(nameof(destination));
		}
		sizeCode = 7;
		while (sizeCode < 13 && (1 << (sizeCode + 1)) <= bufferSize)
		{
			sizeCode++;
		}
		length = 7 + 3;
		if (source.HasValue)
		{
			length += 2 + source.Value.Length;
		}
		if (destination.HasValue)
		{
			length += 2 + destination.Value.Length;
		}
	}

	/// <summary>
	/// Builds a connection request TPDU (length indicator first).
	/// </summary>
	public static byte[] CreateRequest(int bufferSize, ReadOnlyMemory<byte>? source, ReadOnlyMemory<byte>? destination, int sourceReference)
	{
		ValidateAndMeasure(bufferSize, source, destination, sourceReference, out int sizeCode, out int length);
		byte[] tpdu = new byte[length];
		int offset = 0;
		tpdu[offset++] = (byte)(length - 1);
		tpdu[offset++] = Frame.ConnectRequest;
		tpdu[offset++] = 0;
		tpdu[offset++] = 0;
		tpdu[offset++] = (byte)(sourceReference >> 8);
		tpdu[offset++] = (byte)sourceReference;
		tpdu[offset++] = 0;
		tpdu[offset++] = 0xC0;
		tpdu[offset++] = 1;
		tpdu[offset++] = (byte)sizeCode;
		if (source.HasValue)
		{
			tpdu[offset++] = 0xC1;
			tpdu[offset++] = (byte)source.Value.Length;
			source.Value.Span.CopyTo(tpdu.AsSpan(offset));
			offset += source.Value.Length;
		}
		if (destination.HasValue)
		{
			tpdu[offset++] = 0xC2;
			tpdu[offset++] = (byte)destination.Value.Length;
			destination.Value.Span.CopyTo(tpdu.AsSpan(offset));
		}
		return tpdu;
	}

	/// <summary>
	/// Sends the connection request and waits for the confirm; afterwards data frames can be written and read.
	/// </summary>
	public async ValueTask SendRequestAsync(ReadOnlyMemory<byte>? source, ReadOnlyMemory<byte>? destination, int sourceReference, CancellationToken cancellationToken)
	{
		byte[] tpdu = CreateRequest(this.bufferSize, source, destination, sourceReference);
		byte[] packet = new byte[HeaderWriter.Length + tpdu.Length];
		HeaderWriter.WriteLength(packet, tpdu.Length);
		tpdu.CopyTo(packet, HeaderWriter.Length);
		await this.stream.WriteAsync(packet, cancellationToken).ConfigureAwait(false);
		await this.stream.FlushAsync(cancellationToken).ConfigureAwait(false);

		var (frame, buffer) = await this.ReadRecordAsync(cancellationToken).ConfigureAwait(false);
		try
		{
			if (!frame.HasValue)
			{
				throw new EndOfStreamException();
			}
			if (frame.Value.IsClose())
			{
				var (code, _) = this.ExtractFrame(frame.Value);
				throw new IOException("ISO connection refused (reason " + code + ").");
			}
			if (!frame.Value.IsResponse())
			{
				throw new InvalidDataException();
			}
			int size = 1 << 7;
			int offset = 7;
			ReadFrames(frame.Value.GetData().Slice(0, frame.Value.GetData().Span[0] + 1), ref offset, (type, value) =>
			{
				if (type == 0xC0 && value.Length == 1)
				{
					size = 1 << value.Span[0];
				}
			});
			lock (this.syncRoot)
			{
				this.maxFrameSize = Math.Min(size, this.bufferSize);
			}
		}
		finally
		{
			if (buffer != null)
			{
				System.Buffers.ArrayPool<byte>.Shared.Return(buffer);
			}
		}
	}
}
