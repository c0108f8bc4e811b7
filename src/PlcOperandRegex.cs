using System;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using Simatic.Advanced;

[Serializable]
internal sealed class PlcOperandRegex : Regex
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private PlcOperandStandard m_standard;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly string IndexPattern = StringTable.GetString(-305630725);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly string OffsetPattern = StringTable.GetString(-305630769);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly string BasePattern = StringTable.GetString(-305634612);

	public PlcOperandRegex(PlcOperandStandard standard)
		: base(BuildPattern(standard), GetOptions())
	{
		m_standard = standard;
	}

	private PlcOperandRegex(SerializationInfo info, StreamingContext context)
		: base(info, context)
	{
	}

	public PlcOperandStandard GetOperand()
	{
		return m_standard;
	}

	private static RegexOptions GetOptions()
	{
		return RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.IgnorePatternWhitespace;
	}

	private static string BuildPattern(PlcOperandStandard standard)
	{
		if (standard == PlcOperandStandard.Siemens)
		{
			return StringTable.GetString(-305634520) + BasePattern + StringTable.GetString(-305631514) + string.Join(StringTable.GetString(-305631491), StringTable.GetString(-305631539), StringTable.GetString(-305634499)) + StringTable.GetString(-305634549) + IndexPattern + StringTable.GetString(-305634535) + OffsetPattern + StringTable.GetString(-305631514) + string.Join(StringTable.GetString(-305631491), StringTable.GetString(-305631499), StringTable.GetString(-305631548), StringTable.GetString(-305631524), StringTable.GetString(-305631532), StringTable.GetString(-305631444), StringTable.GetString(-305631452), StringTable.GetString(-305631437), StringTable.GetString(-305631478)) + StringTable.GetString(-305634450);
		}
		return StringTable.GetString(-305634520) + BasePattern + StringTable.GetString(-305631514) + string.Join(StringTable.GetString(-305631491), StringTable.GetString(-305631539), StringTable.GetString(-305634499)) + StringTable.GetString(-305634549) + IndexPattern + StringTable.GetString(-305634535) + OffsetPattern + StringTable.GetString(-305631514) + string.Join(StringTable.GetString(-305631491), StringTable.GetString(-305631298), StringTable.GetString(-305631548), StringTable.GetString(-305631306), StringTable.GetString(-305631532), StringTable.GetString(-305631346), StringTable.GetString(-305631354), StringTable.GetString(-305631331), StringTable.GetString(-305631478)) + StringTable.GetString(-305634450);
	}
}
