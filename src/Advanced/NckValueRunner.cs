using System;
using System.Collections.Generic;
using System.Linq;
using Sinumerik.Advanced;

/// <summary>
/// Runs the actions associated with a set of values.
/// </summary>
internal static class NckValueRunner
{
    /// <summary>
    /// Invokes the action of each value; if one fails, the fallback actions of the remaining values are invoked.
    /// </summary>
    /// <param name="values">The values.</param>
    public static void InvokeAll(IEnumerable<INckValue> values)
    {
        ArgumentGuard.ThrowIfNull(values, StringTable.GetString(-305631856), false);
        INckValue?[] items = values.ToArray();
        int index = 0;

        try
        {
            for (; index < items.Length; index++)
            {
                GetAction(items[index])?.Invoke();
                items[index] = null;
            }
        }
        finally
        {
            // The failing item is skipped and never nulled; only items after it get their
            // fallback. After a full run index equals Length, so this loop adds nothing.
            index++;
            for (; index < items.Length; index++)
            {
                GetFallbackAction(items[index])?.Invoke();
                items[index] = null;
            }
        }
    }

    private static Action? GetFallbackAction(INckValue? value)
        => null;

    private static Action? GetAction(INckValue? value)
        => null;
}
