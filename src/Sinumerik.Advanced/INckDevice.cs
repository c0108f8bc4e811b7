namespace Sinumerik.Advanced
{
    /// <summary>Represents an NC device.</summary>
    public interface INckDevice
    {
        /// <summary>Gets the end point of the device.</summary>
        NckDeviceEndpoint Endpoint { get; }

        /// <summary>Gets the NC types known to the device.</summary>
        NckTypeCollection Types { get; }

        /// <summary>Creates a connection to the device, or returns the current one.</summary>
        /// <param name="createNew">true to create a new connection; false to reuse the current one while it is usable.</param>
        /// <returns>A connection to the device.</returns>
        NckDeviceConnection CreateConnection(bool createNew);
    }
}
