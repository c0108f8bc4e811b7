namespace Simatic.Advanced
{
    /// <summary>
    /// Specifies the states of a <see cref="PlcEvent">PlcEvent</see>.
    /// </summary>
    public enum PlcEventState
    {
        /// <summary>The event has been raised.</summary>
        Created = 1,

        /// <summary>The event has been acknowledged.</summary>
        Acknowledged = 2,

        /// <summary>The event has been deleted.</summary>
        Deleted = 3
    }
}
