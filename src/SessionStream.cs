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
			// the confirm is the request turned round: confirm code, the request's reference as destination, source reference 1
			byte[] tpdu = FramedStream.CreateRequest(Math.Max(128, Math.Min(requested, this.bufferSize)), calling, called, 1);
			tpdu[1] = Frame.ConnectConfirm;
			tpdu[2] = (byte)(sourceReference >> 8);
			tpdu[3] = (byte)sourceReference;
			int size = 1 << tpdu[9];
			byte[] packet = new byte[HeaderWriter.Length + tpdu.Length];
			HeaderWriter.WriteLength(packet, tpdu.Length);
			tpdu.CopyTo(packet, HeaderWriter.Length);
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
