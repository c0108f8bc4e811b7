/*
 * Immutable pair of a first and a second value, compared and hashed through their types' default
 * equality comparers, so two separate instances with equal contents are equal and share a hash.
 * ToString formats both values' text using a pattern fetched from the string table.
 */
using System;

internal sealed class Pair4<T0, T1>
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly T0 first;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly T1 second;

    [System.Diagnostics.DebuggerHidden]
    public Pair4(T0 first, T1 second)
    {
        this.first = first;
        this.second = second;
    }

    public T0 GetFirst()
    {
        return this.first;
    }

    public T1 GetSecond()
    {
        return this.second;
    }

    [System.Diagnostics.DebuggerHidden]
    public override bool Equals(object obj)
    {
        // Because the class is sealed, the cast succeeds only for Pair4 with identical type
        // arguments; null or any other type yields false.
        Pair4<T0, T1> other = obj as Pair4<T0, T1>;
        return object.ReferenceEquals(this, other) || (other != null && System.Collections.Generic.EqualityComparer<T0>.Default.Equals(this.first, other.first) && System.Collections.Generic.EqualityComparer<T1>.Default.Equals(this.second, other.second));
    }

    [System.Diagnostics.DebuggerHidden]
    public override int GetHashCode()
    {
        // The seed and multiplier make the hash order-sensitive, so (a, b) and (b, a) usually hash
        // differently.
        return ((-1320758753 + System.Collections.Generic.EqualityComparer<T0>.Default.GetHashCode(this.first)) * -1521134295 + System.Collections.Generic.EqualityComparer<T1>.Default.GetHashCode(this.second));
    }

    [System.Diagnostics.DebuggerHidden]
    public override string ToString()
    {
        string format = StringTable.GetString(-305627422);
        object[] args = new object[2];
        T0 firstValue = this.first;
        // A null component becomes a null format argument, shown as empty text.
        args[0] = (object)firstValue != null ? firstValue.ToString() : null;
        T1 secondValue = this.second;
        args[1] = (object)secondValue != null ? secondValue.ToString() : null;
        return string.Format((IFormatProvider)null, format, args);
    }
}
