using System;
using System.IO;

/// <summary>
/// Class <see cref="MemorySegmentSink"></see>
/// </summary>
internal class MemorySegmentSink : ConfigContext
{
	#region Private Fields

	private readonly Stream stream;

	#endregion

	#region Public Constructors

	public MemorySegmentSink()
	{
		this.stream = new MemoryStream();
	}

	#endregion

	#region Public Properties

	public Stream BackingStream
	{
		get { return this.stream; }
	}

	#endregion

	#region Public Methods

	public bool WriteSegment(ArraySegment<byte> segment)
	{
		Stream target = this.BackingStream;

		ArraySegment<byte> filtered = this.FilterSegment(segment, out bool result);

		if (filtered.Count > 0)
		{
			target.Seek(target.Length, SeekOrigin.Begin);
			target.Write(filtered.Array, filtered.Offset, filtered.Count);
		}

		target.Seek(0L, SeekOrigin.Begin);

		return result;
	}

	public ReadOnlyMemory<byte> ToReadOnlyMemory()
	{
		if (this.BackingStream is MemoryStream memory && memory.TryGetBuffer(out ArraySegment<byte> buffer))
		{
			return buffer;
		}

		throw new InvalidOperationException(StringTable.GetString(-305502535));
	}

	#endregion

	#region Protected Methods

	protected virtual ArraySegment<byte> FilterSegment(ArraySegment<byte> segment, out bool result)
	{
		result = true;
		return segment;
	}

	#endregion
}
