namespace Sinumerik.Advanced
{
    /// <summary>
    /// Specifies the model line of a <see cref="SinumerikDevice"/>.
    /// </summary>
    public enum SinumerikDeviceType
    {
        /// <summary>A SINUMERIK solution line device (840D sl).</summary>
        SolutionLine = 0,

        /// <summary>A SINUMERIK power line device (840D pl).</summary>
        PowerLine = 1
    }
}
