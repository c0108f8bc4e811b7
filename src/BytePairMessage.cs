using System.IO;

internal sealed class BytePairMessage : IStreamSerializable
{
	void IStreamSerializable.ReadFrom(System.IO.Stream stream) => Read(stream);

	void IStreamSerializable.WriteTo(System.IO.Stream stream) => Write(stream);

	bool IStreamSerializable.TryReadFrom(System.IO.Stream stream) => TryRead(stream);

	public BytePairMessage()
	{
		this.FirstValue(1);
	}

	public byte FirstValue()
	{
		return first;
	}

	public void FirstValue(byte value)
	{
		first = value;
	}

	public byte SecondValue()
	{
		return second;
	}

	public void SecondValue(byte value)
	{
		second = value;
	}

	public void Read(Stream stream)
	{
		this.FirstValue(StreamExtensions2.ReadRequiredByte(stream));
		this.SecondValue(StreamExtensions2.ReadRequiredByte(stream));
	}

	public void Write(Stream stream)
	{
		stream.WriteByte(this.FirstValue());
		stream.WriteByte(this.SecondValue());
	}

	public bool TryRead(Stream stream)
	{
		bool flag = StreamExtensions2.TryReadByte(stream, out var firstByte);
		if (flag)
		{
			this.FirstValue(firstByte);
		}
		else
		{
			flag = false;
		}
		bool result;
		if (flag)
		{
			flag = StreamExtensions2.TryReadByte(stream, out var secondByte);
			if (flag)
			{
				this.SecondValue(secondByte);
			}
			else
			{
				flag = false;
			}
			result = flag;
		}
		else
		{
			result = false;
		}
		return result;
	}

	private byte first;

	private byte second;
}
