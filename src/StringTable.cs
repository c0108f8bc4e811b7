using System.Collections.Generic;

/// <summary>
/// Holds the texts of the library: exception messages, parameter names, format strings, regular expression pieces
/// and keywords, each under its own key.
/// </summary>
internal static class StringTable
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private static readonly Dictionary<int, string> texts = new Dictionary<int, string>
	{
	};

	/// <summary>
	/// Gets the text stored under the key specified.
	/// </summary>
	/// <param name="key">The key of the text.</param>
	/// <returns>The text stored under <paramref name="key"/>, or an empty string where the key is unknown.</returns>
	public static string GetString(int key)
	{
		return texts.TryGetValue(key, out string text) ? text : string.Empty;
	}
}
