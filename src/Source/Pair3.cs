using System;
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class Pair3<T0, T1>
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly T0 first;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly T1 second;
  [DebuggerHidden]
  public Pair3(T0 a, T1 b)
  {
    first = a;
    second = b;
  }
  public T0 First()
  {
    return first;
  }
  public T1 Second()
  {
    return second;
  }
  [DebuggerHidden]
  public override bool Equals(object a)
  {
    Pair3<T0, T1> that = a as Pair3<T0, T1>;
    return object.ReferenceEquals(this, that) || that != null && EqualityComparer<T0>.Default.Equals(first, that.first) && EqualityComparer<T1>.Default.Equals(second, that.second);
  }
  [DebuggerHidden]
  public override int GetHashCode()
  {
    return (-1257416395 + EqualityComparer<T0>.Default.GetHashCode(first)) * -1521134295 + EqualityComparer<T1>.Default.GetHashCode(second);
  }
  [DebuggerHidden]
  public override string ToString()
  {
    return string.Format(null, StringTable.GetString(-305627473), new object[]
    {
        first == null ? ((string)null) : first.ToString(),
        second == null ? ((string)null) : second.ToString()
    });
  }
}
