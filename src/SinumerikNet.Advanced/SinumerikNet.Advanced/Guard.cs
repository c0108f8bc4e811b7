global using ArgumentGuard = Guard;
global using DiagnosticLog = Guard;

using System;
using System.Collections;

/// <summary>
/// Checks the arguments passed to the members of the library: one null check, one emptiness check and one range check,
/// reached under each of the names their callers use.
/// </summary>
internal static class Guard
{
	/// <summary>
	/// Throws an <see cref="ArgumentNullException"/> where <paramref name="value"/> is <c>null</c>, and where
	/// <paramref name="checkItems"/> is set, an <see cref="ArgumentException"/> where one of its items is <c>null</c>.
	/// </summary>
	public static void NotNull(object value, string parameterName, bool checkItems = false)
	{
		if (value == null)
		{
			throw new ArgumentNullException(parameterName);
		}

		if (checkItems && value is IEnumerable items && !(value is string))
		{
			foreach (object item in items)
			{
				if (item == null)
				{
					throw new ArgumentException("The collection holds a null item.", parameterName);
				}
			}
		}
	}

	/// <summary>
	/// Throws an <see cref="ArgumentNullException"/> where <paramref name="value"/> is <c>null</c> and an
	/// <see cref="ArgumentException"/> where it is empty (or white space, where <paramref name="allowWhiteSpace"/> is not set).
	/// </summary>
	public static void NotNullOrEmpty(IEnumerable value, string parameterName, bool allowWhiteSpace = true)
	{
		NotNull(value, parameterName);

		if (value is string text ? (allowWhiteSpace ? text.Length == 0 : string.IsNullOrWhiteSpace(text)) : !value.GetEnumerator().MoveNext())
		{
			throw new ArgumentException("The value must not be empty.", parameterName);
		}
	}

	/// <summary>
	/// Throws an <see cref="ArgumentOutOfRangeException"/> where <paramref name="value"/> is less than
	/// <paramref name="minimum"/> or greater than <paramref name="maximum"/>.
	/// </summary>
	public static void InRange<T>(T value, string parameterName, T minimum, T maximum) where T : IComparable<T>
	{
		if (value.CompareTo(minimum) < 0 || value.CompareTo(maximum) > 0)
		{
			throw new ArgumentOutOfRangeException(parameterName, value, null);
		}
	}

	/// <summary>Throws where <paramref name="value"/> is <c>null</c>; see <see cref="NotNull"/>.</summary>
	public static void ThrowIfNull(object value, string parameterName, bool checkItems = false) => NotNull(value, parameterName, checkItems);

	/// <summary>Throws where <paramref name="value"/> is <c>null</c>; see <see cref="NotNull"/>.</summary>
	public static void IfNull(object value, string parameterName = null) => NotNull(value, parameterName);

	/// <summary>Throws where <paramref name="value"/> is <c>null</c>; see <see cref="NotNull"/>.</summary>
	public static void Validate(object value, string parameterName, bool checkItems = false) => NotNull(value, parameterName, checkItems);

	/// <summary>Throws where <paramref name="value"/> is <c>null</c>; see <see cref="NotNull"/>.</summary>
	public static void Argument(object value, string parameterName, bool checkItems = false) => NotNull(value, parameterName, checkItems);

	/// <summary>Throws where <paramref name="value"/> is <c>null</c>; see <see cref="NotNull"/>.</summary>
	public static void ArgumentNotNull(object value, string parameterName, bool checkItems = false) => NotNull(value, parameterName, checkItems);

	/// <summary>Throws where <paramref name="value"/> is <c>null</c>; see <see cref="NotNull"/>.</summary>
	public static void AgainstNullArgument(object value, string parameterName) => NotNull(value, parameterName);

	/// <summary>Throws where <paramref name="value"/> is <c>null</c>; see <see cref="NotNull"/>.</summary>
	public static void IsNotNullable(object value, string parameterName, bool checkItems = false) => NotNull(value, parameterName, checkItems);

	/// <summary>Throws where <paramref name="value"/> is <c>null</c>; see <see cref="NotNull"/>.</summary>
	public static void VerifyNotNull(object value, string parameterName, bool checkItems = false) => NotNull(value, parameterName, checkItems);

	/// <summary>Throws where <paramref name="value"/> is <c>null</c> or empty; see <see cref="NotNullOrEmpty"/>.</summary>
	public static void NotEmpty(IEnumerable value, string parameterName) => NotNullOrEmpty(value, parameterName);

	/// <summary>Throws where <paramref name="value"/> is <c>null</c> or empty; see <see cref="NotNullOrEmpty"/>.</summary>
	public static void ArgumentNonEmpty(IEnumerable value, string parameterName) => NotNullOrEmpty(value, parameterName);

	/// <summary>Throws where <paramref name="value"/> is <c>null</c>, empty or white space; see <see cref="NotNullOrEmpty"/>.</summary>
	public static void NotNullOrWhiteSpace(string value, string parameterName) => NotNullOrEmpty(value, parameterName, false);

	/// <summary>Throws where <paramref name="value"/> is out of range; see <see cref="InRange"/>.</summary>
	public static void Validate<T>(T value, string parameterName, T minimum, T maximum) where T : IComparable<T> => InRange(value, parameterName, minimum, maximum);

	/// <summary>Throws where <paramref name="value"/> is out of range; see <see cref="InRange"/>.</summary>
	public static void Range<T>(T value, string parameterName, T minimum, T maximum) where T : IComparable<T> => InRange(value, parameterName, minimum, maximum);

	/// <summary>Throws where <paramref name="value"/> is out of range; see <see cref="InRange"/>.</summary>
	public static void Index<T>(T value, string parameterName, T minimum, T maximum) where T : IComparable<T> => InRange(value, parameterName, minimum, maximum);

	/// <summary>Throws where <paramref name="value"/> is out of range; see <see cref="InRange"/>.</summary>
	public static void Against<T>(T value, string parameterName, T minimum, T maximum) where T : IComparable<T> => InRange(value, parameterName, minimum, maximum);

	/// <summary>Throws where <paramref name="value"/> is out of range; see <see cref="InRange"/>.</summary>
	public static void ArgumentInRange<T>(T value, string parameterName, T minimum, T maximum) where T : IComparable<T> => InRange(value, parameterName, minimum, maximum);

	/// <summary>Throws where a buffer size is not positive; see <see cref="InRange"/>.</summary>
	public static void ValidateBufferSize(int bufferSize, string parameterName) => InRange(bufferSize, parameterName, 1, int.MaxValue);
}
