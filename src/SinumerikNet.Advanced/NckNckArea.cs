/*
 * Models one NCK area as a fixed set of NckModule objects, all created once in the internal
 * constructor and held in readonly fields. Each module is built with a reference to this area, its
 * NckModuleType member and, for most of them, a name string looked up in StringTable. Public
 * read-only properties expose the modules one at a time. The Modules override yields all of them
 * in a set order, so callers can walk the area without naming each member. Nothing reassigns the
 * fields, so every property read and every enumeration returns the same instances.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace Sinumerik.Advanced;

/// <summary>
/// Derives from NckArea and supplies its module list by overriding Modules; the area's own base
/// values come from the base constructor call below.
/// </summary>
public class NckNckArea : NckArea
{
	/// <summary>
	/// DebuggerBrowsableState.Never hides this backing field in the debugger's variable windows, so
	/// each module shows up once, under its public property; the same attribute serves that purpose
	/// on every field below.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly NckModule configuration;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly NckModule protectedArea;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly NckModule functionGrouping;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly NckModule state;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly NckModule sequencedAlarms;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly NckModule topPrioAlarm;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly NckModule lastAlarm;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly NckModule machineAxis;

	/// <summary>
	/// Holds a second axis module built with the same name string as machineAxis but its own
	/// NckModuleType member, so the two differ by type, not by name.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly NckModule machineAxis2;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly NckModule spindle;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly NckModule logicalSpindle;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly NckModule actualFrame;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly NckModule baseFrame;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly NckModule userFrame;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly NckModule functionGroupingFanuc;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly NckModule machineData;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly NckModule settings;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly NckModule servoData;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly NckModule channelDiagnose;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly NckModule protocolData;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly NckModule genericCoupling;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly NckModule systemGlobalUserData;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly NckModule systemGlobalUserDataGlobalData;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly NckModule manufacturerGlobalUserData;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly NckModule subProgramGlobalUserData;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly NckModule localUserData;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly NckModule programUserData;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly NckModule globalUserData4;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly NckModule globalUserData5;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly NckModule globalUserData6;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly NckModule globalUserData7;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly NckModule globalUserData8;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly NckModule globalUserData9;

	/// <summary>
	/// Expression-bodied getters with no setters: the module set is fixed once the constructor
	/// finishes, and each property returns the same instance on every read.
	/// </summary>
	public NckModule Configuration => configuration;

	public NckModule ProtectedArea => protectedArea;

	public NckModule FunctionGrouping => functionGrouping;

	public NckModule State => state;

	public NckModule SequencedAlarms => sequencedAlarms;

	public NckModule TopPrioAlarm => topPrioAlarm;

	public NckModule LastAlarm => lastAlarm;

	public NckModule MachineAxis => machineAxis;

	public NckModule MachineAxis2 => machineAxis2;

	public NckModule Spindle => spindle;

	public NckModule LogicalSpindle => logicalSpindle;

	public NckModule ActualFrame => actualFrame;

	public NckModule BaseFrame => baseFrame;

	public NckModule UserFrame => userFrame;

	public NckModule FunctionGroupingFanuc => functionGroupingFanuc;

	public NckModule MachineData => machineData;

	public NckModule Settings => settings;

	public NckModule ServoData => servoData;

	public NckModule ChannelDiagnose => channelDiagnose;

	public NckModule ProtocolData => protocolData;

	public NckModule GenericCoupling => genericCoupling;

	public NckModule SystemGlobalUserData => systemGlobalUserData;

	public NckModule SystemGlobalUserDataGlobalData => systemGlobalUserDataGlobalData;

	public NckModule ManufacturerGlobalUserData => manufacturerGlobalUserData;

	public NckModule SubProgramGlobalUserData => subProgramGlobalUserData;

	public NckModule LocalUserData => localUserData;

	public NckModule ProgramUserData => programUserData;

	public NckModule GlobalUserData4 => globalUserData4;

	public NckModule GlobalUserData5 => globalUserData5;

	public NckModule GlobalUserData6 => globalUserData6;

	public NckModule GlobalUserData7 => globalUserData7;

	public NckModule GlobalUserData8 => globalUserData8;

	public NckModule GlobalUserData9 => globalUserData9;

	/// <summary>
	/// Internal, so only code inside this assembly can create the area. The base call passes the
	/// number 0, the character 'N' and three StringTable strings to NckArea before any module is
	/// built, so the base part is already set up by the time this is handed to the modules.
	/// </summary>
	internal NckNckArea()
		: base(0, StringTable.GetString(-305645386), 'N', StringTable.GetString(-305645428), StringTable.GetString(-305645413))
	{
		// Every module receives this area as its first argument along with its own NckModuleType
		// member. A new module type needs a field, a property, a line here and a yield in Modules;
		// without the yield it exists but never appears in enumeration.
		configuration = new NckModule(this, NckModuleType.Configuration, StringTable.GetString(-305642903));
		protectedArea = new NckModule(this, NckModuleType.ProtectedArea, StringTable.GetString(-305642883));
		functionGrouping = new NckModule(this, NckModuleType.FunctionGrouping, StringTable.GetString(-305645364));
		state = new NckModule(this, NckModuleType.State, StringTable.GetString(-305642159));
		sequencedAlarms = new NckModule(this, NckModuleType.SequencedAlarms, StringTable.GetString(-305645355));
		topPrioAlarm = new NckModule(this, NckModuleType.TopPrioAlarm, StringTable.GetString(-305645249));
		lastAlarm = new NckModule(this, NckModuleType.LastAlarm, StringTable.GetString(-305645300));
		machineAxis = new NckModule(this, NckModuleType.MachineAxis, StringTable.GetString(-305642358));
		// Uses the same StringTable key as the line above, so both axis modules get the same name
		// string.
		machineAxis2 = new NckModule(this, NckModuleType.MachineAxis2, StringTable.GetString(-305642358));
		spindle = new NckModule(this, NckModuleType.Spindle, StringTable.GetString(-305642260));
		logicalSpindle = new NckModule(this, NckModuleType.LogicalSpindle, StringTable.GetString(-305642290));
		actualFrame = new NckModule(this, NckModuleType.ActualFrame, StringTable.GetString(-305642287));
		baseFrame = new NckModule(this, NckModuleType.BaseFrame, StringTable.GetString(-305642797));
		userFrame = new NckModule(this, NckModuleType.UserFrame, StringTable.GetString(-305642242));
		functionGroupingFanuc = new NckModule(this, NckModuleType.FunctionGroupingFanuc, StringTable.GetString(-305645284));
		machineData = new NckModule(this, NckModuleType.MachineData, StringTable.GetString(-305642187));
		settings = new NckModule(this, NckModuleType.Settings, StringTable.GetString(-305642239));
		servoData = new NckModule(this, NckModuleType.ServoData, StringTable.GetString(-305645192));
		channelDiagnose = new NckModule(this, NckModuleType.ChannelDiagnose, StringTable.GetString(-305645240));
		protocolData = new NckModule(this, NckModuleType.ProtocolData, StringTable.GetString(-305645230));
		genericCoupling = new NckModule(this, NckModuleType.GenericCoupling, StringTable.GetString(-305645145));
		// Construction order here differs from the order Modules yields:
		// manufacturerGlobalUserData is built before systemGlobalUserDataGlobalData, while Modules
		// yields the latter first. The order of these lines has no effect on enumeration.
		systemGlobalUserData = new NckModule(this, NckModuleType.SystemGlobalUserData, StringTable.GetString(-305642670));
		manufacturerGlobalUserData = new NckModule(this, NckModuleType.ManufacturerGlobalUserData, StringTable.GetString(-305642586));
		systemGlobalUserDataGlobalData = new NckModule(this, NckModuleType.SystemGlobalUserDataGlobalData, StringTable.GetString(-305642614));
		globalUserData4 = new NckModule(this, NckModuleType.GlobalUserData4, StringTable.GetString(-305642594));
		globalUserData5 = new NckModule(this, NckModuleType.GlobalUserData5, StringTable.GetString(-305642526));
		globalUserData6 = new NckModule(this, NckModuleType.GlobalUserData6, StringTable.GetString(-305642506));
		globalUserData7 = new NckModule(this, NckModuleType.GlobalUserData7, StringTable.GetString(-305642534));
		globalUserData8 = new NckModule(this, NckModuleType.GlobalUserData8, StringTable.GetString(-305643474));
		globalUserData9 = new NckModule(this, NckModuleType.GlobalUserData9, StringTable.GetString(-305643470));
		// These three use the NckModule constructor without a name string, unlike every other
		// module in this area.
		subProgramGlobalUserData = new NckModule(this, NckModuleType.SubProgramGlobalUserData);
		localUserData = new NckModule(this, NckModuleType.LocalUserData);
		programUserData = new NckModule(this, NckModuleType.ProgramUserData);
	}

	/// <summary>
	/// Iterator method: nothing runs until the caller enumerates, and each enumeration restarts
	/// from Configuration. It yields 33 modules, each field exactly once, read through the public
	/// properties. The fields are readonly and assigned with new in the constructor, so repeated
	/// enumerations return the same non-null instances in the same order.
	/// </summary>
	public override IEnumerable<NckModule> Modules()
	{
		yield return Configuration;
		yield return ProtectedArea;
		yield return FunctionGrouping;
		yield return State;
		yield return SequencedAlarms;
		yield return TopPrioAlarm;
		yield return LastAlarm;
		yield return MachineAxis;
		yield return MachineAxis2;
		yield return Spindle;
		yield return LogicalSpindle;
		yield return ActualFrame;
		yield return BaseFrame;
		yield return UserFrame;
		yield return FunctionGroupingFanuc;
		yield return MachineData;
		yield return Settings;
		yield return ServoData;
		yield return ChannelDiagnose;
		yield return ProtocolData;
		yield return GenericCoupling;
		// The user data modules come out grouped. The system, system global, manufacturer,
		// subprogram, local and program entries come first, then GlobalUserData4 through
		// GlobalUserData9 in numeric order.
		yield return SystemGlobalUserData;
		yield return SystemGlobalUserDataGlobalData;
		yield return ManufacturerGlobalUserData;
		yield return SubProgramGlobalUserData;
		yield return LocalUserData;
		yield return ProgramUserData;
		yield return GlobalUserData4;
		yield return GlobalUserData5;
		yield return GlobalUserData6;
		yield return GlobalUserData7;
		yield return GlobalUserData8;
		yield return GlobalUserData9;
	}
}
