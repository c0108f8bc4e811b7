using System;
using System.Diagnostics;
using System.Globalization;
using System.Net;
using System.Net.Sockets;

namespace Simatic.Advanced
{
    /// <summary>
    /// Represents the IP end point of a PLC device: address, port, rack and slot.
    /// </summary>
    public class IPDeviceEndPoint : PlcDeviceEndPoint
    {
        /// <summary>The default port of ISO-on-TCP (RFC 1006).</summary>
        public const int DefaultPort = 102;

        /// <summary>The default rack of the CPU.</summary>
        public const int DefaultRack = 0;

        /// <summary>The default slot of the CPU.</summary>
        public const int DefaultSlot = 2;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IPAddress address;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int port;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int rack;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int slot;

        /// <summary>Initializes a new instance with the specified address.</summary>
        /// <param name="address">The IP address of the device (e.g. "192.168.0.1").</param>
        public IPDeviceEndPoint(string address)
            : this(ParseAddress(address))
        {
        }

        /// <summary>Initializes a new instance with the specified address, rack and slot.</summary>
        public IPDeviceEndPoint(string address, int rack, int slot)
            : this(ParseAddress(address), rack, slot)
        {
        }

        /// <summary>Initializes a new instance with the specified address.</summary>
        public IPDeviceEndPoint(IPAddress address)
            : this(address, DefaultRack, DefaultSlot)
        {
        }

        /// <summary>Initializes a new instance with the specified address, rack and slot.</summary>
        public IPDeviceEndPoint(IPAddress address, int rack, int slot)
        {
            ArgumentGuard.NotNull(address, nameof(address), false);

            this.address = address;
            this.port = DefaultPort;
            this.rack = rack;
            this.slot = slot;
        }

        /// <summary>Gets or sets the IP address of the device.</summary>
        public IPAddress Address
        {
            get { return this.address; }
            set
            {
                ArgumentGuard.NotNull(value, nameof(value), false);
                if (!value.Equals(this.address))
                {
                    this.address = value;
                    this.RaiseChanged();
                }
            }
        }

        /// <summary>Gets the address family of the address.</summary>
        public override AddressFamily AddressFamily => this.address.AddressFamily;

        /// <summary>Gets or sets the TCP port of the device.</summary>
        public int Port
        {
            get { return this.port; }
            set
            {
                if (value < IPEndPoint.MinPort || value > IPEndPoint.MaxPort)
                {
                    throw new ArgumentOutOfRangeException(nameof(value));
                }

                if (value != this.port)
                {
                    this.port = value;
                    this.RaiseChanged();
                }
            }
        }

        /// <summary>Gets or sets the rack of the CPU.</summary>
        public int Rack
        {
            get { return this.rack; }
            set
            {
                if (value != this.rack)
                {
                    this.rack = value;
                    this.RaiseChanged();
                }
            }
        }

        /// <summary>Gets or sets the slot of the CPU.</summary>
        public int Slot
        {
            get { return this.slot; }
            set
            {
                if (value != this.slot)
                {
                    this.slot = value;
                    this.RaiseChanged();
                }
            }
        }

        /// <summary>Gets the address as text.</summary>
        public string GetIPAddressString()
        {
            return this.address.ToString();
        }

        /// <summary>Returns the address, port, rack and slot as text.</summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}:{1},{2},{3}", this.GetIPAddressString(), this.port, this.rack, this.slot);
        }

        private static IPAddress ParseAddress(string address)
        {
            ArgumentGuard.NotNull(address, nameof(address), false);

            if (IPAddress.TryParse(address.Trim(), out IPAddress result))
            {
                return result;
            }

            foreach (IPAddress candidate in Dns.GetHostAddresses(address.Trim()))
            {
                if (candidate.AddressFamily == AddressFamily.InterNetwork)
                {
                    return candidate;
                }
            }

            throw new ArgumentException(nameof(address));
        }
    }
}
