using System.Collections.Generic;
using System.Diagnostics;

internal sealed class Triple<T0, T1, T2>
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly T0 m_Item1;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly T1 m_Item2;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly T2 m_Item3;

	[DebuggerHidden]
	public Triple(T0 first, T1 second, T2 third)
	{
		m_Item1 = first;
		m_Item2 = second;
		m_Item3 = third;
	}

	public T0 GetFirst()
	{
		return m_Item1;
	}

	public T1 GetSecond()
	{
		return m_Item2;
	}

	public T2 GetThird()
	{
		return m_Item3;
	}

	[DebuggerHidden]
	public override bool Equals(object obj)
	{
		Triple<T0, T1, T2> other = obj as Triple<T0, T1, T2>;
		if ((object)this != other)
		{
			if (other != null && EqualityComparer<T0>.Default.Equals(m_Item1, other.m_Item1) && EqualityComparer<T1>.Default.Equals(m_Item2, other.m_Item2))
			{
				return EqualityComparer<T2>.Default.Equals(m_Item3, other.m_Item3);
			}
			return false;
		}
		return true;
	}

	[DebuggerHidden]
	public override int GetHashCode()
	{
		return ((-1963049023 + EqualityComparer<T0>.Default.GetHashCode(m_Item1)) * -1521134295 + EqualityComparer<T1>.Default.GetHashCode(m_Item2)) * -1521134295 + EqualityComparer<T2>.Default.GetHashCode(m_Item3);
	}

	[DebuggerHidden]
	public override string ToString()
	{
		return string.Format(null, StringTable.GetString(-305627240), new object[3]
		{
			m_Item1?.ToString(),
			m_Item2?.ToString(),
			m_Item3?.ToString()
		});
	}
}
