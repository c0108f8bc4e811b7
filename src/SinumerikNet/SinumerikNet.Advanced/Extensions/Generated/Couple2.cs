/*
 * Immutable two-value holder with value equality, where each component is compared and hashed
 * through its type's default equality comparer. ToString fills a format taken from the string
 * table with both values' text.
 */
using System;

internal sealed class Couple2<T0, T1>
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly T0 left;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly T1 right;

    [System.Diagnostics.DebuggerHidden]
    public Couple2(T0 left, T1 right)
    {
        this.left = left;
        this.right = right;
    }

    public T0 GetLeft()
    {
        return this.left;
    }

    public T1 GetRight()
    {
        return this.right;
    }

    [System.Diagnostics.DebuggerHidden]
    public override bool Equals(object obj)
    {
        // The class is sealed, so only another Couple2 with the same type arguments can match; any
        // other object, or null, makes other null and the result false.
        Couple2<T0, T1> other = obj as Couple2<T0, T1>;
        return object.ReferenceEquals(this, other) || (other != null && System.Collections.Generic.EqualityComparer<T0>.Default.Equals(this.left, other.left) && System.Collections.Generic.EqualityComparer<T1>.Default.Equals(this.right, other.right));
    }

    [System.Diagnostics.DebuggerHidden]
    public override int GetHashCode()
    {
        // Left's hash is added to a seed and multiplied before right's is added, so swapping the
        // two values normally changes the hash.
        return ((449845764 + System.Collections.Generic.EqualityComparer<T0>.Default.GetHashCode(this.left)) * -1521134295 + System.Collections.Generic.EqualityComparer<T1>.Default.GetHashCode(this.right));
    }

    [System.Diagnostics.DebuggerHidden]
    public override string ToString()
    {
        string format = StringTable.GetString(-305627355);
        object[] args = new object[2];
        T0 leftValue = this.left;
        // A null value is passed as a null argument, which string.Format renders as empty text.
        args[0] = (object)leftValue != null ? leftValue.ToString() : null;
        T1 rightValue = this.right;
        args[1] = (object)rightValue != null ? rightValue.ToString() : null;
        // A null provider makes the formatting use the current culture.
        return string.Format((IFormatProvider)null, format, args);
    }
}
