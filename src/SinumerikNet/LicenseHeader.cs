/*
 * Base for license records whose header is three bytes: major version, minor version, then a
 * DataFormat kind, one byte each. The explicit IStreamSerializable members forward to the virtual
 * ReadHeader, WriteHeader and TryReadHeader, so derived types can append their own fields after
 * these three.
 */
using System.IO;
using Lorvirix;

internal abstract class LicenseHeader : IStreamSerializable
{
	void IStreamSerializable.ReadFrom(System.IO.Stream stream) => ReadHeader(stream);

	void IStreamSerializable.WriteTo(System.IO.Stream stream) => WriteHeader(stream);

	bool IStreamSerializable.TryReadFrom(System.IO.Stream stream) => TryReadHeader(stream);

	private byte versionMajor;

	private DataFormat kind;

	private byte versionMinor;

	public byte GetVersionMajor()
	{
		return this.versionMajor;
	}

	public void SetVersionMajor(byte value)
	{
		this.versionMajor = value;
	}

	public DataFormat GetKind()
	{
		return this.kind;
	}

	public void SetKind(DataFormat value)
	{
		this.kind = value;
	}

	public byte GetVersionMinor()
	{
		return this.versionMinor;
	}

	public void SetVersionMinor(byte value)
	{
		this.versionMinor = value;
	}

	public virtual void ReadHeader(Stream stream)
	{
		this.SetVersionMajor(StreamExtensions2.ReadRequiredByte(stream));
		this.SetVersionMinor(StreamExtensions2.ReadRequiredByte(stream));
		// The raw byte is cast straight to DataFormat, so a value with no named member is stored
		// as it is.
		this.SetKind((DataFormat)StreamExtensions2.ReadRequiredByte(stream));
	}

	public virtual void WriteHeader(Stream stream)
	{
		// The byte order here must match the read order below; otherwise a written header reads
		// back with its fields swapped.
		stream.WriteByte(this.GetVersionMajor());
		stream.WriteByte(this.GetVersionMinor());
		stream.WriteByte((byte)this.GetKind());
	}

	/// <summary>
	/// Returns false at the first byte that cannot be read. Fields read before that point stay set,
	/// so a failed call can leave the object partly updated.
	/// </summary>
	public virtual bool TryReadHeader(Stream stream)
	{
		byte b;
		if (StreamExtensions2.TryReadByte(stream, out b))
		{
			this.SetVersionMajor(b);
		}
		else
		{
			return false;
		}
		byte b2;
		if (StreamExtensions2.TryReadByte(stream, out b2))
		{
			this.SetVersionMinor(b2);
		}
		else
		{
			return false;
		}
		byte b3;
		if (StreamExtensions2.TryReadByte(stream, out b3))
		{
			this.SetKind((DataFormat)b3);
		}
		else
		{
			return false;
		}
		return true;
	}
}
