/*
 * Looks up the numeric event-id bands of an NCU and classifies an event id by them. The public
 * static Range fields are both the data and the keys: TryClassify reads them by reflection and
 * picks the narrowest range that holds the id. It derives the source from the first three letters
 * of the winning field's name and parses the area enum from its full name. Renaming, adding or
 * nesting a field therefore changes classification directly.
 */
using Simatic;
using System;
using System.Linq;
using Sinumerik.Advanced;
#pragma warning disable 1591

namespace Sinumerik.Advanced
{
	/// <summary>
	/// Every public Range&lt;Int64&gt; field here is a candidate for TryClassify, and its name must
	/// match an NcuEventArea member exactly or Enum.Parse throws.
	/// </summary>
	internal static class NcuEventRanges
	{
		/// <summary>
		/// The second constructor argument is the last id of the band, as TryClassify later reports
		/// it through areaEnd.
		/// </summary>
		public static readonly Range<Int64> Nck_GeneralAlarms                                  = new Range<Int64>(     0,  9999);
		public static readonly Range<Int64> Nck_ChannelAlarms                                  = new Range<Int64>( 10000, 19999);
		public static readonly Range<Int64> Nck_AxisSpindleAlarms                              = new Range<Int64>( 20000, 29999);
		/// <summary>
		/// Lies inside Nck_AxisSpindleAlarms, so TryClassify(27500) reports this narrower area with
		/// bounds 27000..27999 rather than 20000..29999.
		/// </summary>
		public static readonly Range<Int64> Nck_AxisSpindleAlarms_SafetyIntegrated             = new Range<Int64>( 27000, 27999);
		/// <summary>
		/// Encloses the next eleven bands; nesting can be two deep, e.g. 80500 goes Functional,
		/// then MeasurementCylceMessages, then its DefaultCycles band.
		/// </summary>
		public static readonly Range<Int64> Nck_FunctionalAlarms                               = new Range<Int64>( 30000, 99999);
		public static readonly Range<Int64> Nck_FunctionalAlarms_General                       = new Range<Int64>( 30000, 39999);
		public static readonly Range<Int64> Nck_FunctionalAlarms_Reserved1                     = new Range<Int64>( 40000, 59999);
		public static readonly Range<Int64> Nck_FunctionalAlarms_SiemensCycleAlarms            = new Range<Int64>( 60000, 64999);
		public static readonly Range<Int64> Nck_FunctionalAlarms_UserCycleAlarms               = new Range<Int64>( 65000, 69999);
		public static readonly Range<Int64> Nck_FunctionalAlarms_CompileCycles                 = new Range<Int64>( 70000, 79999);
		public static readonly Range<Int64> Nck_FunctionalAlarms_MeasurementCylceMessages      = new Range<Int64>( 80000, 84999);
		public static readonly Range<Int64> Nck_FunctionalAlarms_MeasurementCylceMessages_DefaultCycles    = new Range<Int64>( 80000, 81999);
		public static readonly Range<Int64> Nck_FunctionalAlarms_MeasurementCylceMessages_ShopmillCycles    = new Range<Int64>( 82000, 82999);
		public static readonly Range<Int64> Nck_FunctionalAlarms_MeasurementCylceMessages_MeasurementCycles = new Range<Int64>( 83000, 84999);
		public static readonly Range<Int64> Nck_FunctionalAlarms_UserCycleMessages             = new Range<Int64>( 85000, 89999);
		public static readonly Range<Int64> NckReservedMessagesNck_FunctionalAlarms_Reserved2  = new Range<Int64>( 90000, 99999);
		public static readonly Range<Int64> Hmi_System                                         = new Range<Int64>(100000,139999);
		public static readonly Range<Int64> Hmi_System_BasicSystem                             = new Range<Int64>(100000,100999);
		public static readonly Range<Int64> Hmi_System_Diagnostics                             = new Range<Int64>(101000,101999);
		public static readonly Range<Int64> Hmi_System_Services                                = new Range<Int64>(102000,102999);
		public static readonly Range<Int64> Hmi_System_Machine                                 = new Range<Int64>(103000,103999);
		public static readonly Range<Int64> Hmi_System_Parameter                               = new Range<Int64>(104000,104999);
		public static readonly Range<Int64> Hmi_System_Programming                             = new Range<Int64>(105000,105999);
		public static readonly Range<Int64> Hmi_System_Reserved                                = new Range<Int64>(106000,106999);
		/// <summary>
		/// The name starts with "Hmi", so TryClassify reports source Hmi for this band.
		/// </summary>
		public static readonly Range<Int64> HmiMcuHmi_System_Mcu                               = new Range<Int64>(107000,107999);
		public static readonly Range<Int64> Hmi_System_HiGraph                                 = new Range<Int64>(108000,108999);
		public static readonly Range<Int64> Hmi_System_DistributedSystems                      = new Range<Int64>(109000,109999);
		public static readonly Range<Int64> Hmi_System_Cycles                                  = new Range<Int64>(110000,110999);
		/// <summary>
		/// Ids 111000..112999 and 115000..118999 have no sub-band, so they classify as Hmi_System
		/// itself.
		/// </summary>
		public static readonly Range<Int64> Hmi_System_Wizard                                  = new Range<Int64>(113000,113999);
		public static readonly Range<Int64> Hmi_System_HT6                                     = new Range<Int64>(114000,114999);
		public static readonly Range<Int64> Hmi_System_Oem                                     = new Range<Int64>(119000,119999);
		public static readonly Range<Int64> Hmi_System_HmiAdvanced                             = new Range<Int64>(120000,129999);
		public static readonly Range<Int64> Hmi_System_HmiAdvancedOem                          = new Range<Int64>(130000,139999);
		public static readonly Range<Int64> Hmi_Reserved                                       = new Range<Int64>(140000,199999);
		public static readonly Range<Int64> Hmi_Reserved_RemoteDiagnostics                     = new Range<Int64>(142000,142099);
		public static readonly Range<Int64> Hmi_Reserved_SinumerikIntegrate1                   = new Range<Int64>(148500,148999);
		public static readonly Range<Int64> Hmi_Reserved_SinumerikIntegrate2                   = new Range<Int64>(149000,149999);
		public static readonly Range<Int64> Hmi_Reserved_SinumerikOperate                      = new Range<Int64>(150000,159999);
		public static readonly Range<Int64> Hmi_Reserved_SinumerikOperateOem                   = new Range<Int64>(160000,169999);
		/// <summary>
		/// No field begins at 200000, so ids 200000..200999 match nothing and TryClassify returns
		/// false; names starting "Sin" fall to the Nck source.
		/// </summary>
		public static readonly Range<Int64> Sinamics_ControlUnit                               = new Range<Int64>(201000,203999);
		public static readonly Range<Int64> Sinamics_ControlUnity_SafetyIntegrated             = new Range<Int64>(201600,201799);
		public static readonly Range<Int64> Sinamics_Reserved1                                 = new Range<Int64>(204000,204999);
		public static readonly Range<Int64> Sinamics_PowerUnit                                 = new Range<Int64>(205000,205999);
		public static readonly Range<Int64> Sinamics_Infeed                                    = new Range<Int64>(206000,206899);
		public static readonly Range<Int64> Sinamics_BrakeControlModule                        = new Range<Int64>(206900,206999);
		public static readonly Range<Int64> Sinamics_Drive                                     = new Range<Int64>(207000,207999);
		public static readonly Range<Int64> Sinamics_OptionCommBoard                           = new Range<Int64>(208000,208999);
		public static readonly Range<Int64> Sinamics_Reserved2                                 = new Range<Int64>(209000,212999);
		public static readonly Range<Int64> Sinamics_Licensing                                 = new Range<Int64>(213000,213010);
		public static readonly Range<Int64> Sinamics_Reserved3                                 = new Range<Int64>(213011,219999);
		public static readonly Range<Int64> Sinamics_Oem                                       = new Range<Int64>(220000,229999);
		public static readonly Range<Int64> Sinamics_DriveCliqPowerUnit                        = new Range<Int64>(230000,230999);
		public static readonly Range<Int64> Sinamics_DriveCliqEncoder1                         = new Range<Int64>(231000,231999);
		public static readonly Range<Int64> Sinamics_DriveCliqEncoder2                         = new Range<Int64>(232000,232999);
		public static readonly Range<Int64> Sinamics_DriveCliqEncoder3                         = new Range<Int64>(233000,233999);
		public static readonly Range<Int64> Sinamics_VoltageSensingModule                      = new Range<Int64>(234000,234999);
		public static readonly Range<Int64> Sinamics_TerminalModuleTM54F                       = new Range<Int64>(235000,235199);
		public static readonly Range<Int64> Sinamics_TerminalModuleTM31                        = new Range<Int64>(235200,235999);
		public static readonly Range<Int64> Sinamics_DriveCliqHubModule                        = new Range<Int64>(236000,236999);
		public static readonly Range<Int64> Sinamics_ControllerExtension                       = new Range<Int64>(240000,240999);
		public static readonly Range<Int64> Sinamics_Reserved4                                 = new Range<Int64>(241000,248999);
		public static readonly Range<Int64> Sinamics_Sinamics                                  = new Range<Int64>(249000,249999);
		public static readonly Range<Int64> Sinamics_OemSiemens                                = new Range<Int64>(250000,259999);
		/// <summary>
		/// After this band no field covers 265536..299999, so those ids are unclassified.
		/// </summary>
		public static readonly Range<Int64> Sinamics_SinamicsMaster                            = new Range<Int64>(260000,265535);
		public static readonly Range<Int64> Sinamics_DriveIoAlarms                             = new Range<Int64>(300000,399999);
		public static readonly Range<Int64> Plc_GeneralAlarms                                  = new Range<Int64>(400000,499999);
		public static readonly Range<Int64> Plc_ChannelAlarms                                  = new Range<Int64>(500000,599999);
		public static readonly Range<Int64> Plc_AxisSpindleAlarms                              = new Range<Int64>(600000,699999);
		public static readonly Range<Int64> Plc_UserArea                                       = new Range<Int64>(700000,799999);
		public static readonly Range<Int64> Plc_SequencersGraphs                               = new Range<Int64>(800000,899999);
		public static readonly Range<Int64> Plc_SequencersGraphs_SystemFaultMessages           = new Range<Int64>(810001,810009);
		/// <summary>
		/// The "Nck" prefix makes source Nck although the name mentions Hmi.
		/// </summary>
		public static readonly Range<Int64> Nck_HmiRuntime                                     = new Range<Int64>(900000,965999);
		public static readonly Range<Int64> Nck_Reserved                                       = new Range<Int64>(966000,999999);

		/// <summary>
		/// Returns true when eventId lies in at least one field range, filling all four outputs
		/// from the narrowest such range; otherwise returns false with every output null, as for a
		/// negative id.
		/// </summary>
		public static bool TryClassify(
				Int64 eventId,
				out NcuEventSource? source,
				out NcuEventArea? area,
				out Int64? areaStart,
				out Int64? areaEnd)
		{
			// Resetting up front makes every early exit and the no-match case leave null outputs.
			source    = null;
			area      = null;
			areaStart = null;
			areaEnd   = null;

			// Holds the narrowest matching range found so far; null until the first match.
			Range<long>? outerRange = null;
			// Reflection does not promise declaration order, but because the bands that hold one
			// id nest, the containment test below settles on the innermost one whatever the order.
			foreach (var field in typeof(NcuEventRanges).GetFields())
			{
				var fieldValue = field.GetValue(null);
				// Skips any public field that is not a Range<long>.
				if (!(fieldValue is Range<long>))
					continue;

				var range = (Range<long>)fieldValue;
				if (!range.Contains(eventId))
					continue;

				// A wider range seen after a narrower one is skipped; a narrower one replaces the
				// current pick. For 82500, Nck_FunctionalAlarms then MeasurementCylceMessages then
				// ShopmillCycles each narrow the pick.
				if (outerRange.HasValue && !outerRange.Value.Contains(range))
					continue;

				// Only the prefix decides the source: "Plc" and "Hmi" (any case) map to their
				// sources, everything else to Nck.
				var prefix = field.Name.Substring(0, 3);
				if (StringExtensions.EqualsIgnoreCase(prefix, "Plc"))
					source = NcuEventSource.Plc;
				else if (StringExtensions.EqualsIgnoreCase(prefix, "Hmi"))
					source = NcuEventSource.Hmi;
				else
					source = NcuEventSource.Nck;
				// Enum.Parse throws ArgumentException when no NcuEventArea member has this name.
				area = (NcuEventArea)Enum.Parse(typeof(NcuEventArea), field.Name);
				outerRange = range;
			}

			if (outerRange.HasValue)
			{
				// Bounds come from the winning range, e.g. 82000 and 82999 for 82500.
				areaStart = outerRange.Value.Start;
				areaEnd   = outerRange.Value.End;
			}

			// source, area and outerRange are set together, so this is true exactly when some
			// range matched.
			return (
					source    != null &&
					area      != null &&
					outerRange   != null);
		}
	}
}
#pragma warning restore 1591
