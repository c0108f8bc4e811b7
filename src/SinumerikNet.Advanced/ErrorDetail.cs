/// <summary>
/// The error code that follows the error class in an S7 acknowledgement header.
/// </summary>
internal enum ErrorDetail : byte
{
	/// <summary>No error.</summary>
	None = 0x00
}
