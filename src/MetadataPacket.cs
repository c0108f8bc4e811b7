using System.IO;

internal sealed class MetadataPacket : ShortValueSerializer
{
	private byte[] value;

	private readonly TextRecord metadata;

	private string label;

	/// <summary>
	/// Initializes a new instance of the <see cref="T:MetadataPacket" /> class.
	/// </summary>
	public MetadataPacket()
		: base(RecordKind.Metadata)
	{
		this.SetValue(new byte[7] { 0, 0, 0, 0, 0, 0, 253 });
		metadata = new TextRecord();
	}

	public byte[] GetValue()
	{
		return value;
	}

	private void SetValue(byte[] value)
	{
		this.value = value;
	}

	/// <summary>
	/// Gets the instance of <see cref="T:TextRecord" />.
	/// </summary>
	/// <value>The <see cref="T:TextRecord" /> instance.</value>
	public TextRecord GetMetadata()
	{
		return metadata;
	}

	public string GetLabel()
	{
		return label;
	}

	public void SetLabel(string value)
	{
		label = value;
	}

	/// <summary>
	/// Reads the fields of this packable object from the specified <see cref="T:System.IO.Stream" />.
	/// </summary>
	/// <param name="stream">A <see cref="T:System.IO.Stream" />.</param>
	public override void Load(Stream stream)
	{
		base.Load(stream);
		SetValue(StreamExtensions2.ReadExactBytes(stream, 7, null));
		ushort length = StreamExtensions2.ReadUInt16(stream);
		byte[] buffer = StreamExtensions2.ReadExactBytes(stream, (int)length, null);
		if (length != 0)
		{
			using MemoryStream metadataStream = new MemoryStream(buffer);
			this.GetMetadata().ReadContent(metadataStream);
		}
		SetLabel(StreamExtensions2.ReadString(stream, null));
	}

	/// <summary>
	/// Writes the fields of this packable object to the specified <see cref="T:System.IO.Stream" />.
	/// </summary>
	/// <param name="stream">A <see cref="T:System.IO.Stream" />.</param>
	public override void Save(Stream stream)
	{
		base.Save(stream);
		stream.Write(this.GetValue());
		using MemoryStream memoryStream = new MemoryStream();
		this.GetMetadata().WriteContent(memoryStream);
		StreamExtensions2.WriteUInt16(stream, (ushort)memoryStream.Length);
		stream.Write(memoryStream.ToArray());
		StreamExtensions2.WriteString(stream, GetLabel(), null, true);
	}

	/// <summary>
	/// Reads the fields of this packable object from the specified <see cref="T:System.IO.Stream" />.
	/// </summary>
	/// <param name="stream">A <see cref="T:System.IO.Stream" />.</param>
	/// <returns>A value of type <see cref="T:System.Boolean" />, which will be <see langword="true" /> if the operation succeeds, and otherwise will be <see langword="false" />.</returns>
	public override bool TryLoad(Stream stream)
	{
		if (!base.TryLoad(stream))
		{
			return false;
		}
		byte[] array;
		if (StreamExtensions2.TryReadExactBytes(stream, 7, out array))
		{
			SetValue(array);
		}
		else
		{
			return false;
		}
		ushort num;
		if (!StreamExtensions2.TryReadUInt16(stream, out num))
		{
			return false;
		}
		byte[] array2;
		if (!StreamExtensions2.TryReadExactBytes(stream, (int)num, out array2))
		{
			return false;
		}
		using (MemoryStream metadataStream = new MemoryStream(array2))
		{
			if (num != 0 && !this.GetMetadata().ValidateContent(metadataStream))
			{
				return false;
			}
			string value;
			if (StreamExtensions2.TryReadString(stream, out value))
			{
				SetLabel(value);
			}
			else
			{
				return false;
			}
		}
		return true;
	}
}
