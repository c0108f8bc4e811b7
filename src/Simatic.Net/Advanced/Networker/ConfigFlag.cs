/// <summary>
/// The type nibble of an S7 userdata parameter header.
/// </summary>
internal enum ConfigFlag : byte
{
	/// <summary>A push telegram.</summary>
	None = 0x0,

	/// <summary>A persistent (cyclic) registration.</summary>
	Persistent = 0x1,

	/// <summary>A registry telegram.</summary>
	Registry = 0x2,

	/// <summary>A request.</summary>
	Request = 0x4,

	/// <summary>A response.</summary>
	Response = 0x8
}
