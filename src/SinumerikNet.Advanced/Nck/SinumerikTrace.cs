using System.Diagnostics;

namespace Sinumerik.Advanced
{
    /// <summary>
    /// Represents an NC trace (servo trace) by its number.
    /// </summary>
    public class SinumerikTrace
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly int traceNumber;

        /// <summary>
        /// Initializes a new instance of the <see cref="SinumerikTrace"/> class.
        /// </summary>
        /// <param name="traceNumber">The number of the trace.</param>
        public SinumerikTrace(int traceNumber)
        {
            this.traceNumber = traceNumber;
        }

        /// <summary>
        /// Gets the number of the trace.
        /// </summary>
        public int Number => this.traceNumber;

        /// <summary>
        /// Returns the number of the trace.
        /// </summary>
        public override string ToString()
        {
            return this.traceNumber.ToString();
        }
    }
}
