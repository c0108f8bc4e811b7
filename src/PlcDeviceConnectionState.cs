namespace Simatic.Advanced
{
    /// <summary>
    /// Specifies the states of a <see cref="PlcDeviceConnection">PlcDeviceConnection</see>.
    /// </summary>
    public enum PlcDeviceConnectionState
    {
        /// <summary>The connection has been created and has not been opened yet.</summary>
        Initial = 0,

        /// <summary>The connection is being opened.</summary>
        Opening = 1,

        /// <summary>The connection has been opened.</summary>
        Opened = 2,

        /// <summary>The connection is connecting to the device.</summary>
        Connecting = 3,

        /// <summary>The connection is connected to the device.</summary>
        Connected = 4,

        /// <summary>The connection has lost the link to the device.</summary>
        Disconnected = 5,

        /// <summary>The connection is being closed.</summary>
        Closing = 6,

        /// <summary>The connection has been closed.</summary>
        Closed = 7,

        /// <summary>The connection failed and can no longer be used.</summary>
        Faulted = 8
    }
}
