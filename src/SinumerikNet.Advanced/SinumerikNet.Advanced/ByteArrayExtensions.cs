using System;
using System.Text;

/// <summary>
/// Formats byte arrays for the debug log.
/// </summary>
internal static class ByteArrayExtensions
{
	/// <summary>
	/// Returns a hex dump of the bytes given: 16 bytes a line, each line with its offset, the bytes in hex and as ASCII.
	/// </summary>
	public static string ToHexDump(byte[] bytes)
	{
		StringBuilder dump = new StringBuilder();
		for (int offset = 0; offset < bytes.Length; offset += 16)
		{
			int count = Math.Min(16, bytes.Length - offset);
			dump.Append(offset.ToString("X8")).Append("  ");
			for (int i = 0; i < 16; i++)
			{
				dump.Append(i < count ? bytes[offset + i].ToString("X2") + " " : "   ");
			}
			dump.Append(' ');
			for (int i = 0; i < count; i++)
			{
				byte b = bytes[offset + i];
				dump.Append(b >= 0x20 && b < 0x7F ? (char)b : '.');
			}
			if (offset + 16 < bytes.Length)
			{
				dump.AppendLine();
			}
		}
		return dump.ToString();
	}
}
