using System.IO;

/// <summary>
/// Class <see cref="ControlMessage"></see>
/// </summary>
internal sealed class ControlMessage : LicenseHeader
{
	#region Private Fields

	private byte versionMajor;
	private byte versionMinor;
	private ushort start;
	private ushort length;
	private byte mode;
	private byte level;

	#endregion

	#region Public Constructors

	public ControlMessage()
	{
		base.SetVersionMajor(18);
		base.SetVersionMinor(8);
		base.SetKind((DataFormat)130);
	}

	#endregion

	#region Public Methods

	public new byte GetVersionMajor()
	{
		return this.versionMajor;
	}

	public new void SetVersionMajor(byte value)
	{
		this.versionMajor = value;
	}

	public new byte GetVersionMinor()
	{
		return this.versionMinor;
	}

	public new void SetVersionMinor(byte value)
	{
		this.versionMinor = value;
	}

	public ushort GetStart()
	{
		return this.start;
	}

	public void SetStart(ushort value)
	{
		this.start = value;
	}

	public ushort GetLength()
	{
		return this.length;
	}

	public void SetLength(ushort value)
	{
		this.length = value;
	}

	public new byte GetKind()
	{
		return this.mode;
	}

	public void SetMode(byte value)
	{
		this.mode = value;
	}

	public byte GetLevel()
	{
		return this.level;
	}

	public void SetLevel(byte value)
	{
		this.level = value;
	}

	public override void ReadHeader(Stream stream)
	{
		base.ReadHeader(stream);

		if (base.GetVersionMinor() == 8)
		{
			byte flags = StreamExtensions2.ReadRequiredByte(stream);

			this.SetVersionMajor((byte)((flags & 0xE0) >> 5));
			this.SetVersionMinor((byte)(flags & 0x1F));
			this.SetStart(StreamExtensions2.ReadUInt16(stream));
			this.SetLength(StreamExtensions2.ReadUInt16(stream));
			this.SetMode(StreamExtensions2.ReadRequiredByte(stream));
			this.SetLevel(StreamExtensions2.ReadRequiredByte(stream));
		}
	}

	public override void WriteHeader(Stream stream)
	{
		base.WriteHeader(stream);

		if (base.GetVersionMinor() == 8)
		{
			byte flags = (byte)(this.GetVersionMajor() << 5 | this.GetVersionMinor() & 0x1F);

			stream.WriteByte(flags);
			StreamExtensions2.WriteUInt16(stream, this.GetStart());
			StreamExtensions2.WriteUInt16(stream, this.GetLength());
			stream.WriteByte(this.GetKind());
			stream.WriteByte(this.GetLevel());
		}
	}

	public override bool TryReadHeader(Stream stream)
	{
		if (!base.TryReadHeader(stream))
		{
			return false;
		}

		if (base.GetVersionMinor() == 8)
		{
			if (!StreamExtensions2.TryReadByte(stream, out byte flags))
			{
				return false;
			}

			this.SetVersionMajor((byte)((flags & 0xE0) >> 5));
			this.SetVersionMinor((byte)(flags & 0x1F));

			if (!StreamExtensions2.TryReadUInt16(stream, out ushort start))
			{
				return false;
			}

			this.SetStart(start);

			if (!StreamExtensions2.TryReadUInt16(stream, out ushort length))
			{
				return false;
			}

			this.SetLength(length);

			if (!StreamExtensions2.TryReadByte(stream, out byte mode))
			{
				return false;
			}

			this.SetMode(mode);

			if (!StreamExtensions2.TryReadByte(stream, out byte level))
			{
				return false;
			}

			this.SetLevel(level);
		}

		return true;
	}

	#endregion
}
