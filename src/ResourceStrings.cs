using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
[DebuggerNonUserCode]
internal sealed class ResourceStrings
{
	private static ResourceManager s_resourceManager;

	private static CultureInfo s_resourceCulture;

	internal ResourceStrings()
	{
	}

	internal static ResourceManager GetResourceManager()
	{
		if (s_resourceManager == null)
		{
			s_resourceManager = new ResourceManager(StringTable.GetString(-305496518), typeof(ResourceStrings).Assembly);
		}
		return s_resourceManager;
	}

	internal static CultureInfo GetCulture()
	{
		return s_resourceCulture;
	}

	internal static void SetCulture(CultureInfo culture)
	{
		s_resourceCulture = culture;
	}

	internal static string GetFirstText()
	{
		return GetResourceManager().GetString(StringTable.GetString(-305638833), s_resourceCulture);
	}

	internal static string GetSecondText()
	{
		return GetResourceManager().GetString(StringTable.GetString(-305496478), s_resourceCulture);
	}

	internal static string GetThirdText()
	{
		return GetResourceManager().GetString(StringTable.GetString(-305638733), s_resourceCulture);
	}

	internal static string GetFourthText()
	{
		return GetResourceManager().GetString(StringTable.GetString(-305496458), s_resourceCulture);
	}

	internal static string GetFifthText()
	{
		return GetResourceManager().GetString(StringTable.GetString(-305496483), s_resourceCulture);
	}
}
