using System.Diagnostics;
using System.IO;

/// <summary>
/// The head of an S7 variable item specification: specification type 0x12, the length of the rest
/// of the item and the syntax id (<see cref="DataFormat.S7Any" /> or <see cref="DataFormat.Extended" />).
/// </summary>
internal abstract class IRecordItem : IStreamSerializable
{
	/// <summary>
	/// The specification type of a variable item.
	/// </summary>
	public const byte SpecificationType = 0x12;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private byte headerLength;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private DataFormat kind;

	/// <summary>
	/// Gets or sets the length of the item after the length byte.
	/// </summary>
	public byte HeaderLength
	{
		get { return this.headerLength; }
		set { this.headerLength = value; }
	}

	/// <summary>
	/// Gets or sets the syntax id of the item.
	/// </summary>
	public DataFormat Kind
	{
		get { return this.kind; }
		set { this.kind = value; }
	}

	/// <summary>
	/// Reads the head of the item.
	/// </summary>
	public virtual void ReadFrom(Stream stream)
	{
		if (StreamExtensions2.ReadRequiredByte(stream) != SpecificationType)
		{
			throw new InvalidDataException();
		}
		this.HeaderLength = StreamExtensions2.ReadRequiredByte(stream);
		this.Kind = (DataFormat)StreamExtensions2.ReadRequiredByte(stream);
	}

	/// <summary>
	/// Writes the head of the item.
	/// </summary>
	public virtual void WriteTo(Stream stream)
	{
		stream.WriteByte(SpecificationType);
		stream.WriteByte(this.HeaderLength);
		stream.WriteByte((byte)this.Kind);
	}

	/// <summary>
	/// Reads the head of the item.
	/// </summary>
	public virtual bool TryReadFrom(Stream stream)
	{
		if (!StreamExtensions2.TryReadByte(stream, out byte type) || type != SpecificationType)
		{
			return false;
		}
		if (!StreamExtensions2.TryReadByte(stream, out byte length))
		{
			return false;
		}
		this.HeaderLength = length;
		if (!StreamExtensions2.TryReadByte(stream, out byte kind))
		{
			return false;
		}
		this.Kind = (DataFormat)kind;
		return true;
	}
}
