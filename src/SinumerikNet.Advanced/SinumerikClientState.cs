namespace Sinumerik.Advanced
{
    /// <summary>
    /// Specifies the states of a <see cref="SinumerikClient"/>.
    /// </summary>
    public enum SinumerikClientState
    {
        /// <summary>The client has been created and was not yet connected.</summary>
        Created = 0,

        /// <summary>The client is connecting.</summary>
        Connecting = 1,

        /// <summary>The client is connected.</summary>
        Connected = 2,

        /// <summary>The client is disconnecting.</summary>
        Disconnecting = 3,

        /// <summary>The client is disconnected.</summary>
        Disconnected = 4
    }
}
