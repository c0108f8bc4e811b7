using System.Diagnostics;

namespace Simatic.Advanced
{
    /// <summary>
    /// The link a <see cref="PlcSubscription"/> receives its packets through: the connection to the device.
    /// </summary>
    internal class PacketClient
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly PlcDeviceConnection connection;

        /// <summary>
        /// Initializes a new instance of the <see cref="PacketClient"/> class.
        /// </summary>
        /// <param name="connection">The connection to the device.</param>
        public PacketClient(PlcDeviceConnection connection)
        {
            ArgumentGuard.NotNull(connection, nameof(connection), false);
            this.connection = connection;
        }

        /// <summary>Gets the connection to the device.</summary>
        public PlcDeviceConnection Connection => this.connection;
    }
}
