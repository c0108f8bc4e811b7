using System;
using System.Diagnostics;
using System.IO;

/// <summary>
/// The data of a userdata request or reply: the bytes, taken whole to the end of the stream. It also serves as
/// <c>CommandPacket</c> and <c>ConfigurationRecord</c>.
/// </summary>
internal sealed class CodecValue : IStreamSerializable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private byte[] data = Array.Empty<byte>();

	/// <summary>Gets the bytes.</summary>
	public byte[] GetData()
	{
		return this.data;
	}

	/// <summary>Sets the bytes.</summary>
	public void SetData(byte[] value)
	{
		this.data = value ?? Array.Empty<byte>();
	}

	/// <summary>Reads the bytes to the end of the stream.</summary>
	public void ReadFrom(Stream stream)
	{
		using (MemoryStream rest = new MemoryStream())
		{
			stream.CopyTo(rest);
			this.data = rest.ToArray();
		}
	}

	/// <summary>Writes the bytes.</summary>
	public void WriteTo(Stream stream)
	{
		stream.Write(this.data, 0, this.data.Length);
	}

	/// <summary>Reads the bytes to the end of the stream.</summary>
	public bool TryReadFrom(Stream stream)
	{
		this.ReadFrom(stream);
		return true;
	}
}
