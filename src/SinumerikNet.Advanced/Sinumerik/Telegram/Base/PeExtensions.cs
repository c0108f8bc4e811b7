/// <summary>
/// Helpers for the transport size of S7 data items.
/// </summary>
internal static class PeExtensions
{
	/// <summary>
	/// Gets a value indicating whether data items of the transport size give their length in bits
	/// (byte/word/double word and integer access), so that the byte count is the length divided by 8.
	/// </summary>
	public static bool IsTrailerKind(DataType type)
	{
		return type == DataType.Byte || type == DataType.Int;
	}
}
