/*
 * Represents one definition line. A regex splits the line into area, pre-run-stop, type, length,
 * name and dimension groups, and FromGroups validates them, returning null on any rule violation.
 * Parse turns that null into a FormatException while TryParse reports false, and both keep the raw
 * line in OriginalString. CreateType maps the item to an NckType for a given module type and
 * range, and ToString rebuilds a definition line from the parsed fields.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Text.RegularExpressions;

namespace Sinumerik.Advanced;
public class DefItem
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly ItemRegex _regex = new ItemRegex();

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private NckArea _area;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private List<int> _dimensions;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool _hide;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private NckName _name;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string _originalString;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private NckPreRunStop _preRunStop;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private NckTypeCode _typeCode;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int _typeLength;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly ReadOnlyCollection<int> _readOnlyDimensions;

	private DefItem()
	{
		_originalString = string.Empty;
		_preRunStop = NckPreRunStop.None;
		_dimensions = new List<int>();
		_readOnlyDimensions = new ReadOnlyCollection<int>(_dimensions);
		// The value -1 marks that no explicit length was given, since only String items receive a
		// length.
		_typeLength = -1;
	}

	public NckArea Area => _area;

	public ReadOnlyCollection<int> Dimensions => _readOnlyDimensions;

	public NckPreRunStop PreRunStop => _preRunStop;

	public NckTypeCode TypeCode => _typeCode;

	public int TypeLength => _typeLength;

	public NckName Name => _name;

	public string OriginalString => _originalString;

	/// <summary>
	/// This flag is set for the two type keywords TryParseTypeCode marks as hidden.
	/// DefFile.CreateTypes omits such items but still counts them.
	/// </summary>
	internal bool IsSkipped()
	{
		return _hide;
	}

	public static DefItem Parse(string value)
	{
		DefItem defItem = null;
		GroupCollection groupCollection = null;
		// Unmatched input leaves the group collection null, which ends in the FormatException
		// below.
		if (_regex.IsMatch(value))
		{
			groupCollection = _regex.Match(value).Groups;
		}
		if (groupCollection != null)
		{
			defItem = FromGroups(groupCollection);
		}
		if (defItem == null)
		{
			throw new FormatException(StringTable.GetString(-305640861));
		}
		defItem._originalString = value;
		return defItem;
	}

	public static bool TryParse(string value, out DefItem item)
	{
		item = null;
		bool result = true;
		GroupCollection groupCollection = null;
		if (_regex.IsMatch(value))
		{
			groupCollection = _regex.Match(value).Groups;
		}
		else
		{
			result = false;
		}
		if (groupCollection != null)
		{
			item = FromGroups(groupCollection);
			if (item != null)
			{
				item._originalString = value;
			}
		}
		return result && item != null;
	}

	private static DefItem FromGroups(GroupCollection groups)
	{
		DefItem defItem = new DefItem();
		NckArea nckArea = NckAreas.Area(groups[ItemRegex.AreaGroup].Value);
		// An unknown area rejects the whole line.
		if (nckArea == null)
		{
			return null;
		}
		defItem._area = nckArea;
		// The pre-run-stop part is optional, and unrecognised or empty text keeps the
		// NckPreRunStop.None set by the constructor.
		if (TryParsePreRunStop(groups[ItemRegex.PreRunStopGroup].Value, out var preRunStop))
		{
			defItem._preRunStop = preRunStop.Value;
		}
		// A failed type lookup is accepted only for the hidden keywords; the item then keeps the
		// default type code and is flagged as skipped.
		if (!TryParseTypeCode(groups[ItemRegex.TypeGroup].Value, out var hide, out var typeCode))
		{
			if (!hide)
			{
				return null;
			}
			defItem._hide = hide;
		}
		if (typeCode.HasValue)
		{
			defItem._typeCode = typeCode.Value;
		}
		if (int.TryParse(groups[ItemRegex.LengthGroup].Value, out var result))
		{
			// A length is allowed only on String items, so a length on any other type, hidden ones
			// included, rejects the line.
			if (!typeCode.HasValue || typeCode != NckTypeCode.String)
			{
				return null;
			}
			defItem._typeLength = result;
		}
		string value = groups[ItemRegex.NameGroup].Value;
		if (string.IsNullOrEmpty(value))
		{
			return null;
		}
		defItem._name = (NckName)value;
		string[] array = groups[ItemRegex.DimensionsGroup].Value.Split(new char[1] { ',' }, StringSplitOptions.RemoveEmptyEntries);
		string[] array2 = array;
		// The input "3,4" yields dimensions [3, 4], and an empty group yields none. A part that is
		// not an int, exceeds short.MaxValue, or comes third as in "1,2,3" rejects the line.
		foreach (string text in array2)
		{
			if (!int.TryParse(text, out result))
			{
				return null;
			}
			if (result > short.MaxValue)
			{
				return null;
			}
			defItem._dimensions.Add(result);
			if (defItem._dimensions.Count > 2)
			{
				return null;
			}
		}
		return defItem;
	}

	private static bool TryParsePreRunStop(string value, out NckPreRunStop? preRunStop)
	{
		preRunStop = null;
		// Keywords are compared case-insensitively. Only three values are recognised, and anything
		// else leaves preRunStop null.
		if (value.EqualsIgnoreCase(StringTable.GetString(-305640871)))
		{
			preRunStop = NckPreRunStop.Read;
		}
		else if (value.EqualsIgnoreCase(StringTable.GetString(-305640874)))
		{
			preRunStop = NckPreRunStop.Write;
		}
		else if (value.EqualsIgnoreCase(StringTable.GetString(-305640797)))
		{
			preRunStop = NckPreRunStop.ReadWrite;
		}
		return preRunStop.HasValue;
	}

	private static bool TryParseTypeCode(string value, out bool hide, out NckTypeCode? typeCode)
	{
		hide = false;
		typeCode = null;
		// Each recognised keyword maps to one type code, except two that set hide and leave
		// typeCode null, which makes the method return false.
		if (value.EqualsIgnoreCase(StringTable.GetString(-305640769)))
		{
			typeCode = NckTypeCode.Boolean;
		}
		else if (value.EqualsIgnoreCase(StringTable.GetString(-305640780)))
		{
			typeCode = NckTypeCode.Char;
		}
		else if (value.EqualsIgnoreCase(StringTable.GetString(-305640831)))
		{
			typeCode = NckTypeCode.DInt;
		}
		else if (value.EqualsIgnoreCase(StringTable.GetString(-305640801)))
		{
			typeCode = NckTypeCode.Double;
		}
		else if (value.EqualsIgnoreCase(StringTable.GetString(-305640812)))
		{
			hide = true;
		}
		else if (value.EqualsIgnoreCase(StringTable.GetString(-305640735)))
		{
			hide = true;
		}
		else if (value.EqualsIgnoreCase(StringTable.GetString(-305640707)))
		{
			typeCode = NckTypeCode.String;
		}
		return typeCode.HasValue;
	}

	public NckType CreateType(NckModuleType moduleType, NckRange range)
	{
		NckArea area = _area;
		// The address combines the area's module for the given module type with the supplied
		// range, and the byte order comes from the area's Endianess.
		NckAddress nckAddress = new NckAddress(area.Module(moduleType), range);
		return NckType.Of(_typeCode, area.Endianess, nckAddress, _name, _typeLength, _dimensions);
	}

	public override string ToString()
	{
		// The area's short name is preferred, with its full name as fallback, and is upper-cased.
		string text = (_area.ShortName ?? _area.Name).ToUpperInvariant();
		string text2 = string.Empty;
		if (_preRunStop == NckPreRunStop.Read)
		{
			text2 = StringTable.GetString(-305640760);
		}
		else if (_preRunStop == NckPreRunStop.Write)
		{
			text2 = StringTable.GetString(-305640764);
		}
		else if (_preRunStop == NckPreRunStop.ReadWrite)
		{
			text2 = StringTable.GetString(-305640752);
		}
		string text3 = string.Empty;
		if (_typeCode == NckTypeCode.Boolean)
		{
			text3 = StringTable.GetString(-305640769);
		}
		else if (_typeCode == NckTypeCode.Char)
		{
			text3 = StringTable.GetString(-305640780);
		}
		else if (_typeCode == NckTypeCode.DInt)
		{
			text3 = StringTable.GetString(-305640831);
		}
		else if (_typeCode == NckTypeCode.Double)
		{
			text3 = StringTable.GetString(-305640801);
		}
		else if (_typeCode == NckTypeCode.String)
		{
			// String types embed their length, so a String item parsed with length 10 prints 10
			// inside its type token.
			text3 = $"{StringTable.GetString(-305640669)}{_typeLength}{StringTable.GetString(-305628735)}";
		}
		else
		{
			// Any type code not listed above prints one fixed fallback token.
			text3 = StringTable.GetString(-305640643);
		}
		string text4 = string.Empty;
		if (_dimensions.Count > 0)
		{
			// Dimensions are printed in order, joined by a separator, and the whole list is
			// wrapped in delimiters.
			for (int i = 0; i < _dimensions.Count; i++)
			{
				if (i > 0)
				{
					text4 += StringTable.GetString(-305636427);
				}
				text4 += $"{_dimensions[i]}";
			}
			text4 = StringTable.GetString(-305636517) + text4 + StringTable.GetString(-305628735);
		}
		return $"{StringTable.GetString(-305640697)}{text}{StringTable.GetString(-305630113)}{text2}{text3}{StringTable.GetString(-305630113)}{_name}{text4}";
	}
}
