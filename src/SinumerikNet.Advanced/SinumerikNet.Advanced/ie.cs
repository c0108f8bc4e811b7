/// <summary>
/// The metadata code of a <see cref="PlcControlHeader" />.
/// </summary>
internal enum ie : byte
{
	/// <summary>No code set.</summary>
	None = 0
}
