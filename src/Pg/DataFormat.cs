/// <summary>
/// The syntax id of an S7 variable item specification.
/// </summary>
internal enum DataFormat : byte
{
	/// <summary>No syntax set.</summary>
	None = 0x00,

	/// <summary>S7 ANY pointer addressing.</summary>
	S7Any = 0x10,

	/// <summary>NCK addressing (area, unit, column, line, module).</summary>
	Extended = 0x82
}
