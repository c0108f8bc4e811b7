/// <summary>
/// The subfunction byte of an S7 userdata parameter header.
/// </summary>
internal enum BodySection : byte
{
	/// <summary>No subfunction.</summary>
	None = 0x00,

	/// <summary>Read a system status list (configuration).</summary>
	Configuration = 0x01,

	/// <summary>Read variables.</summary>
	ReadVariable = 0x02,

	/// <summary>A plain request.</summary>
	Request = 0x03
}
