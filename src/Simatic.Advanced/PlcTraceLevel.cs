using System;

namespace Simatic.Advanced
{
    /// <summary>
    /// Specifies the levels of the entries that the <see cref="PlcTrace"/> writes; each level includes the ones before it.
    /// </summary>
    [Flags]
    public enum PlcTraceLevel
    {
        /// <summary>
        /// Errors are written.
        /// </summary>
        Error = 1,

        /// <summary>
        /// Errors and warnings are written.
        /// </summary>
        Warning = 3,

        /// <summary>
        /// Errors, warnings and information are written.
        /// </summary>
        Information = 7,

        /// <summary>
        /// All entries are written, calls included.
        /// </summary>
        Verbose = 15
    }
}
