using System;

namespace Sinumerik.Advanced
{
    /// <summary>
    /// Gives the TSAPs of the PLC of a SINUMERIK NCU, as the <see cref="PlcSession"/> address
    /// carries them when no CPU slot is stated.
    /// </summary>
    internal static class EndpointAddressEncoder
    {
        /// <summary>The rack of the PLC of an NCU.</summary>
        public const int PlcRack = 0;

        /// <summary>The slot of the PLC of an NCU (solution line and power line).</summary>
        public const int PlcSlot = 2;

        /// <summary>
        /// Gets the local TSAP for the PLC: a PG connection (type 1), rack 0, slot 0.
        /// </summary>
        /// <param name="deviceType">The model line of the NCU.</param>
        /// <param name="endpoint">The endpoint of the NCU.</param>
        public static ReadOnlyMemory<byte> GetLocalTsap(SinumerikDeviceType deviceType, NckDeviceEndpoint endpoint)
        {
            return new byte[] { 0x01, 0x00 };
        }

        /// <summary>
        /// Gets the remote TSAP of the PLC: an S7 basic connection (type 3) to rack
        /// <see cref="PlcRack"/>, slot <see cref="PlcSlot"/>.
        /// </summary>
        /// <param name="deviceType">The model line of the NCU.</param>
        /// <param name="endpoint">The endpoint of the NCU.</param>
        public static ReadOnlyMemory<byte> GetRemoteTsap(SinumerikDeviceType deviceType, NckDeviceEndpoint endpoint)
        {
            return new byte[] { 0x03, (byte)((PlcRack << 5) | PlcSlot) };
        }
    }
}
