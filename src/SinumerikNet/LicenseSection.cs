/*
 * A ListBlockBase of LicenseHeader subtypes whose header carries two extra bytes, a minimum and a
 * maximum version. These default to 0 and 1 and are read and written right after the base header
 * fields.
 */
using System.IO;
using Lorvirix;

internal sealed class LicenseSection<T> : ListBlockBase<T> where T : LicenseHeader, new()
{
	private byte minVersion;

	private byte maxVersion;

	public LicenseSection()
	{
		this.SetMinVersion(0);
		this.SetMaxVersion(1);
	}

	/// <summary>
	/// Returns the minimum version byte, the first of the two bytes that WriteHeader writes after
	/// the base header.
	/// </summary>
	public byte GetItemCount()
	{
		return this.minVersion;
	}

	public void SetMinVersion(byte value)
	{
		this.minVersion = value;
	}

	public byte GetMaxVersion()
	{
		return this.maxVersion;
	}

	public void SetMaxVersion(byte value)
	{
		this.maxVersion = value;
	}

	protected override void ReadHeader(Stream stream)
	{
		base.ReadHeader(stream);
		this.SetMinVersion(StreamExtensions2.ReadRequiredByte(stream));
		this.SetMaxVersion(StreamExtensions2.ReadRequiredByte(stream));
	}

	protected override void WriteHeader(Stream stream)
	{
		base.WriteHeader(stream);
		stream.WriteByte(this.GetItemCount());
		stream.WriteByte(this.GetMaxVersion());
	}

	/// <summary>
	/// Fails when the base header fails or when either extra byte is missing. Values read before
	/// the failure are kept.
	/// </summary>
	protected override bool TryReadHeader(Stream stream)
	{
		if (!base.TryReadHeader(stream))
		{
			return false;
		}
		byte b;
		if (StreamExtensions2.TryReadByte(stream, out b))
		{
			this.SetMinVersion(b);
		}
		else
		{
			return false;
		}
		byte b2;
		if (StreamExtensions2.TryReadByte(stream, out b2))
		{
			this.SetMaxVersion(b2);
		}
		else
		{
			return false;
		}
		return true;
	}
}
