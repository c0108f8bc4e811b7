using System.Diagnostics;

namespace Sinumerik.Advanced
{
    /// <summary>
    /// Represents an NC axis traced by an <see cref="NckTraceSetup"/>, by its name (e.g. X1).
    /// </summary>
    public class SinumerikAxis
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly string axisName;

        /// <summary>
        /// Initializes a new instance of the <see cref="SinumerikAxis"/> class.
        /// </summary>
        /// <param name="axisName">The name of the axis.</param>
        public SinumerikAxis(string axisName)
        {
            this.axisName = axisName;
        }

        /// <summary>
        /// Gets the name of the axis.
        /// </summary>
        public string Name => this.axisName;

        /// <summary>
        /// Returns the name of the axis.
        /// </summary>
        public override string ToString()
        {
            return this.axisName.ToString();
        }
    }
}
