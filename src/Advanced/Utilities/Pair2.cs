using System.Collections.Generic;
using System.Diagnostics;

/// <summary>
/// Represents a 2-element (pair) tuple.
/// </summary>
/// <typeparam name="T0">
/// The type of the pair's first component.
/// </typeparam>
/// <typeparam name="T1">
/// The type of the pair's second component.
/// </typeparam>
internal sealed class Pair2<T0, T1>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly T0 first;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly T1 second;

    [DebuggerHidden]
    public Pair2(T0 first, T1 second)
    {
        this.first = first;
        this.second = second;
    }

    public T0 First() => this.first;
    public T1 Second() => this.second;

    /// <summary>
    /// Reference equality short-circuits; otherwise both components go through their default
    /// comparers, so two null components count as equal.
    /// </summary>
    [DebuggerHidden]
    public override bool Equals(object? obj) => (obj is Pair2<T0, T1> obj2) && (this == obj2 || ((EqualityComparer<T0>.Default.Equals(this.first, obj2.first) && EqualityComparer<T1>.Default.Equals(this.second, obj2.second))));

    /// <summary>
    /// Combines both component hashes, so pairs that are equal under Equals always hash alike.
    /// </summary>
    [DebuggerHidden]
    public override int GetHashCode() => (1154523424 + EqualityComparer<T0>.Default.GetHashCode(this.first)) * -1521134295 + EqualityComparer<T1>.Default.GetHashCode(this.second);

    /// <summary>
    /// A null provider formats with the current culture, and a null component appears as empty
    /// text.
    /// </summary>
    [DebuggerHidden]
    public override string ToString() => string.Format(null, StringTable.GetString(-305627530), new object?[]
    {
            this.first?.ToString(),
            this.second?.ToString()
    });
}
