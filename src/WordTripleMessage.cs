using System.IO;

internal sealed class WordTripleMessage : ShortValueSerializer
{
	public WordTripleMessage()
		: base((RecordKind)240)
	{
	}

	public ushort GetValue()
	{
		return first;
	}

	public void FirstValue(ushort value)
	{
		first = value;
	}

	public ushort SecondValue()
	{
		return second;
	}

	public void SecondValue(ushort value)
	{
		second = value;
	}

	public ushort ThirdValue()
	{
		return third;
	}

	public void ThirdValue(ushort value)
	{
		third = value;
	}

	public void Deconstruct(out ushort firstValue, out ushort secondValue, out ushort thirdValue)
	{
		firstValue = this.GetValue();
		secondValue = this.SecondValue();
		thirdValue = this.ThirdValue();
	}

	public override void Load(Stream stream)
	{
		base.Load(stream);
		StreamExtensions2.ReadRequiredByte(stream);
		this.FirstValue(StreamExtensions2.ReadUInt16(stream));
		this.SecondValue(StreamExtensions2.ReadUInt16(stream));
		this.ThirdValue(StreamExtensions2.ReadUInt16(stream));
	}

	public override void Save(Stream stream)
	{
		base.Save(stream);
		stream.WriteByte(0);
		StreamExtensions2.WriteUInt16(stream, this.GetValue());
		StreamExtensions2.WriteUInt16(stream, this.SecondValue());
		StreamExtensions2.WriteUInt16(stream, this.ThirdValue());
	}

	public override bool TryLoad(Stream stream)
	{
		bool flag = !base.TryLoad(stream);
		bool result;
		if (flag)
		{
			result = false;
		}
		else
		{
			flag = !StreamExtensions2.TryReadByte(stream, out var padding);
			if (flag)
			{
				result = false;
			}
			else
			{
				flag = StreamExtensions2.TryReadUInt16(stream, out var firstWord);
				if (flag)
				{
					this.FirstValue(firstWord);
				}
				else
				{
					flag = false;
				}
				bool flag2 = flag;
				if (flag2)
				{
					flag = StreamExtensions2.TryReadUInt16(stream, out var secondWord);
					if (flag)
					{
						this.SecondValue(secondWord);
					}
					else
					{
						flag = false;
					}
					bool flag3 = flag;
					if (flag3)
					{
						flag = StreamExtensions2.TryReadUInt16(stream, out var thirdWord);
						if (flag)
						{
							this.ThirdValue(thirdWord);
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
				}
				else
				{
					result = false;
				}
			}
		}
		return result;
	}

	private ushort first;

	private ushort second;

	private ushort third;
}
