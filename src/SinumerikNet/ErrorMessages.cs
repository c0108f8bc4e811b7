/// <summary>
/// Gives access to five localized message strings held in this assembly's embedded resources.
/// GetResourceManager creates a single ResourceManager on first use and caches it in a static
/// field. Each message getter passes that manager a key taken from StringTable, together with the
/// culture stored through SetResourceCulture.
/// </summary>
[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
[global::System.Diagnostics.DebuggerNonUserCode]
internal sealed class ErrorMessages
{
	private static global::System.Resources.ResourceManager resourceManager;

	/// <summary>
	/// While this is null, which is the default, GetString uses the calling thread's current UI
	/// culture.
	/// </summary>
	private static global::System.Globalization.CultureInfo resourceCulture;

	[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
	internal ErrorMessages()
	{
	}

	internal static global::System.Resources.ResourceManager GetResourceManager()
	{
		// The manager is built only when the cached field is still null; later calls return the
		// stored instance without looking up the base name again.
		if (global::System.Object.ReferenceEquals(ErrorMessages.resourceManager, null))
		{
			global::System.Resources.ResourceManager resourceManager = new global::System.Resources.ResourceManager(StringTable.GetString(-305643767), typeof(ErrorMessages).Assembly);
			ErrorMessages.resourceManager = resourceManager;
		}
		return ErrorMessages.resourceManager;
	}

	internal static global::System.Globalization.CultureInfo GetResourceCulture()
	{
		return ErrorMessages.resourceCulture;
	}

	internal static void SetResourceCulture(global::System.Globalization.CultureInfo value)
	{
		ErrorMessages.resourceCulture = value;
	}

	internal static string GetFirstMessage()
	{
		// ResourceManager.GetString returns null when the key is absent for the culture and all of
		// its fallbacks.
		return ErrorMessages.GetResourceManager().GetString(StringTable.GetString(-305627830), ErrorMessages.resourceCulture);
	}

	internal static string GetSecondMessage()
	{
		return ErrorMessages.GetResourceManager().GetString(StringTable.GetString(-305627742), ErrorMessages.resourceCulture);
	}

	internal static string GetThirdMessage()
	{
		return ErrorMessages.GetResourceManager().GetString(StringTable.GetString(-305627771), ErrorMessages.resourceCulture);
	}

	internal static string GetFourthMessage()
	{
		return ErrorMessages.GetResourceManager().GetString(StringTable.GetString(-305627656), ErrorMessages.resourceCulture);
	}

	internal static string GetFifthMessage()
	{
		return ErrorMessages.GetResourceManager().GetString(StringTable.GetString(-305627683), ErrorMessages.resourceCulture);
	}
}
