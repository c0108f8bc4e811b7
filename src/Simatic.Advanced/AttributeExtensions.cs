using System;
using System.Reflection;

/// <summary>
/// Reads custom attributes of members.
/// </summary>
internal static class AttributeExtensions
{
    /// <summary>
    /// Returns the attribute of the specified type on the member, or <see langword="null"/> if there is none.
    /// </summary>
    public static T GetAttribute<T>(MemberInfo member) where T : Attribute
    {
        ArgumentGuard.NotNull(member, "member", false);
        return (T)Attribute.GetCustomAttribute(member, typeof(T), true);
    }

    /// <summary>
    /// Determines whether an attribute of the specified type is defined on the member.
    /// </summary>
    public static bool IsAttributeDefined<T>(MemberInfo member) where T : Attribute
    {
        ArgumentGuard.NotNull(member, "member", false);
        return Attribute.IsDefined(member, typeof(T), true);
    }
}
