using System;
using System.IO;

internal class SectionedSerializer<THeader, TBody, TFooter> : ITelegram, IStreamSerializable where THeader : DeviceSettings, new() where TBody : BaseRecord, new() where TFooter : DataSection, new()
{
	private THeader header;

	private TBody body;

	private TFooter footer;

	public SectionedSerializer()
	{
		this.SetHeader(new THeader());
		this.SetBody(new TBody());
		this.SetFooter(new TFooter());
	}

	public SectionedSerializer(MessageKind kind)
		: this()
	{
		this.GetHeader().SetKind(kind);
	}

	public SectionedSerializer(MessageKind kind, ushort value)
		: this(kind)
	{
		this.GetHeader().SetIdentifier(value);
	}

	public THeader GetHeader()
	{
		return header;
	}

	private void SetHeader(THeader value)
	{
		header = value;
	}

	HeaderSection ITelegram.GetHeader()
	{
		return GetHeader();
	}

	public TBody GetBody()
	{
		return body;
	}

	private void SetBody(TBody value)
	{
		body = value;
	}

	BaseRecord ITelegram.GetBody()
	{
		return GetBody();
	}

	public TFooter GetFooter()
	{
		return footer;
	}

	private void SetFooter(TFooter value)
	{
		footer = value;
	}

	DataSection ITelegram.GetFooter()
	{
		return GetFooter();
	}

	/// <summary>
	/// Reads an object of type <typeparamref name="T" /> from the specified byte segment.
	/// </summary>
	/// <returns><see langword="true" /> if the value was successfully read, or otherwise <see langword="false" />.</returns>
	public static bool TryDeserializeBytes<T>(ArraySegment<byte> segment, out T result) where T : ITelegram, new()
	{
		using (MemoryStream stream = new MemoryStream(segment.Array, segment.Offset, segment.Count))
		{
			return SectionedSerializer<THeader, TBody, TFooter>.TryDeserializeStream<T>(stream, out result);
		}
	}

	/// <summary>
	/// Reads an object of type <typeparamref name="T" /> from the specified stream.
	/// </summary>
	/// <returns><see langword="true" /> if the value was successfully read, or otherwise <see langword="false" />.</returns>
	public static bool TryDeserializeStream<T>(Stream stream, out T result) where T : ITelegram, new()
	{
		result = default(T);
		T val = new T();
		SectionedSerializer<THeader, TBody, TFooter> serializer = val as SectionedSerializer<THeader, TBody, TFooter>;
		if (serializer != null && serializer.ValidateContent(stream))
		{
			result = val;
		}
		return !object.Equals(result, default(T));
	}

	/// <summary>
	/// Reads the fields of this packable object from the specified <see cref="T:System.IO.Stream" />.
	/// </summary>
	public void ReadContent(Stream stream)
	{
		GetHeader().ReadFrom(stream);
		byte[] array = StreamExtensions2.ReadExactBytes(stream, (int)GetHeader().GetParameterLength(), null);
		if (array.Length != 0)
		{
			using (MemoryStream bodyStream = new MemoryStream(array))
			{
				ReadBodySection(bodyStream);
			}
		}
		byte[] array2 = StreamExtensions2.ReadExactBytes(stream, (int)GetHeader().GetDataLength(), null);
		if (array2.Length == 0)
		{
			return;
		}
		using (MemoryStream footerStream = new MemoryStream(array2, 0, array2.Length, writable: false, publiclyVisible: true))
		{
			ReadFooterSection(footerStream);
		}
	}

	/// <summary>
	/// Writes the fields of this packable object to the specified <see cref="T:System.IO.Stream" />.
	/// </summary>
	public void WriteContent(Stream stream)
	{
		using MemoryStream memoryStream = new MemoryStream();
		using MemoryStream memoryStream2 = new MemoryStream();
		WriteBodySection(memoryStream);
		WriteFooterSection(memoryStream2);
		GetHeader().SetParameterLength((ushort)memoryStream.Length);
		GetHeader().SetDataLength((ushort)memoryStream2.Length);
		GetHeader().WriteTo(stream);
		memoryStream.Seek(0L, SeekOrigin.Begin);
		memoryStream.CopyTo(stream);
		memoryStream2.Seek(0L, SeekOrigin.Begin);
		memoryStream2.CopyTo(stream);
	}

	/// <summary>
	/// Reads the fields of this packable object from the specified <see cref="T:System.IO.Stream" />.
	/// </summary>
	/// <returns><see langword="true" /> if the operation succeeds, and otherwise <see langword="false" />.</returns>
	public virtual bool ValidateContent(Stream stream)
	{
		if (!GetHeader().TryReadFrom(stream))
		{
			return false;
		}
		byte[] array;
		if (StreamExtensions2.TryReadBytesWithinLength(stream, (int)GetHeader().GetParameterLength(), out array))
		{
			if (array.Length != 0)
			{
				using MemoryStream bodyStream = new MemoryStream(array);
				if (!ValidateBodySection(bodyStream))
				{
					return false;
				}
			}
			byte[] array2;
			if (StreamExtensions2.TryReadBytesWithinLength(stream, (int)GetHeader().GetDataLength(), out array2))
			{
				if (array2.Length != 0)
				{
					using MemoryStream footerStream = new MemoryStream(array2);
					if (!ValidateFooterSection(footerStream))
					{
						return false;
					}
				}
				return true;
			}
			return false;
		}
		return false;
	}

	void IStreamSerializable.ReadFrom(Stream stream) => ReadContent(stream);

	void IStreamSerializable.WriteTo(Stream stream) => WriteContent(stream);

	bool IStreamSerializable.TryReadFrom(Stream stream) => ValidateContent(stream);

	protected virtual void ReadFooterSection(Stream stream)
	{
		((IStreamSerializable)GetFooter()).ReadFrom(stream);
	}

	protected virtual void ReadBodySection(Stream stream)
	{
		((IStreamSerializable)GetBody()).ReadFrom(stream);
	}

	protected virtual void WriteFooterSection(Stream stream)
	{
		((IStreamSerializable)GetFooter()).WriteTo(stream);
	}

	protected virtual void WriteBodySection(Stream stream)
	{
		((IStreamSerializable)GetBody()).WriteTo(stream);
	}

	protected virtual bool ValidateFooterSection(Stream stream)
	{
		return ((IStreamSerializable)GetFooter()).TryReadFrom(stream);
	}

	protected virtual bool ValidateBodySection(Stream stream)
	{
		return ((IStreamSerializable)GetBody()).TryReadFrom(stream);
	}
}
