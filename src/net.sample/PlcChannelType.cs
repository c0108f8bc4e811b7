namespace Sinumerik.Advanced
{
    /// <summary>
    /// Specifies the kind of channel a <see cref="SinumerikClient"/> uses to talk to the PLC; the
    /// values match <see cref="Simatic.Advanced.SimaticChannelType"/>.
    /// </summary>
    public enum PlcChannelType
    {
        /// <summary>A programming device (PG) channel.</summary>
        ProgrammerDevice = 0,

        /// <summary>An operator panel (OP) channel.</summary>
        OperatorPanel = 1,

        /// <summary>Another (S7 basic) channel.</summary>
        Other = 2
    }
}
