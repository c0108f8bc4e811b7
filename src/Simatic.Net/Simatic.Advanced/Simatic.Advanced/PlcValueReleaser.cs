using System.Collections.Generic;
using Simatic.Advanced;

/// <summary>
/// Ends the hold of a <see cref="PlcConnectionLock"/> on its values, after the lock of the connection has been released.
/// </summary>
internal static class PlcValueReleaser
{
    /// <summary>
    /// Releases the values held by the lock. The values ended their batch (<c>EndInit</c>) inside the lock; nothing
    /// else is held for them, so releasing only checks the argument.
    /// </summary>
    /// <param name="values">The values held by the lock.</param>
    public static void Release(IEnumerable<IPlcValue> values)
    {
        ArgumentGuard.NotNull(values, nameof(values), false);
    }
}
