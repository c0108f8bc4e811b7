namespace Sinumerik.Advanced
{
    /// <summary>
    /// Specifies the states of an <see cref="NcuEvent"/>.
    /// </summary>
    public enum NcuEventState
    {
        /// <summary>The event has been raised.</summary>
        Created = 0,

        /// <summary>The event has been acknowledged.</summary>
        Acknowledged = 1,

        /// <summary>The event has been cleared.</summary>
        Deleted = 2
    }
}
