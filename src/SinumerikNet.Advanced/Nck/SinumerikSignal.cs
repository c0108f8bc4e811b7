using System.Diagnostics;

namespace Sinumerik.Advanced
{
    /// <summary>
    /// Represents a signal recorded by an NC trace, by its name.
    /// </summary>
    public class SinumerikSignal
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly string signalName;

        /// <summary>
        /// Initializes a new instance of the <see cref="SinumerikSignal"/> class.
        /// </summary>
        /// <param name="signalName">The name of the signal.</param>
        public SinumerikSignal(string signalName)
        {
            this.signalName = signalName;
        }

        /// <summary>
        /// Gets the name of the signal.
        /// </summary>
        public string Name => this.signalName;

        /// <summary>
        /// Returns the name of the signal.
        /// </summary>
        public override string ToString()
        {
            return this.signalName.ToString();
        }
    }
}
