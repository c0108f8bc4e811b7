/*
 * Reads typed values from XML attribute or element text and returns defaultValue when the element,
 * attribute or text is missing. ParseValue unwraps Nullable<T> and converts according to the
 * target type.
 */
using System;
using System.Globalization;
using System.Xml.Linq;

internal static class XmlValueExtensions
{
	public static T GetAttributeValue<T>(this XElement element, XName name, T defaultValue)
	{
		if (element == null)
		{
			return defaultValue;
		}
		XAttribute xattribute = element.Attribute(name);
		if (xattribute == null)
		{
			return defaultValue;
		}
		String text = xattribute.Value;
		if (text == null)
		{
			return defaultValue;
		}
		return XmlValueExtensions.ParseValue<T>(text, defaultValue);
	}

	public static T GetElementValue<T>(this XElement element, T defaultValue)
	{
		if (element == null)
		{
			return defaultValue;
		}
		String text = element.Value;
		if (text == null)
		{
			return defaultValue;
		}
		return XmlValueExtensions.ParseValue<T>(text, defaultValue);
	}

	private static T ParseValue<T>(String text, T defaultValue)
	{
		Type type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
		if (type == typeof(String))
		{
			return (T)(object)StringExtensions.TrimOrEmpty(text);
		}
		if (type.IsEnum)
		{
			// IsDefined matches names case-sensitively, so "red" for a member named Red, or
			// numeric text, returns defaultValue.
			if (Enum.IsDefined(type, text))
			{
				return (T)((Object)Enum.Parse(type, text, true));
			}
			return defaultValue;
		}
		else
		{
			if (type == typeof(Guid))
			{
				// Text that is not a valid Guid makes the constructor throw FormatException
				// instead of falling back to defaultValue.
				return (T)(object)new Guid(text);
			}
			// Parses with the invariant culture, so "1.5" reads as 1.5 on any machine. Text that
			// does not convert throws rather than returning defaultValue.
			return (T)Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
		}
	}
}
