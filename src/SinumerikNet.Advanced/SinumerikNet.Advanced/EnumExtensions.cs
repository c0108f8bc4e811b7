/*
 * Gets an enum value's declared name, or null when no member has that value; the non-generic
 * overload rejects a null value first.
 */
using System;

internal static class EnumExtensions
{
	public static String GetEnumName(this Enum value)
	{
		ArgumentGuard.NotNull(value, StringTable.GetString(-305629073), false);
		return Enum.GetName(value.GetType(), value);
	}

	public static String GetEnumName<TEnum>(this TEnum value) where TEnum : struct, Enum
	{
		return Enum.GetName<TEnum>(value);
	}
}
