/*
 * Reads and writes a fixed-layout header in this order: padding, a Category byte, padding, a
 * Subtype byte, padding, a 32-bit Offset, padding, a Status byte, padding, a 32-bit Duration, and
 * trailing padding. Both 32-bit fields have their bytes reversed relative to the StreamExtensions2
 * integer helpers. Duration is the wire integer divided by 1000. Metadata is held only in memory
 * and never touches the stream. TryReadFrom follows the same order as ReadFrom but returns false
 * at the first field that cannot be read.
 */
using System;
using System.IO;

internal sealed class PlcControlHeader : IStreamSerializable
{
	public ie Metadata()
	{
		return this.metadata;
	}

	public void Metadata(ie value)
	{
		this.metadata = value;
	}

	public Tc Category()
	{
		return this.category;
	}

	public void Category(Tc value)
	{
		this.category = value;
	}

	public be Subtype()
	{
		return this.subtype;
	}

	public void Subtype(be value)
	{
		this.subtype = value;
	}

	public UInt32 Offset()
	{
		return this.offset;
	}

	public void Offset(UInt32 value)
	{
		this.offset = value;
	}

	public re Status()
	{
		return this.status;
	}

	public void Status(re value)
	{
		this.status = value;
	}

	public Double Duration()
	{
		return this.duration;
	}

	public void Duration(Double value)
	{
		this.duration = value;
	}

	public void ReadFrom(Stream stream)
	{
		// Only the padding lengths are used here; the stored padding contents are never passed in
		// or compared.
		StreamExtensions2.ReadExactBytes(stream, this.padding1.Length, (byte[])null);
		this.Category((Tc)StreamExtensions2.ReadRequiredByte(stream));
		StreamExtensions2.ReadExactBytes(stream, this.padding2.Length, (byte[])null);
		this.Subtype((be)StreamExtensions2.ReadRequiredByte(stream));
		StreamExtensions2.ReadExactBytes(stream, this.padding3.Length, (byte[])null);
		int num = StreamExtensions2.ReadInt32(stream);
		// Reverses the bytes of the read integer, e.g. 0x11223344 becomes 0x44332211.
		this.Offset(this.Offset() + (uint)((num & 4278190080L) >> 24));
		this.Offset(this.Offset() + (uint)((num & 16711680) >> 8));
		this.Offset(this.Offset() + (uint)((num & 65280) << 8));
		this.Offset(this.Offset() + (uint)((num & 255) << 24));
		StreamExtensions2.ReadExactBytes(stream, this.padding4.Length, (byte[])null);
		this.Status((re)StreamExtensions2.ReadRequiredByte(stream));
		StreamExtensions2.ReadExactBytes(stream, this.padding5.Length, (byte[])null);
		num = StreamExtensions2.ReadInt32(stream);
		// The same byte reversal as Offset, followed by a division by 1000, so a swapped 2500
		// gives 2.5.
		this.Duration(this.Duration() + (int)((num & 4278190080L) >> 24));
		this.Duration(this.Duration() + ((num & 16711680) >> 8));
		this.Duration(this.Duration() + ((num & 65280) << 8));
		this.Duration(this.Duration() + ((num & 255) << 24));
		this.Duration(this.Duration() / 1000.0);
		StreamExtensions2.ReadExactBytes(stream, this.padding6.Length, (byte[])null);
	}

	public void WriteTo(Stream stream)
	{
		stream.Write(this.padding1, 0, this.padding1.Length);
		stream.WriteByte((byte)this.Category());
		stream.Write(this.padding2, 0, this.padding2.Length);
		stream.WriteByte((byte)this.Subtype());
		stream.Write(this.padding3, 0, this.padding3.Length);
		// Reverses Offset's bytes before writing, mirroring the swap in TryReadFrom.
		UInt32 num = (this.Offset() & 4278190080U) >> 24;
		num += (this.Offset() & 16711680U) >> 8;
		num += (this.Offset() & 65280U) << 8;
		num += (this.Offset() & 4278190335U) << 24;
		StreamExtensions2.WriteUInt32(stream, num);
		stream.Write(this.padding4, 0, this.padding4.Length);
		stream.WriteByte((byte)this.Status());
		stream.Write(this.padding5, 0, this.padding5.Length);
		// Multiplies by 1000 and truncates toward zero, e.g. 2.5 becomes 2500 and 0.0019 becomes
		// 1.
		Int32 num2 = (int)(this.Duration() * 1000.0);
		int num3 = (int)((long)num2 & 4278190080L) >> 24;
		num3 += (num2 & 16711680) >> 8;
		num3 += (num2 & 65280) << 8;
		num3 += (int)((long)num2 & 4278190335L) << 24;
		StreamExtensions2.WriteInt32(stream, num3);
		stream.Write(this.padding6, 0, this.padding6.Length);
	}

	public bool TryReadFrom(Stream stream)
	{
		// The bytes returned in array are discarded; only the read succeeding matters.
		if (!StreamExtensions2.TryReadExactBytes(stream, this.padding1.Length, out byte[] array))
		{
			return false;
		}
		if (StreamExtensions2.TryReadByte(stream, out byte b))
		{
			this.Category((Tc)b);
		}
		else
		{
			return false;
		}
		if (!StreamExtensions2.TryReadExactBytes(stream, this.padding2.Length, out array))
		{
			return false;
		}
		if (StreamExtensions2.TryReadByte(stream, out byte value))
		{
			this.Subtype((be)value);
		}
		else
		{
			return false;
		}
		if (!StreamExtensions2.TryReadExactBytes(stream, this.padding3.Length, out array))
		{
			return false;
		}
		if (StreamExtensions2.TryReadUInt32(stream, out uint num))
		{
			this.Offset((UInt32)((num >> 24) | ((num & 16711680U) >> 8) | ((num & 65280U) << 8) | (num << 24)));
		}
		else
		{
			return false;
		}
		if (!StreamExtensions2.TryReadExactBytes(stream, this.padding4.Length, out array))
		{
			return false;
		}
		if (StreamExtensions2.TryReadByte(stream, out byte value2))
		{
			this.Status((re)value2);
		}
		else
		{
			return false;
		}
		if (!StreamExtensions2.TryReadExactBytes(stream, this.padding5.Length, out array))
		{
			return false;
		}
		if (StreamExtensions2.TryReadInt32(stream, out int i))
		{
			// The swapped bits are reinterpreted as a signed int before dividing, so a swapped
			// value with the top bit set gives a negative Duration.
			this.Duration((int)(((uint)i >> 24) | (((uint)i & 16711680U) >> 8) | (((uint)i & 65280U) << 8) | ((uint)i << 24)) / 1000.0);
		}
		else
		{
			return false;
		}
		if (!StreamExtensions2.TryReadExactBytes(stream, this.padding6.Length, out array))
		{
			return false;
		}
		return true;
	}

	private ie metadata;

	private Tc category;

	private be subtype;

	private UInt32 offset;

	private re status;

	private Double duration;

	/// <summary>
	/// Fixed bytes written verbatim before Category. The padding arrays give the layout lengths 4,
	/// 3, 11, 6, 1 and 18, so the header totals 54 bytes if each 32-bit field takes four.
	/// </summary>
	private readonly byte[] padding1 = new byte[]
	{
		3,
		50,
		48,
		49
	};

	private readonly byte[] padding2 = new byte[]
	{
		0,
		1,
		0
	};

	private readonly byte[] padding3 = new byte[]
	{
		0,
		0,
		0,
		0,
		0,
		0,
		0,
		byte.MaxValue,
		byte.MaxValue,
		byte.MaxValue,
		byte.MaxValue
	};

	private readonly byte[] padding4 = new byte[6];

	private readonly byte[] padding5 = new byte[1];

	private readonly byte[] padding6 = new byte[18];
}
