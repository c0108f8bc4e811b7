namespace Simatic.Advanced
{
    /// <summary>
    /// Specifies how the members of a PLC structure are laid out in memory.
    /// </summary>
    public enum PlcTypeLayoutKind
    {
        /// <summary>Members follow each other without gaps.</summary>
        Sequential = 0,

        /// <summary>Members are aligned the way a SIMATIC PLC aligns them.</summary>
        Simatic = 1,
    }
}
