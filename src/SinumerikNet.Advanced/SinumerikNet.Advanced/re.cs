/// <summary>
/// The status code of a <see cref="PlcControlHeader" />.
/// </summary>
internal enum re : byte
{
	/// <summary>No code set.</summary>
	None = 0
}
