using System;
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class Pair<T0, T1>
{
	[DebuggerHidden]
	public Pair(T0 first, T1 second)
	{
		this.first = first;
		this.second = second;
	}

	public T0 GetFirst()
	{
		return first;
	}

	public T1 GetSecond()
	{
		return second;
	}

	[DebuggerHidden]
	public override bool Equals(object obj)
	{
		Pair<T0, T1> other = obj as Pair<T0, T1>;
		return object.ReferenceEquals(this, other) || (other != null && EqualityComparer<T0>.Default.Equals(first, other.first) && EqualityComparer<T1>.Default.Equals(second, other.second));
	}

	[DebuggerHidden]
	public override int GetHashCode()
	{
		return (-990995738 + EqualityComparer<T0>.Default.GetHashCode(first)) * -1521134295 + EqualityComparer<T1>.Default.GetHashCode(second);
	}

	[DebuggerHidden]
	public override string ToString()
	{
		string format = StringTable.GetString(-305627601);
		T0 firstValue = first;
		object obj = firstValue != null ? firstValue.ToString() : null;
		T1 secondValue = second;
		return string.Format(null, format, obj, (secondValue != null) ? secondValue.ToString() : null);
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly T0 first;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly T1 second;
}
