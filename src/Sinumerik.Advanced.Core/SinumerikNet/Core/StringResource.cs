namespace Strings
{
    /// <summary>
    /// Holds the texts of the NC channel area, its modules and the NC value types: the area and module names are the
    /// names used in NC variable names (<c>/Channel/Parameter/R</c>).
    /// </summary>
    internal static class StringResource
    {
        /// <summary>The name of the channel area.</summary>
        public static string NckChannelArea_ChannelArea => "Channel";

        /// <summary>The short name of the channel area (the area keyword of GUD definitions).</summary>
        public static string NckAreaName_channel_Area => "CHAN";

        /// <summary>The description of the channel area.</summary>
        public static string NckAreaMemory_DB2 => "Channel-specific data";

        /// <summary>The name of the channel configuration module.</summary>
        public static string NckModuleName_General_channel_data => "Configuration";

        /// <summary>The name of the channel protection zones module.</summary>
        public static string DriveParameterModule1 => "ProtectedArea";

        /// <summary>The name of the channel machine data module.</summary>
        public static string NckModuleName_General_axis_channel_data => "Drive";

        /// <summary>The name of the channel state module.</summary>
        public static string NckModuleName_Operating_state => "State";

        /// <summary>The name of the program modification module.</summary>
        public static string NckModuleName_Program_modification => "ProgramModification";

        /// <summary>The name of the program information module.</summary>
        public static string NckModuleName_Program_information => "ProgramInfo";

        /// <summary>The name of the program pointer module.</summary>
        public static string NckModuleName_Program_point_information => "ProgramPointer";

        /// <summary>The name of the interruption search module.</summary>
        public static string NckModuleName_Search => "InterruptionSearch";

        /// <summary>The name of the block search module.</summary>
        public static string NckModuleName_Assignment_of_search_variables => "Search";

        /// <summary>The name of the selected G functions modules.</summary>
        public static string NckModuleName_Selected_G_function_group_G0_G3 => "SelectedFunctions";

        /// <summary>The name of the nibbling module.</summary>
        public static string NckModuleName_Selected_nibbling => "Nibbling";

        /// <summary>The name of the channel base frame module.</summary>
        public static string NckModuleName_Base_frame => "BaseFrame";

        /// <summary>The name of the channel system frame module.</summary>
        public static string NckModuleName_System_frame => "SystemFrame";

        /// <summary>The name of the auxiliary functions module.</summary>
        public static string NckModuleName_Auxiliary_functions => "AuxiliaryFunctions";

        /// <summary>The name of the machine axis modules.</summary>
        public static string NckModuleName_Machine_axis => "MachineAxis";

        /// <summary>The name of the geometric axis modules.</summary>
        public static string NckModuleName_Geometry_axis => "GeometricAxis";

        /// <summary>The name of the spindle module.</summary>
        public static string NckModuleName_Spindle => "Spindle";

        /// <summary>The name of the settable frame module.</summary>
        public static string NckModuleName_Adjustable_work_offset => "UserFrame";

        /// <summary>The name of the logical spindle module.</summary>
        public static string NckModuleName_Logic_spindle => "LogicalSpindle";

        /// <summary>The name of the active frame module.</summary>
        public static string NckModuleName_Resulting_frame => "ActualFrame";

        /// <summary>The name of the external frame module.</summary>
        public static string NckModuleName_External_zero_offset => "ExternFrame";

        /// <summary>The name of the compensation module.</summary>
        public static string NckModuleName_Switch_backlash_com_LEC_active => "Compensation";

        /// <summary>The name of the channel setting data module.</summary>
        public static string NckModuleName_Settings => "Settings";

        /// <summary>The name of the arithmetic parameters module (R parameters).</summary>
        public static string NckModuleName_Arithmetic_parameters => "Parameter";

        /// <summary>The name of the channel diagnosis module.</summary>
        public static string NckModuleName_Diagnose => "Diagnose";

        /// <summary>The name of the protocol events module.</summary>
        public static string NckModuleName_Protocol_events => "ProtocolEvent";

        /// <summary>The name of the channel SGUD module.</summary>
        public static string NckModuleName_Global_NC_based_user_data => "SGUD";

        /// <summary>The name of the channel GUD modules.</summary>
        public static string NckModuleName_Global_user_data_GUD => "GUD";

        /// <summary>The message of a value of a wrong type.</summary>
        public static string ExceptionInvalidValueType_WithType => "The type of the value does not match the NC type.";

        /// <summary>The name of an array element: {0} the array name, {1} the index.</summary>
        public static string NckValueArrayElementName_WithNameAndNumber => "{0}[{1}]";
    }
}
