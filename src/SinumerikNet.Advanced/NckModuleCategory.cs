namespace Sinumerik.Advanced
{
    /// <summary>Specifies the category of the data an NC module holds.</summary>
    public enum NckModuleCategory
    {
        /// <summary>The category is not known.</summary>
        Unknown = 0,
        /// <summary>System data.</summary>
        SystemData,
        /// <summary>System state data.</summary>
        SystemStateData,
        /// <summary>Channel state data.</summary>
        ChannelStateData,
        /// <summary>Axes state data.</summary>
        AxesStateData,
        /// <summary>Drives state data.</summary>
        DrivesStateData,
        /// <summary>Tool and magazine data.</summary>
        ToolMagazineData,
        /// <summary>Machine and setting data.</summary>
        MachineSettingData,
        /// <summary>Parameters.</summary>
        Parameters,
        /// <summary>Servo data.</summary>
        Servo,
        /// <summary>Diagnostic data.</summary>
        DiagnosticData,
        /// <summary>User data.</summary>
        UserData,
        /// <summary>Generic coupling.</summary>
        GenericCoupling,
    }
}
