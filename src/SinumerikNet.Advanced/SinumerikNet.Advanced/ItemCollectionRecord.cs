/*
 * Holds a list of DataPacket items whose count is known before reading. DeclaredCount must be set
 * first, because both read methods use it as the upper bound and stop early at the end of the
 * stream. Writing emits only the packets and never the count.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class ItemCollectionRecord : DataSection, IStreamSerializable
{
	public ItemCollectionRecord()
	{
		this.list = new List<DataPacket>();
	}

	public List<DataPacket> Items()
	{
		return this.list;
	}

	/// <summary>
	/// The byte cast keeps only the low eight bits, so 300 items report 44.
	/// </summary>
	internal byte Count()
	{
		return (byte)this.Items().Count;
	}

	internal void DeclaredCount(byte value)
	{
		this.code = value;
	}

	public void ReadFrom(Stream stream)
	{
		List<DataPacket> items = this.Items();
		byte b = this.code;
		// Clearing first means a read replaces earlier items rather than appending to them.
		items.Clear();
		for (Int32 i = 0; i < (Int32)b; i++)
		{
			if (stream.Position == stream.Length)
			{
				break;
			}
			DataPacket packet = new DataPacket();
			packet.Deserialize(stream);
			items.Add(packet);
		}
	}

	public void WriteTo(Stream stream)
	{
		List<DataPacket> items = this.Items();
		for (Int32 i = 0; i < items.Count; i++)
		{
			items[i].Serialize(stream);
		}
	}

	public bool TryReadFrom(Stream stream)
	{
		List<DataPacket> items = this.Items();
		byte b = this.code;
		items.Clear();
		for (Int32 i = 0; i < (Int32)b; i++)
		{
			if (stream.Position == stream.Length)
			{
				break;
			}
			DataPacket packet = new DataPacket();
			// A packet that fails to deserialize ends the loop. Packets read before it are kept,
			// and the method still returns true.
			if (!packet.TryDeserialize(stream))
			{
				break;
			}
			items.Add(packet);
		}
		return true;
	}

	private byte code;

	private readonly List<DataPacket> list;
}
