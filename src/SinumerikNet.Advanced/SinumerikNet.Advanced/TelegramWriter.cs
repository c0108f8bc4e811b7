using System.IO;

/// <summary>
/// Writes telegram parts to byte arrays.
/// </summary>
internal static class TelegramWriter
{
	/// <summary>
	/// Returns the bytes that the part given writes.
	/// </summary>
	public static byte[] GetBytes(IStreamSerializable message)
	{
		using (MemoryStream stream = new MemoryStream())
		{
			message.WriteTo(stream);
			return stream.ToArray();
		}
	}
}
