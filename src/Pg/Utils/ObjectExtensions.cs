/*
 * Small helpers on any object: a pass-through Identity, string conversion that accepts null in
 * either invariant or current culture, and a null guard that delegates to Guard.NotNull.
 */
using System;
using System.Runtime.CompilerServices;

internal static class ObjectExtensions
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static T Identity<T>(this T instance) => instance;

    [System.Diagnostics.DebuggerStepThrough]
    public static string ToInvariantString(this object obj)
    {
        if (obj is null)
        {
            // A null object yields an empty string rather than an exception.
            return string.Empty;
        }

        // Formatting stays the same on every machine: 1.5 becomes "1.5" even where the current
        // culture would write "1,5".
        return Convert.ToString(obj, System.Globalization.CultureInfo.InvariantCulture);
    }

    [System.Diagnostics.DebuggerStepThrough]
    public static string ToCurrentCultureString(this object obj)
    {
        if (obj is null)
        {
            return string.Empty;
        }

        return Convert.ToString(obj, System.Globalization.CultureInfo.CurrentCulture);
    }

    /// <summary>Throws an <see cref="ArgumentNullException"/> where <paramref name="obj"/> is <c>null</c>; see <see cref="Guard.NotNull"/>.</summary>
    [System.Diagnostics.DebuggerStepThrough]
    public static void ThrowIfNull(this object obj, string parameterName, bool checkItems = false) => Guard.NotNull(obj, parameterName, checkItems);
}
