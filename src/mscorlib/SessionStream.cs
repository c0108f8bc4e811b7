using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

/// <summary>
/// The server side of an ISO-on-TCP connection (RFC 1006): takes the connection request with its TSAPs
/// and answers with a connection confirm.
/// </summary>
internal sealed class SessionStream : FrameStreamBase
{
	/// <summary>
	/// Initializes a new instance of the <see cref="SessionStream" /> class.
	/// </summary>
	public SessionStream(Stream stream, int bufferSize = 8192, bool leaveOpen = false)
		: base(stream, bufferSize, leaveOpen)
	{
	}

	/// <summary>
	/// Checks the TSAPs and TPDU size of a connection (first segment: calling TSAP, second: called TSAP,
	/// first offset: reference, second offset: TPDU size).
	/// </summary>
	public static void ValidateFrame(int bufferSize, MemorySlicePair pair, int reference, out int size, out int sizeCode, out int length)
	{
		FramedStream.ValidateAndMeasure(Math.Min(bufferSize, Math.Max(128, pair.SecondOffset())), pair.FirstSegment(), pair.SecondSegment(), reference, out sizeCode, out length);
		size = 1 << sizeCode;
	}

	/// <summary>
	/// Reads the connection request and answers it; returns the calling and called TSAPs,
	/// the source reference of the request and the TPDU size agreed.
	/// </summary>
	public new async ValueTask<MemorySlicePair> ReadRecordAsync(CancellationToken cancellationToken)
	{
		var (frame, buffer) = await base.ReadRecordAsync(cancellationToken).ConfigureAwait(false);
		try
		{
			if (!frame.HasValue)
			{
				throw new EndOfStreamException();
			}
			if (!frame.Value.IsRequest())
			{
				throw new InvalidDataException();
			}
			ReadOnlyMemory<byte> data = frame.Value.GetData().Slice(0, frame.Value.GetData().Span[0] + 1);
			if (data.Length < 7)
			{
				throw new InvalidDataException();
			}
			int sourceReference = (data.Span[4] << 8) | data.Span[5];
			ReadOnlyMemory<byte>? calling = null;
			ReadOnlyMemory<byte>? called = null;
			int requested = 1 << 7;
			int offset = 7;
			ReadFrames(data, ref offset, (type, value) =>
			{
				if (type == 0xC0 && value.Length == 1)
				{
					requested = 1 << value.Span[0];
				}
				else if (type == 0xC1)
				{
					calling = value.ToArray();
				}
				else if (type == 0xC2)
				{
					called = value.ToArray();
				}
			});
			int size = Math.Min(requested, this.bufferSize);
			int sizeCode = 7;
			while (sizeCode < 13 && (1 << (sizeCode + 1)) <= size)
			{
				sizeCode++;
			}
			size = 1 << sizeCode;

			int tpduLength = 7 + 3 + (calling.HasValue ? 2 + calling.Value.Length : 0) + (called.HasValue ? 2 + called.Value.Length : 0);
			byte[] packet = new byte[HeaderWriter.Length + tpduLength];
			HeaderWriter.WriteLength(packet, tpduLength);
			int o = HeaderWriter.Length;
			packet[o++] = (byte)(tpduLength - 1);
			packet[o++] = Frame.ConnectConfirm;
			packet[o++] = (byte)(sourceReference >> 8);
			packet[o++] = (byte)sourceReference;
			packet[o++] = 0;
			packet[o++] = 1;
			packet[o++] = 0;
			packet[o++] = 0xC0;
			packet[o++] = 1;
			packet[o++] = (byte)sizeCode;
			if (calling.HasValue)
			{
				packet[o++] = 0xC1;
				packet[o++] = (byte)calling.Value.Length;
				calling.Value.Span.CopyTo(packet.AsSpan(o));
				o += calling.Value.Length;
			}
			if (called.HasValue)
			{
				packet[o++] = 0xC2;
				packet[o++] = (byte)called.Value.Length;
				called.Value.Span.CopyTo(packet.AsSpan(o));
			}
			await this.stream.WriteAsync(packet, cancellationToken).ConfigureAwait(false);
			await this.stream.FlushAsync(cancellationToken).ConfigureAwait(false);
			lock (this.syncRoot)
			{
				this.maxFrameSize = size;
			}
			return new MemorySlicePair(calling, called, sourceReference, size);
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
