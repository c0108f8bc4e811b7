using System;
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class Couple<T0, T1>
{
	[DebuggerHidden]
	public Couple(T0 first, T1 second)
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
		Couple<T0, T1> other = obj as Couple<T0, T1>;
		if (object.ReferenceEquals(this, other))
		{
			return true;
		}
		return other != null && EqualityComparer<T0>.Default.Equals(first, other.first) && EqualityComparer<T1>.Default.Equals(second, other.second);
	}

	[DebuggerHidden]
	public override int GetHashCode()
	{
		int hash = 2115579667 + EqualityComparer<T0>.Default.GetHashCode(first);
		return hash * -1521134295 + EqualityComparer<T1>.Default.GetHashCode(second);
	}

	[DebuggerHidden]
	public override string ToString()
	{
		string format = StringTable.GetString(-305627618);
		object firstText = first != null ? first.ToString() : null;
		object secondText = second != null ? second.ToString() : null;
		return string.Format(null, format, firstText, secondText);
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly T0 first;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly T1 second;
}
