using System;

namespace Sinumerik.Advanced
{
    /// <summary>
    /// Specifies the features of the numerical controller (NC) a <see cref="SinumerikClient"/> may use.
    /// </summary>
    [Flags]
    public enum NckFeatures
    {
        /// <summary>No feature.</summary>
        None = 0,

        /// <summary>Reading values.</summary>
        Read = 0x01,

        /// <summary>Writing values.</summary>
        Write = 0x02,

        /// <summary>Subscribing to events.</summary>
        Subscribe = 0x04,

        /// <summary>All features.</summary>
        All = Read | Write | Subscribe
    }
}
