/*
 * Builds the fixed set of modules that make up this NCK area and offers them both one at a time
 * and as a sequence. The internal constructor passes fixed identifiers and string resources to
 * NckArea. It then creates each NckModule exactly once, with this area as its owner and an
 * NckModuleType code cast from an integer. Read-only properties return those same instances, and
 * Modules() yields them in a fixed order, so a caller walking the sequence and a caller using a
 * property reach the same objects. Nothing is created or replaced after construction.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace Sinumerik.Advanced
{
    /// <summary>
    /// The only constructor is internal, so code outside this assembly cannot create an instance
    /// directly.
    /// </summary>
    public class NckChannelArea : NckArea
    {
        /// <summary>
        /// Every backing field carries DebuggerBrowsable(Never) so the debugger lists each module
        /// once, through its property, instead of twice; the attribute has no effect at run time.
        /// All fields are readonly and are assigned only in the constructor.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly NckModule configuration;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly NckModule protectedArea;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly NckModule drive;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly NckModule state;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly NckModule programModification;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly NckModule programInfo;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly NckModule programPointer;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly NckModule interruptionSearch;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly NckModule search;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly NckModule selectedFunctions;

        /// <summary>
        /// selectedFunctions, selectedFunctions2 and selectedFunctions3 are given the same name
        /// resource in the constructor and differ only in their NckModuleType code (120, 58, 123),
        /// so code that must tell them apart has to use the module type, not the name.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly NckModule selectedFunctions2;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly NckModule selectedFunctions3;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly NckModule nibbling;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly NckModule baseFrame;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly NckModule systemFrame;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly NckModule auxiliaryFunctions;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly NckModule machineAxis;

        /// <summary>
        /// machineAxis (116) and machineAxis2 (113) share the Machine_axis name resource, just as
        /// geometricAxis (115) and geometricAxis2 (112) share Geometry_axis; only the type code
        /// separates each pair.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly NckModule machineAxis2;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly NckModule geometricAxis;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly NckModule geometricAxis2;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly NckModule spindle;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly NckModule userFrame;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly NckModule logicalSpindle;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly NckModule actualFrame;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly NckModule externFrame;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly NckModule compensation;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly NckModule settings;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly NckModule parameter;

        /// <summary>
        /// synchronousActionsVariables is the only module built with the NckModule constructor that
        /// takes no name resource.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly NckModule synchronousActionsVariables;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly NckModule diagnose;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly NckModule protocolEvent;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly NckModule systemGlobalUserData;

        /// <summary>
        /// Here and in Modules(), systemGlobalUserDataGlobalData comes before
        /// manufacturerGlobalUserData, while the constructor creates them the other way round; the
        /// order callers see is the one in Modules(), not creation order.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly NckModule systemGlobalUserDataGlobalData;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly NckModule manufacturerGlobalUserData;

        /// <summary>
        /// systemGlobalUserData has its own name resource, but manufacturerGlobalUserData,
        /// systemGlobalUserDataGlobalData and globalUserData4 to globalUserData9 (eight modules)
        /// all use Global_user_data_GUD and are distinguished only by type codes 45 and 47 to 54.
        /// </summary>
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
        /// The base constructor has already run when the modules receive this, so NckArea state is
        /// set. Fields of this class that are assigned later in the constructor are still null at
        /// that point, so a module must not read sibling modules from its area while it is being
        /// built.
        /// </summary>
        internal NckChannelArea() : base(2, Strings.StringResource.NckChannelArea_ChannelArea, 'C',
            Strings.StringResource.NckAreaName_channel_Area, Strings.StringResource.NckAreaMemory_DB2)
        {
            // The cast accepts any integer, whether or not NckModuleType names it, so the compiler
            // does not check a changed code.
            configuration = new NckModule(this, (NckModuleType) 16, Strings.StringResource.NckModuleName_General_channel_data);
            protectedArea = new NckModule(this, (NckModuleType) 53, Strings.StringResource.DriveParameterModule1);
            drive = new NckModule(this, (NckModuleType) 26, Strings.StringResource.NckModuleName_General_axis_channel_data);
            state = new NckModule(this, (NckModuleType) 127, Strings.StringResource.NckModuleName_Operating_state);
            programModification = new NckModule(this, (NckModuleType) 126, Strings.StringResource.NckModuleName_Program_modification);
            programInfo = new NckModule(this, (NckModuleType) 125, Strings.StringResource.NckModuleName_Program_information);
            programPointer = new NckModule(this, (NckModuleType) 122, Strings.StringResource.NckModuleName_Program_point_information);
            interruptionSearch = new NckModule(this, (NckModuleType) 111, Strings.StringResource.NckModuleName_Search);
            search = new NckModule(this, (NckModuleType) 121, Strings.StringResource.NckModuleName_Assignment_of_search_variables);
            selectedFunctions = new NckModule(this, (NckModuleType) 120, Strings.StringResource.NckModuleName_Selected_G_function_group_G0_G3);
            selectedFunctions2 = new NckModule(this, (NckModuleType) 58, Strings.StringResource.NckModuleName_Selected_G_function_group_G0_G3);
            selectedFunctions3 = new NckModule(this, (NckModuleType) 123, Strings.StringResource.NckModuleName_Selected_G_function_group_G0_G3);
            nibbling = new NckModule(this, (NckModuleType) 55, Strings.StringResource.NckModuleName_Selected_nibbling);
            baseFrame = new NckModule(this, (NckModuleType) 65, Strings.StringResource.NckModuleName_Base_frame);
            systemFrame = new NckModule(this, (NckModuleType) 76, Strings.StringResource.NckModuleName_System_frame);
            auxiliaryFunctions = new NckModule(this, (NckModuleType) 85, Strings.StringResource.NckModuleName_Auxiliary_functions);
            machineAxis = new NckModule(this, (NckModuleType) 116, Strings.StringResource.NckModuleName_Machine_axis);
            machineAxis2 = new NckModule(this, (NckModuleType) 113, Strings.StringResource.NckModuleName_Machine_axis);
            geometricAxis = new NckModule(this, (NckModuleType) 115, Strings.StringResource.NckModuleName_Geometry_axis);
            geometricAxis2 = new NckModule(this, (NckModuleType) 112, Strings.StringResource.NckModuleName_Geometry_axis);
            spindle = new NckModule(this, (NckModuleType) 114, Strings.StringResource.NckModuleName_Spindle);
            userFrame = new NckModule(this, (NckModuleType) 18, Strings.StringResource.NckModuleName_Adjustable_work_offset);
            logicalSpindle = new NckModule(this, (NckModuleType) 66, Strings.StringResource.NckModuleName_Logic_spindle);
            actualFrame = new NckModule(this, (NckModuleType) 19, Strings.StringResource.NckModuleName_Resulting_frame);
            externFrame = new NckModule(this, (NckModuleType) 32, Strings.StringResource.NckModuleName_External_zero_offset);
            compensation = new NckModule(this, (NckModuleType) 20, Strings.StringResource.NckModuleName_Switch_backlash_com_LEC_active);
            settings = new NckModule(this, (NckModuleType) 22, Strings.StringResource.NckModuleName_Settings);
            parameter = new NckModule(this, (NckModuleType) 21, Strings.StringResource.NckModuleName_Arithmetic_parameters);
            synchronousActionsVariables = new NckModule(this, (NckModuleType) 60);
            diagnose = new NckModule(this, (NckModuleType) 59, Strings.StringResource.NckModuleName_Diagnose);
            protocolEvent = new NckModule(this, (NckModuleType) 56, Strings.StringResource.NckModuleName_Protocol_events);
            systemGlobalUserData = new NckModule(this, (NckModuleType) 23, Strings.StringResource.NckModuleName_Global_NC_based_user_data);
            manufacturerGlobalUserData = new NckModule(this, (NckModuleType) 45, Strings.StringResource.NckModuleName_Global_user_data_GUD);
            systemGlobalUserDataGlobalData = new NckModule(this, (NckModuleType) 54, Strings.StringResource.NckModuleName_Global_user_data_GUD);
            globalUserData4 = new NckModule(this, (NckModuleType) 47, Strings.StringResource.NckModuleName_Global_user_data_GUD);
            globalUserData5 = new NckModule(this, (NckModuleType) 48, Strings.StringResource.NckModuleName_Global_user_data_GUD);
            globalUserData6 = new NckModule(this, (NckModuleType) 49, Strings.StringResource.NckModuleName_Global_user_data_GUD);
            globalUserData7 = new NckModule(this, (NckModuleType) 50, Strings.StringResource.NckModuleName_Global_user_data_GUD);
            globalUserData8 = new NckModule(this, (NckModuleType) 51, Strings.StringResource.NckModuleName_Global_user_data_GUD);
            globalUserData9 = new NckModule(this, (NckModuleType) 52, Strings.StringResource.NckModuleName_Global_user_data_GUD);
        }

        /// <summary>
        /// Each property returns the field set in the constructor, so repeated reads give the same
        /// NckModule instance and never null.
        /// </summary>
        public NckModule Configuration => configuration;

        public NckModule ProtectedArea => protectedArea;

        public NckModule Drive => drive;

        public NckModule State => state;

        public NckModule ProgramModification => programModification;

        public NckModule ProgramInfo => programInfo;

        public NckModule ProgramPointer => programPointer;

        public NckModule InterruptionSearch => interruptionSearch;

        public NckModule Search => search;

        public NckModule SelectedFunctions => selectedFunctions;

        public NckModule SelectedFunctions2 => selectedFunctions2;

        public NckModule SelectedFunctions3 => selectedFunctions3;

        public NckModule Nibbling => nibbling;

        public NckModule BaseFrame => baseFrame;

        public NckModule SystemFrame => systemFrame;

        public NckModule AuxiliaryFunctions => auxiliaryFunctions;

        public NckModule MachineAxis => machineAxis;

        public NckModule MachineAxis2 => machineAxis2;

        public NckModule GeometricAxis => geometricAxis;

        public NckModule GeometricAxis2 => geometricAxis2;

        public NckModule Spindle => spindle;

        public NckModule UserFrame => userFrame;

        public NckModule LogicalSpindle => logicalSpindle;

        public NckModule ActualFrame => actualFrame;

        public NckModule ExternFrame => externFrame;

        public NckModule Compensation => compensation;

        public NckModule Settings => settings;

        public NckModule Parameter => parameter;

        public NckModule SynchronousActionsVariables => synchronousActionsVariables;

        public NckModule Diagnose => diagnose;

        public NckModule ProtocolEvent => protocolEvent;

        public NckModule SystemGlobalUserData => systemGlobalUserData;

        public NckModule SystemGlobalUserDataGlobalData => systemGlobalUserDataGlobalData;

        public NckModule ManufacturerGlobalUserData => manufacturerGlobalUserData;

        public NckModule GlobalUserData4 => globalUserData4;

        public NckModule GlobalUserData5 => globalUserData5;

        public NckModule GlobalUserData6 => globalUserData6;

        public NckModule GlobalUserData7 => globalUserData7;

        public NckModule GlobalUserData8 => globalUserData8;

        public NckModule GlobalUserData9 => globalUserData9;

        /// <summary>
        /// This is an iterator: nothing runs until it is enumerated, and each enumeration reads the
        /// properties again. It yields all 40 modules once each, in this order, and allocates no
        /// new modules. Inserting a module anywhere but the end shifts the position of every module
        /// after it for any code that depends on positions.
        /// </summary>
        public override IEnumerable<NckModule> Modules()
        {
            // Each yield goes through the property rather than the field; today both give the same
            // instance, but a property changed to compute its module would be reflected here.
            yield return Configuration;
            yield return ProtectedArea;
            yield return Drive;
            yield return State;
            yield return ProgramModification;
            yield return ProgramInfo;
            yield return ProgramPointer;
            yield return InterruptionSearch;
            yield return Search;
            yield return SelectedFunctions;
            yield return SelectedFunctions2;
            yield return SelectedFunctions3;
            yield return Nibbling;
            yield return BaseFrame;
            yield return SystemFrame;
            yield return AuxiliaryFunctions;
            yield return MachineAxis;
            yield return MachineAxis2;
            yield return GeometricAxis;
            yield return GeometricAxis2;
            yield return Spindle;
            yield return UserFrame;
            yield return LogicalSpindle;
            yield return ActualFrame;
            yield return ExternFrame;
            yield return Compensation;
            yield return Settings;
            yield return Parameter;
            yield return SynchronousActionsVariables;
            yield return Diagnose;
            yield return ProtocolEvent;
            yield return SystemGlobalUserData;
            yield return SystemGlobalUserDataGlobalData;
            yield return ManufacturerGlobalUserData;
            yield return GlobalUserData4;
            yield return GlobalUserData5;
            yield return GlobalUserData6;
            yield return GlobalUserData7;
            yield return GlobalUserData8;
            // GlobalUserData9 is the last item, so a foreach over Modules() stops after 40
            // modules.
            yield return GlobalUserData9;
        }
    }
}
