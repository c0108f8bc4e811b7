/*
 * Reads a definition text into a list of DefItem records plus header data: module type, directory,
 * and read and write access levels. It then turns those records into NckType descriptors. Every
 * Load and Parse overload funnels into ReadFile. The file-path and named-stream overloads
 * afterwards set the name, which ModuleType falls back on when no header supplied a type.
 * SystemPath and ToString combine the directory, module type and name, and CreateTypes numbers
 * definitions per area before asking each DefItem to build its type.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace Sinumerik.Advanced;
public class DefFile
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly List<DefItem> _definitions;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string _directory;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private NckModuleType? _moduleType;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string _name;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private NckAccessLevel? _readAccess;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private NckAccessLevel? _writeAccess;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly ReadOnlyCollection _readOnlyItems;

	private DefFile()
	{
		_definitions = new List<DefItem>();
		_readOnlyItems = new ReadOnlyCollection(_definitions);
	}

	public string Directory => _directory;

	public ReadOnlyCollection Items => _readOnlyItems;

	public NckModuleType? ModuleType
	{
		get
		{
			NckModuleType? moduleType = _moduleType;
			if (!moduleType.HasValue && _name != null)
			{
				// For the name "A_B.C", the candidates are tried in the order "A_B", "C", "A",
				// "B.C". The first one NckModuleTypes accepts is stored in _moduleType and reused
				// on later calls.
				IEnumerable<string> parts = _name.Split(new char[1] { '.' }, StringSplitOptions.RemoveEmptyEntries).Concat(_name.Split(new char[1] { '_' }, StringSplitOptions.RemoveEmptyEntries));
				foreach (string value in parts)
				{
					if (NckModuleTypes.TryGetType(value, out _moduleType))
					{
						break;
					}
				}
			}
			return _moduleType;
		}
	}

	public string Name => _name;

	public NckAccessLevel? ReadAccess => _readAccess;

	public string SystemPath
	{
		get
		{
			string text = Directory;
			NckModuleType? moduleType = ModuleType;
			// When either the directory or the module type is missing, the directory (possibly
			// null) is returned unchanged.
			if (text != null && moduleType.HasValue)
			{
				string @string = NckModuleTypes.GetString(moduleType.Value);
				text = $"{StringTable.GetString(-305639952)}{text}{StringTable.GetString(-305639992)}{@string}{StringTable.GetString(-305639995)}";
			}
			return text;
		}
	}

	public NckAccessLevel? WriteAccess => _writeAccess;

	public static DefFile Load(string filePath)
	{
		ArgumentGuard.NotNull(filePath, StringTable.GetString(-305639982));
		// The full path is resolved first, so a relative path is taken against the current
		// directory, and the name assigned below comes from the resolved path.
		filePath = Path.GetFullPath(filePath);
		if (!File.Exists(filePath))
		{
			throw new FileNotFoundException(StringTable.GetString(-305640925), filePath);
		}
		using FileStream fileStream = File.OpenRead(filePath);
		DefFile result = Load(fileStream);
		result._name = Path.GetFileNameWithoutExtension(filePath);
		return result;
	}

	public static DefFile Load(Stream stream)
	{
		ArgumentGuard.NotNull(stream, StringTable.GetString(-305640907), false);
		using StreamReader reader = new StreamReader(stream);
		return ReadFile(reader);
	}

	public static DefFile Load(Stream stream, string name)
	{
		ArgumentGuard.NotNull(stream, StringTable.GetString(-305640907), false);
		ArgumentGuard.NotNull(name, StringTable.GetString(-305634116));
		// The name is set after loading because ReadFile never assigns it.
		DefFile result = Load(stream);
		result._name = name;
		return result;
	}

	public static DefFile Parse(string data)
	{
		ArgumentGuard.NotNull(data, StringTable.GetString(-305634438));
		using StringReader @string = new StringReader(data);
		return ReadFile(@string);
	}

	public static bool TryParse(string data, out DefFile file)
	{
		// Null or empty input returns false without parsing, and any exception thrown by Parse is
		// swallowed and also yields false.
		file = null;
		if (!string.IsNullOrEmpty(data))
		{
			try
			{
				file = Parse(data);
			}
			catch
			{
				return false;
			}
		}
		return file != null;
	}

	private static DefFile ReadFile(TextReader reader)
	{
		DefFile defFile = new DefFile();
		string text = reader.ReadLine()?.TrimStart();
		while (text != null)
		{
			// A line equal to the terminator string, compared case-insensitively, ends reading,
			// and any lines after it are ignored.
			if (text.EqualsIgnoreCase(StringTable.GetString(-305640960)))
			{
				break;
			}
			if (DefItem.TryParse(text, out var item))
			{
				defFile._definitions.Add(item);
			}
			else if (text.Length > 1 && defFile._definitions.Count == 0)
			{
				if (text[0] == '%')
				{
					TryParseModuleType(text, out defFile._moduleType);
				}
				else if (text[0] == ';' && text[1] == '$')
				{
					TryParseDirectory(text, out defFile._directory);
				}
				else if (text[0] == 'A' && text[1] == 'P' && text.Length > 3)
				{
					if (text[2] == 'R')
					{
						TryParseAccessLevel(text, out defFile._readAccess);
					}
					else if (text[2] == 'W')
					{
						TryParseAccessLevel(text, out defFile._writeAccess);
					}
				}
			}
			text = reader.ReadLine()?.TrimStart();
		}
		return defFile;
	}

	private static bool TryParseAccessLevel(string value, out NckAccessLevel? level)
	{
		level = null;
		int num = value.IndexOf(StringTable.GetString(-305630113));
		if (num != -1)
		{
			// The text starting one character past the separator's position must parse as an int
			// that is a defined NckAccessLevel; otherwise level stays null.
			value = value.Substring(num + 1);
			if (int.TryParse(value, out var result) && Enum.IsDefined(typeof(NckAccessLevel), result))
			{
				level = (NckAccessLevel)result;
			}
		}
		return level.HasValue;
	}

	private static bool TryParseDirectory(string value, out string directory)
	{
		directory = null;
		int num = value.IndexOf('=');
		if (num != -1)
		{
			int num2 = value.IndexOf(';', num + 1);
			if (num2 == -1)
			{
				directory = value.Substring(num + 1);
			}
			else
			{
				// For ";$X=/abc;rest", '=' is at 3 and ';' at 8, so length 4 takes "/abc". Trim
				// and TrimStart('/') then turn it into "abc".
				int length = num2 - 1 - num;
				directory = value.Substring(num + 1, length);
			}
			directory = directory.Trim().TrimStart('/');
		}
		return directory != null;
	}

	private static bool TryParseModuleType(string value, out NckModuleType? type)
	{
		type = null;
		// The upper-cased parts between underscores are tried in order, and the first one
		// NckModuleTypes accepts wins.
		string[] array = value.ToUpperInvariant().Split(new char[1] { '_' }, StringSplitOptions.RemoveEmptyEntries);
		string[] array2 = array;
		foreach (string value2 in array2)
		{
			if (NckModuleTypes.TryGetType(value2, out type))
			{
				break;
			}
		}
		return type.HasValue;
	}

	public IEnumerable<NckType> CreateTypes()
	{
		NckModuleType? moduleType = ModuleType;
		if (moduleType.HasValue)
		{
			return CreateTypes(moduleType.Value);
		}
		// Without a module type from the header or the name, nothing can be addressed, so an empty
		// array is returned.
		return Array.Empty<NckType>();
	}

	public IEnumerable<NckType> CreateTypes(NckModuleType moduleType)
	{
		List<NckType> list = new List<NckType>();
		int num = 1;
		int num2 = 1;
		foreach (DefItem definition in _definitions)
		{
			int num3 = 1;
			_ = definition.Dimensions;
			// NCK and channel definitions have separate counters starting at 1, and other areas
			// always get 1. Counters advance even for skipped items, so Nck, Channel, hidden Nck,
			// Nck get 1, 1, 2 (not emitted), 3.
			if (definition.Area == NckAreas.Nck)
			{
				num3 = num++;
			}
			else if (definition.Area == NckAreas.Channel)
			{
				num3 = num2++;
			}
			if (!definition.IsSkipped())
			{
				NckRange empty = NckRange.Empty;
				// Items with dimensions get the three-argument range ending in 1, and scalar items
				// get the two-argument form.
				empty = ((definition.Dimensions.Count != 0) ? new NckRange(1, num3, 1) : new NckRange(1, num3));
				list.Add(definition.CreateType(moduleType, empty));
			}
		}
		return list.ToArray();
	}

	public override string ToString()
	{
		string systemPath = SystemPath;
		// With neither a name nor a system path, the default object text is returned; otherwise
		// the available parts are combined.
		if (_name == null && systemPath == null)
		{
			return base.ToString();
		}
		if (_name == null)
		{
			return StringTable.GetString(-305632086) + systemPath + StringTable.GetString(-305632086);
		}
		if (systemPath == null)
		{
			return _name;
		}
		return _name + StringTable.GetString(-305640930) + systemPath + StringTable.GetString(-305640940);
	}
}
