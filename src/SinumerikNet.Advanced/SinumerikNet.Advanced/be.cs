/// <summary>
/// The subtype code of a <see cref="PlcControlHeader" />.
/// </summary>
internal enum be : byte
{
	/// <summary>No code set.</summary>
	None = 0
}
