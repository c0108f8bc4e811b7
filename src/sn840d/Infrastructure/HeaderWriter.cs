using System;
using System.Buffers.Binary;
using System.IO;

/// <summary>
/// Writes and reads the TPKT header (RFC 1006) in front of each ISO transport frame:
/// version 3, reserved 0, and the length of the whole packet (header included) as a big-endian word.
/// </summary>
internal static class HeaderWriter
{
	/// <summary>
	/// The length of the TPKT header.
	/// </summary>
	public const int Length = 4;

	/// <summary>
	/// Writes the TPKT header for a frame of <paramref name="length" /> bytes (header not included).
	/// </summary>
	/// <returns>The number of bytes written.</returns>
	public static int WriteLength(Span<byte> span, int length)
	{
		int total = length + Length;
		if (length < 0 || total > ushort.MaxValue)
		{
			throw new ArgumentOutOfRangeException(nameof(length));
		}
		span[0] = 3;
		span[1] = 0;
		BinaryPrimitives.WriteUInt16BigEndian(span.Slice(2), (ushort)total);
		return Length;
	}

	/// <summary>
	/// Reads a TPKT header and returns the length of the frame that follows it (header not included).
	/// </summary>
	public static void ReadLength(ArraySegment<byte> segment, out int length)
	{
		ReadOnlySpan<byte> span = segment.AsSpan();
		if (span.Length < Length || span[0] != 3)
		{
			throw new InvalidDataException();
		}
		int total = BinaryPrimitives.ReadUInt16BigEndian(span.Slice(2));
		if (total < Length + 2)
		{
			throw new InvalidDataException();
		}
		length = total - Length;
	}
}
