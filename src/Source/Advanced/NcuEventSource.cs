namespace Sinumerik.Advanced
{
    /// <summary>
    /// Specifies the component of the NCU that raised an <see cref="NcuEvent"/>.
    /// </summary>
    public enum NcuEventSource
    {
        /// <summary>The NC kernel (and the drives it reports for).</summary>
        Nck = 0,

        /// <summary>The PLC.</summary>
        Plc = 1,

        /// <summary>The HMI.</summary>
        Hmi = 2
    }
}
