/*
 * Parses one link definition line into a variable name, a protocol handler, an optional token,
 * connection settings, data format, endianness, communication type and timeout, and builds NCK
 * types or values from these. Parse and TryParse match the line against the link pattern and hand
 * its groups to FromGroups, which fills the fields and calls ParseConnection for the connection
 * part. Any conversion failure makes FromGroups return null, which Parse turns into a
 * FormatException. CreateType and CreateValue pick the NCK type from the parsed data format.
 * ToString returns the source line, or rebuilds one from the fields.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Sinumerik.Advanced {
	/// <summary>
	/// NSKLINK 定义
	/// </summary>
	public class NskLink {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _communicationType;
		/// <summary>
		/// Mode and type are the high and low bytes of the connection mode field; they stay 0x10
		/// and 0x00 when that field equals the fixed keyword.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private byte _connectMode;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private byte _connectType;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private NckTypeEndianness _dataEndianness;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private NckTypeCode _dataFormat;
		/// <summary>
		/// -1 means no explicit length; only a negative data format code sets a positive length.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _dataLength;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private NckVariableName _name;
		/// <summary>
		/// Empty until Parse or TryParse stores the matched line; ToString returns it when it is
		/// set.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _originalString;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _protocolHandler;
		/// <summary>
		/// Parsed as a byte, so only 0 to 255 are accepted.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _timeout;
		/// <summary>
		/// Stays null when the connection part has no '#'.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private NckToken _token;

		private NskLink() {
			// -1 marks that no string length was given, which makes CreateType and CreateValue
			// fall back to 255 characters for strings.
			_dataLength = -1;
			_originalString = string.Empty;
		}

		#region Static Fields

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private static readonly LinkPattern _skl_re = new LinkPattern();

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private static readonly AddressPattern _sklconnect_re = new AddressPattern();
		#endregion

		#region Properties

		/// <summary>
		/// 区域名称
		/// </summary>
		public string AreaName {
			get {
				return _name.Module.Area.Name;
			}
		}

		/// <summary>
		/// 模块名称
		/// </summary>
		public string ModuleName {
			get {
				return _name.Module.Name;
			}
		}

		/// <summary>
		/// 变量长度
		/// </summary>
		public int DataLength {
			get {
				return _dataLength;
			}
		}

		/// <summary>
		/// 数据大小端
		/// </summary>
		public NckTypeEndianness DataEndianness {
			get {
				return _dataEndianness;
			}
		}

		/// <summary>
		/// 变量格式
		/// </summary>
		public NckTypeCode DataFormat {
			get {
				return _dataFormat;
			}
		}

		/// <summary>
		/// 变量名称
		/// </summary>
		public NckName Name {
			get {
				return (NckName)_name.ToString();
			}
		}

		/// <summary>
		/// 原始链接的字符串
		/// </summary>
		public string OriginalString {
			get {
				return _originalString;
			}
		}

		/// <summary>
		/// 协议编码
		/// </summary>
		public int ProtocolHandler {
			get {
				return _protocolHandler;
			}
		}

		/// <summary>
		/// 超时时间
		/// </summary>
		public int Timeout {
			get {
				return _timeout;
			}
		}

		/// <summary>
		/// 令牌对象
		/// </summary>
		public NckToken Token {
			get {
				return _token;
			}
		}

		/// <summary>
		/// 变量名称
		/// </summary>
		public string VariableName {
			get {
				return _name.Value;
			}
		}

		#endregion

		#region Static methods

		/// <summary>
		/// 解析NSKLINK字符串
		/// </summary>
		/// <param name="value">NSKLINK字符串</param>
		/// <returns>NskLink 对象</returns>
		public static NskLink? Parse(string value) {
			NskLink? result = null;
			GroupCollection? groups = null;
			// Throws FormatException both when the line does not match and when a matched group
			// fails to convert.
			if (_skl_re.IsMatch(value)) {
				groups = _skl_re.Match(value).Groups;
			}
			if (groups != null) {
				result = FromGroups(groups);
			}
			if (result == null) {
				throw new FormatException(StringTable.GetString(-305559954));
			}
			result._originalString = value;
			return result;
		}

		/// <summary>
		/// 将链接的字符串解析返回NSKLINK定义对象
		/// </summary>
		/// <param name="value"></param>
		/// <param name="link"></param>
		/// <returns></returns>
		public static bool TryParse(string value, out NskLink? link) {
			link = null;
			// Returns true only when the line matched and every group converted; otherwise link
			// stays null.
			bool matched = true;
			GroupCollection? groups = null;
			if (_skl_re.IsMatch(value)) {
				groups = _skl_re.Match(value).Groups;
			} else {
				matched = false;
			}
			if (groups != null) {
				link = FromGroups(groups);
				if (link != null) {
					link._originalString = value;
				}
			}
			return matched && link != null;
		}

		private static NskLink? FromGroups(GroupCollection groups) {
			NskLink result = new NskLink();
			// Conversions run in this order: name, protocol handler, connection, timeout. Any
			// failure returns null and discards the partly filled result.
			if (!NckVariableName.TryParse(groups[LinkPattern._name].Value, out result._name)) {
				return null;
			}
			if (!int.TryParse(groups[LinkPattern._protocolHandler].Value, out result._protocolHandler)) {
				return null;
			}
			if (!ParseConnection(groups[LinkPattern._connecttype].Value, result)) {
				return null;
			}
			// The timeout must fit in a byte, so "300" fails the whole link.
			if (!byte.TryParse(groups[LinkPattern._timeout].Value, out byte timeout)) {
				return null;
			}
			result._timeout = timeout;
			return result;
		}

		private static bool ParseConnection(string value, NskLink link) {
			// Connection text without any '#' is accepted as it stands, leaving token, mode,
			// format, length and communication type at their defaults.
			string[] parts = value.Split('#');
			if (parts.Length < 2) {
				return true;
			}
			// The token is the text before the first '#'. Only the part after it is matched
			// against the address pattern, and any further '#' sections are ignored.
			if (!NckToken.TryParse(parts[0].Trim(), out link._token)) {
				return false;
			}
			string text = parts[1];
			if (!_sklconnect_re.IsMatch(text)) {
				return false;
			}
			GroupCollection groups = _sklconnect_re.Match(text).Groups;
			string text2 = groups[AddressPattern._connectMode].Value;
			// Defaults apply when the mode field is the fixed keyword. Otherwise the field is read
			// as hex, with the high byte going to mode and the low byte to type: "1A02" gives mode
			// 0x1A and type 0x02.
			link._connectMode = 0x10;
			link._connectType = 0x0;
			if (!StringExtensions.EqualsIgnoreCase(text2, StringTable.GetString(-305559997))) {
				if (!ushort.TryParse(text2, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out ushort num)) {
					return false;
				}
				link._connectMode = (byte)((num & 0xFF00) >> 8);
				link._connectType = (byte)(num & 0xFF);
			}
			// A format field that is not an integer is skipped, leaving format and endianness at
			// their defaults. A negative value means a string of that length, for example -32
			// gives String with length 32.
			if (int.TryParse(groups[AddressPattern._dataFormat].Value, out int dataType)) {
				if (dataType < 0) {
					link._dataFormat = NckTypeCode.String;
					link._dataLength = dataType * -1;
				} else if (dataType <= 10) {
					if (dataType == 1) {
						link._dataFormat = NckTypeCode.Char;
					} else if (dataType == 2) {
						link._dataFormat = NckTypeCode.Word;
					} else if (dataType == 3) {
						link._dataFormat = NckTypeCode.DInt;
					} else if (dataType == 4) {
						link._dataFormat = NckTypeCode.Float;
					} else if (dataType == 5) {
						link._dataFormat = NckTypeCode.Double;
					} else if (dataType == 6) {
						link._dataFormat = NckTypeCode.String;
					} else if (dataType == 7) {
						link._dataFormat = NckTypeCode.Boolean;
					} else if (dataType == 8) {
						link._dataFormat = NckTypeCode.Byte;
					} else if (dataType == 9) {
						link._dataFormat = NckTypeCode.Int;
					} else if (dataType == 10) {
						link._dataFormat = NckTypeCode.DWord;
					} else {
						return false;
					}
					link._dataEndianness = NckTypeEndianness.LittleEndian;
				} else {
					// Codes 11 to 20 repeat the same order as big-endian, for example 13 gives
					// big-endian DInt; values above 20 are rejected.
					if (dataType == 11) {
						link._dataFormat = NckTypeCode.Char;
					} else if (dataType == 12) {
						link._dataFormat = NckTypeCode.Word;
					} else if (dataType == 13) {
						link._dataFormat = NckTypeCode.DInt;
					} else if (dataType == 14) {
						link._dataFormat = NckTypeCode.Float;
					} else if (dataType == 15) {
						link._dataFormat = NckTypeCode.Double;
					} else if (dataType == 16) {
						link._dataFormat = NckTypeCode.String;
					} else if (dataType == 17) {
						link._dataFormat = NckTypeCode.Boolean;
					} else if (dataType == 18) {
						link._dataFormat = NckTypeCode.Byte;
					} else if (dataType == 19) {
						link._dataFormat = NckTypeCode.Int;
					} else if (dataType == 20) {
						link._dataFormat = NckTypeCode.DWord;
					} else {
						return false;
					}
					link._dataEndianness = NckTypeEndianness.BigEndian;
				}
			}
			if (!byte.TryParse(groups[AddressPattern._communicationScale].Value, out var result)) {
				return false;
			}
			// The communication scale must be 0, 1 or 2.
			if (result > 2) {
				return false;
			}
			int result2 = 0;
			if (!int.TryParse(groups[AddressPattern._communicationType].Value, out result2)) {
				return false;
			}
			// The communication type must be 1 to 9 or 11 to 19.
			if ((result2 < 1 || result2 > 9)
				&& (result2 < 11 || result2 > 19)) {
				return false;
			}
			link._communicationType = result2;
			// The scale is folded into the stored value as a power of ten: scale 0 multiplies by
			// 100, 1 by 1000 and 2 by 10000, so type 5 with scale 1 stores 5000.
			if (result == 0) {
				link._communicationType *= 100;
				return true;
			}
			if (result == 1) {
				link._communicationType *= 1000;
				return true;
			}
			if (result == 2) {
				link._communicationType *= 10000;
				return true;
			}
			return true;
		}
		#endregion

		#region Methods
		/// <summary>
		/// 根据 NskLink 配置创建NckValue
		/// </summary>
		/// <returns></returns>
		public INckValue? CreateValue() {
			var name = (NckName)_name.ToString();
			INckValue? value = null;
			// Any format not listed leaves the result null. Each case builds the type from token,
			// endianness and full name, and uses the bare variable value as the value's name.
			switch (_dataFormat) {
				case NckTypeCode.Boolean: {
					value = new NckBoolean(NckBooleanType.Of(_token, _dataEndianness, name), (NckName)_name.Value);
					break;
				}
				case NckTypeCode.Char: {
					value = new NckChar(NckCharType.Of(_token, _dataEndianness, name), (NckName)_name.Value);
					break;
				}
				case NckTypeCode.DInt: {
					value = new NckInt32(NckInt32Type.Of(_token, _dataEndianness, name), (NckName)_name.Value);
					break;
				}
				case NckTypeCode.DWord: {
					value = new NckUInt32(NckUInt32Type.Of(_token, _dataEndianness, name), (NckName)_name.Value);
					break;
				}
				case NckTypeCode.Int: {
					value = new NckInt16(NckInt16Type.Of(_token, _dataEndianness, name), (NckName)_name.Value);
					break;
				}
				case NckTypeCode.Double: {
					value = new NckDouble(NckDoubleType.Of(_token, _dataEndianness, name), (NckName)_name.Value);
					break;
				}
				case NckTypeCode.Float: {
					value = new NckFloat(NckFloatType.Of(_token, _dataEndianness, name), (NckName)_name.Value);
					break;
				}
				case NckTypeCode.Byte: {
					value = new NckByte(NckByteType.Of(_token, _dataEndianness, name), (NckName)_name.Value);
					break;
				}
				case NckTypeCode.Word: {
					value = new NckUInt16(NckUInt16Type.Of(_token, _dataEndianness, name), (NckName)_name.Value);
					break;
				}
				case NckTypeCode.String: {
					NckStringType type = null;
					int length = _dataLength;
					// Strings use the parsed length, or 255 when none was given; codes 6 and 16
					// set no length, so they get 255.
					if (length > 0) {
						type = NckStringType.Of(_token, _dataEndianness, name, length);
					} else {
						type = NckStringType.Of(_token, _dataEndianness, name, 0x0FF);
					}
					value = new NckString(type, (NckName)_name.Value);
					break;
				}
			}
			return value;
		}

		/// <summary>
		/// 输出 NskLink 的原始链接字符串
		/// </summary>
		/// <returns>原始链接字符串</returns>
		public override string ToString() {
			// A parsed link returns its source line unchanged; only instances without one are
			// rebuilt from the fields.
			if (!string.IsNullOrEmpty(_originalString)) {
				return _originalString;
			}
			string text = StringTable.GetString(-305559997);
			if (_connectMode != 0x10 && _connectType != 0x0) {
				text = ((_connectMode << 2) | _connectType).ToString(StringTable.GetString(-305559975));
			}
			string text2 = StringTable.GetString(-305559984);
			// Without a token the connection part keeps its fixed text.
			if (_token != null) {
				// The numeric format code is raised by 10 for big-endian, and is replaced by a
				// prefixed length when a length exists.
				string text3 = $"{(int)_dataFormat}";
				if (_dataEndianness == NckTypeEndianness.BigEndian) {
					text3 = $"{(int)(_dataFormat + 10)}";
				}
				if (_dataLength > 0) {
					text3 = $"{StringTable.GetString(-305559889)}{_dataLength}";
				}
				int num = 0;
				int num2 = 0;
				// Reverses the scale folding done in ParseConnection: 5000 is not a multiple of
				// 10000 but is a multiple of 1000, giving scale 1 and type 5, while 1100 gives
				// scale 0 and type 11.
				if (_communicationType % 10000 == 0) {
					num = 2;
					num2 = _communicationType / 10000;
				} else if (_communicationType % 1000 == 0) {
					num = 1;
					num2 = _communicationType / 1000;
				} else if (_communicationType % 100 == 0) {
					num = 0;
					num2 = _communicationType / 100;
				}
				string separator = StringTable.GetString(-305630113);
				text2 = $"{StringTable.GetString(-305635968)}{_token}{StringTable.GetString(-305559897)}{text}{separator}{text3}{separator}{num}{separator}{num2}{StringTable.GetString(-305635968)}";
			}
			return $"{StringTable.GetString(-305559874)}{StringTable.GetString(-305635968)}{Name}{StringTable.GetString(-305559926)}{_protocolHandler}{StringTable.GetString(-305636427)}{text2}{StringTable.GetString(-305636427)}{_timeout}{StringTable.GetString(-305636419)}";
		}

		/// <summary>
		/// Uses the same format selection as CreateValue but returns only the NCK type, with null
		/// for unlisted formats and the same 255-character fallback for strings.
		/// </summary>
		internal NckType? CreateType() {
			var name = (NckName)_name.ToString();
			NckType? type = null;
			switch (_dataFormat) {
				case NckTypeCode.Boolean: {
					type = NckBooleanType.Of(_token, _dataEndianness, name);
					break;
				}
				case NckTypeCode.Char: {
					type = NckCharType.Of(_token, _dataEndianness, name);
					break;
				}
				case NckTypeCode.DInt: {
					type = NckInt32Type.Of(_token, _dataEndianness, name);
					break;
				}
				case NckTypeCode.DWord: {
					type = NckUInt32Type.Of(_token, _dataEndianness, name);
					break;
				}
				case NckTypeCode.Int: {
					type = NckInt16Type.Of(_token, _dataEndianness, name);
					break;
				}
				case NckTypeCode.Double: {
					type = NckDoubleType.Of(_token, _dataEndianness, name);
					break;
				}
				case NckTypeCode.Float: {
					type = NckFloatType.Of(_token, _dataEndianness, name);
					break;
				}
				case NckTypeCode.Byte: {
					type = NckByteType.Of(_token, _dataEndianness, name);
					break;
				}
				case NckTypeCode.Word: {
					type = NckUInt16Type.Of(_token, _dataEndianness, name);
					break;
				}
				case NckTypeCode.String: {
					int length = _dataLength;
					if (length > 0) {
						type = NckStringType.Of(_token, _dataEndianness, name, length);
					} else {
						type = NckStringType.Of(_token, _dataEndianness, name, 0x0FF);
					}
					break;
				}
			}
			return type;
		}
		#endregion
	}
}
