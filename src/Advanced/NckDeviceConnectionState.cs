namespace Sinumerik.Advanced
{
    /// <summary>
    /// Specifies the states of an <see cref="NckDeviceConnection"/>.
    /// </summary>
    public enum NckDeviceConnectionState
    {
        /// <summary>The connection has been created and was not yet opened.</summary>
        Created = 0,

        /// <summary>The connection is being opened.</summary>
        Opening = 1,

        /// <summary>The connection has been opened.</summary>
        Opened = 2,

        /// <summary>The connection is connecting to the device.</summary>
        Connecting = 3,

        /// <summary>The connection is connected to the device.</summary>
        Connected = 4,

        /// <summary>The connection lost or gave up its link to the device.</summary>
        Disconnected = 5,

        /// <summary>The connection is being closed.</summary>
        Closing = 6,

        /// <summary>The connection has been closed.</summary>
        Closed = 7,

        /// <summary>The connection failed and can not be used anymore.</summary>
        Faulted = 8
    }
}
