/*
 * Builds a readable name for a type, recursing into generic arguments. The backtick arity suffix
 * is cut off, e.g. "Dictionary`2" becomes "Dictionary". The arguments' own names are then appended
 * between opening, separator and closing strings from StringTable. A non-generic type returns its
 * plain Name.
 */
using System;

internal static class TypeNameExtensions
{
	public static String ToTypeName(this Type type)
	{
		ArgumentGuard.NotNull(type, StringTable.GetString(-305632620), false);
		String text = type.Name;
		if (type.IsGenericType)
		{
			Int32 num = text.IndexOf('`');
			if (num != -1)
			{
				text = text.Substring(0, num);
			}
			text += StringTable.GetString(-305503271);
			Type[] genericArguments = type.GetGenericArguments();
			for (Int32 i = 0; i < genericArguments.Length; i++)
			{
				if (i > 0)
				{
					text += StringTable.GetString(-305636427);
				}
				text += TypeNameExtensions.ToTypeName(genericArguments[i]);
			}
			text += StringTable.GetString(-305503279);
		}
		return text;
	}
}
