namespace Sinumerik.Advanced
{
    /// <summary>
    /// Specifies how an NC trace (<see cref="NckTraceSetup"/>) starts recording.
    /// </summary>
    public enum SinumerikTrigger
    {
        /// <summary>No trigger: the trace records at once.</summary>
        None = 0,

        /// <summary>The trace records once the signal reaches the trigger level.</summary>
        Conditional = 1,

        /// <summary>The trace records on start.</summary>
        Start = 2
    }
}
