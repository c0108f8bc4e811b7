using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
[DebuggerNonUserCode]
internal sealed class Messages
{
	internal Messages()
	{
	}

	internal static ResourceManager GetResourceManager()
	{
		bool flag = resourceManager == null;
		if (flag)
		{
			resourceManager = new ResourceManager(StringTable.GetString(-305646690), typeof(Messages).Assembly);
		}
		return resourceManager;
	}

	internal static CultureInfo GetCulture()
	{
		return culture;
	}

	internal static void SetCulture(CultureInfo value)
	{
		culture = value;
	}

	internal static string InvalidArgument()
	{
		return Messages.GetResourceManager().GetString(StringTable.GetString(-305628565), Messages.culture);
	}

	internal static string InvalidLength()
	{
		return Messages.GetResourceManager().GetString(StringTable.GetString(-305628556), Messages.culture);
	}

	internal static string InvalidValue()
	{
		return Messages.GetResourceManager().GetString(StringTable.GetString(-305628499), Messages.culture);
	}

	internal static string InvalidType()
	{
		return Messages.GetResourceManager().GetString(StringTable.GetString(-305628532), Messages.culture);
	}

	internal static string OutOfRange()
	{
		return Messages.GetResourceManager().GetString(StringTable.GetString(-305628446), Messages.culture);
	}

	internal static string TypeMismatch()
	{
		return Messages.GetResourceManager().GetString(StringTable.GetString(-305628480), Messages.culture);
	}

	internal static string NestedArray()
	{
		return Messages.GetResourceManager().GetString(StringTable.GetString(-305628383), Messages.culture);
	}

	internal static string ArrayRank()
	{
		return Messages.GetResourceManager().GetString(StringTable.GetString(-305628416), Messages.culture);
	}

	internal static string NullValue()
	{
		return Messages.GetResourceManager().GetString(StringTable.GetString(-305646654), Messages.culture);
	}

	internal static string EmptyName()
	{
		return Messages.GetResourceManager().GetString(StringTable.GetString(-305647584), Messages.culture);
	}

	internal static string InvalidOperation()
	{
		return Messages.GetResourceManager().GetString(StringTable.GetString(-305628276), Messages.culture);
	}

	private static ResourceManager resourceManager;

	private static CultureInfo culture;
}
