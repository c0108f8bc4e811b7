using System.IO;

/// <summary>
/// Writes telegram parts to byte arrays.
/// </summary>
internal static class yb
{
	/// <summary>
	/// Returns the bytes that the part given writes.
	/// </summary>
	public static byte[] a(IStreamSerializable message)
	{
		using (MemoryStream stream = new MemoryStream())
		{
			message.WriteTo(stream);
			return stream.ToArray();
		}
	}
}
