using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Net;
using Simatic.Advanced;

namespace Sinumerik.Advanced
{
    /// <summary>
    /// Represents the link of a <see cref="SinumerikClient"/> to the PLC of the NCU: a
    /// <see cref="SimaticDevice"/> and its <see cref="PlcDeviceConnection"/>.
    /// </summary>
    /// <remarks>
    /// The address is <c>plc://host?slot&amp;subslot</c> (the CPU slot, and its subslot taken as the
    /// rack), or <c>plc://host?local&amp;remote</c> with the local and remote TSAP in Base64.
    /// </remarks>
    internal sealed class PlcSession : IDisposable
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly string host;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly int? rack;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly int? slot;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly byte[] localTsap;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly byte[] remoteTsap;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly SessionOptions options;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly object syncRoot;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int connectTimeout;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int receiveTimeout;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int watchDogInterval;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool useWatchDog;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private EventHandler connected;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private EventHandler disconnected;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PlcDeviceConnection connection;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool isDisposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="PlcSession"/> class.
        /// </summary>
        /// <param name="address">The <c>plc://</c> address of the PLC.</param>
        /// <exception cref="UriFormatException">The address is malformed.</exception>
        public PlcSession(string address)
        {
            Guard.NotNullOrEmpty(address, nameof(address));
            Uri uri = new Uri(address);
            if (!string.Equals(uri.Scheme, "plc", StringComparison.OrdinalIgnoreCase) || string.IsNullOrEmpty(uri.Host))
            {
                throw new UriFormatException($"'{address}' is no plc:// address.");
            }

            this.host = uri.Host;
            string[] parts = uri.Query.TrimStart('?').Split(new char[] { '&' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 2)
            {
                if (int.TryParse(parts[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out int cpuSlot)
                    && int.TryParse(parts[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out int cpuSubslot))
                {
                    this.slot = cpuSlot;
                    this.rack = cpuSubslot;
                }
                else
                {
                    this.localTsap = Convert.FromBase64String(Uri.UnescapeDataString(parts[0]));
                    this.remoteTsap = Convert.FromBase64String(Uri.UnescapeDataString(parts[1]));
                }
            }
            else if (parts.Length != 0)
            {
                throw new UriFormatException($"'{address}' states {parts.Length} connection parameters; two are expected.");
            }

            this.options = new SessionOptions();
            this.syncRoot = new object();
            this.connectTimeout = NckDeviceConnection.DefaultTimeout;
            this.receiveTimeout = NckDeviceConnection.DefaultTimeout;
            this.watchDogInterval = NckDeviceConnection.DefaultInterval;
        }

        /// <summary>Gets the options of the session.</summary>
        public SessionOptions GetOptions() => this.options;

        /// <summary>Sets the connect timeout in milliseconds.</summary>
        public void SetConnectTimeout(int value) => this.connectTimeout = value;

        /// <summary>Sets the receive (and transmit) timeout in milliseconds.</summary>
        public void SetReceiveTimeout(int value) => this.receiveTimeout = value;

        /// <summary>Sets the watchdog interval in milliseconds.</summary>
        public void SetWatchDogInterval(int value) => this.watchDogInterval = value;

        /// <summary>Sets whether the watchdog checks the link.</summary>
        public void SetUseWatchDog(bool value) => this.useWatchDog = value;

        /// <summary>Adds a handler called when the PLC link is connected.</summary>
        public void AddConnected(EventHandler handler)
        {
            lock (this.syncRoot)
            {
                this.connected += handler;
                if (this.connection != null)
                {
                    this.connection.Connected += handler;
                }
            }
        }

        /// <summary>Removes a handler added by <see cref="AddConnected"/>.</summary>
        public void RemoveConnected(EventHandler handler)
        {
            lock (this.syncRoot)
            {
                this.connected -= handler;
                if (this.connection != null)
                {
                    this.connection.Connected -= handler;
                }
            }
        }

        /// <summary>Adds a handler called when the PLC link is lost or closed.</summary>
        public void AddDisconnected(EventHandler handler)
        {
            lock (this.syncRoot)
            {
                this.disconnected += handler;
                if (this.connection != null)
                {
                    this.connection.Disconnected += handler;
                }
            }
        }

        /// <summary>Removes a handler added by <see cref="AddDisconnected"/>.</summary>
        public void RemoveDisconnected(EventHandler handler)
        {
            lock (this.syncRoot)
            {
                this.disconnected -= handler;
                if (this.connection != null)
                {
                    this.connection.Disconnected -= handler;
                }
            }
        }

        /// <summary>
        /// Creates the device and its connection, opens and connects it.
        /// </summary>
        public void Open()
        {
            this.DenyIfIsDisposed();
            lock (this.syncRoot)
            {
                if (this.connection == null)
                {
                    IPAddress address = ResolveAddress(this.host);
                    IPDeviceEndPoint endPoint = this.slot.HasValue
                        ? new IPDeviceEndPoint(address, this.rack ?? IPDeviceEndPoint.DefaultRack, this.slot.Value)
                        : new IPDeviceEndPoint(address);

                    if (this.localTsap != null)
                    {
                        endPoint.LocalTSAP = this.localTsap;
                    }

                    if (this.remoteTsap != null)
                    {
                        endPoint.RemoteTSAP = this.remoteTsap;
                    }

                    SimaticDevice device = new SimaticDevice(endPoint);
                    if (this.options.ChannelType.HasValue)
                    {
                        device.ChannelType = this.options.ChannelType.Value;
                    }

                    this.connection = device.CreateConnection();
                    this.connection.ConnectTimeout = this.connectTimeout;
                    this.connection.ReceiveTimeout = this.receiveTimeout;
                    this.connection.TransmitTimeout = this.receiveTimeout;
                    this.connection.WatchDogInterval = this.watchDogInterval;
                    this.connection.UseWatchDog = this.useWatchDog;
                    if (this.connected != null)
                    {
                        this.connection.Connected += this.connected;
                    }

                    if (this.disconnected != null)
                    {
                        this.connection.Disconnected += this.disconnected;
                    }
                }
            }

            this.connection.Open();
            this.connection.Connect();
        }

        /// <summary>
        /// Closes the connection; <see cref="Open"/> opens it again.
        /// </summary>
        public void Close2()
        {
            PlcDeviceConnection current = this.connection;
            if (current != null && !current.IsDisposed())
            {
                current.Close();
            }
        }

        /// <summary>
        /// Closes and releases the connection.
        /// </summary>
        public void Dispose()
        {
            if (this.isDisposed)
            {
                return;
            }

            lock (this.syncRoot)
            {
                PlcDeviceConnection current = this.connection;
                this.connection = null;
                if (current != null)
                {
                    if (this.connected != null)
                    {
                        current.Connected -= this.connected;
                    }

                    if (this.disconnected != null)
                    {
                        current.Disconnected -= this.disconnected;
                    }

                    current.Dispose();
                }

                this.isDisposed = true;
            }
        }

        /// <summary>Reads a value from the PLC.</summary>
        public object Read(IPlcValue value)
        {
            Guard.NotNull(value, nameof(value));
            return value.GetValue(this.GetConnection(PlcFeatureFlags.Read));
        }

        /// <summary>Reads a typed value from the PLC.</summary>
        public T Read<T>(IPlcValue<T> value)
        {
            Guard.NotNull(value, nameof(value));
            value.GetValue(this.GetConnection(PlcFeatureFlags.Read));
            return value.Value;
        }

        /// <summary>Reads many values from the PLC at once.</summary>
        public void ReadMany(IEnumerable<IPlcValue> values)
        {
            Guard.NotNull(values, nameof(values));
            this.GetConnection(PlcFeatureFlags.Read).ReadValues(values.ToArray());
        }

        /// <summary>Reads many typed values from the PLC at once.</summary>
        public void ReadMany2<T>(IEnumerable<IPlcValue<T>> values)
        {
            Guard.NotNull(values, nameof(values));
            this.GetConnection(PlcFeatureFlags.Read).ReadValues(values.Cast<IPlcValue>().ToArray());
        }

        /// <summary>Writes many values to the PLC at once.</summary>
        public void ReadMany2(IEnumerable<IPlcValue> values)
        {
            Guard.NotNull(values, nameof(values));
            this.GetConnection(PlcFeatureFlags.Write).WriteValues(values.ToArray());
        }

        /// <summary>Writes a value to the PLC.</summary>
        public void Write(IPlcValue value)
        {
            Guard.NotNull(value, nameof(value));
            value.SetValue(this.GetConnection(PlcFeatureFlags.Write));
        }

        /// <summary>Writes a typed value to the PLC.</summary>
        public void Write2<T>(IPlcValue<T> value)
        {
            Guard.NotNull(value, nameof(value));
            value.SetValue(this.GetConnection(PlcFeatureFlags.Write));
        }

        /// <summary>Subscribes to the alarms and messages of the PLC.</summary>
        public PlcSubscription Subscribe(PlcSubscriptionMode mode)
        {
            return this.GetConnection(PlcFeatureFlags.Subscribe).CreateSubscription(mode);
        }

        private PlcDeviceConnection GetConnection(PlcFeatureFlags feature)
        {
            this.DenyIfIsDisposed();
            PlcFeatureFlags features = this.options.Features;
            if (features != PlcFeatureFlags.None && (features & feature) != feature)
            {
                throw new InvalidOperationException($"The PLC feature '{feature}' is disabled.");
            }

            PlcDeviceConnection current = this.connection;
            if (current == null)
            {
                throw new InvalidOperationException("The PLC session is not opened.");
            }

            return current;
        }

        private void DenyIfIsDisposed()
        {
            if (this.isDisposed)
            {
                throw new ObjectDisposedException(nameof(PlcSession));
            }
        }

        private static IPAddress ResolveAddress(string host)
        {
            if (IPAddress.TryParse(host, out IPAddress address))
            {
                return address;
            }

            IPAddress[] addresses = Dns.GetHostAddresses(host);
            return addresses.FirstOrDefault(item => item.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                ?? addresses.First();
        }

        /// <summary>
        /// Holds the options of a <see cref="PlcSession"/>.
        /// </summary>
        internal sealed class SessionOptions
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private SimaticChannelType? channelType;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private PlcFeatureFlags features = PlcFeatureFlags.All;

            /// <summary>Gets the channel type, if one is set.</summary>
            public SimaticChannelType? ChannelType => this.channelType;

            /// <summary>Gets the features enabled.</summary>
            public PlcFeatureFlags Features => this.features;

            /// <summary>Sets the channel type.</summary>
            public void SetChannelType(SimaticChannelType? value) => this.channelType = value;

            /// <summary>Sets the features enabled.</summary>
            public void SetFeatures(PlcFeatureFlags value) => this.features = value;
        }
    }
}
