using System;
using System.Diagnostics;
using System.IO;

/// <summary>
/// The data part of an S7 userdata telegram: return code, transport size, length and the bytes
/// (the bytes may be fewer than the length when the reply comes in several parts).
/// </summary>
internal sealed class PacketFrame : DataSection, IStreamSerializable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ResultCode resultCode = ResultCode.Success;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private DataType dataType = DataType.OctetString;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ushort length;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private byte[] payload = Array.Empty<byte>();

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

	/// <summary>Gets the length the telegram declares.</summary>
	public ushort GetLength()
	{
		return this.length;
	}

	/// <summary>Gets the bytes the telegram carries.</summary>
	public byte[] GetPayload()
	{
		return this.payload;
	}

	/// <summary>Sets the bytes (and the length).</summary>
	public void SetPayload(byte[] value)
	{
		this.payload = value ?? Array.Empty<byte>();
		this.length = (ushort)this.payload.Length;
	}

	/// <summary>Reads the data part.</summary>
	public override void ReadFrom(Stream stream)
	{
		if (!this.TryReadFrom(stream))
		{
			throw new EndOfStreamException();
		}
	}

	/// <summary>Writes the data part.</summary>
	public override void WriteTo(Stream stream)
	{
		stream.WriteByte((byte)this.resultCode);
		stream.WriteByte((byte)this.dataType);
		StreamExtensions2.WriteUInt16(stream, (ushort)this.payload.Length);
		stream.Write(this.payload, 0, this.payload.Length);
	}

	/// <summary>Reads the data part; the bytes are those present, up to the declared length.</summary>
	public override bool TryReadFrom(Stream stream)
	{
		if (!StreamExtensions2.TryReadByte(stream, out byte result)
			|| !StreamExtensions2.TryReadByte(stream, out byte type)
			|| !StreamExtensions2.TryReadUInt16(stream, out ushort declared))
		{
			return false;
		}
		this.resultCode = (ResultCode)result;
		this.dataType = (DataType)type;
		this.length = declared;
		using (MemoryStream rest = new MemoryStream())
		{
			byte[] buffer = new byte[256];
			int remaining = declared;
			int read;
			while (remaining > 0 && (read = stream.Read(buffer, 0, Math.Min(buffer.Length, remaining))) > 0)
			{
				rest.Write(buffer, 0, read);
				remaining -= read;
			}
			this.payload = rest.ToArray();
		}
		return true;
	}
}
