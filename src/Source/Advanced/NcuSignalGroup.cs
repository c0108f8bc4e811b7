namespace Sinumerik.Advanced
{
    /// <summary>
    /// Specifies the signal group of an <see cref="NcuSignal"/>.
    /// </summary>
    public enum NcuSignalGroup
    {
        /// <summary>A system signal.</summary>
        System = 0,

        /// <summary>A lock signal (groups 00 to 03 of a channel).</summary>
        Lock = 1,

        /// <summary>A geometry axis signal (groups 11 to 16 of a channel).</summary>
        GeoAxis = 2,

        /// <summary>An additional axis signal (groups 21 to 28 of a channel).</summary>
        AdditionalAxis = 3
    }
}
