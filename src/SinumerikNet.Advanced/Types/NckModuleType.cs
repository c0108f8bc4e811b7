namespace Sinumerik.Advanced
{
    /// <summary>Specifies the type of an NC module (the module byte of an NCK address).</summary>
    /// <remarks>The mnemonics are in <see cref="NckModuleTypes"/>.</remarks>
    public enum NckModuleType : byte
    {
        /// <summary>Global system data (Y).</summary>
        SystemData = 0x10,
        /// <summary>NCK instruction groups (YNCFL).</summary>
        InstructionGroups = 0x11,
        /// <summary>Settable frames (FU).</summary>
        SettableFrames = 0x12,
        /// <summary>Active frames (FA).</summary>
        Frames = 0x13,
        /// <summary>Tool data (TO).</summary>
        ToolData = 0x14,
        /// <summary>Arithmetic parameters (RP).</summary>
        ArithmeticParameters = 0x15,
        /// <summary>Setting data (SE).</summary>
        SettingData = 0x16,
        /// <summary>SGUD block (SGUD).</summary>
        SystemGlobalUserData = 0x17,
        /// <summary>Local user data (LUD).</summary>
        LocalUserData = 0x18,
        /// <summary>Toolholder parameters (TC).</summary>
        ToolholderParameters = 0x19,
        /// <summary>Machine data (M).</summary>
        MachineData = 0x1A,
        /// <summary>Channel-specific external frame (FE).</summary>
        ExternalFrame = 0x20,
        /// <summary>Tool data: general data (TD).</summary>
        ToolDataGeneralData = 0x21,
        /// <summary>Tool edge data: monitoring data (TS).</summary>
        ToolEdgeDataMonitoringData = 0x22,
        /// <summary>Tool data: grinding-specific data (TG).</summary>
        ToolDataGrindingData = 0x23,
        /// <summary>Tool data: user data (TU).</summary>
        ToolDataUserData = 0x24,
        /// <summary>Tool edge data: user data (TUE).</summary>
        ToolEdgeDataUserData = 0x25,
        /// <summary>Tool data: directory (TV).</summary>
        ToolDataDirectory = 0x26,
        /// <summary>Magazine data: general data (TM).</summary>
        MagazineDataGeneralData = 0x27,
        /// <summary>Magazine data: location data (TP).</summary>
        MagazineDataLocationData = 0x28,
        /// <summary>Magazine data: multiple assignment of location data (TPM).</summary>
        MagazineDataMultipleLocationData = 0x29,
        /// <summary>Magazine data: location types (TT).</summary>
        MagazineDataLocationTypes = 0x2A,
        /// <summary>Magazine data: directory (TMV).</summary>
        MagazineDataDirectory = 0x2B,
        /// <summary>Magazine data: configuration data (TMC).</summary>
        MagazineDataConfigurationData = 0x2C,
        /// <summary>MGUD block (MGUD).</summary>
        ManufacturerGlobalUserData = 0x2D,
        /// <summary>UGUD block (UGUD).</summary>
        SubProgramGlobalUserData = 0x2E,
        /// <summary>GUD4 block (GUD4).</summary>
        GlobalUserData4 = 0x2F,
        /// <summary>GUD5 block (GUD5).</summary>
        GlobalUserData5 = 0x30,
        /// <summary>GUD6 block (GUD6).</summary>
        GlobalUserData6 = 0x31,
        /// <summary>GUD7 block (GUD7).</summary>
        GlobalUserData7 = 0x32,
        /// <summary>GUD8 block (GUD8).</summary>
        GlobalUserData8 = 0x33,
        /// <summary>GUD9 block (GUD9).</summary>
        GlobalUserData9 = 0x34,
        /// <summary>Protection zones (PA).</summary>
        ProtectionZones = 0x35,
        /// <summary>SGUD block GD1 (GD1).</summary>
        SystemGlobalUserDataGlobalData = 0x36,
        /// <summary>State data: nibbling (NIB).</summary>
        Nibbling = 0x37,
        /// <summary>Types of events (ETP).</summary>
        TypesOfEvents = 0x38,
        /// <summary>Data lists for protocolling (ETPD).</summary>
        ProtocollingDataLists = 0x39,
        /// <summary>Channel-specific synchronous actions (SYNACT).</summary>
        SynchronousChannelActions = 0x3A,
        /// <summary>Diagnostic data (DIAGN).</summary>
        DiagnosticData = 0x3B,
        /// <summary>User variables for synchronous actions (VSYN).</summary>
        SynchronousActionsVariables = 0x3C,
        /// <summary>Tool data: user monitoring data (TUS).</summary>
        ToolDataUserMonitoringData = 0x3D,
        /// <summary>Tool data: user magazine data (TUM).</summary>
        ToolDataUserMagazineData = 0x3E,
        /// <summary>Tool data: user magazine place data (TUP).</summary>
        ToolDataUserMagazinePlaceData = 0x3F,
        /// <summary>Parameterizing, return parameters (TF).</summary>
        Parameterizing = 0x40,
        /// <summary>Channel-specific base frames (FB).</summary>
        BaseFrames = 0x41,
        /// <summary>State data: spindle (SSP2).</summary>
        StateDataSpindle2 = 0x42,
        /// <summary>Program global user data (PUD).</summary>
        ProgramUserData = 0x43,
        /// <summary>Edge-related total offsets (TOS).</summary>
        ToolEdgeRelatedTotalOffsets = 0x44,
        /// <summary>Edge-related total offsets, transformed (TOST).</summary>
        ToolEdgeRelatedTotalTransformedOffsets = 0x45,
        /// <summary>Edge-related setup offsets (TOE).</summary>
        ToolEdgeRelatedSetupOffsets = 0x46,
        /// <summary>Edge-related setup offsets, transformed (TOET).</summary>
        ToolEdgeRelatedTransformedSetupOffsets = 0x47,
        /// <summary>Adapter data (AD).</summary>
        AdapterData = 0x48,
        /// <summary>Edge data: transformed offset data (TOT).</summary>
        ToolEdgeDataTransformedOffsetData = 0x49,
        /// <summary>Working offsets: directory (AEV).</summary>
        WorkingOffsetsDirectory = 0x4A,
        /// <summary>NCK instruction groups, Fanuc (YFAFL).</summary>
        InstructionGroupsFanuc = 0x4B,
        /// <summary>System frames (FS).</summary>
        SystemFrames = 0x4C,
        /// <summary>Servo data (SD).</summary>
        ServoData = 0x4D,
        /// <summary>Application-specific data (TAD).</summary>
        ApplicationData = 0x4E,
        /// <summary>Application-specific cutting edge data (TAO).</summary>
        ApplicationCuttingEdgeData = 0x4F,
        /// <summary>Application-specific monitoring data (TAS).</summary>
        ApplicationMonitoringData = 0x50,
        /// <summary>Application-specific magazine data (TAM).</summary>
        ApplicationMagazineData = 0x51,
        /// <summary>Application-specific magazine location data (TAP).</summary>
        ApplicationMagazineLocationData = 0x52,
        /// <summary>Auxiliary functions (AUXFU).</summary>
        AuxiliaryFunctions = 0x55,
        /// <summary>Tool data modifications (TDC).</summary>
        ToolDataModifications = 0x56,
        /// <summary>Generic coupling (CP).</summary>
        GenericCoupling = 0x57,
        /// <summary>Channel event data.</summary>
        Chan = 0x58,
        /// <summary>Editor event data.</summary>
        Editor = 0x59,
        /// <summary>Event parameters.</summary>
        EmaParams = 0x5A,
        /// <summary>The channel module whose part program message the NCU event subscriptions read: part program information (SPARP).</summary>
        MachineManualData = PartProgramInformation,
        /// <summary>Machine identification data.</summary>
        MyMachineData = 0x5C,
        /// <summary>NCU link data.</summary>
        NcuLink = 0x5D,
        /// <summary>The NCK module whose alarm list the NCU event subscriptions read: alarms, list by time (SALA).</summary>
        System = AlarmsByTime,
        /// <summary>Spline data.</summary>
        Xspline = 0x5F,
        /// <summary>Program pointer on interruption (SPARPI).</summary>
        ProgramPointerInterruption = 0x6F,
        /// <summary>State data: geometry axes, extended (SEGA).</summary>
        StateDataGeometryAxesExtended = 0x70,
        /// <summary>State data: machine axes, extended (SEMA).</summary>
        StateDataMachineAxesExtended = 0x71,
        /// <summary>State data: spindle (SSP).</summary>
        StateDataSpindle = 0x72,
        /// <summary>State data: geometry axes (SGA).</summary>
        StateDataGeometryAxes = 0x73,
        /// <summary>State data: machine axes (SMA).</summary>
        StateDataMachineAxes = 0x74,
        /// <summary>Alarms: list by most recent time (SALAL).</summary>
        AlarmsByRecentTime = 0x75,
        /// <summary>Alarms: list by priority (SALAP).</summary>
        AlarmsByPriority = 0x76,
        /// <summary>Alarms: list by time (SALA).</summary>
        AlarmsByTime = 0x77,
        /// <summary>Synchronous actions (SSYNAC).</summary>
        SynchronousActions = 0x78,
        /// <summary>Program pointers for block search and stop run (SPARPF).</summary>
        ProgramPointersSearchStopRun = 0x79,
        /// <summary>Program pointer in automatic operation (SPARPP).</summary>
        ProgramPointerAutomaticOperation = 0x7A,
        /// <summary>Active G functions (SNCF).</summary>
        ActiveGFuntions = 0x7B,
        /// <summary>Part program information (SPARP).</summary>
        PartProgramInformation = 0x7D,
        /// <summary>Part-program-specific status data (SINF).</summary>
        PartProgramStatusData = 0x7E,
        /// <summary>State data (S).</summary>
        StateData = 0x7F,
        /// <summary>The module /Nck/Configuration.</summary>
        Configuration = SystemData,
        /// <summary>The module /Nck/FunctionGrouping.</summary>
        FunctionGrouping = InstructionGroups,
        /// <summary>The module /Nck/FunctionGroupingFanuc.</summary>
        FunctionGroupingFanuc = InstructionGroupsFanuc,
        /// <summary>The module /Nck/UserFrame.</summary>
        UserFrame = SettableFrames,
        /// <summary>The module /Nck/ActualFrame.</summary>
        ActualFrame = Frames,
        /// <summary>The module /Nck/BaseFrame.</summary>
        BaseFrame = BaseFrames,
        /// <summary>The module /Nck/Settings.</summary>
        Settings = SettingData,
        /// <summary>The module /Nck/ProtectedArea.</summary>
        ProtectedArea = ProtectionZones,
        /// <summary>The module /Nck/ChannelDiagnose.</summary>
        ChannelDiagnose = DiagnosticData,
        /// <summary>The module /Nck/ProtocolData.</summary>
        ProtocolData = ProtocollingDataLists,
        /// <summary>The module /Nck/State.</summary>
        State = StateData,
        /// <summary>The module /Nck/SequencedAlarms.</summary>
        SequencedAlarms = AlarmsByTime,
        /// <summary>The module /Nck/TopPrioAlarm.</summary>
        TopPrioAlarm = AlarmsByPriority,
        /// <summary>The module /Nck/LastAlarm.</summary>
        LastAlarm = AlarmsByRecentTime,
        /// <summary>The module /Nck/MachineAxis.</summary>
        MachineAxis = StateDataMachineAxes,
        /// <summary>The module /Nck/MachineAxis2.</summary>
        MachineAxis2 = StateDataMachineAxesExtended,
        /// <summary>The module /Nck/Spindle.</summary>
        Spindle = StateDataSpindle,
        /// <summary>The module /Nck/LogicalSpindle.</summary>
        LogicalSpindle = StateDataSpindle2,
    }
}
