using System;
using System.Diagnostics;
using System.IO;

/// <summary>
/// The data part of an S7 userdata request: return code, transport size, length and the bytes.
/// </summary>
internal sealed class InboundMessage : IStreamSerializable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ResultCode resultCode;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private DataType dataType;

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

	/// <summary>Gets the declared length.</summary>
	public ushort GetLength()
	{
		return this.length;
	}

	/// <summary>Sets the declared length.</summary>
	public void SetLength(ushort value)
	{
		this.length = value;
	}

	/// <summary>Gets the bytes.</summary>
	public byte[] GetPayload()
	{
		return this.payload;
	}

	/// <summary>Sets the bytes and the length.</summary>
	public void SetPayload(byte[] value)
	{
		this.payload = value ?? Array.Empty<byte>();
		this.length = (ushort)this.payload.Length;
	}

	/// <summary>Reads the data part.</summary>
	public void ReadFrom(Stream stream)
	{
		this.resultCode = (ResultCode)StreamExtensions2.ReadRequiredByte(stream);
		this.dataType = (DataType)StreamExtensions2.ReadRequiredByte(stream);
		this.length = StreamExtensions2.ReadUInt16(stream);
		this.payload = StreamExtensions2.ReadExactBytes(stream, this.length, null);
	}

	/// <summary>Writes the data part.</summary>
	public void WriteTo(Stream stream)
	{
		stream.WriteByte((byte)this.resultCode);
		stream.WriteByte((byte)this.dataType);
		StreamExtensions2.WriteUInt16(stream, this.length);
		stream.Write(this.payload, 0, Math.Min(this.payload.Length, this.length));
	}

	/// <summary>Reads the data part.</summary>
	public bool TryReadFrom(Stream stream)
	{
		if (!StreamExtensions2.TryReadByte(stream, out byte result)
			|| !StreamExtensions2.TryReadByte(stream, out byte type)
			|| !StreamExtensions2.TryReadUInt16(stream, out ushort declared)
			|| !StreamExtensions2.TryReadExactBytes(stream, declared, out byte[] bytes))
		{
			return false;
		}
		this.resultCode = (ResultCode)result;
		this.dataType = (DataType)type;
		this.length = declared;
		this.payload = bytes;
		return true;
	}
}
