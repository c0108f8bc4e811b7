namespace Sinumerik.Advanced
{
    /// <summary>
    /// Specifies how an <see cref="NcuEvent"/> is cleared.
    /// </summary>
    public enum NcuEventClearance
    {
        /// <summary>No clearance stated.</summary>
        None = 0,

        /// <summary>Cleared by switching the control off and on.</summary>
        PowerOn = 1,

        /// <summary>Cleared by a reset.</summary>
        Reset = 2,

        /// <summary>Cleared by the cancel key.</summary>
        Cancel = 3,

        /// <summary>Cleared by NC start.</summary>
        NcStart = 4,

        /// <summary>Cleared by the recall key.</summary>
        Recall = 5,

        /// <summary>Cleared once its cause has gone.</summary>
        Self = 6
    }
}
