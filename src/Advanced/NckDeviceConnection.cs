using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace Sinumerik.Advanced
{
    /// <summary>Represents an SINIUMERIK device connection.</summary>
    /// <include file="Documents.xml" path="Documents/Class[@name='NckDeviceConnection']/*" />
    public abstract class NckDeviceConnection : IDisposable, INckStatusProvider
    {
        /// <summary>Defines the enumerating limit of all available NCU network devices in milliseconds.</summary>
        /// <include file="Documents.xml" path="Documents/Definition[@name='DefaultInterval']/*" />
        public static readonly int DefaultInterval = 5000;
        /// <summary>Defines the default duration of time in milliseconds to wait in blocking operations.</summary>
        /// <include file="Documents.xml" path="Documents/Definition[@name='DefaultTimeout']/*" />
        public static readonly int DefaultTimeout = 5000;
        /// <summary>
        /// Maps each shared channel to the connections using it. It is read and changed only under
        /// poolLock.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static Dictionary<NckDeviceConnectionChannel, List<NckDeviceConnection>> channelPool = new Dictionary<NckDeviceConnectionChannel, List<NckDeviceConnection>>();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static object poolLock = new object();
        /// <summary>
        /// usePool is static and read by OpenCore, so a change affects only connections opened
        /// afterwards.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static bool usePool;

        /// <summary>
        /// Null until OpenCore assigns a channel, and null again after CloseCore.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private NckDeviceConnectionChannel channel;
        /// <summary>
        /// Records whether this connection's channel came from the pool, and so decides how
        /// CloseCore releases it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool isPooled;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int connectTimeout;
        /// <summary>
        /// Per-type statuses, guarded by statusesLock.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<NckType, NckStatus> statuses;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private object statusesLock;
        /// <summary>
        /// Set by Connect and by the channel's connected notification. Cleared by a finished Close
        /// or a failed Connect; Open never sets it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool isActive;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool isDisposed;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int receiveTimeout;
        /// <summary>
        /// Changed only through SetState under stateLock. DenyIfFaulted and DenyIfNotReady read it
        /// without the lock.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private NckDeviceConnectionState state;
        /// <summary>
        /// Assigned only in the constructor; results are copied into it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private NckStatus status;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private object stateLock;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int transmitTimeout;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool useWatchDog;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int watchDogInterval;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private EventHandler closed;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private EventHandler closing;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private EventHandler connected;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private EventHandler connecting;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private EventHandler disconnected;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private EventHandler faulted;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private EventHandler opened;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private EventHandler opening;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private EventHandler<NckDeviceConnectionStateChangedEventArgs> stateChanged;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly INckDevice device;

        protected NckDeviceConnection(INckDevice device)
        {
            Guard.Validate(device, StringTable.GetString(-305632224), false);
            this.device = device;
            this.status = new NckStatus();
            this.stateLock = new object();
            this.statuses = new Dictionary<NckType, NckStatus>();
            this.statusesLock = new object();
            // All three timeouts start at DefaultTimeout, 5000 ms, and the watch dog interval at
            // DefaultInterval, also 5000 ms.
            this.connectTimeout = DefaultTimeout;
            this.receiveTimeout = DefaultTimeout;
            this.transmitTimeout = DefaultTimeout;
            this.watchDogInterval = DefaultInterval;
            // Created is assigned directly, so no StateChanged is raised for the initial state.
            this.state = NckDeviceConnectionState.Created;
            NckTrace.VerboseCall<NckDeviceConnection>(Array.Empty<object>());
            // The created notification comes last, once every field is initialized.
            NckNotifications.RaiseConnectionCreated(this);
        }

        /// <summary>Occurs when the connection enters the <see cref="State">Closed</see> state.</summary>
        /// <include file="Documents.xml" path="Documents/Event[@name='OnClosed']/*" />
        public event EventHandler Closed
        {
            add
            {
                // The delegate field is updated without a lock. A new combined delegate is built
                // from a snapshot and swapped in only if the field still holds that snapshot.
                EventHandler value2 = this.closed;
                EventHandler eventHandler;
                do
                {
                    eventHandler = value2;
                    EventHandler value3 = (EventHandler)Delegate.Combine(eventHandler, value);

                    // CompareExchange returns the value it found. A different value means another
                    // thread subscribed or unsubscribed in the meantime, and the loop retries with
                    // that value.
                    value2 = Interlocked.CompareExchange(ref this.closed, value3, eventHandler);
                    
                } while (value2 != eventHandler);
            }
            remove
            {
                EventHandler value2 = this.closed;
                EventHandler eventHandler;
                do
                {
                    eventHandler = value2;
                    // Delegate.Remove yields null once the last handler is gone, and the raise
                    // methods treat null as no subscribers.
                    EventHandler value3 = (EventHandler)Delegate.Remove(eventHandler, value);
                    
                    // The swap retries on a concurrent change, as in the add accessor.
                    value2 = Interlocked.CompareExchange(ref this.closed, value3, eventHandler);
                    
                } while (value2 != eventHandler);
            }
        }

        /// <summary>Occurs when the connection enters the <see cref="State">Closing</see> state.</summary>
        /// <include file="Documents.xml" path="Documents/Event[@name='OnClosing']/*" />
        public event EventHandler Closing
        {
            add
            {
                // Same lock-free update as Closed.
                EventHandler value2 = this.closing;
                EventHandler eventHandler;
                do
                {
                    eventHandler = value2;
                    EventHandler value3 = (EventHandler)Delegate.Combine(eventHandler, value);

                    value2 = Interlocked.CompareExchange(ref this.closing, value3, eventHandler);
                    
                } while (value2 != eventHandler);
            }
            remove
            {
                EventHandler value2 = this.closing;
                EventHandler eventHandler;
                do
                {
                    eventHandler = value2;
                    EventHandler value3 = (EventHandler)Delegate.Remove(eventHandler, value);
                    
                    value2 = Interlocked.CompareExchange(ref this.closing, value3, eventHandler);
                    
                } while (value2 != eventHandler);
            }
        }

        /// <summary>Occurs when the connection enters the <see cref="State">Connected</see> state.</summary>
        /// <include file="Documents.xml" path="Documents/Event[@name='OnConnected']/*" />
        public event EventHandler Connected
        {
            add
            {
                // Same lock-free update as Closed.
                EventHandler value2 = this.connected;
                EventHandler eventHandler;
                do
                {
                    eventHandler = value2;
                    EventHandler value3 = (EventHandler)Delegate.Combine(eventHandler, value);

                    value2 = Interlocked.CompareExchange(ref this.connected, value3, eventHandler);
                    
                } while (value2 != eventHandler);
            }
            remove
            {
                EventHandler value2 = this.connected;
                EventHandler eventHandler;
                do
                {
                    eventHandler = value2;
                    EventHandler value3 = (EventHandler)Delegate.Remove(eventHandler, value);
                    
                    value2 = Interlocked.CompareExchange(ref this.connected, value3, eventHandler);
                    
                } while (value2 != eventHandler);
            }
        }

        /// <summary>Occurs when the connection enters the <see cref="State">Connecting</see> state.</summary>
        /// <include file="Documents.xml" path="Documents/Event[@name='OnConnecting']/*" />
        public event EventHandler Connecting
        {
            add
            {
                // Same lock-free update as Closed.
                EventHandler value2 = this.connecting;
                EventHandler eventHandler;
                do
                {
                    eventHandler = value2;
                    EventHandler value3 = (EventHandler)Delegate.Combine(eventHandler, value);

                    value2 = Interlocked.CompareExchange(ref this.connecting, value3, eventHandler);
                    
                } while (value2 != eventHandler);
            }
            remove
            {
                EventHandler value2 = this.connecting;
                EventHandler eventHandler;
                do
                {
                    eventHandler = value2;
                    EventHandler value3 = (EventHandler)Delegate.Remove(eventHandler, value);
                    
                    value2 = Interlocked.CompareExchange(ref this.connecting, value3, eventHandler);
                    
                } while (value2 != eventHandler);
            }
        }

        /// <summary>Occurs when the connection enters the <see cref="State">Disconnected</see> state.</summary>
        /// <include file="Documents.xml" path="Documents/Event[@name='OnDisconnected']/*" />
        public event EventHandler Disconnected
        {
            add
            {
                // Same lock-free update as Closed.
                EventHandler value2 = this.disconnected;
                EventHandler eventHandler;
                do
                {
                    eventHandler = value2;
                    EventHandler value3 = (EventHandler)Delegate.Combine(eventHandler, value);

                    value2 = Interlocked.CompareExchange(ref this.disconnected, value3, eventHandler);
                    
                } while (value2 != eventHandler);
            }
            remove
            {
                EventHandler value2 = this.disconnected;
                EventHandler eventHandler;
                do
                {
                    eventHandler = value2;
                    EventHandler value3 = (EventHandler)Delegate.Remove(eventHandler, value);
                    
                    value2 = Interlocked.CompareExchange(ref this.disconnected, value3, eventHandler);
                    
                } while (value2 != eventHandler);
            }
        }

        /// <summary>Occurs when the connection enters the <see cref="State">Faulted</see> state.</summary>
        /// <include file="Documents.xml" path="Documents/Event[@name='OnFaulted']/*" />
        public event EventHandler Faulted
        {
            add
            {
                // Same lock-free update as Closed.
                EventHandler value2 = this.faulted;
                EventHandler eventHandler;
                do
                {
                    eventHandler = value2;
                    EventHandler value3 = (EventHandler)Delegate.Combine(eventHandler, value);

                    value2 = Interlocked.CompareExchange(ref this.faulted, value3, eventHandler);
                    
                } while (value2 != eventHandler);
            }
            remove
            {
                EventHandler value2 = this.faulted;
                EventHandler eventHandler;
                do
                {
                    eventHandler = value2;
                    EventHandler value3 = (EventHandler)Delegate.Remove(eventHandler, value);
                    
                    value2 = Interlocked.CompareExchange(ref this.faulted, value3, eventHandler);
                    
                } while (value2 != eventHandler);
            }
        }

        /// <summary>Occurs when the connection enters the <see cref="State">Opened</see> state.</summary>
        /// <include file="Documents.xml" path="Documents/Event[@name='OnOpened']/*" />
        public event EventHandler Opened
        {
            add
            {
                // Same lock-free update as Closed.
                EventHandler value2 = this.opened;
                EventHandler eventHandler;
                do
                {
                    eventHandler = value2;
                    EventHandler value3 = (EventHandler)Delegate.Combine(eventHandler, value);

                    value2 = Interlocked.CompareExchange(ref this.opened, value3, eventHandler);
                    
                } while (value2 != eventHandler);
            }
            remove
            {
                EventHandler value2 = this.opened;
                EventHandler eventHandler;
                do
                {
                    eventHandler = value2;
                    EventHandler value3 = (EventHandler)Delegate.Remove(eventHandler, value);
                    
                    value2 = Interlocked.CompareExchange(ref this.opened, value3, eventHandler);
                    
                } while (value2 != eventHandler);
            }
        }

        /// <summary>Occurs when the connection enters the <see cref="State">Opening</see> state.</summary>
        /// <include file="Documents.xml" path="Documents/Event[@name='OnOpening']/*" />
        public event EventHandler Opening
        {
            add
            {
                // Same lock-free update as Closed.
                EventHandler value2 = this.opening;
                EventHandler eventHandler;
                do
                {
                    eventHandler = value2;
                    EventHandler value3 = (EventHandler)Delegate.Combine(eventHandler, value);

                    value2 = Interlocked.CompareExchange(ref this.opening, value3, eventHandler);
                    
                } while (value2 != eventHandler);
            }
            remove
            {
                EventHandler value2 = this.opening;
                EventHandler eventHandler;
                do
                {
                    eventHandler = value2;
                    EventHandler value3 = (EventHandler)Delegate.Remove(eventHandler, value);
                    
                    value2 = Interlocked.CompareExchange(ref this.opening, value3, eventHandler);
                    
                } while (value2 != eventHandler);
            }
        }

        /// <summary>Occurs when the <see cref="State" /> is changed.</summary>
        /// <include file="Documents.xml" path="Documents/Event[@name='OnStateChanged']/*" />
        public event EventHandler<NckDeviceConnectionStateChangedEventArgs> StateChanged
        {
            add
            {
                // Same lock-free update as Closed.
                EventHandler<NckDeviceConnectionStateChangedEventArgs> value2 = this.stateChanged;
                EventHandler<NckDeviceConnectionStateChangedEventArgs> eventHandler;
                do
                {
                    eventHandler = value2;
                    EventHandler<NckDeviceConnectionStateChangedEventArgs> value3 = (EventHandler<NckDeviceConnectionStateChangedEventArgs>)Delegate.Combine(eventHandler, value);

                    value2 = Interlocked.CompareExchange(ref this.stateChanged, value3, eventHandler);
                    
                } while (value2 != eventHandler);
            }
            remove
            {
                EventHandler<NckDeviceConnectionStateChangedEventArgs> value2 = this.stateChanged;
                EventHandler<NckDeviceConnectionStateChangedEventArgs> eventHandler;
                do
                {
                    eventHandler = value2;
                    EventHandler<NckDeviceConnectionStateChangedEventArgs> value3 = (EventHandler<NckDeviceConnectionStateChangedEventArgs>)Delegate.Remove(eventHandler, value);
                    
                    value2 = Interlocked.CompareExchange(ref this.stateChanged, value3, eventHandler);
                    
                } while (value2 != eventHandler);
            }
        }

        /// <summary>Gets or sets a value which indicates whether channels should be shared.</summary>
        /// <include file="Documents.xml" path="Documents/Property[@name='UsePool'][@type='set']/*" />
        public static bool UsePool { get => usePool; set => usePool = value; }

        /// <summary>Gets or sets a value which specifies the duration of time in milliseconds to wait until the connecting or opening operation is done.</summary>
        /// <include file="Documents.xml" path="Documents/Property[@name='ConnectTimeout'][@type='set']/*" />
        public int ConnectTimeout
        {
            get => this.connectTimeout;
            set
            {
                // The value is checked against the range 0 to int.MaxValue before it is stored.
                Guard.Validate(value, nameof(value), 0, int.MaxValue);
                this.connectTimeout = value;
            }
        }

        /// <summary>Gets the device.</summary>
        /// <include file="Documents.xml" path="Documents/Property[@name='Device']/*" />
        public INckDevice Device => this.device;

        /// <summary>Gets a value which indicates whether the connection has all channels in the connected state.</summary>
        /// <include file="Documents.xml" path="Documents/Property[@name='IsConnected']/*" />
        public virtual bool IsConnected
        {
            get
            {
                DenyIfIsDisposed();
                // Without a channel, before Open or after Close, this is false.
                return this.channel == null ? false : this.channel.IsConnected;
            }
        }

        /// <summary>Gets or sets a value which specifies the duration of time in milliseconds to wait until a data is received.</summary>
        /// <include file="Documents.xml" path="Documents/Property[@name='ReceiveTimeout'][@type='set']/*" />
        public int ReceiveTimeout 
        { 
            get => this.receiveTimeout; 
            set
            {
                // Same range check as ConnectTimeout.
                Guard.Validate(value, nameof(value), 0, int.MaxValue);
                this.receiveTimeout = value;
            }
        }

        /// <summary>Gets the connection state.</summary>
        /// <include file="Documents.xml" path="Documents/Property[@name='State']/*" />
        public NckDeviceConnectionState State => this.state;

        /// <summary>
        /// Every caller holds stateLock, so all handlers raised below run inside that lock. A
        /// handler that waits on another thread which needs stateLock would never return.
        /// </summary>
        private void SetState(NckDeviceConnectionState value)
        {
            // Setting the current state again raises no event.
            if (this.state != value)
            {
                NckDeviceConnectionState oldState = this.state;

                this.state = value;
                // StateChanged always fires before the event for the specific state. Both fire
                // after the field already holds the new value.
                OnStateChanged(new NckDeviceConnectionStateChangedEventArgs(oldState, this.state));

                // Created has no event of its own because it is only ever the initial value set in
                // the constructor.
                if (this.state == NckDeviceConnectionState.Opening) OnOpening(EventArgs.Empty);
                else if (this.state == NckDeviceConnectionState.Opened) OnOpened(EventArgs.Empty);
                else if (this.state == NckDeviceConnectionState.Connecting) OnConnecting(EventArgs.Empty);
                else if (this.state == NckDeviceConnectionState.Connected) OnConnected(EventArgs.Empty);
                else if (this.state == NckDeviceConnectionState.Disconnected) OnDisconnected(EventArgs.Empty);
                else if (this.state == NckDeviceConnectionState.Closing) OnClosing(EventArgs.Empty);
                else if (this.state == NckDeviceConnectionState.Closed) OnClosed(EventArgs.Empty);
                else if (this.state == NckDeviceConnectionState.Faulted) OnFaulted(EventArgs.Empty);
            }
        }

        /// <summary>Gets the most recent status.</summary>
        /// <include file="Documents.xml" path="Documents/Property[@name='Status']/*" />
        public NckStatus Status => this.status;

        /// <summary>Gets or sets a value which specifies the duration of time in milliseconds to wait until a data is sent.</summary>
        /// <include file="Documents.xml" path="Documents/Property[@name='TransmitTimeout'][@type='set']/*" />
        public int TransmitTimeout
        {
            get => this.transmitTimeout;
            set
            {
                // Same range check as ConnectTimeout.
                Guard.Validate(value, nameof(value), 0, int.MaxValue);
                this.transmitTimeout = value;
            }
        }

        /// <summary>Gets or sets a value which indicates whether the connection checks connecting state every amount of <see cref="WatchDogInterval" /> if connecting has failed.</summary>
        /// <include file="Documents.xml" path="Documents/Property[@name='UseWatchDog'][@type='set']/*" />
        public bool UseWatchDog
        {
            get => this.useWatchDog;
            set => this.useWatchDog = value;
        }

        /// <summary>Gets or sets a value which specifies the duration of time in milliseconds to wait until the connecting state is checked.</summary>
        /// <include file="Documents.xml" path="Documents/Property[@name='WatchDogInterval'][@type='set']/*" />
        public int WatchDogInterval
        {
            get => this.watchDogInterval;
            set
            {
                // Same range check as ConnectTimeout.
                Guard.Validate(value, nameof(value), 0, int.MaxValue);
                this.watchDogInterval = value;
            }
        }

        internal bool IsDisposed() => this.isDisposed;

        /// <summary>
        /// Exposes the same lock that guards state, so other code in the assembly can group its
        /// changes with state transitions.
        /// </summary>
        internal object StateLock() => this.stateLock;

        /// <summary>Gets the channel.</summary>
        /// <include file="Documents.xml" path="Documents/Property[@name='Channel']/*" />
        protected internal NckDeviceConnectionChannel Channel => this.channel;
        
        /// <summary>
        /// Finds or creates the shared channel for a connection. All pool reads and changes happen
        /// under poolLock.
        /// </summary>
        private static NckDeviceConnectionChannel GetPooledChannel(NckDeviceConnection connection, Func<NckDeviceConnectionChannel> createChannel)
        {
            NckDeviceConnectionChannel result = null;
            lock (poolLock)
            {
                foreach (KeyValuePair<NckDeviceConnectionChannel, List<NckDeviceConnection>> it in channelPool)
                {
                    NckDeviceConnectionChannel key = it.Key;
                    // A channel is shared when it reports the same configuration as the
                    // connection. Every matching entry gains the connection in its list, and the
                    // channel returned is the last match seen.
                    if (key.HasConfigurationOf(connection))
                    {
                        List<NckDeviceConnection> value = it.Value;
                        // Contains stops a connection that opens again from being listed twice, so
                        // one CloseCore removes its only entry.
                        if (!value.Contains(connection)) value.Add(connection);
                        result = key;
                    }
                }

                // A new channel is created only when no pooled channel matches. It is pooled only
                // if it is non-null and matches itself; otherwise null is returned and the pool is
                // unchanged.
                if (result == null)
                {
                    // createChannel runs while poolLock is held, so other threads that open or
                    // release pooled channels wait until it returns.
                    NckDeviceConnectionChannel key = createChannel();
                    if (key != null && key.HasConfigurationOf(connection))
                    {
                        channelPool.Add(key, new List<NckDeviceConnection>() { connection });
                        result = key;
                    }
                }
            }
            return result;
        }

        /// <summary>Clears all channel pools of all <see cref="NckDeviceConnection">NCU network connections</see>.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ClearAllPools']/*" />
        public static void ClearAllPools()
        {
            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305632677));
            lock (poolLock)
            {
                // The snapshot is needed because each connection.Close reaches
                // ReleasePooledChannel, which removes entries from these lists and from
                // channelPool while this loop runs. poolLock is re-entered on the same thread, so
                // that nested lock does not block.
                foreach (KeyValuePair<NckDeviceConnectionChannel, List<NckDeviceConnection>> it in channelPool.ToArray())
                {
                    // Connections are closed before their channel so each one detaches its
                    // handlers and gives up its share first. The list is copied for the same
                    // reason as the dictionary.
                    foreach (NckDeviceConnection connection in it.Value.ToArray()) connection.Close();
                    it.Key.Close();
                    it.Value.Clear();
                }
                // Clearing at the end drops every entry the loop did not already remove, so the
                // pool is empty for every connection type afterwards.
                channelPool.Clear();
            }
        }

        /// <summary>Clears the channel pool of the specified type of <see cref="NckDeviceConnection">NCU network connection</see>.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ClearPool']/*" />
        public static void ClearPool(NckDeviceConnection connection)
        {
            Guard.Validate(connection, nameof(connection));

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305632578));
            lock (poolLock)
            {
                foreach (KeyValuePair<NckDeviceConnectionChannel, List<NckDeviceConnection>> it in channelPool)
                {
                    NckDeviceConnectionChannel key = it.Key;
                    // Only the first channel whose configuration matches the connection is
                    // cleared; the method returns after it.
                    if (key.HasConfigurationOf(connection))
                    {
                        foreach (NckDeviceConnection value in it.Value.ToArray()) value.Close();
                        key.Close();
                        it.Value.Clear();
                        // Returning right after Remove keeps this loop valid. The Close calls
                        // above may already have removed this key through ReleasePooledChannel,
                        // and Remove itself changes the dictionary. Any further step of the
                        // enumerator over a changed dictionary would throw.
                        channelPool.Remove(key); return;
                    }
                }
            }
        }

        /// <summary>Closes the <see cref="NckDeviceConnection">NCU network connection</see>.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='Close']/*" />
        public void Close()
        {
            DenyIfIsDisposed();
            DenyIfFaulted();
            CheckLicense();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305632626));
            NckDeviceConnectionState result = NckDeviceConnectionState.Created;
            lock (this.stateLock)
            {
                result = this.state;
                // isActive is set by Connect and by the channel's connected notification. Without
                // it Close returns at once. Close also returns at once while another Close is in
                // progress.
                if (!this.isActive || result == NckDeviceConnectionState.Closing) return;
                // Closing is entered under the lock, but CloseCore runs outside it. Channel
                // notifications, which take stateLock, are therefore not held up during the close.
                SetState(NckDeviceConnectionState.Closing);
            }

            using ConnectionScope version = new ConnectionScope(this);
            try
            {
                CloseCore();
                lock (this.stateLock)
                {
                    // Closed and the cleared isActive flag are set in one locked step, so no
                    // thread sees Closed while isActive is still true.
                    SetState(NckDeviceConnectionState.Closed);
                    this.isActive = false;
                }
            }
            catch (Exception ex)
            {
                // Faulted is final for this instance. DenyIfFaulted then rejects Close, Connect
                // and Open, and Dispose skips Close.
                lock (this.stateLock) SetState(NckDeviceConnectionState.Faulted);
                // The exception is rethrown only after the state change, so Faulted handlers run
                // before the caller sees the exception.
                NckException.Rethrow(ex);
            }
        }

        /// <summary>Opens the connection to the <see cref="Device">device</see>.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='Connect']/*" />
        public void Connect()
        {
            DenyIfIsDisposed();
            DenyIfFaulted();
            CheckLicense();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305632614));
            lock (this.stateLock)
            {
                // An active connection returns at once, so repeated or concurrent Connect calls
                // start only one ConnectCore.
                if (this.isActive) return;
                // Connect needs a prior Open. Only Opened, Connected or Disconnected pass the
                // check, and Disconnected allows a reconnect.
                DenyIfNotReady();

                SetState(NckDeviceConnectionState.Connecting);
                // isActive is set before ConnectCore so a second caller returns at the check above
                // while the first is still connecting.
                this.isActive = true;
            }

            using ConnectionScope version = new ConnectionScope(this);
            // Success does not set Connected here. That state comes from the channel's Connected
            // notification, handled in OnChannelConnected.
            try { ConnectCore(); }
            catch (Exception ex)
            {
                // On failure the channel is released first. The state then becomes Disconnected
                // rather than Faulted, so DenyIfFaulted does not block later calls.
                CloseCore();
                lock (this.stateLock)
                {
                    SetState(NckDeviceConnectionState.Disconnected);
                    // Clearing isActive lets a later Connect pass the early return again.
                    this.isActive = false;
                }
                NckException.Rethrow(ex);
            }
        }

        /// <summary>Gets the most recent status of the specific type of NCK address.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='GetStatus'][@arg='(1)']/*" />
        public NckStatus GetStatus(NckType type)
        {
            NckStatus result = null;
            Guard.Validate(type, nameof(type));

            // statusesLock guards the dictionary against concurrent first requests for the same
            // type.
            lock (this.statusesLock)
            {
                // The first request for a type stores a new empty status, so every later call for
                // that type returns the same instance.
                if (this.statuses.ContainsKey(type))
                {
                    result = this.statuses[type];
                }
                else
                {
                    result = new NckStatus();
                    this.statuses.Add(type, result);
                }
            }
            return result;
        }

        /// <summary>Releases all resources used by this object.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='Dispose'][@arg='()']/*" />
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>Opens the <see cref="NckDeviceConnection">NCU network connection</see> to the <see cref="INckDevice">SINUMERIK network device</see> using the specific channel.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='Open']/*" />
        public void Open()
        {
            DenyIfIsDisposed();
            DenyIfFaulted();
            CheckLicense();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305632543));
            NckDeviceConnectionState result = NckDeviceConnectionState.Created;
            lock (this.stateLock)
            {
                result = this.state;
                // Open returns when the connection is active or another Open is in progress. Open
                // itself never sets isActive.
                if (this.isActive || result == NckDeviceConnectionState.Opening) return;
                SetState(NckDeviceConnectionState.Opening);
            }

            using ConnectionScope version = new ConnectionScope(this);
            try
            {
                OpenCore(); 
                // Opened is set only after OpenCore returns. DenyIfNotReady therefore keeps
                // rejecting reads and writes while the state is Opening.
                lock (this.stateLock) SetState(NckDeviceConnectionState.Opened);
            }
            catch (Exception ex)
            {
                // A failed open releases any channel it obtained before moving to Faulted, so a
                // pooled channel's list does not keep this connection.
                CloseCore();
                lock (this.stateLock) SetState(NckDeviceConnectionState.Faulted);
                NckException.Rethrow(ex);
            }
        }

        /// <summary>Closes the connection to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='CloseCore']/*" />
        protected virtual void CloseCore()
        {
            // Without a channel there is nothing to release, and the status is left as it was.
            if (this.channel != null)
            {
                // A pooled channel is closed only by its last user. The other users take a fresh
                // empty status, because they leave the channel open.
                if (!this.isPooled || ReleasePooledChannel(this)) this.status.CopyFrom(this.channel.Close());
                else this.status.CopyFrom(new NckStatus());

                // Handlers are detached before the reference is dropped. Otherwise a pooled
                // channel that stays open would keep raising state changes on this connection.
                this.channel.Connected -= OnChannelConnected;
                this.channel.Disconnected -= OnChannelDisconnected;
                // With channel null, IsConnected reports false and a later OpenCore gets a channel
                // again.
                this.channel = null;
            }
        }

        /// <summary>Opens the connection to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ConnectCore']/*" />
        protected virtual void ConnectCore()
        {
            if (this.channel != null)
            {
                // Without a channel nothing is sent and the status keeps its last content.
                this.status.CopyFrom(this.channel.Connect());
            }
        }

        /// <summary>Creates and returns a specific type of address node.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='CreateNode'][@arg='(1)']/*" />
        protected virtual NckDataNode CreateNode(NckType type)
        {
            Guard.Validate(type, nameof(type));
            return new NckTypeNode(type);
        }

        /// <summary>Creates and returns a specific type of address node.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='CreateNode'][@arg='(2)']/*" />
        protected virtual NckDataNode CreateNode(NckType type, INckValue value)
        {
            Guard.Validate(type, nameof(type));
            Guard.Validate(value, nameof(value));
            return new NckValueNode(type, value);
        }

        /// <summary>Validates the <see cref="State">connection state</see> is not faulted and throws an exception otherwise.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='DenyIfFaulted']/*" />
        protected void DenyIfFaulted()
        {
            // Close, Connect and Open call this first, so a Faulted instance cannot be opened
            // again.
            if (this.state == NckDeviceConnectionState.Faulted) throw new InvalidOperationException(StringTable.GetString(-305632561));
        }

        /// <summary>Validates the object is not disposed and throws an exception otherwise.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='DenyIfIsDisposed']/*" />
        protected void DenyIfIsDisposed()
        {
            if (this.isDisposed) throw new ObjectDisposedException(GetType().Name);
        }

        private protected void CheckLicense() => Licenser.AttachFailureHandler<NckDeviceConnection>(this, Array.Empty<LicenseStatusResolver>());

        /// <summary>Validates the <see cref="State">connection state</see> is ready and throws an exception otherwise.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='DenyIfNotReady']/*" />
        protected void DenyIfNotReady()
        {
            NckDeviceConnectionState value = this.state;
            switch (value)
            {
                // Opened, Connected and Disconnected pass. Every other state, including Opening,
                // Connecting, Closing and Closed, throws InvalidOperationException.
                case NckDeviceConnectionState.Opened: case NckDeviceConnectionState.Connected: break;
                default: if (value != NckDeviceConnectionState.Disconnected) throw new InvalidOperationException(StringTable.GetString(-305632453));
                    break;
            }
        }

        /// <summary>Releases the unmangaged resources used by this object and optionally releases the managed resources.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='Dispose'][@arg='(1)']/*" />
        protected virtual void Dispose(bool disposing)
        {
            // Close runs before isDisposed is set because Close starts with DenyIfIsDisposed. A
            // Faulted connection is skipped because Close would throw from DenyIfFaulted.
            if (disposing && !this.isDisposed && this.state != NckDeviceConnectionState.Faulted) Close();
            // When Close throws, this line is not reached and the object is not marked disposed.
            this.isDisposed = true;
        }

        /// <summary>Raises the <see cref="Closed" /> event.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='OnClosed']/*" />
        protected virtual void OnClosed(EventArgs e)
        {
            // Instance subscribers run before the global notification. An override that skips the
            // base call drops both.
            this.closed?.Invoke(this, e);
            NckNotifications.RaiseConnectionClosed(this);
        }

        /// <summary>Raises the <see cref="Closing" /> event.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='OnClosing']/*" />
        protected virtual void OnClosing(EventArgs e)
        {
            this.closing?.Invoke(this, e);
            NckNotifications.RaiseConnectionClosing(this);
        }

        /// <summary>Raises the <see cref="Connected" /> event.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='OnConnected']/*" />
        protected virtual void OnConnected(EventArgs e)
        {
            this.connected?.Invoke(this, e);
            NckNotifications.RaiseConnectionConnected(this);
        }

        /// <summary>Raises the <see cref="Connecting" /> event.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='OnConnecting']/*" />
        protected virtual void OnConnecting(EventArgs e)
        {
            this.connecting?.Invoke(this, e);
            NckNotifications.RaiseConnectionConnecting(this);
        }

        /// <summary>Raises the <see cref="Disconnected" /> event.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='OnDisconnected']/*" />
        protected virtual void OnDisconnected(EventArgs e)
        {
            this.disconnected?.Invoke(this, e);
            NckNotifications.RaiseConnectionDisconnected(this);
        }

        /// <summary>Raises the <see cref="Faulted" /> event.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='OnFaulted']/*" />
        protected virtual void OnFaulted(EventArgs e)
        {
            this.faulted?.Invoke(this, e);
            NckNotifications.RaiseConnectionFaulted(this);
        }

        /// <summary>Raises the <see cref="Opened" /> event.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='OnOpened']/*" />
        protected virtual void OnOpened(EventArgs e)
        {
            this.opened?.Invoke(this, e);
            NckNotifications.RaiseConnectionOpened(this);
        }

        /// <summary>Raises the <see cref="Opening" /> event.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='OnOpening']/*" />
        protected virtual void OnOpening(EventArgs e)
        {
            this.opening?.Invoke(this, e);
            NckNotifications.RaiseConnectionOpening(this);
        }

        /// <summary>Raises the <see cref="StateChanged" /> event.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='OnStateChanged']/*" />
        protected virtual void OnStateChanged(NckDeviceConnectionStateChangedEventArgs e)
        {
            this.stateChanged?.Invoke(this, e);
            // The global notification receives the old and new state from the same arguments the
            // instance handlers saw.
            NckNotifications.RaiseConnectionStateChanged(this, e.OldState, e.NewState);
        }

        /// <summary>Opens the connection to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='OpenCore']/*" />
        protected virtual void OpenCore()
        {
            // A connection that already holds a channel keeps it. A new channel is obtained only
            // after CloseCore has set the field back to null.
            if (this.channel == null)
            {
                if (usePool) 
                { 
                    // With pooling on, connections whose configuration matches share one channel
                    // instance and its open and connect results.
                    this.channel = GetPooledChannel(this, CreateChannel); 
                    NckTrace.Information(StringTable.GetString(-305643371)); 
                }
                else
                {
                    NckTrace.Information(StringTable.GetString(-305643324)); 
                    this.channel = CreateChannel(); 
                }

                // Removing before adding keeps exactly one subscription per connection, even when
                // a pooled channel already carries this connection's handlers. Removing a handler
                // that is not attached does nothing.
                this.channel.Connected -= OnChannelConnected;
                this.channel.Connected += OnChannelConnected;
                this.channel.Disconnected -= OnChannelDisconnected;
                this.channel.Disconnected += OnChannelDisconnected;
                // The pooling mode is captured at open time. A later change of the static UsePool
                // therefore does not alter how CloseCore releases this channel.
                this.isPooled = usePool;
                // this.status is assigned only in the constructor. Every channel result goes
                // through CopyFrom on that same object, so the object returned by Status is the
                // one that receives each result.
                this.status.CopyFrom(this.channel.Open());
            }
        }

        /// <summary>
        /// Removes a connection from its channel's list and reports whether it was the last user.
        /// </summary>
        private static bool ReleasePooledChannel(NckDeviceConnection connection)
        {
            bool result = false;
            lock (poolLock)
            {
                NckDeviceConnectionChannel channel = connection.channel;
                // A channel missing from the pool yields false, so CloseCore resets the status
                // instead of closing that channel.
                if (channelPool.TryGetValue(channel, out List<NckDeviceConnection> connections))
                {
                    // List.Remove leaves the list unchanged when the connection is not in it.
                    connections.Remove(connection);
                    // The last connection to leave removes the channel from the pool and gets
                    // true, which tells CloseCore to close the channel. Earlier leavers get false
                    // and leave the channel open for the others.
                    if (connections.Count == 0) 
                    { 
                        channelPool.Remove(channel); 
                        result = true; 
                    }
                }
            }
            return result;
        }

        /// <summary>Creates a new channel for the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='CreateChannel']/*" />
        protected abstract NckDeviceConnectionChannel CreateChannel();
        /// <summary>Reads the value of the specific type of address from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadNodesCore']/*" />
        protected abstract IEnumerable<object> ReadNodesCore(IEnumerable<NckDataNode> nodes);
        /// <summary>Creates a new address subscription.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='CreateSubscription'][@arg='(2)']/*" />
        protected abstract NckSubscription CreateSubscriptionCore(NckAddress address, NckSubscriptionMode mode);
        /// <summary>Traces on the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='SinumerikTraceCore']/*" />
        protected abstract void SinumerikTraceCore(NckTraceSetup traceSetup);
        /// <summary>Downloads a file to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='DownloadCore']/*" />
        protected abstract void DownloadCore(string fileName, NcFile file);
        /// <summary>Uploads a file from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='UploadCore']/*" />
        protected abstract NcFile UploadCore(string fileName);
        /// <summary>Writes the value of the specific type of address to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteNodesCore']/*" />
        protected abstract void WriteNodesCore(IEnumerable<NckDataNode> nodes);

        private NckDataNode GetNode(NckType type)
        {
            Guard.Validate(type, nameof(type));

            NckType temp = type;
            // Relative types are resolved against the device before the node is built. A type that
            // is still relative afterwards throws ArgumentException.
            if (!temp.IsAbsolute)
            {
                temp = ResolveAbsoluteType(temp);
                if (!temp.IsAbsolute) throw new ArgumentException(ErrorMessages.GetFirstMessage());
            }

            return CreateNode(temp);
        }

        private NckDataNode GetNode(NckType type, object value)
        {
            NckDataNode result = GetNode(type);
            // The value is assigned after the node is built from the resolved type.
            result.Value = value;
            return result;
        }

        private NckDataNode GetNode(INckValue value)
        {
            Guard.Validate(value, nameof(value));

            NckType type = value.Type;
            // The value's own type is resolved the same way as a plain type, and the node keeps
            // the value object.
            if (!type.IsAbsolute)
            {
                type = ResolveAbsoluteType(type);
                if (!type.IsAbsolute) throw new ArgumentException(ErrorMessages.GetFirstMessage());
            }

            return CreateNode(type, value);
        }

        private NckDataNodeCollection GetNodes(IEnumerable<NckType> types)
        {
            Guard.Validate(types, nameof(types), true);

            NckType temp;
            NckDataNodeCollection result = new NckDataNodeCollection();
            // Distinct drops repeated types first. Relative types that resolve to the same
            // absolute type are then merged into one node below.
            foreach (NckType type in types.Distinct())
            {
                NckDataNode node;
                temp = type;
                if (!temp.IsAbsolute)
                {
                    temp = ResolveAbsoluteType(temp);
                    if (!temp.IsAbsolute) throw new ArgumentException(ErrorMessages.GetFirstMessage());
                }

                node = null;
                // Example: relative types A and B that both resolve to absolute X give one node
                // for X whose Sources hold A and B. X is read once, and both keys get its value.
                if (result.Contains(temp)) node = result[temp];
                else
                {
                    node = CreateNode(temp);
                    result.Add(node);
                }

                // ReferenceEquals detects that resolution replaced the type. The caller's original
                // type is kept as a source so ReadCore can key the result by the type that was
                // asked for.
                if (!ReferenceEquals(temp, type)) node.Sources.Add(type);
            }

            return result;
        }

        private List<NckDataNode> GetNodes(IEnumerable<KeyValuePair<NckType, object>> typeValues)
        {
            Guard.Validate(typeValues, nameof(typeValues), true);

            NckType temp;
            List<NckDataNode> result = new List<NckDataNode>();
            foreach (KeyValuePair<NckType, object> typeValue in typeValues)
            {
                temp = typeValue.Key;
                if (!temp.IsAbsolute)
                {
                    temp = ResolveAbsoluteType(temp);
                    if (!temp.IsAbsolute) throw new ArgumentException(ErrorMessages.GetFirstMessage());
                }

                NckDataNode node = CreateNode(temp);
                node.Value = typeValue.Value;
                result.Add(node);
            }

            return result;
        }

        private List<NckDataNode> GetNodes(IEnumerable<INckValue> values)
        {
            Guard.Validate(values, nameof(values), true);

            List<NckDataNode> result = new List<NckDataNode>();
            foreach (INckValue value in values.Distinct())
            {
                NckType type = value.Type;
                if (!type.IsAbsolute)
                {
                    type = ResolveAbsoluteType(type);
                    if (!type.IsAbsolute) throw new ArgumentException(ErrorMessages.GetFirstMessage());
                }

                NckDataNode node = CreateNode(type, value);
                result.Add(node);
            }

            return result;
        }

        /// <summary>
        /// Returns the same array when it already fits and a shorter copy otherwise, and never
        /// pads. Example: 5 elements with length 3 give a new array of the first 3, while 2
        /// elements with length 3 return the input itself. A negative length throws from the array
        /// allocation.
        /// </summary>
        private T[] Truncate<T>(T[] source, int length)
        {
            if (length < source.Length)
            {
                T[] target = new T[length];
                Array.Copy(source, target, length);
                source = target;
            }

            return source;
        }

        /// <summary>
        /// This is an iterator, so nothing is read until the caller enumerates the result, and each
        /// new enumeration reads again.
        /// </summary>
        private IEnumerable<NckEntityReadResult> IterateReadEntities(IEnumerable<INckEntity> entities)
        {
            List<NckDataNode> nodes = new List<NckDataNode>();
            // entities is enumerated up to three times: by Any, by the node loop and by the result
            // loop. It must yield the same items in the same order each time.
            if (entities.Any())
            {
                foreach(INckEntity entity in entities)
                {
                    NckType type = entity as NckType;
                    INckValue value = entity as INckValue;
                    // Each entity must be an NckType or an INckValue, so that node i belongs to
                    // entity i in the result loop below.
                    if (type != null) nodes.Add(GetNode(type));
                    else if (value != null) nodes.Add(GetNode(value));
                }

                using ConnectionScope lease = new ConnectionScope(this, nodes);
                try
                {
                    // The readiness check runs on first enumeration, not when ReadEntities was
                    // called, so the state may have changed in between.
                    DenyIfNotReady();
                    ReadNodesCore(nodes);
                }
                catch { throw; }
            }

            int index = 0;
            foreach (INckEntity entity in entities)
            {
                // For an empty sequence no nodes exist and nothing is yielded.
                NckDataNode node = nodes[index++];
                yield return new NckEntityReadResult(entity, node.Status, node.Value);
            }
        }

        /// <summary>Handles the connected notification of the channel.</summary>
        private void OnChannelConnected(object sender, EventArgs e)
        {
            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305643209));
            lock (this.stateLock)
            {
                NckDeviceConnectionState state = this.state;
                // Connected is entered only from Connecting, Opened or Disconnected. In any other
                // state, such as Closing or Closed, the notification does not change the state.
                if (state == NckDeviceConnectionState.Connecting || state == NckDeviceConnectionState.Opened || state == NckDeviceConnectionState.Disconnected) SetState(NckDeviceConnectionState.Connected);
                // isActive is set even when the state stays the same. A channel that connects by
                // itself after Open thus marks the connection active, and Close will then act on
                // it.
                this.isActive = true;
            }
            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305643244));
        }

        /// <summary>Handles the disconnected notification of the channel.</summary>
        private void OnChannelDisconnected(object sender, EventArgs e)
        {
            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305643190));
            lock (this.stateLock)
            {
                NckDeviceConnectionState state = this.state;
                // Only Connected or Connecting fall back to Disconnected. isActive stays set, so
                // Connect returns early and Close still closes.
                if (state == NckDeviceConnectionState.Connected || state == NckDeviceConnectionState.Connecting) SetState(NckDeviceConnectionState.Disconnected);
            }
            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305643092));
        }

        private NckType ResolveAbsoluteType(NckType type)
        {
            Guard.Validate(type, nameof(type));
            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305632375), type);

            NckTypeCollection temporaries = this.Device.Types;
            // A type that is already absolute, or that the device does not declare, comes back
            // unchanged. Callers throw when it is still relative.
            if(!type.IsAbsolute && temporaries.TryGet(type.Identity, out NckType temporary))
            {
                // The device's declared type replaces the caller's only when the type code and
                // length agree. A mismatch throws instead of reading with another layout.
                if (temporary.TypeCode == type.TypeCode && temporary.Length == type.Length) type = temporary;
                else throw new ArgumentException(ErrorMessages.GetFifthMessage());
            }

            return type;
        }

        private NckType ResolveType(NckIdentity identity)
        {
            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305632375), identity);
            // Identities the device does not declare fall back to byte and byte array types, so
            // untyped reads and writes work on raw bytes.
            return ResolveTypeCore<NckType>(identity, NckByteType.Of, NckByteArrayType.Of);
        }

        private T ResolveScalarType<T>(NckIdentity identity, Func<NckIdentity, T> factory) where T : NckType
        {
            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305632375), typeof(T), identity);
            // The array route of this scalar resolver works only for addresses. It builds the
            // scalar type at the start of the range to learn its type code, byte order and name,
            // then builds an array of y such elements at the full address.
            return ResolveTypeCore(identity, factory, (NckIdentity x, int y) =>
            {
                if (x is NckAddress address)
                {
                    NckAddress defaultAddress = new NckAddress(address.Module, address.Range.Start);
                    T result = factory(defaultAddress);
                    return NckType.Of(result.TypeCode, result.TypeEndianness, x, result.Name, y) as T;
                }
                // Other identities yield null here, which ends in the exception from
                // ResolveTypeCore.
                return default(T);
            });
        }

        private T ResolveTypeCore<T>(NckIdentity identity, Func<NckIdentity, T> factory, Func<NckIdentity, int, T> arrayFactory) where T : NckType
        {
            Guard.Validate(identity, nameof(identity));
            Guard.Validate(factory, nameof(factory));
            Guard.Validate(arrayFactory, nameof(arrayFactory));

            T result;
            result = null;
            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305632375), typeof(T), identity);
            // A type declared by the device is used before the factories.
            if (Device.Types.TryGet(identity, out NckType temp))
            {
                // Rebind ties the declared type to the identity as the caller wrote it.
                temp = temp.Rebind(identity);
                if (identity is NckVariableAlias alias)
                {
                    ReadOnlyCollection<int> indices = alias.Indices;
                    // Each alias index steps one level into an array type. Once the type is no
                    // longer an array, the remaining indices are skipped.
                    for (int i = 0; i < indices.Count; i++) if (temp.IsArray) temp = temp.GetElementType(indices[i]);
                }
                // The as cast yields null when the declared type is not a T, which sends
                // resolution to the factories below.
                result = temp as T;
            }

            // A declared type that is still relative is discarded the same way as a missing one.
            if (result == null || !result.IsAbsolute)
            {
                result = null;
                // An alias never falls back to a factory. An alias the device does not declare
                // therefore ends in the exception below.
                if (!(identity is NckVariableAlias))
                {
                    NckRange range = (identity as NckAddress)?.Range ?? NckRange.Default;
                    // A range Count of -1 selects the scalar factory. Any other count builds an
                    // array of that many elements. A non-address identity uses NckRange.Default.
                    if (range.Count == -1) result = factory(identity);
                    else result = arrayFactory(identity, range.Count);
                }
            }

            // When every route fails, ArgumentException names the identity and the requested type.
            if (result == null) throw new ArgumentException($"{StringTable.GetString(-305643115)}{identity}{StringTable.GetString(-305643016)}{StringTable.GetString(-305643991)}{typeof(T).Name}{StringTable.GetString(-305644004)}");
            return result;
        }

        private T ResolveArrayType<T>(NckIdentity identity, int count, Func<NckIdentity, int, T> arrayFactory) where T : NckType
        {
            Guard.Validate(identity, nameof(identity));
            Guard.Validate(arrayFactory, nameof(arrayFactory));

            T result;
            result = null;
            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305632375), typeof(T), identity, count);
            // A type declared by the device keeps its own length, which may differ from count. The
            // read callers truncate for that reason.
            if (Device.Types.TryGet(identity, out NckType temp))
            {
                temp = temp.Rebind(identity);
                if (identity is NckVariableAlias alias)
                {
                    ReadOnlyCollection<int> indices = alias.Indices;
                    for (int i = 0; i < indices.Count; i++) if (temp.IsArray) temp = temp.GetElementType(indices[i]);
                }
                result = temp as T;
            }

            if (result == null || !result.IsAbsolute)
            {
                result = null;
                // The fallback is always an array of count elements, whatever range the identity
                // itself carries.
                if (!(identity is NckVariableAlias)) result = arrayFactory(identity, count);
            }

            // Aliases the device does not declare, and factories that return null, end here.
            if (result == null) throw new ArgumentException($"{StringTable.GetString(-305643115)}{identity}{StringTable.GetString(-305643016)}{StringTable.GetString(-305643991)}{typeof(T).Name}{StringTable.GetString(-305644004)}");
            return result;
        }

        /// <summary>Reads the values of the specific type of referenced addresses or variables from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='Read'][@arg='(4)']/*" />
        public IDictionary<NckIdentity, object> Read(IEnumerable<NckIdentity> identities)
        {
            Dictionary<NckIdentity, NckType> temps = new Dictionary<NckIdentity, NckType>();
            IDictionary<NckIdentity, object> result;

            Guard.Validate(identities, nameof(identities), true);
            DenyIfIsDisposed();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633238));
            // An empty request returns an empty dictionary before any type is resolved.
            if (!identities.Any()) return new Dictionary<NckIdentity, object>();
            foreach (NckIdentity identity in identities.Distinct()) 
            { 
                // Distinct removes repeated identities before resolution, so Add never meets the
                // same key twice.
                temps.Add(identity, ResolveType(identity));
            }

            // Reading by type removes types that occur more than once, so each resolved type is
            // read once.
            IDictionary<NckType, object> values = Read((IEnumerable<NckType>)temps.Values);
            result = new Dictionary<NckIdentity, object>();
            // Two identities that resolve to the same type share one entry in values, so each gets
            // the same read value.
            foreach (KeyValuePair<NckIdentity, NckType> temp in temps) result.Add(temp.Key, values[temp.Value]);
            return result;
        }

        /// <summary>Reads the values of the specific type of referenced addresses or variables from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='Read'][@arg='(3)']/*" />
        public IDictionary<NckIdentity, object> Read(params NckIdentity[] identities)
        {
            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633238));
            return Read((IEnumerable<NckIdentity>)identities);
        }

        /// <summary>Reads the values of the specific type of addresses or variables from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='Read'][@arg='(4)']/*" />
        public IDictionary<NckType, object> Read(IEnumerable<NckType> types)
        {
            Guard.Validate(types, nameof(types), true);
            DenyIfIsDisposed();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633238));
            // An empty request returns an empty dictionary without checking the connection state.
            if (!types.Any()) return new Dictionary<NckType, object>();
            List<NckType> works = new List<NckType>();
            HashSet<NckType> set = new HashSet<NckType>();

            foreach(NckType type in types)
            {
                // HashSet.Add filters out repeats, while the list keeps the order in which types
                // were first seen.
                if (set.Add(type)) works.Add(type);
            }

            using ConnectionScope lease = new ConnectionScope(this, (IEnumerable<NckType>)works);
            // The readiness check sits inside the scope, so the scope is disposed even when the
            // check throws.
            DenyIfNotReady();
            return ReadCore(works.ToArray());
        }

        /// <summary>Reads the values of the specific type of addresses or variables from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='Read'][@arg='(3)']/*" />
        public IDictionary<NckType, object> Read(params NckType[] types)
        {
            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633238));
            return Read((IEnumerable<NckType>)types);
        }

        /// <summary>Reads the values of the specific type of referenced addresses or variables from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='Read'][@arg='(4)']/*" />
        public IDictionary<string, object> Read(IEnumerable<string> identities)
        {
            string key;
            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633238));
            IDictionary<NckIdentity, object> values = Read(identities.Select(x => (NckIdentity)x));
            var result = new Dictionary<string, object>();
            foreach (KeyValuePair<NckIdentity, object> component in values)
            {
                // The key defaults to ToString. Tokens, variable names and variable addresses use
                // their OriginalString instead, so the caller's spelling is kept.
                key = component.Key.ToString();

                NckToken token = component.Key as NckToken;
                if (token != null) key = token.OriginalString;
                else
                {
                    NckVariableName name = component.Key as NckVariableName;
                    if (name != null) key = name.OriginalString;
                    else
                    {
                        NckVariableAddress variable = component.Key as NckVariableAddress;
                        if (variable != null) key = variable.OriginalString;
                    }
                }

                // Add throws if two identities produce the same key text.
                result.Add(key, component.Value);
            }
            return result;
        }

        /// <summary>Reads the values of the specific type of referenced addresses or variables from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='Read'][@arg='(3)']/*" />
        public IDictionary<string, object> Read(params string[] identities)
        {
            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633238));
            return Read((IEnumerable<string>)identities);
        }

        /// <summary>Reads the boolean value of the specific address or variable from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadBoolean']/*" />
        public bool ReadBoolean(NckIdentity identity)
        {
            Guard.Validate(identity, nameof(identity));
            DenyIfIsDisposed();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633241));
            NckBooleanType type = ResolveScalarType<NckBooleanType>(identity, NckBooleanType.Of);
            return ReadBoolean(type);
        }

        /// <summary>Reads the boolean value of the specific address or variable from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadBoolean'][@arg='(1)']/*" />
        public bool ReadBoolean(NckBooleanType type)
        {
            Guard.Validate(type, nameof(type));
            DenyIfIsDisposed();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633241));
            using ConnectionScope version = new ConnectionScope(this, new NckType[] { type });
            DenyIfNotReady();
            // The core method wraps a scalar into a one-element array, and [0] takes it back out.
            return ReadBooleanCore(type)[0];
        }

        /// <summary>Reads the boolean values of the specific address from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadBoolean'][@arg='reference NckIdentity(2)']/*" />
        public bool[] ReadBoolean(NckIdentity identity, int count)
        {
            Guard.Validate(identity, nameof(identity));
            DenyIfIsDisposed();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633241));
            NckBooleanArrayType type = ResolveArrayType<NckBooleanArrayType>(identity, count, NckBooleanArrayType.Of);
            // The resolved type may be declared by the device with more elements than count, and
            // Truncate cuts the result back. Example: a declared array of 10 read with count 4
            // reads 10 elements and returns the first 4.
            return Truncate(ReadBoolean(type), count);
        }

        /// <summary>Reads the boolean values of the specific address from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadBoolean'][@arg='reference NckBooleanArrayType']/*" />
        public bool[] ReadBoolean(NckBooleanArrayType type)
        {
            Guard.Validate(type, nameof(type));
            DenyIfIsDisposed();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633241));
            using ConnectionScope version = new ConnectionScope(this, new NckType[] { type });
            DenyIfNotReady();
            return ReadBooleanCore(type);
        }

        /// <summary>Reads the boolean value of the specific address or variable from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadBoolean'][@arg='reference string']/*" />
        public bool ReadBoolean(string identity)
        {
            Guard.Validate(identity, nameof(identity));
            
            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633241));
            return ReadBoolean((NckIdentity)identity);
        }

        /// <summary>Reads the boolean values of the specific address from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadBoolean'][@arg='reference string(2)']/*" />
        public bool[] ReadBoolean(string identity, int count)
        {
            Guard.Validate(identity, nameof(identity));

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633241));
            return ReadBoolean((NckIdentity)identity, count);
        }

        /// <summary>Reads the Unicode character value of the specific address or variable from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadChar'][@arg='reference NckIdentity(1)']/*" />
        public char ReadChar(NckIdentity identity)
        {
            Guard.Validate(identity, nameof(identity));
            DenyIfIsDisposed();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633274));
            NckCharType type = ResolveScalarType<NckCharType>(identity, NckCharType.Of);
            return ReadChar(type);
        }

        /// <summary>Reads the Unicode character value of the specific address or variable from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadChar'][@arg='(1)']/*" />
        public char ReadChar(NckCharType type)
        {
            Guard.Validate(type, nameof(type));
            DenyIfIsDisposed();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633274));
            using ConnectionScope version = new ConnectionScope(this, new NckType[] { type });
            DenyIfNotReady();
            // The core method wraps a scalar into a one-element array, and [0] takes it back out.
            return ReadCharCore(type)[0];
        }

        /// <summary>Reads the Unicode character values of the specific address from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadChar'][@arg='reference NckIdentity(2)']/*" />
        public char[] ReadChar(NckIdentity identity, int count)
        {
            Guard.Validate(identity, nameof(identity));
            DenyIfIsDisposed();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633274));
            NckCharArrayType type = ResolveArrayType<NckCharArrayType>(identity, count, NckCharArrayType.Of);
            // Truncate cuts a longer declared array back to count elements.
            return Truncate(ReadChar(type), count);
        }

        /// <summary>Reads the Unicode character values of the specific address from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadChar'][@arg='reference NckCharArrayType']/*" />
        public char[] ReadChar(NckCharArrayType type)
        {
            Guard.Validate(type, nameof(type));
            DenyIfIsDisposed();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633274));
            using ConnectionScope version = new ConnectionScope(this, new NckType[] { type });
            DenyIfNotReady();
            return ReadCharCore(type);
        }

        /// <summary>Reads the Unicode character value of the specific address or variable from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadChar'][@arg='reference string']/*" />
        public char ReadChar(string identity)
        {
            Guard.Validate(identity, nameof(identity));

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633274));
            return ReadChar((NckIdentity)identity);
        }

        /// <summary>Reads the Unicode character values of the specific address from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadChar'][@arg='reference string(2)']/*" />
        public char[] ReadChar(string identity, int count)
        {
            Guard.Validate(identity, nameof(identity));

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633274));
            return ReadChar((NckIdentity)identity, count);
        }

        /// <summary>Reads the specific type of entities from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadEntities'][@arg='(1)']/*" />
        public IEnumerable<NckEntityReadResult> ReadEntities(IEnumerable<INckEntity> entities)
        {
            Guard.Validate(entities, nameof(entities), true);
            DenyIfIsDisposed();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633195));
            // The argument and disposal checks run now because this method is not an iterator
            // itself. The read waits until the result is enumerated.
            return IterateReadEntities(entities);
        }

        /// <summary>Reads the specific type of entities from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadEntities'][@arg='(2)']/*" />
        public IEnumerable<NckEntityReadResult> ReadEntities(params INckEntity[] entities)
        {
            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633195));
            return ReadEntities((IEnumerable<INckEntity>)entities);
        }

        /// <summary>Reads the 16-bit integer value of the specific address or variable from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadInt16'][@arg='reference NckIdentity(1)']/*" />
        public short ReadInt16(NckIdentity identity)
        {
            Guard.Validate(identity, nameof(identity));
            DenyIfIsDisposed();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633094));
            NckInt16Type type = ResolveScalarType<NckInt16Type>(identity, NckInt16Type.Of);
            return ReadInt16(type);
        }

        /// <summary>Reads the 16-bit integer value of the specific address or variable from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadInt16'][@arg='(1)']/*" />
        public short ReadInt16(NckInt16Type type)
        {
            Guard.Validate(type, nameof(type));
            DenyIfIsDisposed();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633094));
            using ConnectionScope version = new ConnectionScope(this, new NckType[] { type });
            DenyIfNotReady();
            // The core method wraps a scalar into a one-element array, and [0] takes it back out.
            return ReadInt16Core(type)[0];
        }

        /// <summary>Reads the 16-bit integer values of the specific address from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadInt16'][@arg='reference NckIdentity(2)']/*" />
        public short[] ReadInt16(NckIdentity identity, int count)
        {
            Guard.Validate(identity, nameof(identity));
            DenyIfIsDisposed();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633094));
            NckInt16ArrayType type = ResolveArrayType<NckInt16ArrayType>(identity, count, NckInt16ArrayType.Of);
            // Truncate cuts a longer declared array back to count elements.
            return Truncate(ReadInt16(type), count);
        }

        /// <summary>Reads the 16-bit integer values of the specific address from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadInt16'][@arg='reference NckInt16ArrayType']/*" />
        public short[] ReadInt16(NckInt16ArrayType type)
        {
            Guard.Validate(type, nameof(type));
            DenyIfIsDisposed();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633094));
            using ConnectionScope version = new ConnectionScope(this, new NckType[] { type });
            DenyIfNotReady();
            return ReadInt16Core(type);
        }

        /// <summary>Reads the 16-bit integer value of the specific address or variable from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadInt16'][@arg='reference string']/*" />
        public short ReadInt16(string identity)
        {
            Guard.Validate(identity, nameof(identity));

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633094));
            return ReadInt16((NckIdentity)identity);
        }

        /// <summary>Reads the 16-bit integer values of the specific address from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadInt16'][@arg='reference string(2)']/*" />
        public short[] ReadInt16(string identity, int count)
        {
            Guard.Validate(identity, nameof(identity));
            
            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633094));
            return ReadInt16((NckIdentity)identity, count);
        }

        /// <summary>Reads the 32-bit integer value of the specific address or variable from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadInt32'][@arg='reference NckIdentity(1)']/*" />
        public int ReadInt32(NckIdentity identity)
        {
            Guard.Validate(identity, nameof(identity));
            DenyIfIsDisposed();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633142));
            NckInt32Type type = ResolveScalarType<NckInt32Type>(identity, NckInt32Type.Of);
            return ReadInt32(type);
        }

        /// <summary>Reads the 32-bit integer value of the specific address or variable from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadInt32'][@arg='(1)']/*" />
        public int ReadInt32(NckInt32Type type)
        {
            Guard.Validate(type, nameof(type));
            DenyIfIsDisposed();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633142));
            using ConnectionScope version = new ConnectionScope(this, new NckType[] { type });
            DenyIfNotReady();
            // The core method wraps a scalar into a one-element array, and [0] takes it back out.
            return ReadInt32Core(type)[0];
        }

        /// <summary>Reads the 32-bit integer values of the specific address from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadInt32'][@arg='reference NckIdentity(2)']/*" />
        public int[] ReadInt32(NckIdentity identity, int count)
        {
            Guard.Validate(identity, nameof(identity));
            DenyIfIsDisposed();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633142));
            NckInt32ArrayType type = ResolveArrayType<NckInt32ArrayType>(identity, count, NckInt32ArrayType.Of);
            // Truncate cuts a longer declared array back to count elements.
            return Truncate(ReadInt32(type), count);
        }

        /// <summary>Reads the 32-bit integer values of the specific address from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadInt32'][@arg='reference NckInt32ArrayType']/*" />
        public int[] ReadInt32(NckInt32ArrayType type)
        {
            Guard.Validate(type, nameof(type));
            DenyIfIsDisposed();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633142));
            using ConnectionScope version = new ConnectionScope(this, new NckType[] { type });
            DenyIfNotReady();
            return ReadInt32Core(type);
        }

        /// <summary>Reads the 32-bit integer value of the specific address or variable from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadInt32'][@arg='reference string']/*" />
        public int ReadInt32(string identity)
        {
            Guard.Validate(identity, nameof(identity));

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633142));
            return ReadInt32((NckIdentity)identity);
        }

        /// <summary>Reads the 32-bit integer values of the specific address from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadInt32'][@arg='reference string(2)']/*" />
        public int[] ReadInt32(string identity, int count)
        {
            Guard.Validate(identity, nameof(identity));
            
            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633142));
            return ReadInt32((NckIdentity)identity, count);
        }

        /// <summary>Reads the single-precision floating-point number value of the specific address or variable from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadFloat'][@arg='reference NckIdentity(1)']/*" />
        public float ReadFloat(NckIdentity identity)
        {
            Guard.Validate(identity, nameof(identity));
            DenyIfIsDisposed();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305643935));
            NckFloatType type = ResolveScalarType<NckFloatType>(identity, NckFloatType.Of);
            return ReadFloat(type);
        }

        /// <summary>Reads the single-precision floating-point number value of the specific address or variable from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadFloat'][@arg='(1)']/*" />
        public float ReadFloat(NckFloatType type)
        {
            Guard.Validate(type, nameof(type));
            DenyIfIsDisposed();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305643935));
            using ConnectionScope version = new ConnectionScope(this, new NckType[] { type });
            DenyIfNotReady();
            // The core method wraps a scalar into a one-element array, and [0] takes it back out.
            return ReadFloatCore(type)[0];
        }

        /// <summary>Reads the single-precision floating-point number values of the specific address from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadFloat'][@arg='reference NckIdentity(2)']/*" />
        public float[] ReadFloat(NckIdentity identity, int count)
        {
            Guard.Validate(identity, nameof(identity));
            DenyIfIsDisposed();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305643935));
            NckFloatArrayType type = ResolveArrayType<NckFloatArrayType>(identity, count, NckFloatArrayType.Of);
            // Truncate cuts a longer declared array back to count elements.
            return Truncate(ReadFloat(type), count);
        }

        /// <summary>Reads the single-precision floating-point number values of the specific address from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadFloat'][@arg='reference NckFloatArrayType']/*" />
        public float[] ReadFloat(NckFloatArrayType type)
        {
            Guard.Validate(type, nameof(type));
            DenyIfIsDisposed();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305643935));
            using ConnectionScope version = new ConnectionScope(this, new NckType[] { type });
            DenyIfNotReady();
            return ReadFloatCore(type);
        }

        /// <summary>Reads the single-precision floating-point number value of the specific address or variable from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadFloat'][@arg='reference string']/*" />
        public float ReadFloat(string identity)
        {
            Guard.Validate(identity, nameof(identity));

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305643935));
            return ReadFloat((NckIdentity)identity);
        }

        /// <summary>Reads the single-precision floating-point number values of the specific address from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadFloat'][@arg='reference string(2)']/*" />
        public float[] ReadFloat(string identity, int count)
        {
            Guard.Validate(identity, nameof(identity));

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305643935));
            return ReadFloat((NckIdentity)identity, count);
        }

        /// <summary>Reads the double-precision floating-point number value of the specific address or variable from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadDouble'][@arg='reference NckIdentity(1)']/*" />
        public double ReadDouble(NckIdentity identity)
        {
            Guard.Validate(identity, nameof(identity));
            DenyIfIsDisposed();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633163));
            NckDoubleType type = ResolveScalarType<NckDoubleType>(identity, NckDoubleType.Of);
            return ReadDouble(type);
        }

        /// <summary>Reads the double-precision floating-point number value of the specific address or variable from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadDouble'][@arg='(1)']/*" />
        public double ReadDouble(NckDoubleType type)
        {
            Guard.Validate(type, nameof(type));
            DenyIfIsDisposed();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633163));
            using ConnectionScope version = new ConnectionScope(this, new NckType[] { type });
            DenyIfNotReady();
            // The core method wraps a scalar into a one-element array, and [0] takes it back out.
            return ReadDoubleCore(type)[0];
        }

        /// <summary>Reads the double-precision floating-point number values of the specific address from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadDouble'][@arg='reference NckIdentity(2)']/*" />
        public double[] ReadDouble(NckIdentity identity, int count)
        {
            Guard.Validate(identity, nameof(identity));
            DenyIfIsDisposed();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633163));
            NckDoubleArrayType type = ResolveArrayType<NckDoubleArrayType>(identity, count, NckDoubleArrayType.Of);
            // Truncate cuts a longer declared array back to count elements.
            return Truncate(ReadDouble(type), count);
        }

        /// <summary>Reads the double-precision floating-point number values of the specific address from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadDouble'][@arg='reference NckDoubleArrayType']/*" />
        public double[] ReadDouble(NckDoubleArrayType type)
        {
            Guard.Validate(type, nameof(type));
            DenyIfIsDisposed();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633163));
            using ConnectionScope version = new ConnectionScope(this, new NckType[] { type });
            DenyIfNotReady();
            return ReadDoubleCore(type);
        }

        /// <summary>Reads the double-precision floating-point number value of the specific address or variable from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadDouble'][@arg='reference string']/*" />
        public double ReadDouble(string identity)
        {
            Guard.Validate(identity, nameof(identity));

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633163));
            return ReadDouble((NckIdentity)identity);
        }

        /// <summary>Reads the double-precision floating-point number values of the specific address from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadDouble'][@arg='reference string(2)']/*" />
        public double[] ReadDouble(string identity, int count)
        {
            Guard.Validate(identity, nameof(identity));

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633163));
            return ReadDouble((NckIdentity)identity, count);
        }

        /// <summary>Reads the 8-bit signed integer value of the specific address or variable from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadByte'][@arg='reference NckIdentity(1)']/*" />
        [CLSCompliant(false)]
        public sbyte ReadByte(NckIdentity identity)
        {
            Guard.Validate(identity, nameof(identity));
            DenyIfIsDisposed();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633227));
            NckByteType type = ResolveScalarType<NckByteType>(identity, NckByteType.Of);
            return ReadByte(type);
        }

        /// <summary>Reads the 8-bit signed integer value of the specific address or variable from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadByte'][@arg='(1)']/*" />
        [CLSCompliant(false)]
        public sbyte ReadByte(NckByteType type)
        {
            Guard.Validate(type, nameof(type));
            DenyIfIsDisposed();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633227));
            using ConnectionScope version = new ConnectionScope(this, new NckType[] { type });
            DenyIfNotReady();
            // The core method wraps a scalar into a one-element array, and [0] takes it back out.
            return ReadByteCore(type)[0];
        }

        /// <summary>Reads the 8-bit signed integer values of the specific address from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadByte'][@arg='reference NckIdentity(2)']/*" />
        [CLSCompliant(false)]
        public sbyte[] ReadByte(NckIdentity identity, int count)
        {
            Guard.Validate(identity, nameof(identity));
            DenyIfIsDisposed();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633227));
            NckByteArrayType type = ResolveArrayType<NckByteArrayType>(identity, count, NckByteArrayType.Of);
            // Truncate cuts a longer declared array back to count elements.
            return Truncate(ReadByte(type), count);
        }

        /// <summary>Reads the 8-bit signed integer values of the specific address from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadByte'][@arg='reference NckByteArrayType']/*" />
        [CLSCompliant(false)]
        public sbyte[] ReadByte(NckByteArrayType type)
        {
            Guard.Validate(type, nameof(type));
            DenyIfIsDisposed();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633227));
            using ConnectionScope version = new ConnectionScope(this, new NckType[] { type });
            DenyIfNotReady();
            return ReadByteCore(type);
        }

        /// <summary>Reads the 8-bit signed integer value of the specific address or variable from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadByte'][@arg='reference string']/*" />
        [CLSCompliant(false)]
        public sbyte ReadByte(string identity)
        {
            Guard.Validate(identity, nameof(identity));

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633227));
            return ReadByte((NckIdentity)identity);
        }

        /// <summary>Reads the 8-bit signed integer values of the specific address from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadByte'][@arg='reference string(2)']/*" />
        [CLSCompliant(false)]
        public sbyte[] ReadByte(string identity, int count)
        {
            Guard.Validate(identity, nameof(identity));
            
            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633227));
            return ReadByte((NckIdentity)identity, count);
        }

        /// <summary>Reads the string value of the specific address from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadString'][@arg='NckIdentity(1)']/*" />
        public string ReadString(NckIdentity identity)
        {
            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305632983));
            // Without a length, 255 elements are requested; a type declared by the device keeps
            // its own length.
            return ReadString(identity, 255);
        }

        /// <summary>Reads the string value of the specific address from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadString'][@arg='(1)']/*" />
        public string ReadString(NckStringType type)
        {
            Guard.Validate(type, nameof(type));
            DenyIfIsDisposed();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305632983));
            using ConnectionScope version = new ConnectionScope(this, new NckType[] { type });
            DenyIfNotReady();
            return ReadStringCore(type);
        }

        /// <summary>Reads the string value of the specific address from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadString'][@arg='reference NckIdentity(2)']/*" />
        public string ReadString(NckIdentity identity, int length)
        {
            Guard.Validate(identity, nameof(identity));
            DenyIfIsDisposed();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305632983));
            // The length is the element count for the string type unless the device declares the
            // identity.
            NckStringType type = ResolveArrayType<NckStringType>(identity, length, NckStringType.Of);
            return ReadString(type);
        }

        /// <summary>Reads the string value of the specific address from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadString'][@arg='reference string']/*" />
        public string ReadString(string identity)
        {
            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305632983));
            return ReadString((NckIdentity)identity);
        }

        /// <summary>Reads the string value of the specific address from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadString'][@arg='reference string(2)']/*" />
        public string ReadString(string identity, int length)
        {
            Guard.Validate(identity, nameof(identity));
            
            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305632983));
            return ReadString((NckIdentity)identity, length);
        }

        /// <summary>Reads the 16-bit unsigned integer value of the specific address or variable from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadUInt16'][@arg='reference NckIdentity(1)']/*" />
        [CLSCompliant(false)]
        public ushort ReadUInt16(NckIdentity identity)
        {
            Guard.Validate(identity, nameof(identity));
            DenyIfIsDisposed();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305632995));
            NckUInt16Type type = ResolveScalarType<NckUInt16Type>(identity, NckUInt16Type.Of);
            return ReadUInt16(type);
        }

        /// <summary>Reads the 16-bit unsigned integer value of the specific address or variable from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadUInt16'][@arg='(1)']/*" />
        [CLSCompliant(false)]
        public ushort ReadUInt16(NckUInt16Type type)
        {
            Guard.Validate(type, nameof(type));
            DenyIfIsDisposed();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305632995));
            using ConnectionScope version = new ConnectionScope(this, new NckType[] { type });
            DenyIfNotReady();
            // The core method wraps a scalar into a one-element array, and [0] takes it back out.
            return ReadUInt16Core(type)[0];
        }

        /// <summary>Reads the 16-bit unsigned integer values of the specific address from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadUInt16'][@arg='reference NckIdentity(2)']/*" />
        [CLSCompliant(false)]
        public ushort[] ReadUInt16(NckIdentity identity, int count)
        {
            Guard.Validate(identity, nameof(identity));
            DenyIfIsDisposed();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305632995));
            NckUInt16ArrayType type = ResolveArrayType<NckUInt16ArrayType>(identity, count, NckUInt16ArrayType.Of);
            // Truncate cuts a longer declared array back to count elements.
            return Truncate(ReadUInt16(type), count);
        }

        /// <summary>Reads the 16-bit unsigned integer values of the specific address from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadUInt16'][@arg='reference NckUInt16ArrayType']/*" />
        [CLSCompliant(false)]
        public ushort[] ReadUInt16(NckUInt16ArrayType type)
        {
            Guard.Validate(type, nameof(type));
            DenyIfIsDisposed();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305632995));
            using ConnectionScope version = new ConnectionScope(this, new NckType[] { type });
            DenyIfNotReady();
            return ReadUInt16Core(type);
        }

        /// <summary>Reads the 16-bit unsigned integer value of the specific address or variable from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadUInt16'][@arg='reference string']/*" />
        [CLSCompliant(false)]
        public ushort ReadUInt16(string identity)
        {
            Guard.Validate(identity, nameof(identity));

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305632995));
            return ReadUInt16((NckIdentity)identity);
        }

        /// <summary>Reads the 16-bit unsigned integer values of the specific address from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadUInt16'][@arg='reference string(2)']/*" />
        [CLSCompliant(false)]
        public ushort[] ReadUInt16(string identity, int count)
        {
            Guard.Validate(identity, nameof(identity));
            
            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305632995));
            return ReadUInt16((NckIdentity)identity, count);
        }

        /// <summary>Reads the 32-bit unsigned integer value of the specific address or variable from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadUInt32'][@arg='reference NckIdentity(1)']/*" />
        [CLSCompliant(false)]
        public uint ReadUInt32(NckIdentity identity)
        {
            Guard.Validate(identity, nameof(identity));
            DenyIfIsDisposed();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305632916));
            NckUInt32Type type = ResolveScalarType<NckUInt32Type>(identity, NckUInt32Type.Of);
            return ReadUInt32(type);
        }

        /// <summary>Reads the 32-bit unsigned integer value of the specific address or variable from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadUInt32'][@arg='(1)']/*" />
        [CLSCompliant(false)]
        public uint ReadUInt32(NckUInt32Type type)
        {
            Guard.Validate(type, nameof(type));
            DenyIfIsDisposed();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305632916));
            using ConnectionScope version = new ConnectionScope(this, new NckType[] { type });
            DenyIfNotReady();
            // The core method wraps a scalar into a one-element array, and [0] takes it back out.
            return ReadUInt32Core(type)[0];
        }

        /// <summary>Reads the 32-bit unsigned integer values of the specific address from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadUInt32'][@arg='reference NckIdentity(2)']/*" />
        [CLSCompliant(false)]
        public uint[] ReadUInt32(NckIdentity identity, int count)
        {
            Guard.Validate(identity, nameof(identity));
            DenyIfIsDisposed();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305632916));
            NckUInt32ArrayType type = ResolveArrayType<NckUInt32ArrayType>(identity, count, NckUInt32ArrayType.Of);
            // Truncate cuts a longer declared array back to count elements.
            return Truncate(ReadUInt32(type), count);
        }

        /// <summary>Reads the 32-bit unsigned integer values of the specific address from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadUInt32'][@arg='reference NckUInt32ArrayType']/*" />
        [CLSCompliant(false)]
        public uint[] ReadUInt32(NckUInt32ArrayType type)
        {
            Guard.Validate(type, nameof(type));
            DenyIfIsDisposed();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305632916));
            using ConnectionScope version = new ConnectionScope(this, new NckType[] { type });
            DenyIfNotReady();
            return ReadUInt32Core(type);
        }

        /// <summary>Reads the 32-bit unsigned integer value of the specific address or variable from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadUInt32'][@arg='reference string']/*" />
        [CLSCompliant(false)]
        public uint ReadUInt32(string identity)
        {
            Guard.Validate(identity, nameof(identity));

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305632916));
            return ReadUInt32((NckIdentity)identity);
        }

        /// <summary>Reads the 32-bit unsigned integer values of the specific address from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadUInt32'][@arg='reference string(2)']/*" />
        [CLSCompliant(false)]
        public uint[] ReadUInt32(string identity, int count)
        {
            Guard.Validate(identity, nameof(identity));
            
            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305632916));
            return ReadUInt32((NckIdentity)identity, count);
        }

        /// <summary>Reads the value of the specific type of variable from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadValue'][@arg='reference INckValue(1)']/*" />
        public T ReadValue<T>(INckValue<T> value)
        {
            Guard.Validate(value, nameof(value));

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305632958));
            return ReadValues<T>(new INckValue<T>[] { value })[0];
        }

        /// <summary>Reads the values of the specific type of variables from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadValues'][@arg='reference INckValue(1)']/*" />
        public T[] ReadValues<T>(IEnumerable<INckValue<T>> values)
        {
            Guard.Validate(values, nameof(values), true);
            DenyIfIsDisposed();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305632942));
            // An empty request returns an empty array without checking the connection state.
            if (!values.Any()) return new T[0];
            using (ConnectionScope version = new ConnectionScope(this, (IEnumerable<INckValue>)values))
            {
                DenyIfNotReady();
                ReadValuesCore((IEnumerable<INckValue>)values);
            }
            // Results are read from each value object's Value after the read, so values must yield
            // the same objects on each enumeration. Cast<T> throws when a Value is not a T.
            return values.Select(x => x.Value).Cast<T>().ToArray();
        }

        /// <summary>Reads the values of the specific type of variables from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadValues'][@arg='reference INckValue(2)']/*" />
        public T[] ReadValues<T>(params INckValue<T>[] values)
        {
            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305632942));
            return ReadValues((IEnumerable<INckValue<T>>)values);
        }

        /// <summary>Reads the value of the specific type of variable from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadValue'][@arg='INckValue(1)']/*" />
        public object ReadValue(INckValue value)
        {
            Guard.Validate(value, nameof(value));

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305632958));
            return ReadValues(new INckValue[] { value })[0];
        }

        /// <summary>Reads the values of the specific type of variables from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadValues'][@arg='INckValue(1)']/*" />
        public object[] ReadValues(IEnumerable<INckValue> values)
        {
            Guard.Validate(values, nameof(values), true);
            DenyIfIsDisposed();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305632942));
            // An empty request returns an empty array without checking the connection state.
            if (!values.Any()) return new object[0];
            using (ConnectionScope version = new ConnectionScope(this, values))
            {
                DenyIfNotReady();
                ReadValuesCore(values);
            }
            // Results are taken back from the value objects, so values must yield the same objects
            // each time it is enumerated.
            return values.Select(x => x.Value).ToArray();
        }

        /// <summary>Reads the values of the specific type of variables from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadValues'][@arg='INckValue(2)']/*" />
        public object[] ReadValues(params INckValue[] values)
        {
            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305632942));
            return ReadValues((IEnumerable<INckValue>)values);
        }

        /// <summary>Reads the value of the specific address from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadValue'][@arg='reference NckIdentity(0)']/*" />
        public T ReadValue<T>(NckIdentity identity)
        {
            Guard.Validate(identity, nameof(identity));
            DenyIfIsDisposed();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305632958));
            // NckType.Of<T> supplies the fallback type for T. Only an NckValueType result is
            // accepted, and any other result throws below.
            NckValueType type = ResolveScalarType<NckType>(identity, NckType.Of<T>) as NckValueType;
            if (type == null) throw new ArgumentException(ErrorMessages.GetThirdMessage());

            using ConnectionScope version = new ConnectionScope(this, new NckType[] { type });
            DenyIfNotReady();
            return ReadValueCore<T>(type);
        }

        /// <summary>Reads the value of the specific address from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadValue'][@arg='reference NckIdentity(0)[]']/*" />
        public T[] ReadValue<T>(NckIdentity identity, int count) where T : new()
        {
            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305632958));
            // Forwards to ReadValues<T>, which does not need the new() constraint of this
            // overload.
            return ReadValues<T>(identity, count);
        }

        /// <summary>Reads the value of the specific address from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadValue'][@arg='reference string']/*" />
        public T ReadValue<T>(string identity)
        {
            Guard.Validate(identity, nameof(identity));

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305632958));
            return ReadValue<T>((NckIdentity)identity);
        }

        /// <summary>Reads the value of the specific address from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadValue'][@arg='string[]']/*" />
        public T[] ReadValue<T>(string identity, int count) where T : new()
        {
            Guard.Validate(identity, nameof(identity));
            
            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305632958));
            return ReadValue<T>((NckIdentity)identity, count);
        }

        /// <summary>Reads the value of the specific address from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadValues'][@arg='reference NckIdentity(0)[]']/*" />
        public T[] ReadValues<T>(NckIdentity identity, int count)
        {
            Guard.Validate(identity, nameof(identity));
            DenyIfIsDisposed();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305632942));
            // The factory's result is cast to NckArrayType, so a T with no array type yields null
            // and throws below.
            NckArrayType type = ResolveArrayType<NckArrayType>(identity, count, (x, y) => NckType.Of<T>(x, y) as NckArrayType);
            if (type == null) throw new ArgumentException(ErrorMessages.GetSecondMessage());

            using ConnectionScope version = new ConnectionScope(this, new NckType[] { type });
            T[] values = null;
            DenyIfNotReady();
            values = ReadValuesCore<T>(type);
            // Truncate cuts a longer declared array back to count elements.
            return Truncate(values, count);
        }

        /// <summary>Reads the value of the specific address from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadValues'][@arg='reference string(1)']/*" />
        public T[] ReadValues<T>(string identity, int count)
        {
            Guard.Validate(identity, nameof(identity));

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305632942));
            return ReadValues<T>((NckIdentity)identity, count);
        }

        /// <summary>Reads the values of the specific type of addresses or variables from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadValues'][@arg='reference NckIdentity(1)']/*" />
        public object[] ReadValues(IEnumerable<NckIdentity> identities)
        {
            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305632942));
            // The values follow the dictionary returned by Read. Duplicates removed there do not
            // appear, so the array can be shorter than the input.
            return Read(identities).Values.ToArray();
        }

        /// <summary>Reads the values of the specific type of addresses or variables from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadValues'][@arg='reference NckIdentity(2)']/*" />
        public object[] ReadValues(params NckIdentity[] identities)
        {
            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305632942));
            return ReadValues((IEnumerable<NckIdentity>)identities);
        }

        /// <summary>Reads the values of the specific type of addresses or variables from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadValues'][@arg='reference NckType(1)']/*" />
        public object[] ReadValues(IEnumerable<NckType> types)
        {
            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305632942));
            // The values follow the dictionary returned by Read, and repeated types appear once.
            return Read(types).Values.ToArray();
        }

        /// <summary>Reads the values of the specific type of addresses or variables from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadValues'][@arg='reference NckType(2)']/*" />
        public object[] ReadValues(params NckType[] types)
        {
            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305632942));
            return ReadValues((IEnumerable<NckType>)types);
        }

        /// <summary>Reads the values of the specific type of addresses or variables from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadValues'][@arg='reference string(1)']/*" />
        public object[] ReadValues(IEnumerable<string> identities)
        {
            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305632942));
            // The values follow the dictionary returned by Read, keyed by identity text.
            return Read(identities).Values.ToArray();
        }

        /// <summary>Reads the values of the specific type of addresses or variables from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadValues'][@arg='reference string(2)']/*" />
        public object[] ReadValues(params string[] identities)
        {
            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305632942));
            return ReadValues((IEnumerable<string>)identities);
        }

        /// <summary>Reads the boolean values of the specific address from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadBooleanCore'][@arg='(1)']/*" />
        protected virtual bool[] ReadBooleanCore(NckType type)
        {
            NckDataNode node = GetNode(type);
            // An array type returns the node's array as it is. A scalar is wrapped in a
            // one-element array so the scalar and array overloads share one path. The cast throws
            // when ReadNodesCore yields another CLR type, and unboxing a null scalar result throws
            // too.
            if (type.IsArray) return (bool[])ReadNodeCore(node);
            else return new bool[] { (bool)ReadNodeCore(node) };
        }

        /// <summary>Reads the Unicode character values of the specific address from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadCharCore']/*" />
        protected virtual char[] ReadCharCore(NckType type)
        {
            NckDataNode node = GetNode(type);
            // Same array-or-wrapped-scalar shape as ReadBooleanCore, with the same cast rules.
            if (type.IsArray) return (char[])ReadNodeCore(node);
            else return new char[] { (char)ReadNodeCore(node) };
        }

        /// <summary>Reads the values of the specific type of addresses or variables from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadCore'][@arg='(4)']/*" />
        protected virtual IDictionary<NckType, object> ReadCore(IEnumerable<NckType> types)
        {
            var result = new Dictionary<NckType, object>();
            NckDataNodeCollection nodes = GetNodes(types);
            ReadNodeTree((IEnumerable<NckDataNode>)nodes);

            foreach (NckDataNode node in nodes)
            {
                if (node.HasSources)
                {
                    // Nodes built from resolved types report their value under each original type.
                    // Other nodes report under their own type, so the returned keys are the
                    // caller's types.
                    foreach (NckType source in node.Sources.OfType<NckType>()) result.Add(source, node.Value);
                    continue;
                }
                result.Add(node.Type, node.Value);
            }

            return result;
        }

        /// <summary>Reads the values of the specific type of addresses or variables from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadCore'][@arg='(3)']/*" />
        protected virtual IDictionary<NckType, object> ReadCore(params NckType[] types)
        {
            return ReadCore((IEnumerable<NckType>)types);
        }

        /// <summary>Reads the 16-bit integer values of the specific address from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadInt16Core'][@arg='(1)']/*" />
        protected virtual short[] ReadInt16Core(NckType type)
        {
            NckDataNode node = GetNode(type);
            // Same array-or-wrapped-scalar shape as ReadBooleanCore, with the same cast rules.
            if (type.IsArray) return (short[])ReadNodeCore(node);
            else return new short[] { (short)ReadNodeCore(node) };
        }

        /// <summary>Reads the 32-bit integer values of the specific address from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadInt32Core'][@arg='(1)']/*" />
        protected virtual int[] ReadInt32Core(NckType type)
        {
            NckDataNode node = GetNode(type);
            // Same array-or-wrapped-scalar shape as ReadBooleanCore, with the same cast rules.
            if (type.IsArray) return (int[])ReadNodeCore(node);
            else return new int[] { (int)ReadNodeCore(node) };
        }

        /// <summary>Reads the double-precision floating-point number values of the specific address from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadDoubleCore'][@arg='(1)']/*" />
        protected virtual double[] ReadDoubleCore(NckType type)
        {
            NckDataNode node = GetNode(type);
            // Same array-or-wrapped-scalar shape as ReadBooleanCore, with the same cast rules.
            if (type.IsArray) return (double[])ReadNodeCore(node);
            else return new double[] { (double)ReadNodeCore(node) };
        }

        /// <summary>Reads the value of the specific address from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadNodeCore']/*" />
        protected virtual object ReadNodeCore(NckDataNode node)
        {
            // FirstOrDefault yields null when ReadNodesCore returns nothing, so only the first
            // result of the sequence is used.
            return ReadNodesCore(node).FirstOrDefault();
        }

        protected IEnumerable<object> ReadNodesCore(params NckDataNode[] nodes) { return ReadNodesCore((IEnumerable<NckDataNode>)nodes); }

        /// <summary>Reads the single-precision floating-point number values of the specific address from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadFloatCore'][@arg='(1)']/*" />
        protected virtual float[] ReadFloatCore(NckType type)
        {
            NckDataNode node = GetNode(type);
            // Same array-or-wrapped-scalar shape as ReadBooleanCore, with the same cast rules.
            if (type.IsArray) return (float[])ReadNodeCore(node);
            else return new float[] { (float)ReadNodeCore(node) };
        }

        /// <summary>Reads the 8-bit signed integer values of the specific address from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadByteCore'][@arg='(1)']/*" />
        [CLSCompliant(false)]
        protected virtual sbyte[] ReadByteCore(NckType type)
        {
            NckDataNode node = GetNode(type);
            // Same array-or-wrapped-scalar shape as ReadBooleanCore, with the same cast rules.
            if (type.IsArray) return (sbyte[])ReadNodeCore(node);
            else return new sbyte[] { (sbyte)ReadNodeCore(node) };
        }

        /// <summary>Reads the string value of the specific address from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadStringCore']/*" />
        protected virtual string ReadStringCore(NckType type)
        {
            NckDataNode node = GetNode(type);
            // A null read result passes through the cast as a null string.
            return (string)ReadNodeCore(node);
        }

        /// <summary>Reads the 16-bit unsigned integer values of the specific address from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadUInt16Core'][@arg='(1)']/*" />
        [CLSCompliant(false)]
        protected virtual ushort[] ReadUInt16Core(NckType type)
        {
            NckDataNode node = GetNode(type);
            // Same array-or-wrapped-scalar shape as ReadBooleanCore, with the same cast rules.
            if (type.IsArray) return (ushort[])ReadNodeCore(node);
            else return new ushort[] { (ushort)ReadNodeCore(node) };
        }

        /// <summary>Reads the 32-bit unsigned integer values of the specific address from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadUInt32Core'][@arg='(1)']/*" />
        [CLSCompliant(false)]
        protected virtual uint[] ReadUInt32Core(NckType type)
        {
            NckDataNode node = GetNode(type);
            // Same array-or-wrapped-scalar shape as ReadBooleanCore, with the same cast rules.
            if (type.IsArray) return (uint[])ReadNodeCore(node);
            else return new uint[] { (uint)ReadNodeCore(node) };
        }

        /// <summary>Reads the value of the specific type of address from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadValueCore'][@arg='(1)']/*" />
        protected virtual T ReadValueCore<T>(NckValueType type)
        {
            NckDataNode node = GetNode((NckType)type);
            return (T)ReadNodeCore(node);
        }

        /// <summary>Reads the value of the specific address from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadValueCore'][@arg='(2)']/*" />
        protected virtual T[] ReadValueCore<T>(NckArrayType type)
        {
            NckDataNode node = GetNode((NckType)type);
            return (T[])ReadNodeCore(node);
        }

        /// <summary>Reads the values of the specific type of address from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadValuesCore'][@arg='(2)']/*" />
        protected virtual T[] ReadValuesCore<T>(NckArrayType type)
        {
            NckDataNode node = GetNode((NckType)type);
            return (T[])ReadNodeCore(node);
        }

        /// <summary>Reads the value of the specific type of address from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadValuesCore'][@arg='(3)']/*" />
        protected virtual object[] ReadValuesCore(IEnumerable<INckValue> values)
        {
            List<NckDataNode> nodes = GetNodes(values);
            ReadNodesCore((IEnumerable<NckDataNode>)nodes);
            // The returned values come from the value objects, so ReadNodesCore must leave each
            // result in the INckValue behind its node.
            return values.Select(x => x.Value).ToArray();
        }

        /// <summary>Reads the value of the specific type of address from the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='ReadValuesCore'][@arg='(3)']/*" />
        protected virtual object[] ReadValuesCore(params INckValue[] values)
        {
            return ReadValuesCore((IEnumerable<INckValue>)values);
        }

        private void ReadNodeTree(IEnumerable<NckDataNode> nodes)
        {
            Guard.Validate(nodes, nameof(nodes), true);

            List<NckDataNode> source = new List<NckDataNode>();

            foreach (NckDataNode node in nodes) source.AddRange(node.Descendants());
            // Each node's descendants are flattened, and only readable ones go to ReadNodesCore in
            // a single call.
            ReadNodesCore(source.Where(x => x.CanRead));
        }

        private void ReadNodeTree(NckDataNode[] nodes) { ReadNodeTree((IEnumerable<NckDataNode>)nodes); }

        /// <summary>Creates a new address subscription.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='CreateSubscription'][@arg='(2)']/*" />
        public NckSubscription CreateSubscription(NckIdentity identity, NckSubscriptionMode mode)
        {
            NckAddress address;
            IList<NckAddress> defaults;

            Guard.Validate(identity, nameof(identity));
            DenyIfIsDisposed();
            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305632644));

            // Only these four fixed addresses accept a subscription. The list is built again on
            // each call.
            defaults = new NckAddress[]
            {
                new NckAddress(NckAreas.Nck.Module(NckModuleType.System), new NckRange(1, 0, 1, 1)),
                new NckAddress(NckAreas.Nck.Module(NckModuleType.NcuLink), new NckRange(1, 0, 1, 1)),
                new NckAddress(NckAreas.Nck.Module(NckModuleType.MyMachineData), new NckRange(1, 2, 1, 1)),
                new NckAddress(NckAreas.Channel.Module(NckModuleType.MachineManualData), new NckRange(1, 1, 1, 1)),
            };

            // An identity that is not an NckAddress, such as a variable name, throws
            // ArgumentException.
            address = identity as NckAddress;
            if (address != null)
            {
                // The address must equal one of the four, compared with the != operator of
                // NckAddress. Any other address is rejected with NotSupportedException, and the
                // message lists the accepted ones.
                if (address != defaults[0] && address != defaults[1] && address != defaults[2] && address != defaults[3]) 
                    throw new NotSupportedException($"{StringTable.GetString(-305643919)}{StringTable.GetString(-305632086)}{defaults[0]}{StringTable.GetString(-305643870)}{StringTable.GetString(-305632086)}{defaults[1]}{StringTable.GetString(-305643870)}{StringTable.GetString(-305632086)}{defaults[2]}{StringTable.GetString(-305643842)}{StringTable.GetString(-305632086)}{defaults[3]}{StringTable.GetString(-305629902)}");
            }
            else throw new ArgumentException(StringTable.GetString(-305643893));

            using ConnectionScope lease = new ConnectionScope(this);
            try
            {
                // The readiness check runs inside the scope, so the scope is disposed when the
                // check throws.
                DenyIfNotReady();
                return CreateSubscriptionCore(address, mode);
            }
            catch { throw; }
        }

        /// <summary>Traces on the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='SinumerikTrace']/*" />
        public void SinumerikTrace(NckTraceSetup traceSetup)
        {
            DenyIfIsDisposed();
            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305643782));

            using ConnectionScope lease = new ConnectionScope(this);
            try
            {
                DenyIfNotReady();
                SinumerikTraceCore(traceSetup);
            }
            catch { throw; }
        }

        /// <summary>Downloads a file to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='Download']/*" />
        public void Download(string fileName, NcFile file)
        {
            Guard.Validate(fileName, nameof(fileName));
            Guard.Validate(file, nameof(file));
            DenyIfIsDisposed();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305643810));
            using ConnectionScope lease = new ConnectionScope(this);
            try
            {
                DenyIfNotReady();
                DownloadCore(fileName, file);
            }
            catch { throw; }
        }

        /// <summary>Uploads a file from the NCU device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='Upload']/*" />
        public NcFile Upload(string fileName)
        {
            Guard.Validate(fileName, nameof(fileName));
            DenyIfIsDisposed();
            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305643729));

            using ConnectionScope lease = new ConnectionScope(this);
            NcFile files;
            try
            {
                DenyIfNotReady();
                files = UploadCore(fileName);
            }
            catch { throw; }

            return files;
        }

        /// <summary>Writes the values of the specific type of referenced addresses or variables to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='Write'][@arg='(4)']/*" />
        public void Write(IEnumerable<KeyValuePair<NckIdentity, object>> identityValues)
        {
            Guard.Validate(identityValues, nameof(identityValues), true);
            DenyIfIsDisposed();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305632896));
            // An empty sequence writes nothing and skips the readiness check.
            if (identityValues.Any())
            {
                Dictionary<NckType, object> types = new Dictionary<NckType, object>();
                NckType type;
                object value;
                foreach (KeyValuePair<NckIdentity, object> identityValue in identityValues)
                {
                    type = ResolveType(identityValue.Key);
                    value = identityValue.Value;
                    // Identities that resolve to the same type keep the first value, and later
                    // ones are dropped. Example: writing 1 and then 2 to two spellings of one
                    // address sends only 1.
                    if (!types.ContainsKey(type)) types.Add(type, value);
                }
                Write((IEnumerable<KeyValuePair<NckType, object>>)types);
            }
        }

        /// <summary>Writes the values of the specific type of referenced addresses or variables to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='Write'][@arg='(3)']/*" />
        public void Write(params KeyValuePair<NckIdentity, object>[] identityValues)
        {
            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305632896));
            Write((IEnumerable<KeyValuePair<NckIdentity, object>>)identityValues);
        }

        /// <summary>Writes the values of the specific type of addresses or variables to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='Write'][@arg='(4)']/*" />
        public void Write(IEnumerable<KeyValuePair<NckType, object>> typeValues)
        {
            Guard.Validate(typeValues, nameof(typeValues), true);
            DenyIfIsDisposed();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305632896));
            // An empty sequence writes nothing and skips the readiness check.
            if (typeValues.Any())
            {
                // This key list is lazy and distinct, and only the scope enumerates it. Repeated
                // pairs in typeValues still reach WriteCore unchanged.
                IEnumerable<NckType> types = typeValues.Select(x => x.Key).Distinct();
                using ConnectionScope lease = new ConnectionScope(this, types);
                try
                {
                    DenyIfNotReady();
                    WriteCore(typeValues);
                }
                catch { throw; }
            }
        }

        /// <summary>Writes the values of the specific type of addresses or variables to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='Write'][@arg='(3)']/*" />
        public void Write(params KeyValuePair<NckType, object>[] typeValues)
        {
            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305632896));
            Write((IEnumerable<KeyValuePair<NckType, object>>)typeValues);
        }

        /// <summary>Writes the values of the specific type of referenced addresses or variables to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='Write'][@arg='(4)']/*" />
        public void Write(IEnumerable<KeyValuePair<string, object>> identityValues)
        {
            Guard.Validate(identityValues, nameof(identityValues), true);

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305632896));
            // The conversion is deferred until the identity overload enumerates the pairs.
            IEnumerable<KeyValuePair<NckIdentity, object>> components = identityValues.Select(x => new KeyValuePair<NckIdentity, object>((NckIdentity)x.Key, x.Value));
            Write(components);
        }

        /// <summary>Writes the values of the specific type of referenced addresses or variables to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='Write'][@arg='(3)']/*" />
        public void Write(params KeyValuePair<string, object>[] identityValues)
        {
            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305632896));
            Write((IEnumerable<KeyValuePair<string, object>>)identityValues);
        }

        /// <summary>Writes the boolean value of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteBoolean'][@arg='reference NckIdentity(1)']/*" />
        public void WriteBoolean(NckIdentity identity, bool value)
        {
            Guard.Validate(identity, nameof(identity));
            DenyIfIsDisposed();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305632868));
            // A declared type that is not an NckBooleanType is replaced by one built from the
            // identity.
            NckBooleanType type = ResolveScalarType<NckBooleanType>(identity, NckBooleanType.Of);
            WriteBoolean(type, value);
        }

        /// <summary>Writes the boolean value of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteBoolean'][@arg='(1)']/*" />
        public void WriteBoolean(NckBooleanType type, bool value)
        {
            Guard.Validate(type, nameof(type));
            DenyIfIsDisposed();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305632868));
            using ConnectionScope version = new ConnectionScope(this, new NckType[] { type });
            DenyIfNotReady();
            WriteBooleanCore(type, value);
        }

        /// <summary>Writes the boolean values of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteBoolean'][@arg='reference NckIdentity(2)']/*" />
        public void WriteBoolean(NckIdentity identity, IEnumerable<bool> values)
        {
            Guard.Validate(identity, nameof(identity));
            DenyIfIsDisposed();
            // ToArray enumerates values once and throws ArgumentNullException for a null sequence.
            // The array's length sets the element count used to resolve the array type.
            bool[] booleans = values.ToArray();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305632868));
            NckBooleanArrayType type = ResolveArrayType<NckBooleanArrayType>(identity, booleans.Length, NckBooleanArrayType.Of);
            WriteBoolean(type, booleans);
        }

        /// <summary>Writes the boolean values of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteBoolean'][@arg='reference NckIdentity(3)']/*" />
        public void WriteBoolean(NckIdentity identity, params bool[] values)
        {
            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305632868));
            WriteBoolean(identity, (IEnumerable<bool>)values);
        }

        /// <summary>Writes the boolean values of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteBoolean'][@arg='(2)']/*" />
        public void WriteBoolean(NckBooleanArrayType type, IEnumerable<bool> values)
        {
            Guard.Validate(type, nameof(type));
            DenyIfIsDisposed();
            // The values are fixed once, so the length checks below and the write see the same
            // array.
            bool[] booleans = values.ToArray();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305632868));
            // A single value goes through the scalar overload with element 0's type, so
            // one-element writes take the scalar path and its checks.
            if(booleans.Length == 1)
            {
                WriteBoolean((NckBooleanType)type.GetElementType(0), booleans[0]);
                return;
            }

            // Zero values write nothing, and no readiness check runs.
            if (booleans.Length > 1)
            {
                using ConnectionScope version = new ConnectionScope(this, new NckType[] { type });
                try
                {
                    DenyIfNotReady();
                    // Values beyond the type's length are dropped, while fewer values are sent as
                    // they are. Example: 5 values for a type of length 3 send the first 3.
                    WriteBooleanCore(type, Truncate(booleans, type.Length));
                }
                catch { throw; }
            }
        }

        /// <summary>Writes the boolean values of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteBoolean'][@arg='(3)']/*" />
        public void WriteBoolean(NckBooleanArrayType type, params bool[] values)
        {
            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305632868));
            WriteBoolean(type, (IEnumerable<bool>)values);
        }

        /// <summary>Writes the boolean value of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteBoolean'][@arg='reference string']/*" />
        public void WriteBoolean(string identity, bool value)
        {
            Guard.Validate(identity, nameof(identity));

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305632868));
            WriteBoolean((NckIdentity)identity, value);
        }

        /// <summary>Writes the boolean values of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteBoolean'][@arg='reference string(2)']/*" />
        public void WriteBoolean(string identity, IEnumerable<bool> values)
        {
            Guard.Validate(identity, nameof(identity));

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305632868));
            WriteBoolean((NckIdentity)identity, values);
        }

        /// <summary>Writes the boolean values of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteBoolean'][@arg='reference string(3)']/*" />
        public void WriteBoolean(string identity, params bool[] values)
        {
            Guard.Validate(identity, nameof(identity));
            
            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305632868));
            WriteBoolean((NckIdentity)identity, values);
        }

        /// <summary>Writes the Unicode character value of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteChar'][@arg='reference NckIdentity(1)']/*" />
        public void WriteChar(NckIdentity identity, char value)
        {
            Guard.Validate(identity, nameof(identity));
            DenyIfIsDisposed();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305632783));
            NckCharType type = ResolveScalarType<NckCharType>(identity, NckCharType.Of);
            WriteChar(type, value);
        }

        /// <summary>Writes the Unicode character value of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteChar'][@arg='(1)']/*" />
        public void WriteChar(NckCharType type, char value)
        {
            Guard.Validate(type, nameof(type));
            DenyIfIsDisposed();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305632783));
            using ConnectionScope version = new ConnectionScope(this, new NckType[] { type });
            DenyIfNotReady();
            WriteCharCore(type, value);
        }

        /// <summary>Writes the Unicode character values of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteChar'][@arg='reference NckIdentity(2)']/*" />
        public void WriteChar(NckIdentity identity, IEnumerable<char> values)
        {
            Guard.Validate(identity, nameof(identity));
            DenyIfIsDisposed();
            // The array's length sets the element count used to resolve the array type.
            char[] temps = values.ToArray();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305632783));
            NckCharArrayType type = ResolveArrayType<NckCharArrayType>(identity, temps.Length, NckCharArrayType.Of);
            WriteChar(type, temps);
        }

        /// <summary>Writes the Unicode character values of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteChar'][@arg='reference NckIdentity(3)']/*" />
        public void WriteChar(NckIdentity identity, params char[] values)
        {
            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305632783));
            WriteChar(identity, (IEnumerable<char>)values);
        }

        /// <summary>Writes the Unicode character values of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteChar'][@arg='(2)']/*" />
        public void WriteChar(NckCharArrayType type, IEnumerable<char> values)
        {
            Guard.Validate(type, nameof(type));
            DenyIfIsDisposed();
            char[] temps = values.ToArray();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305632783));
            // A single value goes through the scalar overload with element 0's type.
            if(temps.Length == 1)
            {
                WriteChar((NckCharType)type.GetElementType(0), temps[0]);
                return;
            }

            // Zero values write nothing, and no readiness check runs.
            if(temps.Length > 1)
            {
                using ConnectionScope version = new ConnectionScope(this, new NckType[] { type });
                try
                {
                    DenyIfNotReady();
                    // Values beyond the type's length are dropped, and fewer are sent unpadded.
                    WriteCharCore(type, Truncate(temps, type.Length));
                }
                catch { throw; }
            }
        }

        /// <summary>Writes the Unicode character values of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteChar'][@arg='(3)']/*" />
        public void WriteChar(NckCharArrayType type, params char[] values)
        {
            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305632783));
            WriteChar(type, (IEnumerable<char>)values);
        }

        /// <summary>Writes the Unicode character value of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteChar'][@arg='reference string']/*" />
        public void WriteChar(string identity, char value)
        {
            Guard.Validate(identity, nameof(identity));

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305632783));
            WriteChar((NckIdentity)identity, value);
        }

        /// <summary>Writes the Unicode character values of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteChar'][@arg='reference string(2)']/*" />
        public void WriteChar(string identity, IEnumerable<char> values)
        {
            Guard.Validate(identity, nameof(identity));

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305632783));
            WriteChar((NckIdentity)identity, values);
        }

        /// <summary>Writes the Unicode character values of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteChar'][@arg='reference string(3)']/*" />
        public void WriteChar(string identity, params char[] values)
        {
            Guard.Validate(identity, nameof(identity));
            
            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305632783));
            WriteChar((NckIdentity)identity, values);
        }

        /// <summary>Writes the specific type of entities to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteEntities'][@arg='(1)']/*" />
        public IEnumerable<NckEntityWriteResult> WriteEntities(IEnumerable<INckEntity> entities)
        {
            Guard.Validate(entities, nameof(entities), true);
            DenyIfIsDisposed();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633686));
            // The checks run now, while the write waits until the returned sequence is enumerated.
            return IterateWriteEntities(entities);
        }

        /// <summary>Writes the specific type of entities to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteEntities'][@arg='(2)']/*" />
        public IEnumerable<NckEntityWriteResult> WriteEntities(params INckEntity[] entities)
        {
            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633686));
            return WriteEntities((IEnumerable<INckEntity>)entities);
        }

        /// <summary>Writes the 16-bit integer value of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteInt16'][@arg='reference NckIdentity(1)']/*" />
        public void WriteInt16(NckIdentity identity, short value)
        {
            Guard.Validate(identity, nameof(identity));
            DenyIfIsDisposed();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633666));
            NckInt16Type type = ResolveScalarType<NckInt16Type>(identity, NckInt16Type.Of);
            WriteInt16(type, value);
        }

        /// <summary>Writes the 16-bit integer value of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteInt16'][@arg='(1)']/*" />
        public void WriteInt16(NckInt16Type type, short value)
        {
            Guard.Validate(type, nameof(type));
            DenyIfIsDisposed();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633666));
            using ConnectionScope version = new ConnectionScope(this, new NckType[] { type });
            DenyIfNotReady();
            WriteInt16Core(type, value);
        }

        /// <summary>Writes the 16-bit integer values of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteInt16'][@arg='reference NckIdentity(2)']/*" />
        public void WriteInt16(NckIdentity identity, IEnumerable<short> values)
        {
            Guard.Validate(identity, nameof(identity));
            DenyIfIsDisposed();
            // The array's length sets the element count used to resolve the array type.
            short[] integers = values.ToArray();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633666));
            NckInt16ArrayType type = ResolveArrayType<NckInt16ArrayType>(identity, integers.Length, NckInt16ArrayType.Of);
            WriteInt16(type, integers);
        }

        /// <summary>Writes the 16-bit integer values of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteInt16'][@arg='reference NckIdentity(3)']/*" />
        public void WriteInt16(NckIdentity identity, params short[] values)
        {
            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633666));
            WriteInt16(identity, (IEnumerable<short>)values);
        }

        /// <summary>Writes the 16-bit integer values of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteInt16'][@arg='(2)']/*" />
        public void WriteInt16(NckInt16ArrayType type, IEnumerable<short> values)
        {
            Guard.Validate(type, nameof(type));
            DenyIfIsDisposed();
            short[] integers = values.ToArray();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633666));
            // A single value goes through the scalar overload with element 0's type.
            if(integers.Length == 1)
            {
                WriteInt16((NckInt16Type)type.GetElementType(0), integers[0]);
                return;
            }

            // Zero values write nothing, and no readiness check runs.
            if (integers.Length > 1)
            {
                using ConnectionScope version = new ConnectionScope(this, new NckType[] { type });
                try
                {
                    DenyIfNotReady();
                    // Values beyond the type's length are dropped, and fewer are sent unpadded.
                    WriteInt16Core(type, Truncate(integers, type.Length));
                }
                catch { throw; }
            }
        }

        /// <summary>Writes the 16-bit integer values of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteInt16'][@arg='(3)']/*" />
        public void WriteInt16(NckInt16ArrayType type, params short[] values)
        {
            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633666));
            WriteInt16(type, (IEnumerable<short>)values);
        }

        /// <summary>Writes the 16-bit integer value of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteInt16'][@arg='reference string']/*" />
        public void WriteInt16(string identity, short value)
        {
            Guard.Validate(identity, nameof(identity));

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633666));
            WriteInt16((NckIdentity)identity, value);
        }

        /// <summary>Writes the 16-bit integer values of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteInt16'][@arg='reference string(2)']/*" />
        public void WriteInt16(string identity, IEnumerable<short> values)
        {
            Guard.Validate(identity, nameof(identity));

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633666));
            WriteInt16((NckIdentity)identity, values);
        }

        /// <summary>Writes the 16-bit integer values of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteInt16'][@arg='reference string(3)']/*" />
        public void WriteInt16(string identity, params short[] values)
        {
            Guard.Validate(identity, nameof(identity));
            
            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633666));
            WriteInt16((NckIdentity)identity, values);
        }

        /// <summary>Writes the 32-bit integer value of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteInt32'][@arg='reference NckIdentity(1)']/*" />
        public void WriteInt32(NckIdentity identity, int value)
        {
            Guard.Validate(identity, nameof(identity));
            DenyIfIsDisposed();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633715));
            NckInt32Type type = ResolveScalarType<NckInt32Type>(identity, NckInt32Type.Of);
            WriteInt32(type, value);
        }

        /// <summary>Writes the 32-bit integer value of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteInt32'][@arg='(1)']/*" />
        public void WriteInt32(NckInt32Type type, int value)
        {
            Guard.Validate(type, nameof(type));
            DenyIfIsDisposed();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633715));
            using ConnectionScope version = new ConnectionScope(this, new NckType[] { type });
            DenyIfNotReady();
            WriteInt32Core(type, value);
        }

        /// <summary>Writes the 32-bit integer values of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteInt32'][@arg='reference NckIdentity(2)']/*" />
        public void WriteInt32(NckIdentity identity, IEnumerable<int> values)
        {
            Guard.Validate(identity, nameof(identity));
            DenyIfIsDisposed();
            // The array's length sets the element count used to resolve the array type.
            int[] integers = values.ToArray();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633715));
            NckInt32ArrayType type = ResolveArrayType<NckInt32ArrayType>(identity, integers.Length, NckInt32ArrayType.Of);
            WriteInt32(type, integers);
        }

        /// <summary>Writes the 32-bit integer values of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteInt32'][@arg='reference NckIdentity(3)']/*" />
        public void WriteInt32(NckIdentity identity, params int[] values)
        {
            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633715));
            WriteInt32(identity, (IEnumerable<int>)values);
        }

        /// <summary>Writes the 32-bit integer values of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteInt32'][@arg='(2)']/*" />
        public void WriteInt32(NckInt32ArrayType type, IEnumerable<int> values)
        {
            Guard.Validate(type, nameof(type));
            DenyIfIsDisposed();
            int[] integers = values.ToArray();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633715));
            // A single value goes through the scalar overload with element 0's type.
            if(integers.Length == 1)
            {
                WriteInt32((NckInt32Type)type.GetElementType(0), integers[0]);
                return;
            }

            // Zero values write nothing, and no readiness check runs.
            if(integers.Length > 1)
            {
                using ConnectionScope version = new ConnectionScope(this, new NckType[] { type });
                try
                {
                    DenyIfNotReady();
                    // Values beyond the type's length are dropped, and fewer are sent unpadded.
                    WriteInt32Core(type, Truncate(integers, type.Length));
                }
                catch { throw; }
            }
        }

        /// <summary>Writes the 32-bit integer values of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteInt32'][@arg='(3)']/*" />
        public void WriteInt32(NckInt32ArrayType type, params int[] values)
        {
            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633715));
            WriteInt32(type, (IEnumerable<int>)values);
        }

        /// <summary>Writes the 32-bit integer value of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteInt32'][@arg='reference string(0)']/*" />
        public void WriteInt32(string identity, int value)
        {
            Guard.Validate(identity, nameof(identity));

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633715));
            WriteInt32((NckIdentity)identity, value);
        }

        /// <summary>Writes the 32-bit integer values of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteInt32'][@arg='reference string(1)']/*" />
        public void WriteInt32(string identity, IEnumerable<int> values)
        {
            Guard.Validate(identity, nameof(identity));

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633715));
            WriteInt32((NckIdentity)identity, values);
        }

        /// <summary>Writes the 32-bit integer values of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteInt32'][@arg='reference string(2)']/*" />
        public void WriteInt32(string identity, params int[] values)
        {
            Guard.Validate(identity, nameof(identity));
            
            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633715));
            WriteInt32((NckIdentity)identity, values);
        }

        /// <summary>Writes the double-precision floating-point number value of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteDouble'][@arg='reference NckIdentity(1)']/*" />
        [CLSCompliant(false)]
        public void WriteDouble(NckIdentity identity, double value)
        {
            Guard.Validate(identity, nameof(identity));
            DenyIfIsDisposed();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633788));
            NckDoubleType type = ResolveScalarType<NckDoubleType>(identity, NckDoubleType.Of);
            WriteDouble(type, value);
        }

        /// <summary>Writes the double-precision floating-point number value of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteDouble'][@arg='(1)']/*" />
        [CLSCompliant(false)]
        public void WriteDouble(NckDoubleType type, double value)
        {
            Guard.Validate(type, nameof(type));
            DenyIfIsDisposed();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633788));
            using ConnectionScope version = new ConnectionScope(this, new NckType[] { type });
            DenyIfNotReady();
            WriteDoubleCore(type, value);
        }

        /// <summary>Writes the double-precision floating-point number values of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteDouble'][@arg='reference NckIdentity(2)']/*" />
        [CLSCompliant(false)]
        public void WriteDouble(NckIdentity identity, IEnumerable<double> values)
        {
            Guard.Validate(identity, nameof(identity));
            DenyIfIsDisposed();
            // The array's length sets the element count used to resolve the array type.
            double[] doubles = values.ToArray();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633788));
            NckDoubleArrayType type = ResolveArrayType<NckDoubleArrayType>(identity, doubles.Length, NckDoubleArrayType.Of);
            WriteDouble(type, doubles);
        }

        /// <summary>Writes the double-precision floating-point number values of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteDouble'][@arg='reference NckIdentity(3)']/*" />
        [CLSCompliant(false)]
        public void WriteDouble(NckIdentity identity, params double[] values)
        {
            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633788));
            WriteDouble(identity, (IEnumerable<double>)values);
        }

        /// <summary>Writes the double-precision floating-point number values of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteDouble'][@arg='(2)']/*" />
        [CLSCompliant(false)]
        public void WriteDouble(NckDoubleArrayType type, IEnumerable<double> values)
        {
            Guard.Validate(type, nameof(type));
            DenyIfIsDisposed();
            double[] doubles = values.ToArray();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633788));
            // A single value goes through the scalar overload with element 0's type.
            if(doubles.Length == 1)
            {
                WriteDouble((NckDoubleType)type.GetElementType(0), doubles[0]);
                return;
            }

            // Zero values write nothing, and no readiness check runs.
            if(doubles.Length > 1)
            {
                using ConnectionScope version = new ConnectionScope(this, new NckType[] { type });
                try
                {
                    DenyIfNotReady();
                    // Values beyond the type's length are dropped, and fewer are sent unpadded.
                    WriteDoubleCore(type, Truncate(doubles, type.Length));
                }
                catch { throw; }
            }
        }

        /// <summary>Writes the double-precision floating-point number values of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteDouble'][@arg='(3)']/*" />
        [CLSCompliant(false)]
        public void WriteDouble(NckDoubleArrayType type, params double[] values)
        {
            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633788));
            WriteDouble(type, (IEnumerable<double>)values);
        }

        /// <summary>Writes the double-precision floating-point number value of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteDouble'][@arg='reference string']/*" />
        [CLSCompliant(false)]
        public void WriteDouble(string identity, double value)
        {
            Guard.Validate(identity, nameof(identity));

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633788));
            WriteDouble((NckIdentity)identity, value);
        }

        /// <summary>Writes the double-precision floating-point number values of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteDouble'][@arg='reference string(2)']/*" />
        [CLSCompliant(false)]
        public void WriteDouble(string identity, IEnumerable<double> values)
        {
            Guard.Validate(identity, nameof(identity));

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633788));
            WriteDouble((NckIdentity)identity, values);
        }

        /// <summary>Writes the double-precision floating-point number values of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteDouble'][@arg='reference string(3)']/*" />
        [CLSCompliant(false)]
        public void WriteDouble(string identity, params double[] values)
        {
            Guard.Validate(identity, nameof(identity));
            
            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633788));
            WriteDouble((NckIdentity)identity, values);
        }

        /// <summary>Writes the single-precision floating-point number value of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteFloat'][@arg='reference NckIdentity(1)']/*" />
        [CLSCompliant(false)]
        public void WriteFloat(NckIdentity identity, float value)
        {
            Guard.Validate(identity, nameof(identity));
            DenyIfIsDisposed();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305643718));
            NckFloatType type = ResolveScalarType<NckFloatType>(identity, NckFloatType.Of);
            WriteFloat(type, value);
        }

        /// <summary>Writes the single-precision floating-point number value of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteFloat'][@arg='(1)']/*" />
        [CLSCompliant(false)]
        public void WriteFloat(NckFloatType type, float value)
        {
            Guard.Validate(type, nameof(type));
            DenyIfIsDisposed();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305643718));
            using ConnectionScope version = new ConnectionScope(this, new NckType[] { type });
            DenyIfNotReady();
            WriteFloatCore(type, value);
        }

        /// <summary>Writes the single-precision floating-point number values of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteFloat'][@arg='reference NckIdentity(2)']/*" />
        [CLSCompliant(false)]
        public void WriteFloat(NckIdentity identity, IEnumerable<float> values)
        {
            Guard.Validate(identity, nameof(identity));
            DenyIfIsDisposed();
            // The array's length sets the element count used to resolve the array type.
            float[] singles = values.ToArray();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305643718));
            NckFloatArrayType type = ResolveArrayType<NckFloatArrayType>(identity, singles.Length, NckFloatArrayType.Of);
            WriteFloat(type, singles);
        }

        /// <summary>Writes the single-precision floating-point number values of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteFloat'][@arg='reference NckIdentity(3)']/*" />
        [CLSCompliant(false)]
        public void WriteFloat(NckIdentity identity, params float[] values)
        {
            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305643718));
            WriteFloat(identity, (IEnumerable<float>)values);
        }

        /// <summary>Writes the single-precision floating-point number values of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteFloat'][@arg='(2)']/*" />
        [CLSCompliant(false)]
        public void WriteFloat(NckFloatArrayType type, IEnumerable<float> values)
        {
            Guard.Validate(type, nameof(type));
            DenyIfIsDisposed();
            float[] singles = values.ToArray();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305643718));
            // A single value goes through the scalar overload with element 0's type.
            if(singles.Length == 1)
            {
                WriteFloat((NckFloatType)type.GetElementType(0), singles[0]);
                return;
            }

            // Zero values write nothing, and no readiness check runs.
            if (singles.Length > 1)
            {
                using ConnectionScope version = new ConnectionScope(this, new NckType[] { type });
                try
                {
                    DenyIfNotReady();
                    // Values beyond the type's length are dropped, and fewer are sent unpadded.
                    WriteFloatCore(type, Truncate(singles, type.Length));
                }
                catch { throw; }
            }
        }

        /// <summary>Writes the single-precision floating-point number values of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteFloat'][@arg='(3)']/*" />
        [CLSCompliant(false)]
        public void WriteFloat(NckFloatArrayType type, params float[] values)
        {
            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305643718));
            WriteFloat(type, (IEnumerable<float>)values);
        }

        /// <summary>Writes the single-precision floating-point number value of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteFloat'][@arg='reference string']/*" />
        [CLSCompliant(false)]
        public void WriteFloat(string identity, float value)
        {
            Guard.Validate(identity, nameof(identity));

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305643718));
            WriteFloat((NckIdentity)identity, value);
        }

        /// <summary>Writes the single-precision floating-point number values of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteFloat'][@arg='reference string(2)']/*" />
        [CLSCompliant(false)]
        public void WriteFloat(string identity, IEnumerable<float> values)
        {
            Guard.Validate(identity, nameof(identity));

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305643718));
            WriteFloat((NckIdentity)identity, values);
        }

        /// <summary>Writes the single-precision floating-point number values of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteFloat'][@arg='reference string(3)']/*" />
        [CLSCompliant(false)]
        public void WriteFloat(string identity, params float[] values)
        {
            Guard.Validate(identity, nameof(identity));
            
            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305643718));
            WriteFloat((NckIdentity)identity, values);
        }

        /// <summary>Writes the 8-bit signed integer value of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteByte'][@arg='reference NckIdentity(1)']/*" />
        [CLSCompliant(false)]
        public void WriteByte(NckIdentity identity, sbyte value)
        {
            Guard.Validate(identity, nameof(identity));
            DenyIfIsDisposed();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305632799));
            NckByteType type = ResolveScalarType<NckByteType>(identity, NckByteType.Of);
            WriteByte(type, value);
        }

        /// <summary>Writes the 8-bit signed integer value of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteByte'][@arg='(1)']/*" />
        [CLSCompliant(false)]
        public void WriteByte(NckByteType type, sbyte value)
        {
            Guard.Validate(type, nameof(type));
            DenyIfIsDisposed();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305632799));
            using ConnectionScope version = new ConnectionScope(this, new NckType[] { type });
            DenyIfNotReady();
            WriteByteCore(type, value);
        }

        /// <summary>Writes the 8-bit signed integer values of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteByte'][@arg='reference NckIdentity(2)']/*" />
        [CLSCompliant(false)]
        public void WriteByte(NckIdentity identity, IEnumerable<sbyte> values)
        {
            Guard.Validate(identity, nameof(identity));
            DenyIfIsDisposed();
            // The array's length sets the element count used to resolve the array type.
            sbyte[] integers = values.ToArray();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305632799));
            NckByteArrayType type = ResolveArrayType<NckByteArrayType>(identity, integers.Length, NckByteArrayType.Of);
            WriteByte(type, integers);
        }

        /// <summary>Writes the 8-bit signed integer values of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteByte'][@arg='reference NckIdentity(3)']/*" />
        [CLSCompliant(false)]
        public void WriteByte(NckIdentity identity, params sbyte[] values)
        {
            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305632799));
            WriteByte(identity, (IEnumerable<sbyte>)values);
        }

        /// <summary>Writes the 8-bit signed integer values of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteByte'][@arg='(2)']/*" />
        [CLSCompliant(false)]
        public void WriteByte(NckByteArrayType type, IEnumerable<sbyte> values)
        {
            Guard.Validate(type, nameof(type));
            DenyIfIsDisposed();
            sbyte[] integers = values.ToArray();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305632799));
            // A single value goes through the scalar overload with element 0's type.
            if(integers.Length == 1)
            {
                WriteByte((NckByteType)type.GetElementType(0), integers[0]);
                return;
            }

            // Zero values write nothing, and no readiness check runs.
            if (integers.Length > 1)
            {
                using ConnectionScope version = new ConnectionScope(this, new NckType[] { type });
                try
                {
                    DenyIfNotReady();
                    // Values beyond the type's length are dropped, and fewer are sent unpadded.
                    WriteByteCore(type, Truncate(integers, type.Length));
                }
                catch { throw; }
            }
        }

        /// <summary>Writes the 8-bit signed integer values of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteByte'][@arg='(3)']/*" />
        [CLSCompliant(false)]
        public void WriteByte(NckByteArrayType type, params sbyte[] values)
        {
            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305632799));
            WriteByte(type, (IEnumerable<sbyte>)values);
        }

        /// <summary>Writes the 8-bit signed integer value of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteByte'][@arg='reference string']/*" />
        [CLSCompliant(false)]
        public void WriteByte(string identity, sbyte value)
        {
            Guard.Validate(identity, nameof(identity));

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305632799));
            WriteByte((NckIdentity)identity, value);
        }

        /// <summary>Writes the 8-bit signed integer values of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteByte'][@arg='reference string(2)']/*" />
        [CLSCompliant(false)]
        public void WriteByte(string identity, IEnumerable<sbyte> values)
        {
            Guard.Validate(identity, nameof(identity));

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305632799));
            WriteByte((NckIdentity)identity, values);
        }

        /// <summary>Writes the 8-bit signed integer values of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteByte'][@arg='reference string(3)']/*" />
        [CLSCompliant(false)]
        public void WriteByte(string identity, params sbyte[] values)
        {
            Guard.Validate(identity, nameof(identity));
            
            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305632799));
            WriteByte((NckIdentity)identity, values);
        }

        /// <summary>Writes the string value of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteSingle'][@arg='reference NckIdentity(1)']/*" />
        public void WriteString(NckIdentity identity, string value)
        {
            Guard.Validate(identity, nameof(identity));
            Guard.Validate(value, nameof(value));
            DenyIfIsDisposed();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633555));
            // The string's length sets the requested element count, while a type declared by the
            // device keeps its own length.
            NckStringType type = ResolveArrayType<NckStringType>(identity, value.Length, NckStringType.Of);
            WriteString(type, value);
        }

        /// <summary>Writes the string value of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteString'][@arg='(1)']/*" />
        public void WriteString(NckStringType type, string value)
        {
            Guard.Validate(type, nameof(type));
            Guard.Validate(value, nameof(value));
            DenyIfIsDisposed();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633555));
            using ConnectionScope version = new ConnectionScope(this, new NckType[] { type });
            DenyIfNotReady();
            WriteStringCore(type, value);
        }

        /// <summary>Writes the string value of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteString'][@arg='reference string']/*" />
        public void WriteString(string identity, string value)
        {
            Guard.Validate(identity, nameof(identity));

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633555));
            WriteString((NckIdentity)identity, value);
        }

        /// <summary>Writes the 16-bit unsigned integer value of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteUInt16'][@arg='reference NckIdentity(1)']/*" />
        [CLSCompliant(false)]
        public void WriteUInt16(NckIdentity identity, ushort value)
        {
            Guard.Validate(identity, nameof(identity));
            DenyIfIsDisposed();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633480));
            NckUInt16Type type = ResolveScalarType<NckUInt16Type>(identity, NckUInt16Type.Of);
            WriteUInt16(type, value);
        }

        /// <summary>Writes the 16-bit unsigned integer value of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteUInt16'][@arg='(1)']/*" />
        [CLSCompliant(false)]
        public void WriteUInt16(NckUInt16Type type, ushort value)
        {
            Guard.Validate(type, nameof(type));
            DenyIfIsDisposed();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633480));
            using ConnectionScope version = new ConnectionScope(this, new NckType[] { type });
            DenyIfNotReady();
            WriteUInt16Core(type, value);
        }

        /// <summary>Writes the 16-bit unsigned integer values of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteUInt16'][@arg='reference NckIdentity(2)']/*" />
        [CLSCompliant(false)]
        public void WriteUInt16(NckIdentity identity, IEnumerable<ushort> values)
        {
            Guard.Validate(identity, nameof(identity));
            DenyIfIsDisposed();
            // The array's length sets the element count used to resolve the array type.
            ushort[] integers = values.ToArray();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633480));
            NckUInt16ArrayType type = ResolveArrayType<NckUInt16ArrayType>(identity, integers.Length, NckUInt16ArrayType.Of);
            WriteUInt16(type, integers);
        }

        /// <summary>Writes the 16-bit unsigned integer values of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteUInt16'][@arg='reference NckIdentity(3)']/*" />
        [CLSCompliant(false)]
        public void WriteUInt16(NckIdentity identity, params ushort[] values)
        {
            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633480));
            WriteUInt16(identity, (IEnumerable<ushort>)values);
        }

        /// <summary>Writes the 16-bit unsigned integer values of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteUInt16'][@arg='(2)']/*" />
        [CLSCompliant(false)]
        public void WriteUInt16(NckUInt16ArrayType type, IEnumerable<ushort> values)
        {
            Guard.Validate(type, nameof(type));
            DenyIfIsDisposed();
            ushort[] integers = values.ToArray();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633480));
            // A single value goes through the scalar overload with element 0's type.
            if(integers.Length == 1)
            {
                WriteUInt16((NckUInt16Type)type.GetElementType(0), integers[0]);
                return;
            }

            // Zero values write nothing, and no readiness check runs.
            if (integers.Length > 1)
            {
                using ConnectionScope version = new ConnectionScope(this, new NckType[] { type });
                try
                {
                    DenyIfNotReady();
                    // Values beyond the type's length are dropped, and fewer are sent unpadded.
                    WriteUInt16Core(type, Truncate(integers, type.Length));
                }
                catch { throw; }
            }
        }

        /// <summary>Writes the 16-bit unsigned integer values of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteUInt16'][@arg='(3)']/*" />
        [CLSCompliant(false)]
        public void WriteUInt16(NckUInt16ArrayType type, params ushort[] values)
        {
            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633480));
            WriteUInt16(type, (IEnumerable<ushort>)values);
        }

        /// <summary>Writes the 16-bit unsigned integer value of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteUInt16'][@arg='reference string']/*" />
        [CLSCompliant(false)]
        public void WriteUInt16(string identity, ushort value)
        {
            Guard.Validate(identity, nameof(identity));

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633480));
            WriteUInt16((NckIdentity)identity, value);
        }

        /// <summary>Writes the 16-bit unsigned integer values of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteUInt16'][@arg='reference string(2)']/*" />
        [CLSCompliant(false)]
        public void WriteUInt16(string identity, IEnumerable<ushort> values)
        {
            Guard.Validate(identity, nameof(identity));

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633480));
            WriteUInt16((NckIdentity)identity, values);
        }

        /// <summary>Writes the 16-bit unsigned integer values of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteUInt16'][@arg='reference string(3)']/*" />
        [CLSCompliant(false)]
        public void WriteUInt16(string identity, params ushort[] values)
        {
            Guard.Validate(identity, nameof(identity));
            
            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633480));
            WriteUInt16((NckIdentity)identity, values);
        }

        /// <summary>Writes the 32-bit unsigned integer value of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteUInt32'][@arg='reference NckIdentity(1)']/*" />
        [CLSCompliant(false)]
        public void WriteUInt32(NckIdentity identity, uint value)
        {
            Guard.Validate(identity, nameof(identity));
            DenyIfIsDisposed();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633522));
            NckUInt32Type type = ResolveScalarType<NckUInt32Type>(identity, NckUInt32Type.Of);
            WriteUInt32(type, value);
        }

        /// <summary>Writes the 32-bit unsigned integer value of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteUInt32'][@arg='(1)']/*" />
        [CLSCompliant(false)]
        public void WriteUInt32(NckUInt32Type type, uint value)
        {
            Guard.Validate(type, nameof(type));
            DenyIfIsDisposed();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633522));
            using ConnectionScope version = new ConnectionScope(this, new NckType[] { type });
            DenyIfNotReady();
            WriteUInt32Core(type, value);
        }

        /// <summary>Writes the 32-bit unsigned integer values of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteUInt32'][@arg='reference NckIdentity(2)']/*" />
        [CLSCompliant(false)]
        public void WriteUInt32(NckIdentity identity, IEnumerable<uint> values)
        {
            Guard.Validate(identity, nameof(identity));
            DenyIfIsDisposed();
            // The array's length sets the element count used to resolve the array type.
            uint[] integers = values.ToArray();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633522));
            NckUInt32ArrayType type = ResolveArrayType<NckUInt32ArrayType>(identity, integers.Length, NckUInt32ArrayType.Of);
            WriteUInt32(type, integers);
        }

        /// <summary>Writes the 32-bit unsigned integer values of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteUInt32'][@arg='reference NckIdentity(3)']/*" />
        [CLSCompliant(false)]
        public void WriteUInt32(NckIdentity identity, params uint[] values)
        {
            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633522));
            WriteUInt32(identity, (IEnumerable<uint>)values);
        }

        /// <summary>Writes the 32-bit unsigned integer values of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteUInt32'][@arg='(2)']/*" />
        [CLSCompliant(false)]
        public void WriteUInt32(NckUInt32ArrayType type, IEnumerable<uint> values)
        {
            Guard.Validate(type, nameof(type));
            DenyIfIsDisposed();
            uint[] integers = values.ToArray();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633522));
            // A single value goes through the scalar overload with element 0's type.
            if(integers.Length == 1)
            {
                WriteUInt32((NckUInt32Type)type.GetElementType(0), integers[0]);
                return;
            }

            // Zero values write nothing, and no readiness check runs.
            if (integers.Length > 1)
            {
                using ConnectionScope version = new ConnectionScope(this, new NckType[] { type });
                try
                {
                    DenyIfNotReady();
                    // Values beyond the type's length are dropped, and fewer are sent unpadded.
                    WriteUInt32Core(type, Truncate(integers, type.Length));
                }
                catch { throw; }
            }
        }

        /// <summary>Writes the 32-bit unsigned integer values of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteUInt32'][@arg='(3)']/*" />
        [CLSCompliant(false)]
        public void WriteUInt32(NckUInt32ArrayType type, params uint[] values)
        {
            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633522));
            WriteUInt32(type, (IEnumerable<uint>)values);
        }

        /// <summary>Writes the 32-bit unsigned integer value of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteUInt32'][@arg='reference string']/*" />
        [CLSCompliant(false)]
        public void WriteUInt32(string identity, uint value)
        {
            Guard.Validate(identity, nameof(identity));

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633522));
            WriteUInt32((NckIdentity)identity, value);
        }

        /// <summary>Writes the 32-bit unsigned integer values of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteUInt32'][@arg='reference string(2)']/*" />
        [CLSCompliant(false)]
        public void WriteUInt32(string identity, IEnumerable<uint> values)
        {
            Guard.Validate(identity, nameof(identity));

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633522));
            WriteUInt32((NckIdentity)identity, values);
        }

        /// <summary>Writes the 32-bit unsigned integer values of the specific address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteUInt32'][@arg='reference string(3)']/*" />
        [CLSCompliant(false)]
        public void WriteUInt32(string identity, params uint[] values)
        {
            Guard.Validate(identity, nameof(identity));
            
            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633522));
            WriteUInt32((NckIdentity)identity, values);
        }

        /// <summary>Writes the value of the specific type of variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteValue'][@arg='reference INckValue(1)']/*" />
        public void WriteValue<T>(INckValue<T> value)
        {
            Guard.Validate(value, nameof(value));

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633424));
            WriteValues<T>(new INckValue<T>[] { value });
        }

        /// <summary>Writes the values of the specific type of variables to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteValues'][@arg='reference INckValue(1)']/*" />
        public void WriteValues<T>(IEnumerable<INckValue<T>> values)
        {
            Guard.Validate(values, nameof(values), true);
            DenyIfIsDisposed();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633465));
            if (values.Any())
            {
                using ConnectionScope version = new ConnectionScope(this, (IEnumerable<INckValue>)values);
                try
                {
                    DenyIfNotReady();
                    // Cast and ToArray hand WriteValuesCore one fixed array, so the values are
                    // enumerated only once after Any.
                    WriteValuesCore(values.Cast<INckValue>().ToArray());
                }
                catch { throw; }
            }
        }

        /// <summary>Writes the values of the specific type of variables to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteValues'][@arg='reference INckValue(2)']/*" />
        public void WriteValues<T>(params INckValue<T>[] values)
        {
            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633465));
            WriteValues((IEnumerable<INckValue<T>>)values);
        }

        public void WriteValues(IEnumerable<INckValue> values)
        {
            Guard.Validate(values, nameof(values), true);
            DenyIfIsDisposed();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633465));
            if (values.Any())
            {
                using ConnectionScope version = new ConnectionScope(this, values);
                try
                {
                    DenyIfNotReady();
                    WriteValuesCore(values.Cast<INckValue>().ToArray());
                }
                catch { throw; }
            }
        }

        public void WriteValues(params INckValue[] values)
        {
            Guard.Validate(values, nameof(values), true);
            DenyIfIsDisposed();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633465));
            // The params overload checks Length directly, and an empty array writes nothing.
            if (values.Length > 0)
            {
                using ConnectionScope version = new ConnectionScope(this, (IEnumerable<INckValue>)values);
                try
                {
                    DenyIfNotReady();
                    WriteValuesCore(values);
                }
                catch { throw; }
            }
        }

        /// <summary>Writes the value of the specific type of address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteValue'][@arg='reference NckIdentity(0)']/*" />
        public void WriteValue<T>(NckIdentity identity, T value)
        {
            Guard.Validate(identity, nameof(identity));
            DenyIfIsDisposed();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633424));
            NckValueType type = ResolveScalarType<NckType>(identity, NckType.Of<T>) as NckValueType;
            // Any resolved type that is not an NckValueType is rejected before a write is
            // attempted.
            if (type == null) throw new ArgumentException(ErrorMessages.GetThirdMessage());

            WriteValue<T>(type, value);
        }

        /// <summary>Writes the value of the specific type of address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteValue'][@arg='(0)']/*" />
        public void WriteValue<T>(NckValueType type, T value)
        {
            Guard.Validate(type, nameof(type));
            DenyIfIsDisposed();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633424));
            // The CLR type must match exactly, and a derived or convertible type throws. Example:
            // an int value for a type whose FrameworkType is short is rejected.
            if (type.FrameworkType != typeof(T)) throw new ArgumentException(ErrorMessages.GetThirdMessage());

            using ConnectionScope version = new ConnectionScope(this, new NckType[] { type });
            DenyIfNotReady();
            WriteValueCore<T>(type, value);
        }

        /// <summary>Writes the values of the specific type of address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteValue'][@arg='reference NckIdentity(1)']/*" />
        public void WriteValue<T>(NckIdentity identity, IEnumerable<T> values)
        {
            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633424));
            WriteValues<T>(identity, values);
        }

        /// <summary>Writes the values of the specific type of address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteValue'][@arg='reference NckIdentity(2)']/*" />
        public void WriteValue<T>(NckIdentity identity, params T[] values)
        {
            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633424));
            WriteValues<T>(identity, values);
        }

        /// <summary>Writes the values of the specific type of address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteValue'][@arg='NckType(1)']/*" />
        public void WriteValue<T>(NckArrayType type, IEnumerable<T> values)
        {
            Guard.Validate(type, nameof(type));
            DenyIfIsDisposed();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633424));
            // The array type must map to T[] exactly, or ArgumentException is thrown.
            if (type.FrameworkType != typeof(T[])) throw new ArgumentException(ErrorMessages.GetSecondMessage());
            T[] array = values.ToArray();

            if(array.Length == 1)
            {
                // A single value is written through the scalar overload with element 0's type,
                // which repeats the FrameworkType check there.
                WriteValue<T>((NckValueType)type.GetElementType(0), array[0]);
                return;
            }

            // Zero values write nothing, and no readiness check runs.
            if (array.Length > 1)
            {
                using ConnectionScope version = new ConnectionScope(this, new NckType[] { type });
                try
                {
                    DenyIfNotReady();
                    // Values beyond the type's length are dropped, and fewer are sent unpadded.
                    WriteValueCore<T>(type, Truncate(array, type.Length));
                }
                catch { throw; }
            }
        }

        /// <summary>Writes the values of the specific type of address or variable to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteValue'][@arg='NckType(2)']/*" />
        public void WriteValue<T>(NckArrayType type, params T[] values)
        {
            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633424));
            WriteValue<T>(type, (IEnumerable<T>)values);
        }

        /// <summary>Writes the value of the specific type of address to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteValue'][@arg='reference string(0)']/*" />
        public void WriteValue<T>(string identity, T value)
        {
            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633424));
            WriteValue<T>((NckIdentity)identity, value);
        }

        /// <summary>Writes the values of the specific type of address to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteValue'][@arg='reference string(1)']/*" />
        public void WriteValue<T>(string identity, IEnumerable<T> values)
        {
            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633424));
            WriteValue<T>((NckIdentity)identity, values);
        }

        /// <summary>Writes the values of the specific type of address to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteValue'][@arg='reference string(2)']/*" />
        public void WriteValue<T>(string identity, params T[] values)
        {
            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633424));
            WriteValue<T>((NckIdentity)identity, values);
        }

        /// <summary>Writes the values of the specific type of address to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteValues'][@arg='reference NckIdentity(1)']/*" />
        public void WriteValues<T>(NckIdentity identity, IEnumerable<T> values)
        {
            Guard.Validate(identity, nameof(identity));
            Guard.Validate(values, nameof(values), true);
            DenyIfIsDisposed();

            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633465));
            T[] array = values.ToArray();
            // The array length becomes the element count. There is no single-value, empty or
            // truncating shortcut here, so the whole array goes to WriteValuesCore.
            NckArrayType type = ResolveArrayType<NckArrayType>(identity, array.Length, (x, y) => NckType.Of<T>(x, y) as NckArrayType);
            if (type == null) throw new ArgumentException(ErrorMessages.GetSecondMessage());
            using ConnectionScope version = new ConnectionScope(this, new NckType[] { type });
            DenyIfNotReady();
            WriteValuesCore<T>(type, (IEnumerable<T>)array);
        }

        /// <summary>Writes the values of the specific type of address to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteValues'][@arg='reference NckIdentity(2)']/*" />
        public void WriteValues<T>(NckIdentity identity, params T[] values)
        {
            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633465));
            WriteValues<T>(identity, (IEnumerable<T>)values);
        }

        /// <summary>Writes the values of the specific type of address to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteValues'][@arg='reference string(1)']/*" />
        public void WriteValues<T>(string identity, IEnumerable<T> values)
        {
            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633465));
            WriteValues<T>((NckIdentity)identity, values);
        }

        /// <summary>Writes the values of the specific type of address to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteValues'][@arg='reference string(2)']/*" />
        public void WriteValues<T>(string identity, params T[] values)
        {
            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305633465));
            WriteValues<T>((NckIdentity)identity, values);
        }

        /// <summary>Writes the boolean value of the specific address to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteBooleanCore'][@arg='(2)']/*" />
        protected virtual void WriteBooleanCore(NckType type, params bool[] values)
        {
            NckDataNode node = GetNode(type);
            // node.Value always holds an array, even for a scalar type. The scalar overloads pass
            // their one value as a one-element params array.
            node.Value = values;
            WriteNodeCore(node);
        }

        /// <summary>Writes the Unicode character values of the specific address to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteCharCore']/*" />
        protected virtual void WriteCharCore(NckType type, params char[] values)
        {
            NckDataNode node = GetNode(type);
            node.Value = values;
            WriteNodeCore(node);
        }

        /// <summary>Writes the values of the specific type of addresses or variables to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteCore']/*" />
        protected virtual void WriteCore(IEnumerable<KeyValuePair<NckType, object>> typeValues)
        {
            // Each pair becomes its own node, so a type listed twice is written twice, in the
            // order given.
            List<NckDataNode> nodes = GetNodes(typeValues);
            WriteNodeTree((IEnumerable<NckDataNode>)nodes);
        }

        /// <summary>Writes the 16-bit integer values of the specific address to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteInt16Core']/*" />
        protected virtual void WriteInt16Core(NckType type, params short[] values)
        {
            NckDataNode node = GetNode(type);
            node.Value = values;
            WriteNodeCore(node);
        }

        /// <summary>Writes the 32-bit integer values of the specific address to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteInt32Core']/*" />
        protected virtual void WriteInt32Core(NckType type, params int[] values)
        {
            NckDataNode node = GetNode(type);
            node.Value = values;
            WriteNodeCore(node);
        }

        /// <summary>Writes the double-precision floating-point number values of the specific address to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteDoubleCore']/*" />
        protected virtual void WriteDoubleCore(NckType type, params double[] values)
        {
            NckDataNode node = GetNode(type);
            node.Value = values;
            WriteNodeCore(node);
        }

        /// <summary>Writes the value of the specific address to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteNodeCore']/*" />
        protected virtual void WriteNodeCore(NckDataNode node)
        {
            WriteNodesCore(node);
        }

        protected void WriteNodesCore(params NckDataNode[] nodes) {  WriteNodesCore((IEnumerable<NckDataNode>)nodes); }

        /// <summary>Writes the single-precision floating-point number values of the specific address to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteFloatCore'][@arg='(2)']/*" />
        protected virtual void WriteFloatCore(NckType type, params float[] values)
        {
            NckDataNode node = GetNode(type);
            node.Value = values;
            WriteNodeCore(node);
        }

        /// <summary>Writes the 8-bit signed integer values of the specific address to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteByteCore'][@arg='(2)']/*" />
        [CLSCompliant(false)]
        protected virtual void WriteByteCore(NckType type, params sbyte[] values)
        {
            NckDataNode node = GetNode(type);
            node.Value = values;
            WriteNodeCore(node);
        }

        /// <summary>Writes the value of the specific address to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteStringCore']/*" />
        protected virtual void WriteStringCore(NckType type, string value)
        {
            NckDataNode node = GetNode(type);
            node.Value = value;
            WriteNodeCore(node);
        }

        /// <summary>Writes the 16-bit unsigned integer values of the specific address to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteUInt16'][@arg='(2)']/*" />
        [CLSCompliant(false)]
        protected virtual void WriteUInt16Core(NckType type, params ushort[] values)
        {
            NckDataNode node = GetNode(type);
            node.Value = values;
            WriteNodeCore(node);
        }

        /// <summary>Writes the 32-bit unsigned integer values of the specific address to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteUInt32'][@arg='(2)']/*" />
        [CLSCompliant(false)]
        protected virtual void WriteUInt32Core(NckType type, params uint[] values)
        {
            NckDataNode node = GetNode(type);
            node.Value = values;
            WriteNodeCore(node);
        }

        /// <summary>Writes the value of the specific type of address to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteValue'][@arg='(0)'][@type='core']/*" />
        protected virtual void WriteValueCore<T>(NckValueType type, T value)
        {
            // Unlike the typed scalar writers, the value is stored as it is, not wrapped in an
            // array.
            NckDataNode node = GetNode((NckType)type, value);
            WriteNodeCore(node);
        }

        /// <summary>Writes the values of the specific type of address to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteValue'][@arg='(1)'][@type='core']/*" />
        protected virtual void WriteValueCore<T>(NckArrayType type, IEnumerable<T> values)
        {
            // The sequence is copied into an array before it becomes the node's value.
            NckDataNode node = GetNode((NckType)type, values.ToArray());
            WriteNodeCore(node);
        }

        /// <summary>Writes the values of the specific type of address to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteValue'][@arg='(2)'][@type='core']/*" />
        protected virtual void WriteValueCore<T>(NckArrayType type, params T[] values)
        {
            WriteValueCore(type, (IEnumerable<T>)values);
        }

        /// <summary>Writes the values of the specific type of address to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteValuesCore'][@arg='(1)']/*" />
        protected virtual void WriteValuesCore<T>(NckArrayType type, IEnumerable<T> values)
        {
            NckDataNode node = GetNode((NckType)type, values.ToArray());
            WriteNodeCore(node);
        }

        /// <summary>Writes the values of the specific type of address to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteValuesCore'][@arg='(2)']/*" />
        protected virtual void WriteValuesCore<T>(NckArrayType type, params T[] values)
        {
            WriteValuesCore(type, (IEnumerable<T>)values);
        }

        /// <summary>Writes the values of the specific type of address to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteValuesCore'][@arg='(3)']/*" />
        protected virtual void WriteValuesCore(IEnumerable<INckValue> values)
        {
            List<NckDataNode> nodes = GetNodes(values);
            WriteNodesCore((IEnumerable<NckDataNode>)nodes);
        }

        /// <summary>Writes the values of the specific type of address to the device.</summary>
        /// <include file="Documents.xml" path="Documents/Method[@name='WriteValuesCore'][@arg='(4)']/*" />
        protected virtual void WriteValuesCore(params INckValue[] values)
        {
            WriteValuesCore((IEnumerable<INckValue>)values);
        }

        /// <summary>
        /// The write happens only when the caller enumerates the result. A caller that discards the
        /// sequence writes nothing, and enumerating it twice writes twice.
        /// </summary>
        private IEnumerable<NckEntityWriteResult> IterateWriteEntities(IEnumerable<INckEntity> entities)
        {
            List<NckDataNode> nodes = new List<NckDataNode>();
            // entities is enumerated up to three times and must yield the same items in the same
            // order each time.
            if (entities.Any())
            {
                foreach(INckEntity entity in entities)
                {
                    NckType type = entity as NckType;
                    INckValue value = entity as INckValue;
                    // Each entity must be an NckType or an INckValue, so that node i pairs with
                    // entity i when results are yielded.
                    if (type != null) nodes.Add(GetNode(type));
                    else if(value != null) nodes.Add(GetNode(value));
                }

                using ConnectionScope lease = new ConnectionScope(this, nodes);
                try
                {
                    // The readiness check runs on first enumeration, not when WriteEntities was
                    // called.
                    DenyIfNotReady();
                    WriteNodesCore((IEnumerable<NckDataNode>)nodes);
                }
                catch { throw; }
            }

            int index = 0;
            foreach (INckEntity entity in entities)
            {
                // Each result carries the status of the node written for that entity.
                NckDataNode node = nodes[index++];
                yield return new NckEntityWriteResult(entity, node.Status);
            }
        }

        private void WriteNodeTree(IEnumerable<NckDataNode> nodes)
        {
            Guard.Validate(nodes, nameof(nodes), true);

            List<NckDataNode> source = new List<NckDataNode>();

            foreach (NckDataNode node in nodes) source.AddRange(node.Descendants());
            // Only writable descendants are sent, all in a single WriteNodesCore call.
            WriteNodesCore(source.Where(x => x.CanWrite));
        }

        private void WriteNodeTree(NckDataNode[] nodes) { WriteNodeTree((IEnumerable<NckDataNode>)nodes); }
    }
}
