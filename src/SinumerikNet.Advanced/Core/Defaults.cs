/// <summary>
/// Holds the defaults the library falls back to.
/// </summary>
internal static class Defaults
{
	/// <summary>
	/// Gets the default title: the root of the names of the library's own resources.
	/// </summary>
	/// <returns>The title.</returns>
	public static string DefaultTitle()
	{
		return "Lorvirix";
	}
}
