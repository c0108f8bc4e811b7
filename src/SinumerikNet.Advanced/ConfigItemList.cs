using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

/// <summary>
/// A list of parts that fill a stream up to its end.
/// </summary>
internal sealed class ConfigItemList<T> : IStreamSerializable where T : IStreamSerializable, new()
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly List<T> items = new List<T>();

	/// <summary>Gets the items.</summary>
	public List<T> GetItems()
	{
		return this.items;
	}

	/// <summary>Reads items until the end of the stream.</summary>
	public void ReadFrom(Stream stream)
	{
		this.items.Clear();
		while (stream.Position < stream.Length)
		{
			T item = new T();
			item.ReadFrom(stream);
			this.items.Add(item);
		}
	}

	/// <summary>Writes the items.</summary>
	public void WriteTo(Stream stream)
	{
		foreach (T item in this.items)
		{
			item.WriteTo(stream);
		}
	}

	/// <summary>Reads items until the end of the stream.</summary>
	public bool TryReadFrom(Stream stream)
	{
		this.items.Clear();
		while (stream.Position < stream.Length)
		{
			long start = stream.Position;
			T item = new T();
			if (!item.TryReadFrom(stream) || stream.Position == start)
			{
				return false;
			}
			this.items.Add(item);
		}
		return true;
	}
}
