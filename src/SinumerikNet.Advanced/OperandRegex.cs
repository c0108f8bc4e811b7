using System;
using System.Diagnostics;
using System.Text.RegularExpressions;
using Simatic.Advanced;

[Serializable]
internal sealed class OperandRegex : Regex
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly PlcOperandStandard standard;

	public OperandRegex(PlcOperandStandard standard)
		: base(OperandRegex.BuildPattern(standard), OperandRegex.GetOptions())
	{
		this.standard = standard;
	}

	private OperandRegex(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		: base(info, context)
	{
	}

	public PlcOperandStandard GetOperand()
	{
		return standard;
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly string EndPattern = StringTable.GetString(-305630844);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly string ArgumentPattern = StringTable.GetString(-305630828);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly string PrefixPattern = StringTable.GetString(-305630725);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly string SeparatorPattern = StringTable.GetString(-305630769);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly string SuffixPattern = StringTable.GetString(-305630755);

	private static RegexOptions GetOptions()
	{
		RegexOptions options = RegexOptions.IgnoreCase | RegexOptions.Compiled;
		RegexOptions combined = options | RegexOptions.Singleline;
		options = RegexOptions.IgnorePatternWhitespace | combined;
		return options;
	}

	private static string BuildPattern(PlcOperandStandard standard)
	{
		bool flag = standard == 0;
		if (flag)
		{
			return StringTable.GetString(-305631576) + OperandRegex.PrefixPattern + StringTable.GetString(-305631563) + OperandRegex.SeparatorPattern + StringTable.GetString(-305631594) + OperandRegex.SeparatorPattern + StringTable.GetString(-305631514) + string.Join(StringTable.GetString(-305631491), new string[] { StringTable.GetString(-305631499), StringTable.GetString(-305631539), StringTable.GetString(-305631548), StringTable.GetString(-305631524), StringTable.GetString(-305631532), StringTable.GetString(-305631444), StringTable.GetString(-305631452), StringTable.GetString(-305631437), StringTable.GetString(-305631478) }) + StringTable.GetString(-305631486) + OperandRegex.SuffixPattern + StringTable.GetString(-305631514) + string.Join(StringTable.GetString(-305631491), new string[] { StringTable.GetString(-305631465), StringTable.GetString(-305631377), StringTable.GetString(-305631385), StringTable.GetString(-305631361) }) + StringTable.GetString(-305631369) + OperandRegex.ArgumentPattern + StringTable.GetString(-305631420) + OperandRegex.EndPattern + StringTable.GetString(-305631320);
		}
		return StringTable.GetString(-305631576) + OperandRegex.PrefixPattern + StringTable.GetString(-305631563) + OperandRegex.SeparatorPattern + StringTable.GetString(-305631594) + OperandRegex.SeparatorPattern + StringTable.GetString(-305631514) + string.Join(StringTable.GetString(-305631491), new string[] { StringTable.GetString(-305631298), StringTable.GetString(-305631539), StringTable.GetString(-305631548), StringTable.GetString(-305631306), StringTable.GetString(-305631532), StringTable.GetString(-305631346), StringTable.GetString(-305631354), StringTable.GetString(-305631331), StringTable.GetString(-305631478) }) + StringTable.GetString(-305631486) + OperandRegex.SuffixPattern + StringTable.GetString(-305631514) + string.Join(StringTable.GetString(-305631491), new string[] { StringTable.GetString(-305631465), StringTable.GetString(-305631377), StringTable.GetString(-305631385), StringTable.GetString(-305631361) }) + StringTable.GetString(-305631369) + OperandRegex.ArgumentPattern + StringTable.GetString(-305631420) + OperandRegex.EndPattern + StringTable.GetString(-305631320);
	}
}
