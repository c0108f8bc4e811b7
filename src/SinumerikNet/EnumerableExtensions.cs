/// <summary>
/// Lazily yields each element of a non-generic sequence as T, casting elements that are already T
/// and converting the rest with Convert.ChangeType.
/// </summary>
internal static class EnumerableExtensions
{
	public static global::System.Collections.Generic.IEnumerable<T> CastAll<T>(this global::System.Collections.IEnumerable source)
	{
		global::System.Type type = typeof(T);
		foreach (object current in source)
		{
			if (current is T)
			{
				yield return (T)current;
			}
			else
			{
				yield return (T)global::System.Convert.ChangeType(current, type);
			}
		}
	}
}
