/*
 * Keeps a copy of a connection's settings taken at construction: its timeouts, break-detection
 * flag, IP address, port, rack and slot, and its local and remote TSAP bytes. Later changes to the
 * connection or its endpoint do not reach the channel. Close, Connect and Open first check for
 * disposal and write a verbose trace. Each then calls its abstract Core method while holding the
 * syncRoot lock, so these calls on one channel never overlap. The optional watchdog exists only
 * when the connection asks for one; Open starts it only after OpenCore reports Good, and Close
 * stops it before closing. HasConfigurationOf rebuilds the same values from another connection to
 * test whether this channel matches it.
 */
namespace Simatic.Advanced
{
    using System;
    using System.Diagnostics;
    using System.Linq;
    using System.Threading.Tasks;
    using Lorvirix;

    public abstract class PlcDeviceConnectionChannel : IDisposable
    {
        #region Private fields

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string address;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int breakDetectionTimeout;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Type connectionType;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int connectTimeout;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool disposed;

        /// <summary>
        /// The channel's own copy of the endpoint's local TSAP, or null when the endpoint had none.
        /// The LocalTSAP getter returns this array itself, so a caller that changes its bytes
        /// changes the channel's copy.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] localTSAP;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int port;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int rack;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int receiveTimeout;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] remoteTSAP;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int slot;

        /// <summary>
        /// This lock is taken by Close, Connect and Open around each Core call. SyncRoot exposes it
        /// so other code can hold the same lock.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private object syncRoot;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int transmitTimeout;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool useBreakDetection;

        /// <summary>
        /// Null when the connection had UseWatchDog off. UseWatchDog and WatchDogInterval are both
        /// read from this field.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private WatchDog watchDog;

        #endregion

        #region Protected constructors

        protected PlcDeviceConnectionChannel(PlcDeviceConnection connection)
        {
            ArgumentGuard.NotNull(connection, nameof(connection), false);

            // The runtime type is kept so that HasConfigurationOf can require the exact same
            // connection class, not merely a related one.
            connectionType = connection.GetType();
            breakDetectionTimeout = connection.BreakDetectionTimeout;
            connectTimeout = connection.ConnectTimeout;
            receiveTimeout = connection.ReceiveTimeout;
            transmitTimeout = connection.TransmitTimeout;
            useBreakDetection = connection.UseBreakDetection;

            if (connection.UseWatchDog)
            {
                // The watchdog is created here but not started; Open starts it only after a
                // successful OpenCore.
                watchDog = new WatchDog(OnWatchDogTickAsync);
                watchDog.Interval = connection.WatchDogInterval;
            }

            PlcDeviceEndPoint endPoint = connection.Device.EndPoint;
            // Only IP endpoints supply address, port, rack and slot. With any other endpoint, or
            // none, these stay null and 0.
            IPDeviceEndPoint ipEndPoint = endPoint as IPDeviceEndPoint;

            if (ipEndPoint != null)
            {
                address = ipEndPoint.GetIPAddressString();
                port = ipEndPoint.Port;
                rack = ipEndPoint.Rack;
                slot = ipEndPoint.Slot;
            }

            // The TSAP arrays are copied rather than shared, so later edits to the endpoint's
            // arrays do not change this channel. Each copy has the same length as its source.
            if (endPoint != null)
            {
                byte[] world;

                world = endPoint.LocalTSAP;
                if (world != null)
                {
                    localTSAP = new byte[world.Length];
                    Array.Copy(world, localTSAP, localTSAP.Length);
                }

                world = endPoint.RemoteTSAP;
                if (world != null)
                {
                    remoteTSAP = new byte[world.Length];
                    Array.Copy(world, remoteTSAP, remoteTSAP.Length);
                }
            }

            syncRoot = new object();

            PlcTrace.WriteParams<PlcDeviceConnectionChannel>();
        }

        #endregion

        #region Public properties

        public string Address
        {
            get { return address; }
        }

        public int BreakDetectionTimeout
        {
            get { return breakDetectionTimeout; }
        }

        public int ConnectTimeout
        {
            get { return connectTimeout; }
        }

        public abstract bool IsConnected
        {
            get;
        }

        public byte[] LocalTSAP
        {
            get { return localTSAP; }
        }

        public int Port
        {
            get { return port; }
        }

        public int Rack
        {
            get { return rack; }
        }

        public int ReceiveTimeout
        {
            get { return receiveTimeout; }
        }

        public byte[] RemoteTSAP
        {
            get { return remoteTSAP; }
        }

        public int Slot
        {
            get { return slot; }
        }

        public object SyncRoot
        {
            get { return syncRoot; }
        }

        public int TransmitTimeout
        {
            get { return transmitTimeout; }
        }

        public bool UseBreakDetection
        {
            get { return useBreakDetection; }
        }

        public bool UseWatchDog
        {
            get { return watchDog != null; }
        }

        public int WatchDogInterval
        {
            // With no watchdog this reports PlcDeviceConnection.DefaultInterval, not the interval
            // the connection was configured with.
            get { return watchDog?.Interval ?? PlcDeviceConnection.DefaultInterval; }
        }

        #endregion

        #region Public methods

        public PlcStatus Close()
        {
            DenyIfIsDisposed();

            PlcTrace.WriteVerboseMessage<PlcDeviceConnectionChannel>(StringTable.GetString(-305632626));

            // The watchdog is stopped before the lock is taken, so it is not left running once the
            // channel closes.
            watchDog?.Stop();

            lock (syncRoot)
            {
                return CloseCore();
            }
        }

        public PlcStatus Connect()
        {
            DenyIfIsDisposed();

            PlcTrace.WriteVerboseMessage<PlcDeviceConnectionChannel>(StringTable.GetString(-305632614));

            // Unlike Open, Connect never starts the watchdog.
            lock (syncRoot)
            {
                return ConnectCore();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the runtime type, the endpoint data and the TSAPs are compared, plus whatever
        /// HasConfigurationOfCore adds. Timeouts, break detection and watchdog settings do not
        /// affect the result.
        /// </summary>
        public bool HasConfigurationOf(PlcDeviceConnection connection)
        {
            byte[] localTSAP, remoteTSAP;
            IPDeviceEndPoint ipEndPoint;
            PlcDeviceEndPoint endPoint = connection.Device.EndPoint;
            string address = null;
            int port = 0;
            int rack = 0;
            int slot = 0;

            // These follow the constructor's rules, so two channels whose endpoints are not IP
            // endpoints match on null address and zero port, rack and slot.
            ipEndPoint = endPoint as IPDeviceEndPoint;
            if (ipEndPoint != null)
            {
                address = ipEndPoint.GetIPAddressString();
                port = ipEndPoint.Port;
                rack = ipEndPoint.Rack;
                slot = ipEndPoint.Slot;
            }

            localTSAP = null;
            remoteTSAP = null;

            if (endPoint != null)
            {
                byte[] world;

                world = endPoint.LocalTSAP;
                if (world != null)
                {
                    localTSAP = new byte[world.Length];
                    Array.Copy(world, localTSAP, localTSAP.Length);
                }

                world = endPoint.RemoteTSAP;
                if (world != null)
                {
                    remoteTSAP = new byte[world.Length];
                    Array.Copy(world, remoteTSAP, remoteTSAP.Length);
                }
            }

            // Two null TSAPs count as equal, but null never equals an array, even an empty one.
            // Arrays must hold the same bytes in the same order: {1,2} against {1,2} is true, and
            // {1,2} against {2,1} is false.
            bool sameLocalTSAP = (this.localTSAP == null && localTSAP == null)
                || (this.localTSAP != null && localTSAP != null && Enumerable.SequenceEqual(this.localTSAP, localTSAP));
            bool sameRemoteTSAP = (this.remoteTSAP == null && remoteTSAP == null)
                || (this.remoteTSAP != null && remoteTSAP != null && Enumerable.SequenceEqual(this.remoteTSAP, remoteTSAP));

            // Because && stops at the first false, HasConfigurationOfCore runs only when every
            // base field already matches.
            return (this.connectionType == connection.GetType() &&
                    this.address == address &&
                    this.port == port &&
                    this.rack == rack &&
                    this.slot == slot) && sameLocalTSAP && sameRemoteTSAP && HasConfigurationOfCore(connection);
        }

        public PlcStatus Open()
        {
            DenyIfIsDisposed();

            PlcTrace.WriteVerboseMessage<PlcDeviceConnectionChannel>(StringTable.GetString(-305632543));

            lock (syncRoot)
            {
                PlcStatus status;

                status = OpenCore();

                // If OpenCore fails, the watchdog stays stopped, so it only ticks while the
                // channel is open.
                if (status.Code == PlcStatusCode.Good)
                {
                    watchDog?.Start();
                }

                return status;
            }
        }

        #endregion

        #region Protected methods

        protected void DenyIfIsDisposed()
        {
            if (disposed)
            {
                // The exception carries the derived class's name, not this base class's name.
                throw new ObjectDisposedException(GetType().Name);
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            // Calling Dispose again does nothing.
            if (disposed)
            {
                return;
            }

            // The watchdog is disposed and set to null before Close runs, so Close's Stop call
            // finds nothing to stop. The disposed flag is set only after Close returns, because
            // DenyIfIsDisposed would otherwise throw inside Close.
            if (disposing)
            {
                watchDog?.Dispose();
                watchDog = null;

                Close();
            }

            disposed = true;
        }

        /// <summary>
        /// By default every connection that passes the base checks matches. Derived channels
        /// override this to compare their own settings.
        /// </summary>
        protected virtual bool HasConfigurationOfCore(PlcDeviceConnection connection)
        {
            return true;
        }

        #endregion

        internal void ResetWatchDog()
        {
            // Reset is called only while the watchdog is running, so a channel that was never
            // opened is not affected.
            if (watchDog?.IsStarted ?? false)
            {
                watchDog?.Reset();
            }
        }

        /// <summary>
        /// By default a watchdog tick does nothing; derived channels override this to react to a
        /// tick.
        /// </summary>
        internal virtual Task OnWatchDogTickAsync()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// CloseCore, ConnectCore and OpenCore are called only from the public wrappers, which hold
        /// the syncRoot lock for the whole call.
        /// </summary>
        protected abstract PlcStatus CloseCore();

        protected abstract PlcStatus ConnectCore();

        protected abstract PlcStatus OpenCore();
    }
}
