namespace Simatic.Advanced
{
    /// <summary>
    /// Specifies the kind of channel used to talk to a SIMATIC S7 device.
    /// </summary>
    public enum SimaticChannelType
    {
        /// <summary>A programming device (PG) channel.</summary>
        ProgrammerDevice = 0,

        /// <summary>An operator panel (OP) channel.</summary>
        OperatorPanel = 1,

        /// <summary>Another (S7 basic) channel.</summary>
        Other = 2
    }
}
