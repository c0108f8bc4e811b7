namespace Sinumerik.Advanced
{
    /// <summary>
    /// Specifies the category of an <see cref="NcuEventId"/>, given by its leading digit.
    /// </summary>
    public enum NcuEventIdCategory
    {
        /// <summary>A system event (any other leading digit).</summary>
        System = 0,

        /// <summary>A channel event (leading digit 5).</summary>
        Channel = 5,

        /// <summary>An axis or spindle event (leading digit 6).</summary>
        Axis = 6,

        /// <summary>A user event (leading digit 7).</summary>
        User = 7,

        /// <summary>A sequencer (graph) event (leading digit 8).</summary>
        Graph = 8
    }
}
