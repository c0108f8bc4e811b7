/// <summary>
/// Specifies the access flags byte of a <see cref="HeaderRecord"/> (kept as read from the stream).
/// </summary>
internal enum HeaderFlags : byte
{
    /// <summary>No flag set.</summary>
    None = 0,
}
