namespace Sinumerik.Advanced
{
    /// <summary>
    /// Specifies the area of an <see cref="NcuEvent"/>; each member is the name of a range of
    /// event identifiers in <c>NcuEventRanges</c>.
    /// </summary>
    public enum NcuEventArea
    {
        /// <summary>Event identifiers 0 to 9999.</summary>
        Nck_GeneralAlarms,

        /// <summary>Event identifiers 10000 to 19999.</summary>
        Nck_ChannelAlarms,

        /// <summary>Event identifiers 20000 to 29999.</summary>
        Nck_AxisSpindleAlarms,

        /// <summary>Event identifiers 27000 to 27999.</summary>
        Nck_AxisSpindleAlarms_SafetyIntegrated,

        /// <summary>Event identifiers 30000 to 99999.</summary>
        Nck_FunctionalAlarms,

        /// <summary>Event identifiers 30000 to 39999.</summary>
        Nck_FunctionalAlarms_General,

        /// <summary>Event identifiers 40000 to 59999.</summary>
        Nck_FunctionalAlarms_Reserved1,

        /// <summary>Event identifiers 60000 to 64999.</summary>
        Nck_FunctionalAlarms_SiemensCycleAlarms,

        /// <summary>Event identifiers 65000 to 69999.</summary>
        Nck_FunctionalAlarms_UserCycleAlarms,

        /// <summary>Event identifiers 70000 to 79999.</summary>
        Nck_FunctionalAlarms_CompileCycles,

        /// <summary>Event identifiers 80000 to 84999.</summary>
        Nck_FunctionalAlarms_MeasurementCylceMessages,

        /// <summary>Event identifiers 80000 to 81999.</summary>
        Nck_FunctionalAlarms_MeasurementCylceMessages_DefaultCycles,

        /// <summary>Event identifiers 82000 to 82999.</summary>
        Nck_FunctionalAlarms_MeasurementCylceMessages_ShopmillCycles,

        /// <summary>Event identifiers 83000 to 84999.</summary>
        Nck_FunctionalAlarms_MeasurementCylceMessages_MeasurementCycles,

        /// <summary>Event identifiers 85000 to 89999.</summary>
        Nck_FunctionalAlarms_UserCycleMessages,

        /// <summary>Event identifiers 90000 to 99999.</summary>
        NckReservedMessagesNck_FunctionalAlarms_Reserved2,

        /// <summary>Event identifiers 100000 to 139999.</summary>
        Hmi_System,

        /// <summary>Event identifiers 100000 to 100999.</summary>
        Hmi_System_BasicSystem,

        /// <summary>Event identifiers 101000 to 101999.</summary>
        Hmi_System_Diagnostics,

        /// <summary>Event identifiers 102000 to 102999.</summary>
        Hmi_System_Services,

        /// <summary>Event identifiers 103000 to 103999.</summary>
        Hmi_System_Machine,

        /// <summary>Event identifiers 104000 to 104999.</summary>
        Hmi_System_Parameter,

        /// <summary>Event identifiers 105000 to 105999.</summary>
        Hmi_System_Programming,

        /// <summary>Event identifiers 106000 to 106999.</summary>
        Hmi_System_Reserved,

        /// <summary>Event identifiers 107000 to 107999.</summary>
        HmiMcuHmi_System_Mcu,

        /// <summary>Event identifiers 108000 to 108999.</summary>
        Hmi_System_HiGraph,

        /// <summary>Event identifiers 109000 to 109999.</summary>
        Hmi_System_DistributedSystems,

        /// <summary>Event identifiers 110000 to 110999.</summary>
        Hmi_System_Cycles,

        /// <summary>Event identifiers 113000 to 113999.</summary>
        Hmi_System_Wizard,

        /// <summary>Event identifiers 114000 to 114999.</summary>
        Hmi_System_HT6,

        /// <summary>Event identifiers 119000 to 119999.</summary>
        Hmi_System_Oem,

        /// <summary>Event identifiers 120000 to 129999.</summary>
        Hmi_System_HmiAdvanced,

        /// <summary>Event identifiers 130000 to 139999.</summary>
        Hmi_System_HmiAdvancedOem,

        /// <summary>Event identifiers 140000 to 199999.</summary>
        Hmi_Reserved,

        /// <summary>Event identifiers 142000 to 142099.</summary>
        Hmi_Reserved_RemoteDiagnostics,

        /// <summary>Event identifiers 148500 to 148999.</summary>
        Hmi_Reserved_SinumerikIntegrate1,

        /// <summary>Event identifiers 149000 to 149999.</summary>
        Hmi_Reserved_SinumerikIntegrate2,

        /// <summary>Event identifiers 150000 to 159999.</summary>
        Hmi_Reserved_SinumerikOperate,

        /// <summary>Event identifiers 160000 to 169999.</summary>
        Hmi_Reserved_SinumerikOperateOem,

        /// <summary>Event identifiers 201000 to 203999.</summary>
        Sinamics_ControlUnit,

        /// <summary>Event identifiers 201600 to 201799.</summary>
        Sinamics_ControlUnity_SafetyIntegrated,

        /// <summary>Event identifiers 204000 to 204999.</summary>
        Sinamics_Reserved1,

        /// <summary>Event identifiers 205000 to 205999.</summary>
        Sinamics_PowerUnit,

        /// <summary>Event identifiers 206000 to 206899.</summary>
        Sinamics_Infeed,

        /// <summary>Event identifiers 206900 to 206999.</summary>
        Sinamics_BrakeControlModule,

        /// <summary>Event identifiers 207000 to 207999.</summary>
        Sinamics_Drive,

        /// <summary>Event identifiers 208000 to 208999.</summary>
        Sinamics_OptionCommBoard,

        /// <summary>Event identifiers 209000 to 212999.</summary>
        Sinamics_Reserved2,

        /// <summary>Event identifiers 213000 to 213010.</summary>
        Sinamics_Licensing,

        /// <summary>Event identifiers 213011 to 219999.</summary>
        Sinamics_Reserved3,

        /// <summary>Event identifiers 220000 to 229999.</summary>
        Sinamics_Oem,

        /// <summary>Event identifiers 230000 to 230999.</summary>
        Sinamics_DriveCliqPowerUnit,

        /// <summary>Event identifiers 231000 to 231999.</summary>
        Sinamics_DriveCliqEncoder1,

        /// <summary>Event identifiers 232000 to 232999.</summary>
        Sinamics_DriveCliqEncoder2,

        /// <summary>Event identifiers 233000 to 233999.</summary>
        Sinamics_DriveCliqEncoder3,

        /// <summary>Event identifiers 234000 to 234999.</summary>
        Sinamics_VoltageSensingModule,

        /// <summary>Event identifiers 235000 to 235199.</summary>
        Sinamics_TerminalModuleTM54F,

        /// <summary>Event identifiers 235200 to 235999.</summary>
        Sinamics_TerminalModuleTM31,

        /// <summary>Event identifiers 236000 to 236999.</summary>
        Sinamics_DriveCliqHubModule,

        /// <summary>Event identifiers 240000 to 240999.</summary>
        Sinamics_ControllerExtension,

        /// <summary>Event identifiers 241000 to 248999.</summary>
        Sinamics_Reserved4,

        /// <summary>Event identifiers 249000 to 249999.</summary>
        Sinamics_Sinamics,

        /// <summary>Event identifiers 250000 to 259999.</summary>
        Sinamics_OemSiemens,

        /// <summary>Event identifiers 260000 to 265535.</summary>
        Sinamics_SinamicsMaster,

        /// <summary>Event identifiers 300000 to 399999.</summary>
        Sinamics_DriveIoAlarms,

        /// <summary>Event identifiers 400000 to 499999.</summary>
        Plc_GeneralAlarms,

        /// <summary>Event identifiers 500000 to 599999.</summary>
        Plc_ChannelAlarms,

        /// <summary>Event identifiers 600000 to 699999.</summary>
        Plc_AxisSpindleAlarms,

        /// <summary>Event identifiers 700000 to 799999.</summary>
        Plc_UserArea,

        /// <summary>Event identifiers 800000 to 899999.</summary>
        Plc_SequencersGraphs,

        /// <summary>Event identifiers 810001 to 810009.</summary>
        Plc_SequencersGraphs_SystemFaultMessages,

        /// <summary>Event identifiers 900000 to 965999.</summary>
        Nck_HmiRuntime,

        /// <summary>Event identifiers 966000 to 999999.</summary>
        Nck_Reserved
    }
}
