/// <summary>
/// Specifies what a frame read from a framed stream carried: data, or the close of the stream.
/// </summary>
internal enum MemoryArea
{
    /// <summary>The frame carried payload data.</summary>
    Data = 0,

    /// <summary>The stream was closed.</summary>
    Close = 1,
}
