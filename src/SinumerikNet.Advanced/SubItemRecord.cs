using System;
using System.Diagnostics;
using System.IO;

/// <summary>
/// One S7 data item: return code (0xFF success), transport size, length (in bits for bit/byte/int sizes,
/// in bytes otherwise), the bytes, and a fill byte after an odd length.
/// </summary>
internal class SubItemRecord
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ResultCode resultCode = ResultCode.Success;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private DataType dataType = DataType.Byte;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private byte[] data = Array.Empty<byte>();

	/// <summary>Gets the return code.</summary>
	public ResultCode GetResultCode()
	{
		return this.resultCode;
	}

	/// <summary>Sets the return code.</summary>
	public void SetResultCode(ResultCode value)
	{
		this.resultCode = value;
	}

	/// <summary>Gets the transport size.</summary>
	public DataType GetDataType()
	{
		return this.dataType;
	}

	/// <summary>Sets the transport size.</summary>
	public void SetDataType(DataType value)
	{
		this.dataType = value;
	}

	/// <summary>Gets the bytes.</summary>
	public byte[] GetData()
	{
		return this.data;
	}

	/// <summary>Sets the bytes.</summary>
	public void SetData(byte[] value)
	{
		this.data = value ?? Array.Empty<byte>();
	}

	/// <summary>Reads the data item (and its fill byte, when another item may follow).</summary>
	public void Read(Stream stream)
	{
		if (!this.TryRead(stream))
		{
			throw new EndOfStreamException();
		}
	}

	/// <summary>Writes the data item with its fill byte after an odd length.</summary>
	public void Write(Stream stream)
	{
		stream.WriteByte((byte)this.resultCode);
		stream.WriteByte((byte)this.dataType);
		int count = this.data.Length;
		int length = PeExtensions.IsTrailerKind(this.dataType) ? count * 8 : count;
		StreamExtensions2.WriteUInt16(stream, (ushort)length);
		stream.Write(this.data, 0, count);
		if ((count & 1) != 0)
		{
			stream.WriteByte(0);
		}
	}

	/// <summary>Reads the data item (and its fill byte, when present).</summary>
	public bool TryRead(Stream stream)
	{
		if (!StreamExtensions2.TryReadByte(stream, out byte result)
			|| !StreamExtensions2.TryReadByte(stream, out byte type)
			|| !StreamExtensions2.TryReadUInt16(stream, out ushort length))
		{
			return false;
		}
		this.resultCode = (ResultCode)result;
		this.dataType = (DataType)type;
		int count = PeExtensions.IsTrailerKind(this.dataType) ? (length + 7) / 8 : length;
		if (!StreamExtensions2.TryReadExactBytes(stream, count, out byte[] bytes))
		{
			return false;
		}
		this.data = bytes;
		if ((count & 1) != 0 && stream.CanSeek && stream.Position < stream.Length)
		{
			stream.ReadByte();
		}
		return true;
	}
}
