/*
 * Describes a Sinumerik controller to connect to: its network endpoint and its model type, which
 * defaults to SolutionLine. The endpoint is either parsed from an address string or given
 * directly. Every constructor chains to the parameterless one, which sets the default type and the
 * lock object. The other constructors then assign the endpoint and, where one is passed, override
 * the type. ToString combines name, type and endpoint depending on which are present.
 * CreateConnectionCore hands the base class a SinumerikDeviceConnection bound to this device.
 */
using System;
using System.Diagnostics;

namespace Sinumerik.Advanced
{
    public class SinumerikDevice : NckDevice
    {
        public SinumerikDevice()
        {
            this.m_Type = SinumerikDeviceType.SolutionLine;
            this.m_ThisLock = new object();

            NckTrace.VerboseCall<SinumerikDevice>(Array.Empty<object>());
        }

        public SinumerikDevice(string addressOrHostName)
            : this()
        {
            // Null input throws before any parsing is attempted.
            addressOrHostName.ThrowIfNull(StringTable.GetString(-305639249));

            if (System.Net.IPAddress.TryParse(addressOrHostName, out System.Net.IPAddress ipAddress))
            {
                this.Endpoint = new IPDeviceEndpoint(ipAddress);
            }
            else
            {
                // A string that IPAddress.TryParse rejects, such as a host name, becomes a DNS
                // endpoint. SinumerikDeviceConnection.OpenCore later refuses such an endpoint,
                // because it accepts only IPDeviceEndpoint.
                this.Endpoint = new DnsDeviceEndpoint(addressOrHostName);
            }

            NckTrace.VerboseCall<SinumerikDevice>(new object[] { addressOrHostName });
        }

        public SinumerikDevice(string addressOrHostName, SinumerikDeviceType type)
            : this(addressOrHostName)
        {
            // Runs after the chained constructors, so it replaces the SolutionLine default.
            this.m_Type = type;
            NckTrace.VerboseCall<SinumerikDevice>(new object[] { type });
        }

        public SinumerikDevice(NckDeviceEndpoint endPoint)
            : this()
        {
            // Rejects a null endpoint before it is stored.
            endPoint.ThrowIfNull(StringTable.GetString(-305629018), false);

            this.Endpoint = endPoint;
            NckTrace.VerboseCall<SinumerikDevice>(new object[] { endPoint });
        }

        public SinumerikDevice(NckDeviceEndpoint endPoint, SinumerikDeviceType type)
            : this(endPoint)
        {
            this.m_Type = type;
            NckTrace.VerboseCall<SinumerikDevice>(new object[] { endPoint, type });
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private object m_ThisLock;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SinumerikDeviceType m_Type;

        /// <summary>
        /// Gets or sets the device's model type.
        /// </summary>
        public SinumerikDeviceType Type
        {
            get
            {
                return this.m_Type;
            }

            set
            {
                // Assigns only when the value differs, and no change event is raised in either
                // case.
                if (this.m_Type != value)
                {
                    this.m_Type = value;
                }
            }
        }

        /// <summary>
        /// Returns a string representation of the <see cref="SinumerikDevice"/>.
        /// </summary>
        public override string ToString()
        {
            string name = base.Name;
            var type = this.m_Type.ToString();

            // There are four output cases. With no endpoint and no name, only the type is
            // returned, for example "SolutionLine". With a name only, with an endpoint only, or
            // with all three present, the parts are joined through different format strings.
            if (this.Endpoint == null)
            {
                if (string.IsNullOrEmpty(name))
                {
                    return type;
                }

                return string.Format(StringTable.GetString(-305632753), name, type);
            }

            if (string.IsNullOrEmpty(name))
            {
                return string.Format(StringTable.GetString(-305631022), type, this.Endpoint.ToString());
            }

            return string.Format(StringTable.GetString(-305632737), name, type, this.Endpoint.ToString());
        }

        /// <summary>
        /// Creates a new instance of the device connection.
        /// </summary>
        /// <returns>A new device connection.</returns>
        protected override NckDeviceConnection CreateConnectionCore()
        {
            NckTrace.VerboseCallWithMessage<SinumerikDevice>(StringTable.GetString(-305639241), Array.Empty<object>());

            // Returns a fresh connection object on each call, all referring to this same device.
            return new SinumerikDeviceConnection(this);
        }
    }
}
