using System;
using System.Reflection;

internal static partial class DelegateBinder
{
    /// <summary>
    /// Creates a delegate of the type given for the method given, bound to <paramref name="target"/>
    /// (<c>null</c> for a static method, or for an instance method whose delegate takes the instance first).
    /// </summary>
    internal static TDelegate CreateIDelegate<TDelegate>(object target, MethodInfo method)
        where TDelegate : Delegate
    {
        ArgumentGuard.IfNull(method, nameof(method));

        return (TDelegate)Delegate.CreateDelegate(typeof(TDelegate), target, method);
    }
}
