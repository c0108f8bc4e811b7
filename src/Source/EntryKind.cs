/// <summary>
/// The kind byte of a block entry.
/// </summary>
internal enum EntryKind : byte
{
	/// <summary>No kind set.</summary>
	None = 0
}
