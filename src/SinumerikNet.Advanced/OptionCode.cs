/// <summary>
/// Specifies the 32-bit option (length) field of a <see cref="HeaderRecord"/> (kept as read from the stream).
/// </summary>
internal enum OptionCode : uint
{
    /// <summary>No option.</summary>
    None = 0,
}
