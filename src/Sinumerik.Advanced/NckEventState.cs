namespace Sinumerik.Advanced
{
    /// <summary>
    /// Specifies the states of an <see cref="NckEvent"/>.
    /// </summary>
    public enum NckEventState
    {
        /// <summary>The event has been raised.</summary>
        Created = 1,

        /// <summary>The event has been cleared.</summary>
        Deleted = 2
    }
}
