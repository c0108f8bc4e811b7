/*
 * Resolves encodings by code page or name after the static constructor registers the code-pages
 * provider, so legacy Windows code pages resolve too.
 */
using System.Text;

internal static class EncodingResolver
{
	static EncodingResolver()
	{
		Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
	}

	public static Encoding ForCodePage(int codePage)
	{
		return Encoding.GetEncoding(codePage);
	}

	public static Encoding ForName(string name)
	{
		return Encoding.GetEncoding(name);
	}
}
