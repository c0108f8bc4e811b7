/*
 * Writes PLC values into a stream, either at the current position or at an absolute byte offset,
 * and has two paths: one writes straight into the array behind a MemoryStream, the other goes
 * through the stream. WriteValue picks a typed method from a PlcType's type code and address. Each
 * typed method turns values into bytes, mostly through BigEndianCodec, and ends in WriteEncoded,
 * WriteEncodedAt, WriteEncodedArray or WriteEncodedArrayAt. Booleans are written bit by bit into
 * bytes that already exist. The bitIndex field carries the bit position from one bool write to the
 * next, and every byte-level write resets it to -1.
 */
using System;
using System.IO;
using Simatic.Advanced;

internal sealed class PlcBinaryWriter : BinaryWriter
{
	/// <summary>
	/// Bit position for the next bool write; -1 means no bit run is in progress.
	/// </summary>
	private int bitIndex;
	/// <summary>
	/// The array behind the MemoryStream when the stream exposes one, else null, and every write
	/// method branches on it. Writes on the array path index it by stream Position or by offset and
	/// bypass the stream's Write, so the target index must already fit inside the array.
	/// </summary>
	private byte[] buffer;
	/// <summary>
	/// Reads over the same stream, so Write(bool) can load a byte before changing one bit of it;
	/// its reads move the shared position.
	/// </summary>
	private PlcBinaryReader reader;

	public PlcBinaryWriter(Stream stream) : base(stream)
	{
		// Starting at -1 makes the first bool write load its byte from the stream.
		this.bitIndex = -1;
		// TryGetBuffer returns false for a MemoryStream whose buffer is not visible. The field is
		// then null and every write takes the stream path, as it does for any stream that is not a
		// MemoryStream.
		this.buffer = stream is MemoryStream memory && memory.TryGetBuffer(out ArraySegment<byte> exposed) ? exposed.Array : null;
		this.reader = new PlcBinaryReader(stream);
	}

	public void WriteValue(PlcType type, object value)
	{
		int byteNumber = type.Address.ByteNumber;
		// A value that is an array is written as one even when the type is not marked as an array,
		// so it is laid out as consecutive elements starting at the address.
		bool isArray = type.IsArray || value is Array;

		// A type code with no case here writes nothing.
		switch (type.TypeCode)
		{
			case PlcTypeCode.Bool:
				// Only Bool uses the bit number; every other case writes whole bytes at the byte
				// number.
				int bitNumber = type.Address.BitNumber;
				if (isArray)
					this.WriteBitsAt(byteNumber, bitNumber, (bool[])value);
				else
					this.WriteBit(byteNumber, bitNumber, (bool)value);
				break;
			case PlcTypeCode.Byte:
				if (isArray)
					this.WriteBytesAt(byteNumber, (byte[])value);
				else
					this.WriteByteAt(byteNumber, (byte)value);
				break;
			case PlcTypeCode.Char:
				if (isArray)
					this.WriteCharsAt(byteNumber, (char[])value);
				else
					this.WriteCharAt(byteNumber, (char)value);
				break;
			// The value must be boxed as exactly the cast type: an int passed for an Int fails the
			// unboxing cast to short.
			case PlcTypeCode.Int:
				if (isArray)
					this.WriteInt16sAt(byteNumber, (short[])value);
				else
					this.WriteInt16At(byteNumber, (short)value);
				break;
			case PlcTypeCode.DInt:
				if (isArray)
					this.WriteInt32sAt(byteNumber, (int[])value);
				else
					this.WriteInt32At(byteNumber, (int)value);
				break;
			case PlcTypeCode.LInt:
				if (isArray)
					this.WriteInt64sAt(byteNumber, (long[])value);
				else
					this.WriteInt64At(byteNumber, (long)value);
				break;
			case PlcTypeCode.Word:
				if (isArray)
					this.WriteUInt16sAt(byteNumber, (ushort[])value);
				else
					this.WriteUInt16At(byteNumber, (ushort)value);
				break;
			case PlcTypeCode.DWord:
				if (isArray)
					this.WriteUInt32sAt(byteNumber, (uint[])value);
				else
					this.WriteUInt32At(byteNumber, (uint)value);
				break;
			case PlcTypeCode.LWord:
				if (isArray)
					this.WriteUInt64sAt(byteNumber, (ulong[])value);
				else
					this.WriteUInt64At(byteNumber, (ulong)value);
				break;
			case PlcTypeCode.Real:
				if (isArray)
					this.WriteSinglesAt(byteNumber, (float[])value);
				else
					this.WriteSingleAt(byteNumber, (float)value);
				break;
			case PlcTypeCode.LReal:
				if (isArray)
					this.WriteDoublesAt(byteNumber, (double[])value);
				else
					this.WriteDoubleAt(byteNumber, (double)value);
				break;
			case PlcTypeCode.Double:
				if (isArray)
				{
					// The Double code is stored as a Real. Each double is narrowed to float, so
					// 0.1 becomes the nearest float, and a value beyond float range becomes
					// infinity.
					float[] singles = Array.ConvertAll((double[])value, item => (float)item);
					this.WriteSinglesAt(byteNumber, singles);
				}
				else
				{
					this.WriteSingleAt(byteNumber, (float)(double)value);
				}
				break;
			case PlcTypeCode.String:
				if (isArray)
					this.WriteStringsAt(byteNumber, (string[])value);
				else
					this.WriteStringAt(byteNumber, (string)value);
				break;
			case PlcTypeCode.Date:
				if (isArray)
					this.WriteDateTimesAt(byteNumber, (DateTime[])value, PlcDatePrecision.Date);
				else
					this.WriteDateTimeAt(byteNumber, (DateTime)value, PlcDatePrecision.Date);
				break;
			case PlcTypeCode.DateTime:
				if (isArray)
					this.WriteDateTimesAt(byteNumber, (DateTime[])value, PlcDatePrecision.DateTime);
				else
					this.WriteDateTimeAt(byteNumber, (DateTime)value, PlcDatePrecision.DateTime);
				break;
			case PlcTypeCode.DateTimeLong:
				if (isArray)
					this.WriteDateTimesAt(byteNumber, (DateTime[])value, PlcDatePrecision.DateTimeLong);
				else
					this.WriteDateTimeAt(byteNumber, (DateTime)value, PlcDatePrecision.DateTimeLong);
				break;
			case PlcTypeCode.Time:
				if (isArray)
					this.WriteTimesAt(byteNumber, (TimeSpan[])value, PlcTimePrecision.Time);
				else
					this.WriteTimeAt(byteNumber, (TimeSpan)value, PlcTimePrecision.Time);
				break;
			case PlcTypeCode.TimeOfDay:
				if (isArray)
					this.WriteTimesAt(byteNumber, (TimeSpan[])value, PlcTimePrecision.TimeOfDay);
				else
					this.WriteTimeAt(byteNumber, (TimeSpan)value, PlcTimePrecision.TimeOfDay);
				break;
			case PlcTypeCode.S5Time:
				if (isArray)
					this.WriteTimesAt(byteNumber, (TimeSpan[])value, PlcTimePrecision.S5Time);
				else
					this.WriteTimeAt(byteNumber, (TimeSpan)value, PlcTimePrecision.S5Time);
				break;
		}
	}

	public override void Write(bool value)
	{
		byte current;
		// At the start of a run (-1), or at a byte boundary, the stream stands on a byte not yet
		// loaded. Reading it through the reader advances the shared stream, so the seek steps back
		// and the changed byte is written over the same place.
		if (this.bitIndex == -1 || this.bitIndex % 8 == 0)
		{
			current = this.reader.ReadByte();
			this.BaseStream.Seek(-1L, SeekOrigin.Current);
		}
		else
		{
			// Mid-byte, the previous call has already stepped back onto the byte being built, so
			// it is taken through PeekChar at that position.
			current = (byte)this.reader.PeekChar();
		}

		if (this.bitIndex == -1)
			this.bitIndex = 0;
		// Bits fill from the least significant end: bitIndex 0 gives mask 0x01 and bitIndex 7
		// gives 0x80.
		int mask = 1 << (this.bitIndex % 8);
		if (value)
			current = (byte)(current | mask);
		else
			current = (byte)(current & ~mask);

		base.Write(current);
		this.bitIndex++;
		// After the write the stream stands past the byte, and unless that was the eighth bit it
		// steps back so the next bit lands in the same byte. For example, once bitIndex reaches 8
		// the position stays past the byte and the next call reads a new one.
		if (this.bitIndex % 8 != 0)
			this.BaseStream.Seek(-1L, SeekOrigin.Current);
	}

	public void WriteBit(int byteOffset, int bitOffset, bool value)
	{
		// On the stream path the seek goes to byteOffset and only bitOffset % 8 picks the bit. On
		// the array path bitOffset / 8 is added to the byte, so bitOffset 10 at byteOffset 4 sets
		// bit 2 of byte 5.
		this.bitIndex = bitOffset;
		if (this.buffer == null)
		{
			this.BaseStream.Seek(byteOffset, SeekOrigin.Begin);
			this.Write(value);
			return;
		}

		int index = byteOffset + this.bitIndex / 8;
		// The byte is changed in place without touching Position, and bitIndex is left one past
		// the written bit.
		byte current = this.buffer[index];
		int mask = 1 << (this.bitIndex % 8);
		if (value)
			current = (byte)(current | mask);
		else
			current = (byte)(current & ~mask);

		this.buffer[index] = current;
		this.bitIndex++;
	}

	public void WriteBits(bool[] values)
	{
		// Each bit goes through Write(bool), which carries bitIndex across calls, so a run that
		// crosses a byte boundary moves on to the next byte.
		for (int i = 0; i < values.Length; i++)
			this.Write(values[i]);
	}

	public void WriteBitsAt(int byteOffset, int bitOffset, bool[] values)
	{
		this.bitIndex = bitOffset;
		if (this.buffer == null)
		{
			this.BaseStream.Seek(byteOffset, SeekOrigin.Begin);
			this.WriteBits(values);
			return;
		}

		int valueIndex = 0;
		// bitIndex walks from bitOffset to bitOffset plus the count while values are taken in
		// order, and Position is not moved. For example, bitOffset 6 with four values sets bits 6
		// and 7 of byteOffset and bits 0 and 1 of the next byte; an empty array changes nothing.
		int end = this.bitIndex + values.Length;
		while (this.bitIndex < end)
		{
			int index = byteOffset + this.bitIndex / 8;
			byte current = this.buffer[index];
			int mask = 1 << (this.bitIndex % 8);
			if (values[valueIndex++])
				current = (byte)(current | mask);
			else
				current = (byte)(current & ~mask);

			this.buffer[index] = current;
			this.bitIndex++;
		}
	}

	public override void Write(byte value)
	{
		// The array path stores the byte at Position and increments Position. Resetting bitIndex
		// ends any bit run, so a later bool write reads a fresh byte.
		if (this.buffer == null)
			base.Write(value);
		else
			this.buffer[(int)this.BaseStream.Position++] = value;

		this.bitIndex = -1;
	}

	public void WriteByteAt(int offset, byte value)
	{
		// Absolute write: the stream path seeks and leaves Position just past the byte, while the
		// array path leaves Position where it was.
		if (this.buffer == null)
		{
			this.BaseStream.Seek(offset, SeekOrigin.Begin);
			base.Write(value);
		}
		else
		{
			this.buffer[offset] = value;
		}

		this.bitIndex = -1;
	}

	public override void Write(byte[] buffer)
	{
		this.WriteEncoded(buffer);
	}

	public void WriteBytesAt(int offset, byte[] values)
	{
		this.WriteEncodedAt(offset, values);
	}

	public override void Write(char ch)
	{
		// Each char keeps only its low 8 bits, one byte per char: 'A' (0x41) stays 0x41, while
		// U+0100 becomes 0x00.
		if (this.buffer == null)
			base.Write((byte)ch);
		else
			this.buffer[(int)this.BaseStream.Position++] = (byte)ch;

		this.bitIndex = -1;
	}

	public void WriteCharAt(int offset, char value)
	{
		if (this.buffer == null)
		{
			this.BaseStream.Seek(offset, SeekOrigin.Begin);
			base.Write((byte)value);
		}
		else
		{
			this.buffer[offset] = (byte)value;
		}

		this.bitIndex = -1;
	}

	public override void Write(char[] chars)
	{
		// Every char is cut to its low byte here as in Write(char), so the array takes one byte
		// per char.
		byte[] bytes = Array.ConvertAll(chars, item => (byte)item);
		this.WriteEncoded(bytes);
	}

	public void WriteCharsAt(int offset, char[] values)
	{
		byte[] bytes = Array.ConvertAll(values, item => (byte)item);
		this.WriteEncodedAt(offset, bytes);
	}

	public void WriteDateTime(DateTime value, PlcDatePrecision precision)
	{
		// The precision decides the bytes BigEndianCodec produces for the DateTime; WriteValue
		// passes Date, DateTime or DateTimeLong.
		this.WriteEncoded(BigEndianCodec.GetBytes(value, precision));
	}

	public void WriteDateTimeAt(int offset, DateTime value, PlcDatePrecision precision)
	{
		this.WriteEncodedAt(offset, BigEndianCodec.GetBytes(value, precision));
	}

	public void WriteDateTimes(DateTime[] values, PlcDatePrecision precision)
	{
		this.WriteEncodedArray(values, item => BigEndianCodec.GetBytes(item, precision));
	}

	public void WriteDateTimesAt(int offset, DateTime[] values, PlcDatePrecision precision)
	{
		this.WriteEncodedArrayAt(offset, values, item => BigEndianCodec.GetBytes(item, precision));
	}

	public override void Write(decimal value)
	{
		// Decimals are narrowed to double and written by the double path, so digits beyond double
		// precision are lost.
		this.Write((double)value);
	}

	public void WriteDecimalAt(int offset, decimal value)
	{
		this.WriteDoubleAt(offset, (double)value);
	}

	public void WriteDecimals(decimal[] values)
	{
		double[] doubles = Array.ConvertAll(values, item => (double)item);
		this.WriteDoubles(doubles);
	}

	public void WriteDecimalsAt(int offset, decimal[] values)
	{
		double[] doubles = Array.ConvertAll(values, item => (double)item);
		this.WriteDoublesAt(offset, doubles);
	}

	public override void Write(double value)
	{
		this.WriteEncoded(BigEndianCodec.GetBytes(value));
	}

	public void WriteDoubleAt(int offset, double value)
	{
		this.WriteEncodedAt(offset, BigEndianCodec.GetBytes(value));
	}

	public void WriteDoubles(double[] values)
	{
		this.WriteEncodedArray(values, item => BigEndianCodec.GetBytes(item));
	}

	public void WriteDoublesAt(int offset, double[] values)
	{
		this.WriteEncodedArrayAt(offset, values, item => BigEndianCodec.GetBytes(item));
	}

	public override void Write(short value)
	{
		this.WriteEncoded(BigEndianCodec.GetBytes(value));
	}

	public void WriteInt16At(int offset, short value)
	{
		this.WriteEncodedAt(offset, BigEndianCodec.GetBytes(value));
	}

	public void WriteInt16s(short[] values)
	{
		this.WriteEncodedArray(values, item => BigEndianCodec.GetBytes(item));
	}

	public void WriteInt16sAt(int offset, short[] values)
	{
		this.WriteEncodedArrayAt(offset, values, item => BigEndianCodec.GetBytes(item));
	}

	public override void Write(int value)
	{
		this.WriteEncoded(BigEndianCodec.GetBytes(value));
	}

	public void WriteInt32At(int offset, int value)
	{
		this.WriteEncodedAt(offset, BigEndianCodec.GetBytes(value));
	}

	public void WriteInt32s(int[] values)
	{
		this.WriteEncodedArray(values, item => BigEndianCodec.GetBytes(item));
	}

	public void WriteInt32sAt(int offset, int[] values)
	{
		this.WriteEncodedArrayAt(offset, values, item => BigEndianCodec.GetBytes(item));
	}

	public override void Write(long value)
	{
		this.WriteEncoded(BigEndianCodec.GetBytes(value));
	}

	public void WriteInt64At(int offset, long value)
	{
		this.WriteEncodedAt(offset, BigEndianCodec.GetBytes(value));
	}

	public void WriteInt64s(long[] values)
	{
		this.WriteEncodedArray(values, item => BigEndianCodec.GetBytes(item));
	}

	public void WriteInt64sAt(int offset, long[] values)
	{
		this.WriteEncodedArrayAt(offset, values, item => BigEndianCodec.GetBytes(item));
	}

	public void WriteTime(TimeSpan value, PlcTimePrecision precision)
	{
		this.WriteEncoded(BigEndianCodec.GetBytes(value, precision));
	}

	public void WriteTimeAt(int offset, TimeSpan value, PlcTimePrecision precision)
	{
		this.WriteEncodedAt(offset, BigEndianCodec.GetBytes(value, precision));
	}

	public void WriteTimes(TimeSpan[] values, PlcTimePrecision precision)
	{
		this.WriteEncodedArray(values, item => BigEndianCodec.GetBytes(item, precision));
	}

	public void WriteTimesAt(int offset, TimeSpan[] values, PlcTimePrecision precision)
	{
		this.WriteEncodedArrayAt(offset, values, item => BigEndianCodec.GetBytes(item, precision));
	}

	public override void Write(sbyte value)
	{
		// The cast keeps the two's-complement bits, so -1 is stored as 0xFF.
		if (this.buffer == null)
			base.Write((byte)value);
		else
			this.buffer[(int)this.BaseStream.Position++] = (byte)value;

		this.bitIndex = -1;
	}

	public void WriteSByteAt(int offset, sbyte value)
	{
		if (this.buffer == null)
		{
			this.BaseStream.Seek(offset, SeekOrigin.Begin);
			base.Write((byte)value);
		}
		else
		{
			this.buffer[offset] = (byte)value;
		}

		this.bitIndex = -1;
	}

	public void WriteSBytes(sbyte[] values)
	{
		byte[] bytes = Array.ConvertAll(values, item => (byte)item);
		this.WriteEncoded(bytes);
	}

	public void WriteSBytesAt(int offset, sbyte[] values)
	{
		byte[] bytes = Array.ConvertAll(values, item => (byte)item);
		this.WriteEncodedAt(offset, bytes);
	}

	public override void Write(float value)
	{
		this.WriteEncoded(BigEndianCodec.GetBytes(value));
	}

	public void WriteSingleAt(int offset, float value)
	{
		this.WriteEncodedAt(offset, BigEndianCodec.GetBytes(value));
	}

	public void WriteSingles(float[] values)
	{
		this.WriteEncodedArray(values, item => BigEndianCodec.GetBytes(item));
	}

	public void WriteSinglesAt(int offset, float[] values)
	{
		this.WriteEncodedArrayAt(offset, values, item => BigEndianCodec.GetBytes(item));
	}

	public override void Write(string value)
	{
		// How a string is laid out comes entirely from BigEndianCodec.GetBytes; this writer only
		// places the returned bytes.
		this.WriteEncoded(BigEndianCodec.GetBytes(value));
	}

	public void WriteStringAt(int offset, string value)
	{
		this.WriteEncodedAt(offset, BigEndianCodec.GetBytes(value));
	}

	public void WriteStrings(string[] values)
	{
		this.WriteEncodedArray(values, item => BigEndianCodec.GetBytes(item));
	}

	public void WriteStringsAt(int offset, string[] values)
	{
		this.WriteEncodedArrayAt(offset, values, item => BigEndianCodec.GetBytes(item));
	}

	public override void Write(ushort value)
	{
		this.WriteEncoded(BigEndianCodec.GetBytes(value));
	}

	public void WriteUInt16At(int offset, ushort value)
	{
		this.WriteEncodedAt(offset, BigEndianCodec.GetBytes(value));
	}

	public void WriteUInt16s(ushort[] values)
	{
		this.WriteEncodedArray(values, item => BigEndianCodec.GetBytes(item));
	}

	public void WriteUInt16sAt(int offset, ushort[] values)
	{
		this.WriteEncodedArrayAt(offset, values, item => BigEndianCodec.GetBytes(item));
	}

	public override void Write(uint value)
	{
		this.WriteEncoded(BigEndianCodec.GetBytes(value));
	}

	public void WriteUInt32At(int offset, uint value)
	{
		this.WriteEncodedAt(offset, BigEndianCodec.GetBytes(value));
	}

	public void WriteUInt32s(uint[] values)
	{
		this.WriteEncodedArray(values, item => BigEndianCodec.GetBytes(item));
	}

	public void WriteUInt32sAt(int offset, uint[] values)
	{
		this.WriteEncodedArrayAt(offset, values, item => BigEndianCodec.GetBytes(item));
	}

	public override void Write(ulong value)
	{
		this.WriteEncoded(BigEndianCodec.GetBytes(value));
	}

	public void WriteUInt64At(int offset, ulong value)
	{
		this.WriteEncodedAt(offset, BigEndianCodec.GetBytes(value));
	}

	public void WriteUInt64s(ulong[] values)
	{
		this.WriteEncodedArray(values, item => BigEndianCodec.GetBytes(item));
	}

	public void WriteUInt64sAt(int offset, ulong[] values)
	{
		this.WriteEncodedArrayAt(offset, values, item => BigEndianCodec.GetBytes(item));
	}

	private void WriteEncoded(byte[] bytes)
	{
		// Relative write: the array path copies the bytes into the array at Position and advances
		// Position by their count, as the stream write does on the other path.
		if (this.buffer == null)
			base.Write(bytes);
		else
		{
			Array.Copy(bytes, 0, this.buffer, (int)this.BaseStream.Position, bytes.Length);
			this.BaseStream.Position += bytes.Length;
		}

		this.bitIndex = -1;
	}

	private void WriteEncodedAt(int offset, byte[] bytes)
	{
		if (this.buffer == null)
		{
			// The stream path seeks, so afterwards Position sits past the written bytes; the array
			// path copies at offset and leaves Position alone. A caller that mixes absolute and
			// relative writes therefore sees Position differ by stream kind.
			this.BaseStream.Seek(offset, SeekOrigin.Begin);
			base.Write(bytes);
		}
		else
		{
			Array.Copy(bytes, 0, this.buffer, offset, bytes.Length);
		}

		this.bitIndex = -1;
	}

	private void WriteEncodedArray<T>(T[] values, Func<T, byte[]> encode)
	{
		if (this.buffer == null)
		{
			// Each item is encoded on its own, so items whose encoded lengths differ, such as
			// strings, follow one another with no padding.
			for (int i = 0; i < values.Length; i++)
				base.Write(encode(values[i]));
		}
		else
		{
			// A local cursor carries the array position through the loop, and Position is set once
			// at the end; for an empty array it is set to its own value.
			int position = (int)this.BaseStream.Position;
			for (int i = 0; i < values.Length; i++)
			{
				byte[] bytes = encode(values[i]);
				Array.Copy(bytes, 0, this.buffer, position, bytes.Length);
				position += bytes.Length;
			}
			this.BaseStream.Position = position;
		}

		this.bitIndex = -1;
	}

	private void WriteEncodedArrayAt<T>(int offset, T[] values, Func<T, byte[]> encode)
	{
		if (this.buffer == null)
		{
			this.BaseStream.Seek(offset, SeekOrigin.Begin);
			for (int i = 0; i < values.Length; i++)
				base.Write(encode(values[i]));
		}
		else
		{
			for (int i = 0; i < values.Length; i++)
			{
				byte[] bytes = encode(values[i]);
				// offset advances per item and Position is never changed. For example, two items
				// of 4 bytes each at offset 10 fill bytes 10 to 17.
				Array.Copy(bytes, 0, this.buffer, offset, bytes.Length);
				offset += bytes.Length;
			}
		}

		this.bitIndex = -1;
	}
}
