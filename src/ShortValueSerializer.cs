using System.IO;

internal class ShortValueSerializer : BaseRecord, IStreamSerializable
{
	private RecordKind m_kind;

	public ShortValueSerializer()
	{
	}

	public ShortValueSerializer(RecordKind kind)
	{
		SetValue(kind);
	}

	public RecordKind GetValue()
	{
		return m_kind;
	}

	public void SetValue(RecordKind kind)
	{
		m_kind = kind;
	}

	public override void ReadFrom(Stream stream) => Load(stream);

	public override void WriteTo(Stream stream) => Save(stream);

	public override bool TryReadFrom(Stream stream) => TryLoad(stream);

	public virtual void Load(Stream stream)
	{
		SetValue((RecordKind)(short)StreamExtensions2.ReadRequiredByte(stream));
	}

	public virtual void Save(Stream stream)
	{
		stream.WriteByte((byte)(short)GetValue());
	}

	public virtual bool TryLoad(Stream stream)
	{
		if (StreamExtensions2.TryReadByte(stream, out byte value))
		{
			SetValue((RecordKind)(short)value);
		}
		else
		{
			return false;
		}
		return true;
	}
}
