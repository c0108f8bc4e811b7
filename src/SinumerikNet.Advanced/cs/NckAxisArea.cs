/*
 * Groups the axis-related NC modules under area number 3 with key 'A'. The constructor creates
 * eleven NckModule objects and stores them in readonly fields. Each module is tied to this area
 * and to a module type made from a character code cast through byte. The properties return those
 * fields, and Modules yields all eleven in construction order, so callers can either address one
 * module by property or walk the whole area.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace Sinumerik.Advanced
{
    /// <summary>项目 NC 轴变量和进给率。</summary>
    public class NckAxisArea : NckArea
    {
        /// <summary>
        /// Number, short name, key character and description are passed unchanged to NckArea.
        /// </summary>
        internal NckAxisArea() : base(3, "Axis", 'A', "轴变量和进给率")
        {
            // MachineAxis and MachineAxis2 share one description, as do the two geometric-axis
            // modules; only the type code tells them apart.
            machineAxis = new NckModule(this, (NckModuleType)(byte)'t', "机床轴");
            machineAxis2 = new NckModule(this, (NckModuleType)(byte)'q', "机床轴");
            geometricAxis = new NckModule(this, (NckModuleType)(byte)'s', "几何轴");
            geometricAxis2 = new NckModule(this, (NckModuleType)(byte)'p', "几何轴");
            spindle = new NckModule(this, (NckModuleType)(byte)'r', "主轴");
            // Codes below the printable range are written as escapes; the cast to byte keeps the
            // low eight bits, which here equal the character code.
            userFrame = new NckModule(this, (NckModuleType)(byte)'\x0012', "用户数据");
            logicalSpindle = new NckModule(this, (NckModuleType)(byte)'\x0042', "逻辑主轴号");
            actualFrame = new NckModule(this, (NckModuleType)(byte)'\x0013', "实际坐标系数据");
            externFrame = new NckModule(this, (NckModuleType)(byte)'\x0020', "全部坐标系数据");
            drive = new NckModule(this, (NckModuleType)(byte)'\x001A', "驱动器变量");
            settings = new NckModule(this, (NckModuleType)(byte)'\x0016', "用户轴状态");
        }

        /// <summary>获取机床轴区域。</summary>
        public NckModule MachineAxis => machineAxis;
        /// <summary>获取机床轴2区域。</summary>
        public NckModule MachineAxis2 => machineAxis2;
        /// <summary>获取几何轴区域。</summary>
        public NckModule GeometricAxis => geometricAxis;
        /// <summary>获取几何轴2区域。</summary>
        public NckModule GeometricAxis2 => geometricAxis2;
        /// <summary>获取主轴区域。</summary>
        public NckModule Spindle => spindle;
        /// <summary>获取用户数据区域。</summary>
        public NckModule UserFrame => userFrame;
        /// <summary>获取逻辑主轴号区域。</summary>
        public NckModule LogicalSpindle => logicalSpindle;
        /// <summary>获取实际坐标系数据区域。</summary>
        public NckModule ActualFrame => actualFrame;
        /// <summary>获取全部坐标系数据区域。</summary>
        public NckModule ExternFrame => externFrame;
        /// <summary>获取驱动器变量区域。</summary>
        public NckModule Drive => drive;
        /// <summary>获取用户轴状态区域。</summary>
        public NckModule Settings => settings;

        /// <summary>返回一个循环访问集合的枚举器。</summary>
        /// <returns>可用于循环访问集合的枚举数。</returns>
        public override IEnumerable<NckModule> Modules()
        {
            // Each call starts a new lazy sequence in a fixed order, matching the properties one
            // to one.
            yield return MachineAxis;
            yield return MachineAxis2;
            yield return GeometricAxis;
            yield return GeometricAxis2;
            yield return Spindle;
            yield return UserFrame;
            yield return LogicalSpindle;
            yield return ActualFrame;
            yield return ExternFrame;
            yield return Drive;
            yield return Settings;
        }

        #region 定义

        /// <summary>
        /// Set once in the constructor and hidden from the debugger, which shows the matching
        /// properties instead.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        readonly NckModule machineAxis;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        readonly NckModule machineAxis2;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        readonly NckModule geometricAxis;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        readonly NckModule geometricAxis2;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        readonly NckModule spindle;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        readonly NckModule userFrame;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        readonly NckModule logicalSpindle;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        readonly NckModule actualFrame;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        readonly NckModule externFrame;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        readonly NckModule drive;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        readonly NckModule settings;

        #endregion
    }
}
