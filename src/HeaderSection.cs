using System.Diagnostics;
using System.IO;

/// <summary>
/// The S7 header of a telegram: protocol id 0x32, kind (ROSCTR), reference, parameter and data lengths.
/// </summary>
internal abstract class HeaderSection : IStreamSerializable
{
	/// <summary>
	/// The protocol id of S7 communication.
	/// </summary>
	public const byte ProtocolId = 0x32;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private MessageKind kind;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ushort identifier;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ushort parameterLength;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ushort dataLength;

	/// <summary>
	/// Gets the kind of the telegram.
	/// </summary>
	public MessageKind GetKind()
	{
		return this.kind;
	}

	/// <summary>
	/// Sets the kind of the telegram.
	/// </summary>
	public void SetKind(MessageKind value)
	{
		this.kind = value;
	}

	/// <summary>
	/// Gets the reference that pairs a reply with its request.
	/// </summary>
	public ushort GetIdentifier()
	{
		return this.identifier;
	}

	/// <summary>
	/// Sets the reference that pairs a reply with its request.
	/// </summary>
	public void SetIdentifier(ushort value)
	{
		this.identifier = value;
	}

	/// <summary>
	/// Gets the length of the parameter part.
	/// </summary>
	public ushort GetParameterLength()
	{
		return this.parameterLength;
	}

	/// <summary>
	/// Sets the length of the parameter part.
	/// </summary>
	public void SetParameterLength(ushort value)
	{
		this.parameterLength = value;
	}

	/// <summary>
	/// Gets the length of the data part.
	/// </summary>
	public ushort GetDataLength()
	{
		return this.dataLength;
	}

	/// <summary>
	/// Sets the length of the data part.
	/// </summary>
	public void SetDataLength(ushort value)
	{
		this.dataLength = value;
	}

	/// <summary>
	/// Reads the header from the specified stream.
	/// </summary>
	public virtual void ReadFrom(Stream stream)
	{
		if (StreamExtensions2.ReadRequiredByte(stream) != ProtocolId)
		{
			throw new InvalidDataException();
		}
		this.SetKind((MessageKind)StreamExtensions2.ReadRequiredByte(stream));
		StreamExtensions2.ReadUInt16(stream);
		this.SetIdentifier(StreamExtensions2.ReadUInt16(stream));
		this.SetParameterLength(StreamExtensions2.ReadUInt16(stream));
		this.SetDataLength(StreamExtensions2.ReadUInt16(stream));
	}

	/// <summary>
	/// Writes the header to the specified stream.
	/// </summary>
	public virtual void WriteTo(Stream stream)
	{
		stream.WriteByte(ProtocolId);
		stream.WriteByte((byte)this.GetKind());
		StreamExtensions2.WriteUInt16(stream, 0);
		StreamExtensions2.WriteUInt16(stream, this.GetIdentifier());
		StreamExtensions2.WriteUInt16(stream, this.GetParameterLength());
		StreamExtensions2.WriteUInt16(stream, this.GetDataLength());
	}

	/// <summary>
	/// Reads the header from the specified stream.
	/// </summary>
	/// <returns><see langword="true" /> if a valid header was read, otherwise <see langword="false" />.</returns>
	public virtual bool TryReadFrom(Stream stream)
	{
		if (!StreamExtensions2.TryReadByte(stream, out byte protocol) || protocol != ProtocolId)
		{
			return false;
		}
		if (!StreamExtensions2.TryReadByte(stream, out byte kind))
		{
			return false;
		}
		this.SetKind((MessageKind)kind);
		if (!StreamExtensions2.TryReadUInt16(stream, out ushort _))
		{
			return false;
		}
		if (!StreamExtensions2.TryReadUInt16(stream, out ushort identifier))
		{
			return false;
		}
		this.SetIdentifier(identifier);
		if (!StreamExtensions2.TryReadUInt16(stream, out ushort parameterLength))
		{
			return false;
		}
		this.SetParameterLength(parameterLength);
		if (!StreamExtensions2.TryReadUInt16(stream, out ushort dataLength))
		{
			return false;
		}
		this.SetDataLength(dataLength);
		return true;
	}
}
