using System.Collections.Generic;
using System.Diagnostics;

internal sealed class Couple3<T0, T1>
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly T0 m_Item1;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly T1 m_Item2;

	[DebuggerHidden]
	public Couple3(T0 first, T1 second)
	{
		m_Item1 = first;
		m_Item2 = second;
	}

	public T0 GetFirst()
	{
		return m_Item1;
	}

	public T1 GetSecond()
	{
		return m_Item2;
	}

	[DebuggerHidden]
	public override bool Equals(object obj)
	{
		Couple3<T0, T1> other = obj as Couple3<T0, T1>;
		if ((object)this != other)
		{
			if (other != null && EqualityComparer<T0>.Default.Equals(m_Item1, other.m_Item1))
			{
				return EqualityComparer<T1>.Default.Equals(m_Item2, other.m_Item2);
			}
			return false;
		}
		return true;
	}

	[DebuggerHidden]
	public override int GetHashCode()
	{
		return (108047622 + EqualityComparer<T0>.Default.GetHashCode(m_Item1)) * -1521134295 + EqualityComparer<T1>.Default.GetHashCode(m_Item2);
	}

	[DebuggerHidden]
	public override string ToString()
	{
		return string.Format(null, StringTable.GetString(-305627327), new object[2]
		{
			m_Item1?.ToString(),
			m_Item2?.ToString()
		});
	}
}
