/// <summary>
/// The category code of a <see cref="PlcControlHeader" />.
/// </summary>
internal enum Tc : byte
{
	/// <summary>No code set.</summary>
	None = 0
}
