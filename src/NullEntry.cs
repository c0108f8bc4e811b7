using System.Reflection;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

[Preserve]
internal sealed class NullEntry : DataItemBase
{
	public NullEntry()
	{
	}

	[SpecialName]
	public override long GetRawTicks()
	{
		return 0L;
	}

	[SpecialName]
	public override bool IsValid()
	{
		return false;
	}

	[SpecialName]
	public override bool IsWritable()
	{
		return false;
	}

	[SpecialName]
	public override string GetName()
	{
		return string.Empty;
	}

	[SpecialName]
	public override System.DateTime GetTimestamp()
	{
		return System.DateTime.MinValue;
	}

	[SpecialName]
	public override LicenseDescriptor GetDataType()
	{
		return null;
	}

	[SpecialName]
	public override DataItem GetFlags()
	{
		return base.GetFlags() | DataItem.Empty;
	}

	public override IEnumerable<byte[]> GetChunks()
	{
		return System.Array.Empty<byte[]>();
	}

	public override bool IsSecured()
	{
		return false;
	}
}
