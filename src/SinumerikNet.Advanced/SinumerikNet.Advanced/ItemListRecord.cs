/*
 * Reads and writes a record made of the ShortValueSerializer base part for
 * RecordKind.NetworkManagement, then a one-byte item count, then that many Header entries. Load
 * and TryLoad clear the list and read headers until the count is reached or the stream ends. Save
 * writes the base part, the count byte and then the headers.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class ItemListRecord : ShortValueSerializer
{
	public ItemListRecord() : base(RecordKind.NetworkManagement)
	{
		this.list = new List<Header>();
	}

	public Byte GetValue()
	{
		return this.code;
	}

	public void ItemCount(Byte value)
	{
		this.code = value;
	}

	public List<Header> Items()
	{
		return this.list;
	}

	public override void Load(Stream stream)
	{
		base.Load(stream);
		this.ItemCount(StreamExtensions2.ReadRequiredByte(stream));
		List<Header> items = this.Items();
		items.Clear();
		// If the stream ends right after the count byte, the list stays empty even when the count
		// is nonzero.
		if (stream.Position >= stream.Length)
		{
			return;
		}
		for (int i = 0; i < (int)this.GetValue(); i++)
		{
			if (stream.Position == stream.Length)
			{
				break;
			}
			Header header = new Header();
			header.Deserialize(stream);
			items.Add(header);
		}
	}

	public override void Save(Stream stream)
	{
		base.Save(stream);
		// Example: three headers give a count byte of 3 followed by three serialized headers. The
		// header loop never writes more than 255 entries.
		stream.WriteByte((byte)this.Items().Count);
		List<Header> items = this.Items();
		int i = 0;
		while (i < Math.Min(items.Count, 255))
		{
			items[i].Serialize(stream);
			i++;
		}
	}

	public override bool TryLoad(Stream stream)
	{
		if (!base.TryLoad(stream))
		{
			return false;
		}
		if (StreamExtensions2.TryReadByte(stream, out byte b))
		{
			this.ItemCount(b);
		}
		else
		{
			return false;
		}
		List<Header> items = this.Items();
		items.Clear();
		if (stream.Position >= stream.Length)
		{
			return true;
		}
		for (int i = 0; i < (int)this.GetValue(); i++)
		{
			if (stream.Position == stream.Length)
			{
				break;
			}
			Header header = new Header();
			// Once the base part and the count byte are read, the result is true even if headers
			// run short or one fails; headers read so far stay in the list.
			if (!header.TryDeserialize(stream))
			{
				break;
			}
			items.Add(header);
		}
		return true;
	}

	private Byte code;

	private readonly List<Header> list;
}
