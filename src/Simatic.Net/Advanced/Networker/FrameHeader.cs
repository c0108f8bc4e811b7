using System.Diagnostics;
using System.IO;

/// <summary>
/// The parameter head of an S7 userdata telegram: 00 01 12, parameter length, method (<see cref="ConfigItemKind" />),
/// type nibble (<see cref="ConfigFlag" />) with function group (<see cref="AddressKind" />), subfunction
/// (<see cref="BodySection" />) and sequence number.
/// </summary>
internal class FrameHeader : BaseRecord, IStreamSerializable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ConfigItemKind kind;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ConfigFlag mode;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private AddressKind code;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private BodySection level;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private byte sequence;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private byte length;

	/// <summary>
	/// Initializes a new instance of the <see cref="FrameHeader" /> class.
	/// </summary>
	public FrameHeader()
	{
	}

	/// <summary>Gets the method.</summary>
	public ConfigItemKind Kind()
	{
		return this.kind;
	}

	/// <summary>Sets the method.</summary>
	public void Kind(ConfigItemKind value)
	{
		this.kind = value;
	}

	/// <summary>Gets the type nibble.</summary>
	public ConfigFlag Mode()
	{
		return this.mode;
	}

	/// <summary>Sets the type nibble.</summary>
	public void Mode(ConfigFlag value)
	{
		this.mode = value;
	}

	/// <summary>Gets the function group.</summary>
	public AddressKind Code()
	{
		return this.code;
	}

	/// <summary>Sets the function group.</summary>
	public void Code(AddressKind value)
	{
		this.code = value;
	}

	/// <summary>Gets the subfunction.</summary>
	public BodySection Level()
	{
		return this.level;
	}

	/// <summary>Sets the subfunction.</summary>
	public void Level(BodySection value)
	{
		this.level = value;
	}

	/// <summary>Gets the sequence number.</summary>
	public byte Sequence()
	{
		return this.sequence;
	}

	/// <summary>Sets the sequence number.</summary>
	public void Sequence(byte value)
	{
		this.sequence = value;
	}

	/// <summary>
	/// Gets the parameter length (4 for a request or push, 8 for a reply with its data unit and error fields).
	/// </summary>
	public byte Length()
	{
		if (this.length != 0)
		{
			return this.length;
		}
		return (byte)(this is ExtendedRecord && this.Kind() != ConfigItemKind.Notification ? 8 : 4);
	}

	/// <summary>
	/// Sets the parameter length.
	/// </summary>
	public void Length(byte value)
	{
		this.length = value;
	}

	/// <summary>
	/// Reads the parameter head.
	/// </summary>
	public override void ReadFrom(Stream stream)
	{
		StreamExtensions2.ReadExactBytes(stream, 3, null);
		this.Length(StreamExtensions2.ReadRequiredByte(stream));
		this.Kind((ConfigItemKind)StreamExtensions2.ReadRequiredByte(stream));
		byte typeAndGroup = StreamExtensions2.ReadRequiredByte(stream);
		this.Mode((ConfigFlag)(typeAndGroup >> 4));
		this.Code((AddressKind)(typeAndGroup & 0x0F));
		this.Level((BodySection)StreamExtensions2.ReadRequiredByte(stream));
		this.Sequence(StreamExtensions2.ReadRequiredByte(stream));
	}

	/// <summary>
	/// Writes the parameter head.
	/// </summary>
	public override void WriteTo(Stream stream)
	{
		stream.WriteByte(0x00);
		stream.WriteByte(0x01);
		stream.WriteByte(0x12);
		stream.WriteByte(this.Length());
		stream.WriteByte((byte)this.Kind());
		stream.WriteByte((byte)(((byte)this.Mode() << 4) | ((byte)this.Code() & 0x0F)));
		stream.WriteByte((byte)this.Level());
		stream.WriteByte(this.Sequence());
	}

	/// <summary>
	/// Reads the parameter head.
	/// </summary>
	public override bool TryReadFrom(Stream stream)
	{
		if (!StreamExtensions2.TryReadExactBytes(stream, 3, out byte[] head) || head[0] != 0x00 || head[1] != 0x01 || head[2] != 0x12)
		{
			return false;
		}
		if (!StreamExtensions2.TryReadByte(stream, out byte length)
			|| !StreamExtensions2.TryReadByte(stream, out byte kind)
			|| !StreamExtensions2.TryReadByte(stream, out byte typeAndGroup)
			|| !StreamExtensions2.TryReadByte(stream, out byte level)
			|| !StreamExtensions2.TryReadByte(stream, out byte sequence))
		{
			return false;
		}
		this.Length(length);
		this.Kind((ConfigItemKind)kind);
		this.Mode((ConfigFlag)(typeAndGroup >> 4));
		this.Code((AddressKind)(typeAndGroup & 0x0F));
		this.Level((BodySection)level);
		this.Sequence(sequence);
		return true;
	}
}
