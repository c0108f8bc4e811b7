using System;
using System.Diagnostics;
using System.Linq;
using System.Text;

namespace Sinumerik.Advanced
{
    /// <summary>
    /// Represents an NCK module.
    /// </summary>
    public class NckModule : IEquatable<NckModule>, IComparable<NckModule>
    {
        #region Constructors (2) 

        /// <summary>
        /// Initializes a new instance of the <see cref="NckModule" /> class.
        /// </summary>
        /// <param name="area">
        /// The area.
        /// </param>
        /// <param name="type">
        /// The type.
        /// </param>
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="area" /> is <b>null</b>.
        /// </exception>
        public NckModule(NckArea area, NckModuleType type)
        {
            // The area is required; the type is not checked, so values outside the enum are
            // accepted.
            Guard.NotNull((object)area, StringTable.GetString(-305644250), false);
            this.area = area;
            this.type = type;

            // The name comes from the enum member name only for defined types; an undefined type
            // leaves it null unless the three-argument constructor sets it.
            if (Enum.IsDefined(typeof(NckModuleType), type))
                this.name = Enum.GetName(typeof(NckModuleType), type);

            // The sign is looked up per type, independent of the name.
            this.sign = NckModuleTypes.GetString(type);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NckModule" /> class.
        /// </summary>
        /// <param name="area">
        /// The area.
        /// </param>
        /// <param name="type">
        /// The type.
        /// </param>
        /// <param name="name">
        /// The name.
        /// </param>
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="area" /> is <b>null</b>.
        /// </exception>
        public NckModule(NckArea area, NckModuleType type, string name)
            : this(area, type)
        {
            // Runs after the chained constructor and replaces the enum-derived name, even with
            // null.
            this.name = name;
        }

        #endregion Constructors 

        #region Methods (6) 

        // Public Operators (6) 

        /// <summary>
        /// Determines whether a module precedes another.
        /// </summary>
        /// <param name="left">
        /// The preceding module.
        /// </param>
        /// <param name="right">
        /// The following module.
        /// </param>
        /// <returns>
        /// <b>true</b> if <paramref name="left" /> precedes <paramref name="right" />, 
        /// otherwise <b>false</b>.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="left" /> is <b>null</b>.
        /// </exception>
        [DebuggerStepThrough]
        public static bool operator <(NckModule left, NckModule right)
        {
            // Only left is checked; a null right is allowed and sorts first, because CompareTo
            // returns 1 for null.
            Guard.NotNull((object)left, StringTable.GetString(-305631697), false);
            return left.CompareTo(right) < 0;
        }

        /// <summary>
        /// Determines whether a module is the same or precedes another.
        /// </summary>
        /// <param name="left">
        /// The preceding module.
        /// </param>
        /// <param name="right">
        /// The following module.
        /// </param>
        /// <returns>
        /// <b>true</b> if <paramref name="left" /> is the same or precedes 
        /// <paramref name="right" />, otherwise <b>false</b>.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="left" /> is <b>null</b>.
        /// </exception>
        [DebuggerStepThrough]
        public static bool operator <=(NckModule left, NckModule right)
        {
            // Same null rule as the less-than operator: left must not be null, right may be.
            Guard.NotNull((object)left, StringTable.GetString(-305631697), false);
            return left.CompareTo(right) <= 0;
        }

        /// <summary>
        /// Determines whether two modules are not the same.
        /// </summary>
        /// <param name="left">
        /// The left module.
        /// </param>
        /// <param name="right">
        /// The right module.
        /// </param>
        /// <returns>
        /// <b>true</b> if <paramref name="left" /> is not the same as 
        /// <paramref name="right" />, otherwise <b>false</b>.
        /// </returns>
        [DebuggerStepThrough]
        public static bool operator !=(NckModule left, NckModule right)
        {
            return !(left == right);
        }

        /// <summary>
        /// Determines whether two modules are the same.
        /// </summary>
        /// <param name="left">
        /// The left module.
        /// </param>
        /// <param name="right">
        /// The right module.
        /// </param>
        /// <returns>
        /// <b>true</b> if <paramref name="left" /> is the same as <paramref name="right" />, 
        /// otherwise <b>false</b>.
        /// </returns>
        [DebuggerStepThrough]
        public static bool operator ==(NckModule left, NckModule right)
        {
            // The casts to object keep this from calling the operator recursively; two nulls are
            // equal, and one null is not equal to a module.
            if ((object)left == null)
                return (object)right == null;
            // Equality goes through CompareTo, so only area and type count; name and sign are
            // ignored.
            return left.Equals(right);
        }

        /// <summary>
        /// Determines whether a module follows another.
        /// </summary>
        /// <param name="left">
        /// The preceding module.
        /// </param>
        /// <param name="right">
        /// The following module.
        /// </param>
        /// <returns>
        /// <b>true</b> if <paramref name="left" /> follows <paramref name="right" />, 
        /// otherwise <b>false</b>.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="right" /> is <b>null</b>.
        /// </exception>
        [DebuggerStepThrough]
        public static bool operator >(NckModule left, NckModule right)
        {
            // The operands are swapped, so here right is the one that must not be null.
            return right < left;
        }

        /// <summary>
        /// Determines whether a module is the same or follows another.
        /// </summary>
        /// <param name="left">
        /// The preceding module.
        /// </param>
        /// <param name="right">
        /// The following module.
        /// </param>
        /// <returns>
        /// <b>true</b> if <paramref name="left" /> is the same or follows 
        /// <paramref name="right" />, otherwise <b>false</b>.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="right" /> is <b>null</b>.
        /// </exception>
        [DebuggerStepThrough]
        public static bool operator >=(NckModule left, NckModule right)
        {
            // The operands are swapped, so here right is the one that must not be null.
            return right <= left;
        }

        #endregion Methods 
        #region Properties (8) 

        /// <summary>
        /// Gets the area.
        /// </summary>
        public NckArea Area
        {
            get { return this.area; }
        }

        /// <summary>
        /// Gets the module category.
        /// </summary>
        public NckModuleCategory Category
        {
            // Worked out again on each call from area and type; nothing is cached.
            get { return GetCategory(this.Area, this.Type); }
        }

        /// <summary>
        /// Gets the description.
        /// </summary>
        public string Description
        {
            get
            {
                var builder = new StringBuilder();

                // An undefined type has no enum name and yields an empty description.
                string name = Enum.GetName(typeof(NckModuleType), this.Type) ?? string.Empty;
                for (int i = 0; i < name.Length; i++)
                {
                    char currentChar = name[i];

                    // A space goes before every upper-case letter after the first:
                    // StateDataMachineAxes gives "State Data Machine Axes", and consecutive
                    // capitals are split one by one ("ABC" gives "A B C").
                    if (i > 0 && char.IsUpper(currentChar))
                        builder.Append(' ');

                    builder.Append(currentChar);
                }

                return builder.ToString();
            }
        }

        /// <summary>
        /// Gets the indexing.
        /// </summary>
        public NckModuleIndexing Indexing
        {
            get
            {
                // ArithmeticParameters is the only zero-based module; all other types are
                // one-based.
                if (this.Type == NckModuleType.ArithmeticParameters)
                    return NckModuleIndexing.ZeroBased;
                return NckModuleIndexing.OneBased;
            }
        }

        /// <summary>
        /// Gets a value that indicates whether this module is a user data module.
        /// </summary>
        public bool IsUserDataModule
        {
            get
            {
                // This list is kept apart from the user-data list in GetCategory, and the two are
                // not the same: LocalUserData and ProgramUserData appear only here,
                // GlobalUserData9 only there.
                switch (this.Type)
                {
                    case NckModuleType.SystemGlobalUserData:
                    case NckModuleType.LocalUserData:
                    case NckModuleType.ManufacturerGlobalUserData:
                    case NckModuleType.SubProgramGlobalUserData:
                    case NckModuleType.GlobalUserData4:
                    case NckModuleType.GlobalUserData5:
                    case NckModuleType.GlobalUserData6:
                    case NckModuleType.GlobalUserData7:
                    case NckModuleType.GlobalUserData8:
                    case NckModuleType.SystemGlobalUserDataGlobalData:
                    case NckModuleType.ProgramUserData:
                        return true;
                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// Gets the module name. 
        /// </summary>
        /// <returns>
        /// The module name.
        /// </returns>
        public string Name
        {
            get { return this.name; }
        }

        /// <summary>
        /// Gets the module sign.
        /// </summary>
        public string Sign
        {
            get { return this.sign; }
        }

        /// <summary>
        /// Gets the module type.
        /// </summary>
        public NckModuleType Type
        {
            get { return this.type; }
        }

        #endregion Properties 
        #region Public Methods (5) 

        public int CompareTo(object other)
        {
            // Anything that is not an NckModule compares as null and so sorts after it (returns
            // 1).
            return this.CompareTo(other as NckModule);
        }

        public int CompareTo(NckModule other)
        {
            // Null sorts first; a module is always greater than null.
            if (other == null)
                return 1;

            // The area decides first; the type is compared only within the same area.
            int result = this.Area.CompareTo(other.Area);
            if (result != 0)
                return result;

            if (this.Type != other.Type)
                return this.Type > other.Type ? 1 : -1;
            return 0;
        }

        public override bool Equals(object other)
        {
            return this.Equals(other as NckModule);
        }

        public bool Equals(NckModule other)
        {
            // Equal means comparing as zero, which keeps Equals, ==, and the ordering in
            // agreement.
            return this.CompareTo(other) == 0;
        }

        /// <summary>
        /// Creates the name of a variable in this module.
        /// </summary>
        /// <param name="name">
        /// The variable name.
        /// </param>
        /// <returns>
        /// An <see cref="NckVariableName" /> object for the specified name.
        /// </returns>
        public NckVariableName Variable(string name)
        {
            return new NckVariableName(this, name);
        }
        #endregion Public Methods 

        #region Overrides (2) 

        public override int GetHashCode()
        {
            // Equal modules must have equal area and type, so this hash stays consistent with
            // Equals as long as the area's hash does.
            int hash = this.Area.GetHashCode();
            // Addition binds tighter than xor, so this is (hash * 33) ^ type byte: an area hash of
            // 2 and type 3 give 66 ^ 3 = 65. Only the low byte of the type is used.
            hash = (hash << 5) + hash ^ (byte)this.Type;
            return hash;
        }

        public override string ToString()
        {
            // Type value 0 is shown with the area and module names; all other types use the area
            // and module signs.
            if ((byte)this.Type == 0)
                return StringTable.GetString(-305644237) + this.Area.Name + StringTable.GetString(-305644274) + this.Name + StringTable.GetString(-305632086);
            return StringTable.GetString(-305644258) + this.Area.Sign + StringTable.GetString(-305644182) + this.Sign;
        }
        #endregion Overrides 
        #region Private Methods (1) 

        /// <summary>
        /// Gets the <see cref="NckModuleCategory" /> for the specified area and module 
        /// type.
        /// </summary>
        /// <param name="area">
        /// The area.
        /// </param>
        /// <param name="type">
        /// The type.
        /// </param>
        /// <returns>
        /// The module category for the specified area and module type.
        /// </returns>
        private static NckModuleCategory GetCategory(NckArea area, NckModuleType type)
        {
            // The Channel and Nck branches below cannot both apply, so at most one of them sets
            // the array; other areas keep it empty and skip the first check.
            NckModuleType[] array = Array.Empty<NckModuleType>();
            if (area == NckAreas.Channel)
            {
                array = new[]
                {
                    NckModuleType.SystemData,
                    NckModuleType.ProtectionZones
                };
            }
            if (area == NckAreas.Nck)
            {
                array = new[]
                {
                    NckModuleType.SystemData,
                    NckModuleType.ProtectionZones,
                    NckModuleType.InstructionGroups
                };
            }
            // The checks run in order and return on the first match, so moving one can change the
            // category of a pair listed in more than one place.
            if (array.Contains(type))
            {
                return NckModuleCategory.SystemData;
            }
            // StateData in the Bag area is system state data, the same category Nck state data
            // gets below.
            if (area == NckAreas.Bag && type == NckModuleType.StateData)
            {
                return NckModuleCategory.SystemStateData;
            }
            // Frame types here are system state data for Nck; several of them map to axes state
            // data for Channel further down.
            if (area == NckAreas.Nck && new[]
            {
                NckModuleType.StateData,
                NckModuleType.AlarmsByTime,
                NckModuleType.AlarmsByPriority,
                NckModuleType.AlarmsByRecentTime,
                NckModuleType.StateDataMachineAxes,
                NckModuleType.StateDataMachineAxesExtended,
                NckModuleType.StateDataSpindle,
                NckModuleType.StateDataSpindle2,
                NckModuleType.Frames,
                NckModuleType.BaseFrames,
                NckModuleType.SettableFrames,
                NckModuleType.InstructionGroupsFanuc
            }.Contains(type))
            {
                return NckModuleCategory.SystemStateData;
            }
            // Channel machine data is channel state data; machine and setting data map to
            // MachineSettingData only for Nck and Axis.
            if (area == NckAreas.Channel && new[]
            {
                NckModuleType.MachineData,
                NckModuleType.StateData,
                NckModuleType.PartProgramStatusData,
                NckModuleType.PartProgramInformation,
                NckModuleType.ProgramPointerAutomaticOperation,
                NckModuleType.ProgramPointerInterruption,
                NckModuleType.ProgramPointersSearchStopRun,
                NckModuleType.SynchronousActions,
                NckModuleType.SynchronousChannelActions,
                NckModuleType.ActiveGFuntions,
                NckModuleType.Nibbling,
                NckModuleType.BaseFrames,
                NckModuleType.SystemFrames,
                NckModuleType.AuxiliaryFunctions
            }.Contains(type))
            {
                return NckModuleCategory.ChannelStateData;
            }
            if (area == NckAreas.Channel && new[]
            {
                NckModuleType.StateDataMachineAxes,
                NckModuleType.StateDataMachineAxesExtended,
                NckModuleType.StateDataGeometryAxes,
                NckModuleType.StateDataGeometryAxesExtended,
                NckModuleType.StateDataSpindle,
                NckModuleType.SettableFrames,
                NckModuleType.StateDataSpindle2,
                NckModuleType.Frames,
                NckModuleType.ExternalFrame
            }.Contains(type))
            {
                return NckModuleCategory.AxesStateData;
            }
            // State data of both drive areas falls into the same category.
            if (area == NckAreas.MainDrive && type == NckModuleType.StateData)
            {
                return NckModuleCategory.DrivesStateData;
            }
            if (area == NckAreas.FeedDrive && type == NckModuleType.StateData)
            {
                return NckModuleCategory.DrivesStateData;
            }
            if (area == NckAreas.Channel && type == NckModuleType.ToolData)
            {
                return NckModuleCategory.ToolMagazineData;
            }
            if (area == NckAreas.Tool && new[]
            {
                NckModuleType.ToolData,
                NckModuleType.ToolDataGeneralData,
                NckModuleType.ToolEdgeDataMonitoringData,
                NckModuleType.ToolDataUserData,
                NckModuleType.ToolEdgeDataUserData,
                NckModuleType.ToolDataGrindingData,
                NckModuleType.MagazineDataConfigurationData,
                NckModuleType.MagazineDataDirectory,
                NckModuleType.MagazineDataGeneralData,
                NckModuleType.MagazineDataLocationData,
                NckModuleType.MagazineDataMultipleLocationData,
                NckModuleType.MagazineDataLocationTypes,
                NckModuleType.ToolDataDirectory,
                NckModuleType.Parameterizing,
                NckModuleType.ToolDataUserMagazineData,
                NckModuleType.ToolDataUserMagazinePlaceData,
                NckModuleType.ToolDataUserMonitoringData,
                NckModuleType.AdapterData,
                NckModuleType.WorkingOffsetsDirectory,
                NckModuleType.ToolholderParameters,
                NckModuleType.ToolEdgeRelatedSetupOffsets,
                NckModuleType.ToolEdgeRelatedTransformedSetupOffsets,
                NckModuleType.ToolEdgeRelatedTotalOffsets,
                NckModuleType.ToolEdgeRelatedTotalTransformedOffsets,
                NckModuleType.ToolEdgeDataTransformedOffsetData,
                NckModuleType.ApplicationData,
                NckModuleType.ApplicationMagazineData,
                NckModuleType.ApplicationCuttingEdgeData,
                NckModuleType.ApplicationMagazineLocationData,
                NckModuleType.ApplicationMonitoringData
            }.Contains(type))
            {
                return NckModuleCategory.ToolMagazineData;
            }
            // Nck and Axis share the machine and setting data mapping.
            if (area == NckAreas.Nck || area == NckAreas.Axis)
            {
                if (new[]
                {
                    NckModuleType.MachineData,
                    NckModuleType.SettingData
                }.Contains(type))
                {
                    return NckModuleCategory.MachineSettingData;
                }
            }
            if (area == NckAreas.Channel && type == NckModuleType.SettingData)
            {
                return NckModuleCategory.MachineSettingData;
            }
            if (area == NckAreas.Channel && new[]
            {
                NckModuleType.ArithmeticParameters,
                NckModuleType.SynchronousActionsVariables
            }.Contains(type))
            {
                return NckModuleCategory.Parameters;
            }
            if (area == NckAreas.Nck && type == NckModuleType.ServoData)
            {
                return NckModuleCategory.Servo;
            }
            if (area == NckAreas.Nck && new[]
            {
                NckModuleType.DiagnosticData,
                NckModuleType.ProtocollingDataLists
            }.Contains(type))
            {
                return NckModuleCategory.DiagnosticData;
            }
            if (area == NckAreas.Channel && new[]
            {
                NckModuleType.DiagnosticData,
                NckModuleType.TypesOfEvents
            }.Contains(type))
            {
                return NckModuleCategory.DiagnosticData;
            }
            // The same user-data list serves both Nck and Channel.
            var array2 = new[]
            {
                NckModuleType.SystemGlobalUserData,
                NckModuleType.ManufacturerGlobalUserData,
                NckModuleType.SystemGlobalUserDataGlobalData,
                NckModuleType.GlobalUserData4,
                NckModuleType.GlobalUserData5,
                NckModuleType.GlobalUserData6,
                NckModuleType.GlobalUserData7,
                NckModuleType.GlobalUserData8,
                NckModuleType.GlobalUserData9
            };
            if (area == NckAreas.Nck && array2.Contains(type))
            {
                return NckModuleCategory.UserData;
            }
            if (area == NckAreas.Channel && array2.Contains(type))
            {
                return NckModuleCategory.UserData;
            }
            if (area == NckAreas.Nck && type == NckModuleType.GenericCoupling)
            {
                return NckModuleCategory.GenericCoupling;
            }
            // Any pair not matched above, including every pair from other areas, is Unknown.
            return NckModuleCategory.Unknown;
        }

        /// <summary>
        /// The backing fields are hidden from debugger views; the properties expose them.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly NckArea area;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly string name;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly string sign;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly NckModuleType type;

        #endregion Private Methods 
    }
}
