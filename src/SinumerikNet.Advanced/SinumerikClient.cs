/*
 * Wraps a link to a machine controller with two optional parts: a numerical controller reached
 * through a SinumerikDeviceConnection and a logic controller reached through a PlcSession. It
 * exposes reads, writes, file transfer, tracing and event subscriptions over whichever parts are
 * open. Connect parses ServerAddress into an endpoint, opens the parts the configuration enables,
 * and lets a transport callback move State from Connecting to Connected; Disconnect moves it
 * through Disconnecting to Disconnected. Each data call resolves an identity or variable to an NC
 * or PLC type, checks the configured feature flags and routes the value to the matching transport.
 * State and isConnectCalled are guarded by syncRoot, and the subscription list has its own lock so
 * link callbacks can invalidate and reinstate subscriptions.
 */
using Simatic.Advanced;
using System;
using System.Collections.Generic;
using System.Net;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Sinumerik.Advanced
{
    /// <summary>
    /// Represents a Sinumerik client.
    /// </summary>
    public class SinumerikClient : IDisposable
    {
        /// <summary>
        /// The default <see cref="WatchDogInterval"/> in milliseconds is 5000 ms (5 s).
        /// </summary>
        public static readonly int DefaultInterval = 5000;

        /// <summary>
        /// The default <see cref="ConnectTimeout"/> and <see cref="OperationTimeout"/> in milliseconds is 5000 ms (5 s).
        /// </summary>
        public static readonly int DefaultTimeout = 5000;

        /// <summary>
        /// Gets the static <see cref="NckAddress"/> to describe the ping operation.
        /// </summary>
        private static readonly NckAddress PingAddress = new NckAddress(NckAreas.Nck.Module(NckModuleType.MyMachineData), new NckRange(1, 2, 1, 1));

        /// <summary>
        /// Gets the static <see cref="NckAddress"/> to describe the connect operation of the NCU events.
        /// </summary>
        private static readonly NckAddress EventLoadAddress = new NckAddress(NckAreas.Nck.Module(NckModuleType.System), new NckRange(1, 0, 1, 1));

        /// <summary>
        /// Gets the static <see cref="NckAddress"/> to describe the disconnect operation of the NCU events.
        /// </summary>
        private static readonly NckAddress EventUnloadAddress = new NckAddress(NckAreas.Nck.Module(NckModuleType.NcuLink), new NckRange(1, 0, 1, 1));

        /// <summary>
        /// Gets the static <see cref="NckAddress"/> to describe an event bit to synchronize remote subscriptions with the <see cref="SinumerikClient"/> instance.
        /// </summary>
        private static readonly NckAddress EventBitAddress = new NckAddress(NckAreas.Channel.Module(NckModuleType.MachineManualData), new NckRange(1, 1, 1, 1));

        /// <summary>
        /// The sync root for protecting the <see cref="SinumerikClientState"/> access.
        /// </summary>
        private readonly object syncRoot;

        /// <summary>
        /// The connect timeout.
        /// </summary>
        private int connectTimeout;

        /// <summary>
        /// If <c>true</c>, <see cref="Connect"/> has been called.
        /// </summary>
        private bool isConnectCalled;

        /// <summary>
        /// If <c>true</c>, the current <see cref="SinumerikClient"/> instance is disposed.
        /// </summary>
        private bool isDisposed;

        /// <summary>
        /// The <see cref="SinumerikDeviceConnection"/>.
        /// </summary>
        private SinumerikDeviceConnection deviceConnection;

        /// <summary>
        /// The <see cref="SinumerikDevice"/>.
        /// </summary>
        private SinumerikDevice device;

        /// <summary>
        /// The <see cref="INcuEventMessageProvider"/> items to provide the NCU event messages.
        /// </summary>
        private List<INcuEventMessageProvider> messageProviders;

        /// <summary>
        /// The operation timeout.
        /// </summary>
        private int operationTimeout;

        /// <summary>
        /// The <see cref="Uri"/> of the <see cref="SinumerikClient"/>.
        /// </summary>
        private Uri serverAddress;

        /// <summary>
        /// The current state of the <see cref="SinumerikClient"/>.
        /// </summary>
        private volatile SinumerikClientState state;

        /// <summary>
        /// The underlying <see cref="PlcSession"/> for the link to the remote PLC.
        /// </summary>
        private PlcSession plcSession;

        /// <summary>
        /// If <c>true</c>, the <see cref="WatchDogInterval"/> will be used.
        /// </summary>
        private bool useWatchDog;

        /// <summary>
        /// The default watchdog interval of the <see cref="SinumerikClient"/>.
        /// </summary>
        private int watchDogInterval;

        /// <summary>
        /// Invokes, if the <see cref="SinumerikClient"/> has been connected.
        /// </summary>
        private EventHandler connected;

        /// <summary>
        /// Invokes, if the <see cref="SinumerikClient"/> is connecting.
        /// </summary>
        private EventHandler connecting;

        /// <summary>
        /// Invokes, if the <see cref="SinumerikClient"/> has been disconnected.
        /// </summary>
        private EventHandler disconnected;

        /// <summary>
        /// Invokes, if the <see cref="SinumerikClient"/> is disconnecting.
        /// </summary>
        private EventHandler disconnecting;

        /// <summary>
        /// Invokes, if the <see cref="State"/> of the <see cref="SinumerikClient"/> has been changed.
        /// </summary>
        private EventHandler<SinumerikClientStateChangedEventArgs> stateChanged;

        /// <summary>
        /// Contains the configuration for this client.
        /// </summary>
        private readonly SinumerikClientConfiguration configuration;

        /// <summary>
        /// Contains the subscriptions.
        /// </summary>
        private readonly List<NcuSubscription> subscriptions;

        /// <summary>
        /// The sync root to synchronize <see cref="SubscribeEvents()"/> calls.
        /// </summary>
        private readonly object subscriptionsSyncRoot;

        /// <summary>
        /// Creates a new <see cref="SinumerikClient"/> class.
        /// </summary>
        public SinumerikClient()
        {
            // Both timeouts start at DefaultTimeout (5000 ms). Their setters only store the field,
            // and the values reach a transport only when ConnectNumericalController or
            // ConnectLogicController builds it. A change made after Connect therefore applies only
            // to the next connect.
            this.connectTimeout = DefaultTimeout;
            this.operationTimeout = DefaultTimeout;
            // syncRoot serializes every State transition made by Connect, Disconnect and the
            // transport callbacks, together with the isConnectCalled flag. It must exist before
            // any of those can run.
            this.syncRoot = new object();

            // Like the timeouts, the watchdog interval is copied into a transport only while that
            // transport is being created during Connect.
            this.watchDogInterval = DefaultInterval;

            // The device lives for the whole life of the client. LoadVariables hands it
            // definitions, ResolveIdentity passes its Types collection to the lookup, and
            // ConnectNumericalController sets its endpoint and type before asking it for a
            // connection, so the same device is reused across reconnects.
            this.device = new SinumerikDevice();
            // The provider list starts empty. With no providers, GetEventMessage returns the
            // built-in localized text from NcuEventMessage.
            this.messageProviders = new List<INcuEventMessageProvider>();

            // Subscriptions created by SubscribeEvents are kept here. HandleConnected reinstates
            // them, HandleDisconnected invalidates them and DisconnectCore disposes and removes
            // them. Each of those accesses takes subscriptionsSyncRoot.
            this.subscriptions = new List<NcuSubscription>();
            this.subscriptionsSyncRoot = new object();

            this.configuration = new SinumerikClientConfiguration();
            // EnsureLicensed registers this instance with Licenser.AttachFailureHandler. Connect
            // and Disconnect call it again each time they run.
            this.EnsureLicensed();

            NckTrace.VerboseCall<SinumerikClient>();
        }

        /// <summary>
        /// Creates a new <see cref="SinumerikClient"/> class with specific <paramref name="serverAddress"/>.
        /// </summary>
        public SinumerikClient(string serverAddress) : this()
        {
            // A null string is rejected before parsing. The Uri constructor throws
            // UriFormatException for a malformed or relative string, so the client is never left
            // holding a partly set address.
            Guard.NotNull(serverAddress, "serverAddress");
            this.serverAddress = new Uri(serverAddress);

            NckTrace.VerboseCall<SinumerikClient>(serverAddress);
        }

        /// <summary>
        /// Creates a new <see cref="SinumerikClient"/> class with specific <paramref name="serverAddress"/>.
        /// </summary>
        public SinumerikClient(Uri serverAddress) : this()
        {
            // The Uri is stored as given. Its scheme, host and query are not examined until
            // ResolveEndpoint runs inside Connect, so an unsupported scheme is reported there and
            // not here.
            Guard.NotNull((object)serverAddress, "serverAddress", false);
            this.serverAddress = serverAddress;

            NckTrace.VerboseCall<SinumerikClient>(serverAddress);
        }

        /// <summary>
        /// Occurs, if the <see cref="SinumerikClient"/> has been connected.
        /// </summary>
        public event EventHandler Connected
        {
            // Each accessor updates the delegate field with a compare-and-exchange loop instead of
            // a lock. It combines the new handler with the snapshot it read. If another thread
            // replaced the field in the meantime, the loop retries with the newer delegate, so
            // concurrent subscribers do not lose each other's handlers.
            add
            {
                EventHandler current, previous;

                current = this.connected;
                do
                {
                    previous = current;
                    EventHandler combined = (EventHandler)Delegate.Combine(previous, value);
                    // CompareExchange writes combined only if the field still holds previous, and
                    // it returns whatever the field held before. A returned value equal to
                    // previous means the write took place and the loop ends.
                    current = Interlocked.CompareExchange(ref this.connected, combined, previous);
                }
                while (current != previous);
            }
            // Removal uses the same retry loop. Delegate.Remove returns null when the last handler
            // is removed, and OnConnected then treats the event as having no subscribers.
            remove
            {
                EventHandler current, previous;

                current = this.connected;
                do
                {
                    previous = current;
                    EventHandler combined = (EventHandler)Delegate.Remove(previous, value);
                    current = Interlocked.CompareExchange(ref this.connected, combined, previous);
                }
                while (current != previous);
            }
        }

        /// <summary>
        /// Occurs, if the <see cref="SinumerikClient"/> is connecting.
        /// </summary>
        public event EventHandler Connecting
        {
            // Same lock-free combine-and-retry as Connected, applied to the connecting field.
            // Handlers added here run inside SetState when Connect enters the Connecting state.
            add
            {
                EventHandler current, previous;

                current = this.connecting;
                do
                {
                    previous = current;
                    EventHandler combined = (EventHandler)Delegate.Combine(previous, value);
                    current = Interlocked.CompareExchange(ref this.connecting, combined, previous);
                }
                while (current != previous);
            }
            // Removal of a handler that was never added leaves the delegate unchanged, so the loop
            // exits after one successful exchange.
            remove
            {
                EventHandler current, previous;

                current = this.connecting;
                do
                {
                    previous = current;
                    EventHandler combined = (EventHandler)Delegate.Remove(previous, value);
                    current = Interlocked.CompareExchange(ref this.connecting, combined, previous);
                }
                while (current != previous);
            }
        }

        /// <summary>
        /// Occurs, if the <see cref="SinumerikClient"/> has been disconnected.
        /// </summary>
        public event EventHandler Disconnected
        {
            // Same lock-free pattern for Disconnected. Handlers run from SetState, raised either
            // by Disconnect, by a failed Connect or by a transport callback through
            // HandleDisconnected.
            add
            {
                EventHandler current, previous;

                current = this.disconnected;
                do
                {
                    previous = current;
                    EventHandler combined = (EventHandler)Delegate.Combine(previous, value);
                    current = Interlocked.CompareExchange(ref this.disconnected, combined, previous);
                }
                while (current != previous);
            }
            remove
            {
                EventHandler current, previous;

                current = this.disconnected;
                do
                {
                    previous = current;
                    EventHandler combined = (EventHandler)Delegate.Remove(previous, value);
                    current = Interlocked.CompareExchange(ref this.disconnected, combined, previous);
                }
                while (current != previous);
            }
        }

        /// <summary>
        /// Occurs, if the <see cref="SinumerikClient"/> is disconnecting.
        /// </summary>
        public event EventHandler Disconnecting
        {
            // Same lock-free pattern for Disconnecting. This event is raised only by Disconnect,
            // before any transport is closed.
            add
            {
                EventHandler current, previous;

                current = this.disconnecting;
                do
                {
                    previous = current;
                    EventHandler combined = (EventHandler)Delegate.Combine(previous, value);
                    current = Interlocked.CompareExchange(ref this.disconnecting, combined, previous);
                }
                while (current != previous);
            }
            remove
            {
                EventHandler current, previous;

                current = this.disconnecting;
                do
                {
                    previous = current;
                    EventHandler combined = (EventHandler)Delegate.Remove(previous, value);
                    current = Interlocked.CompareExchange(ref this.disconnecting, combined, previous);
                }
                while (current != previous);
            }
        }

        /// <summary>
        /// Occurs, if the <see cref="State"/> of the <see cref="SinumerikClient"/> has been changed.
        /// </summary>
        public event EventHandler<SinumerikClientStateChangedEventArgs> StateChanged
        {
            // Same lock-free pattern for StateChanged. This event fires on every real transition,
            // before the specific event for the new state.
            add
            {
                EventHandler<SinumerikClientStateChangedEventArgs> current, previous;

                current = this.stateChanged;
                do
                {
                    previous = current;
                    EventHandler<SinumerikClientStateChangedEventArgs> combined = (EventHandler<SinumerikClientStateChangedEventArgs>)Delegate.Combine(previous, value);
                    current = Interlocked.CompareExchange(ref this.stateChanged, combined, previous);
                }
                while (current != previous);
            }
            remove
            {
                EventHandler<SinumerikClientStateChangedEventArgs> current, previous;

                current = this.stateChanged;
                do
                {
                    previous = current;
                    EventHandler<SinumerikClientStateChangedEventArgs> combined = (EventHandler<SinumerikClientStateChangedEventArgs>)Delegate.Remove(previous, value);
                    current = Interlocked.CompareExchange(ref this.stateChanged, combined, previous);
                }
                while (current != previous);
            }
        }

        /// <summary>
        /// Gets the <see cref="SinumerikClientConfiguration"/> for this client.
        /// </summary>
        public SinumerikClientConfiguration Configuration
        {
            get
            {
                // The same configuration object is returned every time, so callers change settings
                // on it in place. ConnectCore reads it at each Connect, and DemandFeatures reads
                // it on each operation rather than keeping a copy.
                return this.configuration;
            }
        }

        /// <summary>
        /// Gets or sets the connect timeout in milliseconds.
        /// </summary>
        public int ConnectTimeout
        {
            get
            {
                return connectTimeout;
            }
            set
            {
                // Values outside the range 0 to Int32.MaxValue are rejected by Guard.InRange. An
                // accepted value is only stored and is used the next time a transport is built.
                Guard.InRange(value, nameof(value), 0, Int32.MaxValue);
                connectTimeout = value;
            }
        }

        /// <summary>
        /// Gets or sets the operation timeout in milliseconds.
        /// </summary>
        public int OperationTimeout
        {
            get
            {
                return operationTimeout;
            }
            set
            {
                // At the next Connect, the operation timeout becomes both the receive and the
                // transmit timeout of the numerical connection, and the receive timeout of the
                // logic session.
                Guard.InRange(value, nameof(value), 0, Int32.MaxValue);
                operationTimeout = value;
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="Uri"/> of the server.
        /// </summary>
        public Uri ServerAddress
        {
            get
            {
                return this.serverAddress;
            }
            set
            {
                // Setting a new address does not reconnect. ResolveEndpoint parses the address
                // again only on the next ConnectCore, so a connected client keeps its old endpoint
                // until Disconnect and Connect.
                Guard.NotNull((object)value, nameof(value), false);
                this.serverAddress = value;
            }
        }

        /// <summary>
        /// Gets the current state of the <see cref="SinumerikClient"/>.
        /// </summary>
        public SinumerikClientState State
        {
            get
            {
                // The state field is volatile, so this read sees the latest transition without
                // taking syncRoot. The value may change right after it is read.
                return this.state;
            }
        }

        /// <summary>
        /// Changes the <see cref="State"/> to the specified value and raises the corresponding event.
        /// </summary>
        /// <param name="newState">The new state.</param>
        private void SetState(SinumerikClientState newState)
        {
            // Only a real change does anything. StateChanged fires first with the old and new
            // states, and then the one specific event for the new state. A repeated state is
            // ignored, which keeps HandleConnected from raising Connected twice. Handlers run
            // synchronously on the calling thread, often while syncRoot is held, and an exception
            // from a handler reaches the caller after the field is already updated.
            if (this.state != newState)
            {
                SinumerikClientState oldState = this.state;

                this.state = newState;
                // oldState is captured before the write so the event arguments describe the
                // transition, for example Connecting to Connected.
                OnStateChanged(new SinumerikClientStateChangedEventArgs(oldState, this.state));

                // Created has no specific event. Only Connecting, Connected, Disconnecting and
                // Disconnected map to one of the four events.
                if (this.state == SinumerikClientState.Connecting)
                {
                    OnConnecting(EventArgs.Empty);
                }
                else if (this.state == SinumerikClientState.Connected)
                {
                    OnConnected(EventArgs.Empty);
                }
                else if (this.state == SinumerikClientState.Disconnecting)
                {
                    OnDisconnecting(EventArgs.Empty);
                }
                else if (this.state == SinumerikClientState.Disconnected)
                {
                    OnDisconnected(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the <see cref="SinumerikClient"/> will use the <see cref="WatchDogInterval"/> value.
        /// </summary>
        public bool UseWatchDog
        {
            get
            {
                return this.useWatchDog;
            }

            // The flag is only copied into a transport while ConnectNumericalController or
            // ConnectLogicController builds it, so it must be set before Connect to take effect.
            set
            {
                this.useWatchDog = value;
            }
        }

        /// <summary>
        /// Gets or sets the watchdog interval value in milliseconds.
        /// </summary>
        public int WatchDogInterval
        {
            get
            {
                return this.watchDogInterval;
            }
            set
            {
                // Values outside the range 0 to Int32.MaxValue are rejected. The interval reaches
                // a transport only at the next Connect, through SetWatchDogInterval or the
                // connection's WatchDogInterval property.
                Guard.InRange(value, nameof(value), 0, Int32.MaxValue);
                this.watchDogInterval = value;
            }
        }

        /// <summary>
        /// Gets the <see cref="SinumerikDeviceConnection"/> of the <see cref="SinumerikClient"/>.
        /// </summary>
        internal SinumerikDeviceConnection GetDeviceConnection()
        {
            // Returns null before ConnectNumericalController has run, when the numerical
            // controller is disabled in the configuration, and again after
            // DisconnectNumericalController clears the field.
            return deviceConnection;
        }

        /// <summary>
        /// Gets the <see cref="SinumerikDevice"/> of the <see cref="SinumerikClient"/>.
        /// </summary>
        internal SinumerikDevice GetDevice()
        {
            // The device exists for the whole life of the client and does not depend on the
            // connection state.
            return device;
        }

        /// <summary>
        /// Gets the <see cref="PlcSession"/> for the link to the remote Logic controller.
        /// </summary>
        internal PlcSession GetPlcConnection()
        {
            // Returns null unless the logic controller was both enabled and licensed at Connect.
            // DisconnectLogicController sets it back to null.
            return this.plcSession;
        }
        
        /// <summary>
        /// Writes the enabled flag and feature flags of both controller sections, plus the logic
        /// channel type, to the verbose trace, so a connect log shows what the configuration
        /// allowed.
        /// </summary>
        private static void TraceConfiguration(SinumerikClientConfiguration clientConfiguration)
        {
            NckConfiguration numericalController = clientConfiguration.NumericalController;
            NckTrace.VerboseFormat("Nck Features", new object[] { numericalController.IsEnabled, numericalController.Features });

            PlcConfiguration logicController = clientConfiguration.LogicController;
            NckTrace.VerboseFormat("Plc Features", new object[] { logicController.IsEnabled, logicController.Features, logicController.ChannelType });
        }

        /// <summary>
        /// Connects to the machine.
        /// </summary>
        public void Connect()
        {
            // Checks run in this order: disposed, license hook, address. A missing ServerAddress
            // throws InvalidOperationException before the state is touched, so State keeps its
            // previous value.
            DenyIfIsDisposed();
            this.EnsureLicensed();
            NckTrace.VerboseCallWithMessage<SinumerikClient>("Connecting ...");

            if (this.serverAddress == null)
            {
                throw new InvalidOperationException(ResourceStrings.GetFirstText());
            }

            // While isConnectCalled is true, a second Connect returns at once. This holds even if
            // the link later dropped to Disconnected through HandleDisconnected, because that path
            // leaves the flag set and HandleConnected restores Connected when a transport comes
            // back. Only a failed ConnectCore or a completed Disconnect clears the flag.
            lock (this.syncRoot)
            {
                if (this.isConnectCalled)
                {
                    return;
                }

                // Connecting is raised under the lock, before any network work begins.
                this.SetState(SinumerikClientState.Connecting);
                this.isConnectCalled = true; // Prevent marge conflicts with OnConnected in-between
            }

            try
            {
                // ConnectCore runs outside syncRoot, so transport callbacks on other threads can
                // take the lock in HandleConnected while the connect is still in progress and are
                // not blocked for its whole duration.
                this.ConnectCore();
            }
            catch (Exception ex)
            {
                // On any failure, the transports that were already opened are torn down first, so
                // a numerical link that opened before the logic controller failed is closed too.
                // The state then returns to Disconnected and isConnectCalled is cleared so that
                // Connect can be called again.
                this.DisconnectCore();

                lock (this.syncRoot)
                {
                    this.SetState(SinumerikClientState.Disconnected);
                    this.isConnectCalled = false;
                }

                NcuException.ThrowTranslated(ex);
            }
        }

        /// <summary>
        /// Disconnects from the machine.
        /// </summary>
        public void Disconnect()
        {
            DenyIfIsDisposed();
            this.EnsureLicensed();
            NckTrace.VerboseCallWithMessage<SinumerikClient>("Disconnecting ...");

            // The Created initial value is overwritten inside the lock before it is used.
            SinumerikClientState currentState = SinumerikClientState.Created;

            lock (this.syncRoot)
            {
                currentState = this.state;
                // Returns quietly for a client that never connected or one that another thread is
                // already disconnecting. A client whose link dropped, which has State Disconnected
                // but isConnectCalled still true, still goes through the full teardown.
                if (!this.isConnectCalled || currentState == SinumerikClientState.Disconnecting)
                {
                    return;
                }

                // Disconnecting is raised before any transport is closed, so its handlers run
                // while the links still exist.
                this.SetState(SinumerikClientState.Disconnecting);
            }

            try
            {
                // While DisconnectCore closes the transports, their Disconnected callbacks may
                // reach HandleDisconnected. That handler acts only from Connected or Connecting,
                // so the Disconnecting state set above is not overwritten.
                this.DisconnectCore();

                lock (this.syncRoot)
                {
                    // The flag is cleared only after a teardown that did not throw. If
                    // DisconnectCore throws, the catch leaves State at Disconnecting and
                    // isConnectCalled set.
                    this.SetState(SinumerikClientState.Disconnected);
                    this.isConnectCalled = false;
                }
            }
            catch (Exception ex)
            {
                NcuException.ThrowTranslated(ex);
            }
        }
        #region IDisposable Members

        /// <summary>
        /// Releases all allocated resources. Does nothing if already disposed.
        /// </summary>
        public void Dispose()
        {
            // Dispose(true) disconnects and marks the instance disposed. GC.SuppressFinalize
            // follows the standard dispose pattern, so a finalizer in a derived class is skipped
            // after an explicit Dispose.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
        #region Load

        /// <summary>
        /// Loads a XML format event message file from a specified <paramref name="filePath"/> and adds it to the event message provider collection of events.
        /// </summary>
        /// <param name="filePath">The full path of the XML format event message file to load.</param>
        public void LoadMessages(string filePath)
        {
            // Each call appends one more provider. GetEventMessage asks providers in load order,
            // so a file loaded earlier wins for an event id that two files both define. No
            // disposed or connection check is made here.
            Guard.NotNull(filePath, nameof(filePath));

            messageProviders.Add(NcuEventMessageProvider.Load(filePath));
            NckTrace.Information("Messages loaded: " + filePath);
        }

        /// <summary>
        /// Loads particular <paramref name="file"/> to Variables.
        /// </summary>
        /// <param name="file">The <see cref="DefFile"/> to use.</param>
        public void LoadVariables(DefFile file)
        {
            // The file is handed to the shared device, whose Types collection ResolveIdentity
            // passes to NcuVariable.ResolveIdentity. No disposed or connection check is made, so
            // definitions can be loaded before Connect.
            Guard.NotNull((object)file, nameof(file), false);

            this.device.LoadVariables(file);
        }

        /// <summary>
        /// Loads particular <paramref name="file"/> to Variables.
        /// </summary>
        /// <param name="file">The <see cref="NskFile"/> to use.</param>
        public void LoadVariables(NskFile file)
        {
            // Same as the DefFile overload: the NSK file goes to the device without any state
            // check.
            Guard.NotNull((object)file, nameof(file), false);

            this.device.LoadVariables(file);
        }

        /// <summary>
        /// Loads particular <paramref name="filePath"/> to Variables.
        /// </summary>
        /// <param name="filePath">The file path to a DEF or NSK file.</param>
        public void LoadVariables(string filePath)
        {
            // The path is passed to the device unchanged. The device decides how to read it as a
            // DEF or NSK file.
            Guard.NotNull(filePath, nameof(filePath));

            this.device.LoadVariables(filePath);
        }

        /// <summary>
        /// Gets the message by the first <see cref="INcuEventMessageProvider"/> else the default <see cref="NcuEventMessage"/>.
        /// </summary>
        internal string GetEventMessage(long eventId, object[] arguments)
        {
            // The built-in localized text is computed first as the fallback. Providers are then
            // asked in load order, and the first non-null, non-empty answer replaces it. For
            // example, with two providers where only the second knows an id, the first returns
            // empty, the loop moves on and the second provider's text is returned.
            string message = NcuEventMessage.LocalizeMessage(eventId, arguments);
            foreach (INcuEventMessageProvider provider in this.messageProviders)
            {
                // The raw long id is cast to NcuEventId for the provider interface, while
                // LocalizeMessage above takes the long as it is.
                string providedMessage = provider.GetMessage((NcuEventId)eventId, arguments);
                if (!String.IsNullOrEmpty(providedMessage))
                {
                    message = providedMessage;
                    break;
                }
            }

            return message;
        }
        #endregion
        #region Connect
        
        /// <summary>
        /// Connects to the machine.
        /// </summary>
        protected virtual void ConnectCore()
        {
            NckTrace.VerboseCallWithMessage<SinumerikClient>("Connect Internal ...");

            SinumerikClientConfiguration clientConfiguration = this.Configuration;
            // ResolveEndpoint parses ServerAddress once and supplies the device type and the
            // optional CPU slot pair for both controllers. It throws for a wrong scheme or line
            // type, so in that case nothing is opened.
            NckDeviceEndpoint endpoint = this.ResolveEndpoint(out SinumerikDeviceType deviceType, out int? cpuSlot, out int? cpuSubslot);

            TraceConfiguration(clientConfiguration);

            // The numerical controller is connected first. ConnectLogicController wires
            // HandleConnected and HandleDisconnected only when deviceConnection is null, so this
            // order makes the numerical link the one that drives State whenever both controllers
            // are enabled.
            if (clientConfiguration.IsNckActive())
            {
                this.ConnectNumericalController(endpoint, deviceType);
                NckTrace.Information("Connected to numerical controller.");
            }
            else
            {
                NckTrace.Information("Numerical controller is disabled.");
            }

            // The logic controller additionally needs Licenser.IsValid(). Without it, the log
            // reports the controller as disabled even though the configuration enables it, and
            // plcSession stays null.
            if (clientConfiguration.IsPlcActive() && Licenser.IsValid())
            {
                this.ConnectLogicController(endpoint, deviceType, cpuSlot, cpuSubslot);
                NckTrace.Information("Connected to logic controller.");
            }
            else
            {
                NckTrace.Information("Logic controller is disabled.");
            }

        }

        /// <summary>
        /// Denies operations if the <see cref="SinumerikClient"/> instance is disposed.
        /// </summary>
        protected void DenyIfIsDisposed()
        {
            // Public operations call this first. The ObjectDisposedException carries the runtime
            // type name, so a derived class reports its own name.
            if (this.isDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
        }

        /// <summary>
        /// Denies operations if the <see cref="SinumerikClient"/> instance is not connected.
        /// </summary>
        protected void DenyIfNotConnected()
        {
            // Only Connected passes. Created, Connecting, Disconnecting and Disconnected all throw
            // NcuException with ReferenceNotOpen, so an operation issued while a transport is
            // reconnecting fails at once instead of waiting.
            if (this.state != SinumerikClientState.Connected)
            {
                throw new NcuException(PlcStatusCode.ReferenceNotOpen);
            }
        }

        /// <summary>
        /// Disconnects from the machine.
        /// </summary>
        protected virtual void DisconnectCore()
        {
            // Teardown runs in this order: subscriptions first while both transports are still
            // open, then the logic session, then the numerical connection. Each transport step
            // checks for null, so the method also works after a connect that opened only one side.
            PlcTrace.WriteVerboseMessage<SinumerikClient>("Disconnect Internal ...");

            lock (this.subscriptionsSyncRoot)
            {
                // The list is walked backwards so that RemoveAt does not shift entries still to be
                // visited. Each subscription is disposed before it leaves the list.
                for (Int32 index = this.subscriptions.Count - 1; index >= 0; index--)
                {
                    this.subscriptions[index].Dispose();
                    this.subscriptions.RemoveAt(index);
                }
            }

            if (this.plcSession != null)
            {
                this.DisconnectLogicController();
                PlcTrace.WriteInformation("Disconnected from logic controller.");
            }

            if (this.deviceConnection != null)
            {
                this.DisconnectNumericalController();
                PlcTrace.WriteInformation("Disconnected from numerical controller.");
            }
        }

        /// <summary>
        /// Releases all allocated resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Only the first explicit Dispose disconnects. isDisposed is still false at that
            // point, so Disconnect passes its DenyIfIsDisposed check; setting the flag first would
            // make Disconnect throw. Any exception from Disconnect is swallowed so disposal always
            // completes.
            if (disposing && !this.isDisposed)
            {
                try
                {
                    this.Disconnect();
                }
                catch
                {
                }
            }

            // The flag is set even when disposing is false, so a finalizer path marks the instance
            // unusable without touching the managed transports.
            this.isDisposed = true;
        }
        #endregion
        #region Internal

        /// <summary>
        /// Raises the <see cref="Connected"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnConnected(EventArgs e)
        {
            EventHandler handler;

            // The field is copied to a local before the null check, so a concurrent removal that
            // sets the field to null cannot cause a null invocation between the check and the
            // call.
            handler = this.connected;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="Connecting"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnConnecting(EventArgs e)
        {
            EventHandler handler;

            // Same snapshot-then-invoke pattern. A handler that throws propagates into SetState
            // and from there to whoever changed the state.
            handler = this.connecting;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="Disconnected"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnDisconnected(EventArgs e)
        {
            EventHandler handler;

            // Same snapshot pattern. This event can arrive from Disconnect, from a failed Connect,
            // from a transport callback, or from an operation that detected a dropped link.
            handler = this.disconnected;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="Disconnecting"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnDisconnecting(EventArgs e)
        {
            EventHandler handler;

            // Same snapshot pattern, used only by Disconnect before any transport closes.
            handler = this.disconnecting;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="StateChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="SinumerikClientStateChangedEventArgs"/> that contains the event data.</param>
        protected virtual void OnStateChanged(SinumerikClientStateChangedEventArgs e)
        {
            EventHandler<SinumerikClientStateChangedEventArgs> handler;

            // Same snapshot pattern. This event fires on every transition, before the matching
            // specific event.
            handler = this.stateChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Connects to the logic controller.
        /// </summary>
        private void ConnectLogicController(NckDeviceEndpoint endpoint, SinumerikDeviceType deviceType, int? cpuSlot, int? cpuSubslot)
        {
            string address = "plc://" + ServerAddress.Host;

            if (cpuSlot.HasValue && cpuSubslot.HasValue)
            {
                address += "?" + ObjectExtensions.ToInvariantString(cpuSlot.Value) + "&" + ObjectExtensions.ToInvariantString(cpuSubslot.Value);
            }
            else
            {
                // Otherwise the local and remote TSAP bytes, derived from the device type and the
                // endpoint, are Base64-encoded and then percent-escaped, because Base64 can
                // contain '+', '/' and '=', which would be misread inside a query.
                ReadOnlySpan<byte> firstPart = EndpointAddressEncoder.GetLocalTsap(deviceType, endpoint).Span;
                ReadOnlySpan<byte> secondPart = EndpointAddressEncoder.GetRemoteTsap(deviceType, endpoint).Span;

                address += "?" + Uri.EscapeDataString(Convert.ToBase64String(firstPart)) + "&" + Uri.EscapeDataString(Convert.ToBase64String(secondPart));
            }

            // The session is created but not opened until its options, timeouts and watchdog are
            // set. Open runs last so these settings apply to its first connection attempt.
            this.plcSession = new PlcSession(address);

            var logicController = this.Configuration.LogicController;
            // ChannelType and Features are held in the configuration under their own types and are
            // cast to the session's enums by numeric value, so the two enum definitions must
            // agree.
            this.plcSession.GetOptions().SetChannelType(new SimaticChannelType?((SimaticChannelType)logicController.ChannelType));
            this.plcSession.GetOptions().SetFeatures((PlcFeatureFlags)logicController.Features);

            this.plcSession.SetConnectTimeout(this.connectTimeout);
            // The logic session takes only a receive timeout from OperationTimeout. The numerical
            // connection uses it for both receive and transmit.
            this.plcSession.SetReceiveTimeout(this.operationTimeout);

            this.plcSession.SetWatchDogInterval(this.watchDogInterval);
            this.plcSession.SetUseWatchDog(this.useWatchDog);

            // Handlers are wired here only when no numerical connection exists, so State follows
            // exactly one transport.
            if (this.deviceConnection == null)
            {
                this.plcSession.AddConnected(this.HandleConnected);
                this.plcSession.AddDisconnected(this.HandleDisconnected);
            }

            this.plcSession.Open();
        }

        /// <summary>
        /// Connects to the numerical controller.
        /// </summary>
        private void ConnectNumericalController(NckDeviceEndpoint endpoint, SinumerikDeviceType deviceType)
        {
            // The device is given the endpoint and type before CreateConnection, so the connection
            // it returns targets this address. The cast throws InvalidCastException if
            // CreateConnection returns any other connection type.
            this.device.Endpoint = endpoint;
            this.device.Type = deviceType;

            this.deviceConnection = (SinumerikDeviceConnection)this.device.CreateConnection();

            // All values are copied before Open, and later changes to the client properties do not
            // reach this connection.
            this.deviceConnection.ConnectTimeout = this.connectTimeout;
            this.deviceConnection.ReceiveTimeout = this.operationTimeout;
            this.deviceConnection.TransmitTimeout = this.operationTimeout;
            this.deviceConnection.WatchDogInterval = this.watchDogInterval;
            this.deviceConnection.UseWatchDog = this.useWatchDog;

            // plcSession is null here on a normal connect, because the logic controller connects
            // afterwards and DisconnectLogicController clears it. The numerical connection is
            // therefore the one whose callbacks report Connected and Disconnected.
            if (this.plcSession == null)
            {
                this.deviceConnection.Connected += this.HandleConnected;
                this.deviceConnection.Disconnected += this.HandleDisconnected;
            }

            // Open is followed by Connect. When the connection raises Connected, HandleConnected
            // moves State from Connecting to Connected.
            this.deviceConnection.Open();
            this.deviceConnection.Connect();
        }
        
        /// <summary>
        /// Gets the <see cref="NckDeviceEndpoint"/> of the <see cref="SinumerikClient"/>.
        /// </summary>
        private NckDeviceEndpoint ResolveEndpoint(out SinumerikDeviceType deviceType, out int? cpuSlot, out int? cpuSubslot)
        {
            // SolutionLine is the default, so an address whose scheme is only sinumerik selects
            // it.
            deviceType = SinumerikDeviceType.SolutionLine;

            IPDeviceEndpoint endpoint = null;

            var address = this.ServerAddress;

            // SchemeSpecificPart --> aka Authority may contain user information e.g. user:psw@host:port
            // UserInfo --> aka Authority  e.g. user:psw
            // Query --> e.g. ?param1=value1&param2=value2

            // Schema --> e.g. Nc.Plc.Sl
            var schemeParts = address.Scheme.ToLowerInvariant().Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
            string scheme = ArrayHelper.ReadFirst(schemeParts);

            // Any other first part throws InvalidOperationException, with that part formatted into
            // the message.
            if (scheme != "sinumerik")
            {
                throw new InvalidOperationException(StringExtensions.FormatInvariant(ResourceStrings.GetSecondText(), new object[] { scheme }));
            }

            // The last part selects the line: sl gives SolutionLine, pl gives PowerLine, and
            // anything else throws. With a single part, the last part equals the first and the
            // default stays. For sinumerik.nc.pl only pl counts, and the middle parts are not
            // examined.
            string lineType = schemeParts.LastOrDefault();
            if (scheme != lineType)
            {
                if (lineType == "sl")
                {
                    deviceType = SinumerikDeviceType.SolutionLine;
                }
                else if (lineType == "pl")
                {
                    deviceType = SinumerikDeviceType.PowerLine;
                }
                else
                {
                    throw new InvalidOperationException(StringExtensions.FormatInvariant(ResourceStrings.GetThirdText(), new object[] { lineType }));
                }
            }

            // A host that parses as a literal IP address becomes an IPDeviceEndpoint. Any other
            // host name becomes a DnsDeviceEndpoint.
            if (IPAddress.TryParse(address.Host, out IPAddress ipAddress))
            {
                endpoint = new IPDeviceEndpoint(ipAddress);
            }
            else
            {
                endpoint = new DnsDeviceEndpoint(address.Host);
            }

            // The query is split on & into pairs and each pair on = into parts, and the value is
            // the last part. A bare ?flag therefore maps flag to itself, and a=b=c gives c. Keys
            // are case-sensitive and values are not unescaped. A repeated key makes ToDictionary
            // throw ArgumentException, which fails the connect.
            var parameters = address.Query.TrimStart('?').Split(new char[] { '&' }, StringSplitOptions.RemoveEmptyEntries).Select(pair => pair.Split('=')).ToDictionary(parts => ArrayHelper.ReadFirst(parts), parts => parts.LastOrDefault());

            // mpi must parse as an invariant integer. A non-numeric value is ignored rather than
            // rejected, and NckMpiAddress is only set when the value differs from the endpoint's
            // default.
            if (parameters.TryGetValue("mpi", out string mpiText) && Int32.TryParse(mpiText, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out int mpiAddress))
            {
                if (endpoint.GetDefaultMpiAddress() != mpiAddress)
                {
                    endpoint.NckMpiAddress = mpiAddress;
                }
            }

            // Slot and subslot are used only as a pair, so one of them on its own is ignored. A
            // value that is present but not numeric makes Int32.Parse throw FormatException, which
            // fails the connect.
            if (parameters.TryGetValue("plcCpuSlot", out string slotText) && parameters.TryGetValue("plcCpuSubslot", out string subslotText))
            {
                cpuSlot = Int32.Parse(slotText, System.Globalization.CultureInfo.InvariantCulture);
                cpuSubslot = Int32.Parse(subslotText, System.Globalization.CultureInfo.InvariantCulture);
            }
            else
            {
                cpuSlot = null;
                cpuSubslot = null;
            }

            return endpoint;
        }
        #endregion
        #region Validate

        /// <summary>
        /// Ensures that the <see cref="SinumerikClient"/> instance is licensed.
        /// </summary>
        private void EnsureLicensed()
        {
            // Registers this instance with Licenser.AttachFailureHandler. The constructor, Connect
            // and Disconnect each call it.
            Licenser.AttachFailureHandler(this);
        }

        /// <summary>
        /// Ensures that the <see cref="SinumerikClient"/> instance is licensed to use the Plc features.
        /// </summary>
        private void EnsurePlcLicensed()
        {
            // Passes this instance to LicenseManager2.Require. Each logic-controller read or write
            // calls it ahead of DemandFeatures.
            LicenseManager2.Require(this);
        }

        /// <summary>
        /// Validates if the passed <paramref name="features"/> are enabled.
        /// </summary>
        private void DemandFeatures(PlcFeatures features)
        {
            PlcConfiguration logicController = this.Configuration.LogicController;
            // The section must be enabled and every requested flag must be set. With Read and
            // Write configured, demanding Read passes because the masked result equals Read. With
            // only Read configured, demanding Write fails. A failure is traced and thrown as
            // InvalidOperationException before any transport call.
            if (!logicController.IsEnabled || (logicController.Features & features) != features)
            {
                NckTrace.ErrorFormat("Logic features '{0}' are missing (invalid license or disabled client configuration).", new object[] { features });
                throw new InvalidOperationException("Missing authorization.");
            }
        }

        /// <summary>
        /// Validates if the passed <paramref name="features"/> are enabled.
        /// </summary>
        private void DemandFeatures(NckFeatures features)
        {
            NckConfiguration numericalController = this.Configuration.NumericalController;
            // Same rule for the numerical section. For example, with Read configured only,
            // Download and SinumerikTrace fail here because they demand Write.
            if (!numericalController.IsEnabled || (numericalController.Features & features) != features)
            {
                NckTrace.ErrorFormat("Numerical features '{0}' are missing (invalid license or disabled client configuration).", new object[] { features });
                throw new InvalidOperationException("Missing authorization.");
            }
        }

        /// <summary>
        /// Disconnects from the logic controller.
        /// </summary>
        private void DisconnectLogicController()
        {
            // Close2 runs before the callbacks are unhooked, so a disconnect callback raised while
            // closing can still reach HandleDisconnected. The session is then disposed and the
            // field cleared, so the next ConnectLogicController creates a fresh session.
            this.plcSession?.Close2();

            if (this.plcSession != null)
            {
                this.plcSession.RemoveConnected(this.HandleConnected);
                this.plcSession.RemoveDisconnected(this.HandleDisconnected);
            }

            this.plcSession?.Dispose();
            this.plcSession = null;
        }

        /// <summary>
        /// Disconnects from the numerical controller.
        /// </summary>
        private void DisconnectNumericalController()
        {
            // Same order for the numerical side: close, unhook the callbacks, dispose, then clear
            // the field so ConnectNumericalController builds a new connection next time.
            this.deviceConnection?.Close();

            if (this.deviceConnection != null)
            {
                this.deviceConnection.Connected -= this.HandleConnected;
                this.deviceConnection.Disconnected -= this.HandleDisconnected;
            }

            this.deviceConnection?.Dispose();
            this.deviceConnection = null;
        }
        #endregion
        #region Helper
        /// <summary>
        /// Looks up an identity against the device's loaded types, with an empty PLC type
        /// collection. Callers branch on whether the result is an NckType, a PlcType or neither.
        /// </summary>
        private object ResolveIdentity(string identity)
        {
            return NcuVariable.ResolveIdentity(identity, this.device.Types, PlcTypeCollection.Empty);
        }

        /// <summary>
        /// Converts the items of an untyped array to an array of the <paramref name="arrayType"/> of a NC or PLC type.
        /// </summary>
        private static Array ToTypedArray(object[] values, Type arrayType)
        {
            // For a non-array FrameworkType, GetElementType returns null and elements are kept as
            // object. Each item already of the element type is stored as is; otherwise it is
            // converted with Convert.ChangeType under the invariant culture. For example, an int 5
            // for a double element becomes 5.0, and the string "1.5" becomes 1.5 whatever the
            // current culture. An item that cannot be converted throws InvalidCastException or
            // FormatException.
            Type elementType = arrayType.GetElementType() ?? typeof(object);
            Array items = Array.CreateInstance(elementType, values.Length);
            for (Int32 index = 0; index < values.Length; index++)
            {
                items.SetValue(elementType.IsInstanceOfType(values[index]) ? values[index] : Convert.ChangeType(values[index], elementType, System.Globalization.CultureInfo.InvariantCulture), index);
            }

            return items;
        }

        /// <summary>
        /// Handles the connected callback events of diagnostic purposes.
        /// </summary>
        private void HandleConnected(object sender, EventArgs e)
        {
            // Runs as a transport callback. Reinstate is called on every subscription before State
            // becomes Connected. The two locks are taken one after the other, never nested, so
            // this handler cannot hold both at once.
            NckTrace.VerboseCallWithMessage<SinumerikClient>("Handling connected event ...");
            lock (this.subscriptionsSyncRoot)
            {
                for (Int32 index = 0; index < this.subscriptions.Count; index++)
                {
                    this.subscriptions[index].Reinstate();
                }
            }

            lock (this.syncRoot)
            {
                SinumerikClientState currentState = this.state;
                // Accepting Disconnected as a source lets a transport that reconnects on its own
                // restore Connected. A callback arriving during Disconnecting or in Created is
                // ignored, so a user Disconnect is not undone.
                if (currentState == SinumerikClientState.Connecting || currentState == SinumerikClientState.Disconnected)
                {
                    this.SetState(SinumerikClientState.Connected);
                }
            }

            NckTrace.VerboseCallWithMessage<SinumerikClient>("Connected event handled.");
        }

        /// <summary>
        /// Handles the disconnected callback events of diagnostic purposes.
        /// </summary>
        private void HandleDisconnected(object sender, EventArgs e)
        {
            NckTrace.VerboseCallWithMessage<SinumerikClient>("Handling disconnected event ...");
            // Subscriptions are invalidated but kept in the list, so HandleConnected can reinstate
            // them when the link returns. Only DisconnectCore disposes them.
            lock (this.subscriptionsSyncRoot)
            {
                for (Int32 index = 0; index < this.subscriptions.Count; index++)
                {
                    this.subscriptions[index].Invalidate();
                }
            }

            lock (this.syncRoot)
            {
                SinumerikClientState currentState = this.state;
                // Only Connected or Connecting drop to Disconnected. During Disconnecting the
                // user-driven path owns the transition. isConnectCalled stays true, so a later
                // Connect returns at once while the transport may still recover.
                if (currentState == SinumerikClientState.Connected || currentState == SinumerikClientState.Connecting)
                {
                    this.SetState(SinumerikClientState.Disconnected);
                }
            }

            NckTrace.VerboseCallWithMessage<SinumerikClient>("Disconnected event handled.");
        }
        #endregion
        #region ReadValue

        /// <summary>
        /// Reads a value of the machine.
        /// </summary>
        /// <param name="identity">The identity of the value.</param>
        /// <returns>The value</returns>
        public object ReadValue(string identity)
        {
            // Checks run in this order: argument, disposed, then connected. The order decides
            // which exception a caller sees when several apply.
            Guard.NotNull(identity, "identity");
            DenyIfIsDisposed();
            DenyIfNotConnected();

            NckTrace.VerboseCallWithMessage<SinumerikClient>("{0}", identity);

            // The identity resolves to an NckType, a PlcType or neither. The NC branch is tried
            // first, and an identity that is neither falls through to the ArgumentException at the
            // end.
            var entity = this.ResolveIdentity(identity);
            var nckType = entity as NckType;
            if (nckType != null)
            {
                // Feature demands are checked on each call, so a configuration change takes effect
                // on the next read.
                this.DemandFeatures(NckFeatures.Read);

                var nckValue = new NckValue(nckType);
                try
                {
                    return this.deviceConnection.ReadValue(nckValue);
                }
                catch (Exception ex)
                {
                    // When the numerical link is the only transport and it has dropped, State is
                    // moved to Disconnected at once instead of waiting for the callback, so later
                    // calls fail in DenyIfNotConnected. This runs outside syncRoot.
                    if (this.plcSession == null && !this.deviceConnection.IsConnected)
                    {
                        this.SetState(SinumerikClientState.Disconnected);
                    }

                    NcuException.ThrowTranslated(ex);
                }
            }

            var plcType = entity as PlcType;
            if (plcType != null)
            {
                // PLC reads need the license check as well as the Read feature. NC reads need only
                // the feature.
                this.EnsurePlcLicensed();
                this.DemandFeatures(PlcFeatures.Read);

                var plcValue = new PlcValue(plcType);

                try
                {
                    return this.plcSession.Read(plcValue);
                }
                catch (Exception ex)
                {
                    if (this.plcSession == null && !this.deviceConnection.IsConnected)
                    {
                        this.SetState(SinumerikClientState.Disconnected);
                    }

                    NcuException.ThrowTranslated(ex);
                }
            }

            // Reached when the identity resolved to neither an NC nor a PLC type.
            throw new ArgumentException(ResourceStrings.GetFourthText());
        }

        /// <summary>
        /// Reads a typesafe value of the machine.
        /// </summary>
        /// <typeparam name="T">The return type of the value.</typeparam>
        /// <param name="identity">The identity of the value.</param>
        /// <returns>The value.</returns>
        public T ReadValue<T>(string identity)
        {
            Guard.NotNull(identity, "identity");
            DenyIfIsDisposed();
            DenyIfNotConnected();

            NckTrace.VerboseCallWithMessage<SinumerikClient>("{0}, {1}", typeof(T), identity);

            var entity = this.ResolveIdentity(identity);
            var nckType = entity as NckType;
            if (nckType != null)
            {
                this.DemandFeatures(NckFeatures.Read);

                // AsValue<T> gives a typed wrapper, so ReadValue returns T directly without a cast
                // at this level.
                var nckValue = new NckValue(nckType).AsValue<T>();

                try
                {
                    return this.deviceConnection.ReadValue(nckValue);
                }
                catch (Exception ex)
                {
                    if (this.plcSession == null && !this.deviceConnection.IsConnected)
                    {
                        this.SetState(SinumerikClientState.Disconnected);
                    }

                    NcuException.ThrowTranslated(ex);
                }
            }

            var plcType = entity as PlcType;
            if (plcType != null)
            {
                this.EnsurePlcLicensed();
                this.DemandFeatures(PlcFeatures.Read);

                // Same typing on the PLC side, so plcSession.Read returns T.
                var plcValue = new PlcValue(plcType).AsValue<T>();

                try
                {
                    return this.plcSession.Read(plcValue);
                }
                catch (Exception ex)
                {
                    if (this.plcSession == null && !this.deviceConnection.IsConnected)
                    {
                        this.SetState(SinumerikClientState.Disconnected);
                    }

                    NcuException.ThrowTranslated(ex);
                }
            }

            throw new ArgumentException(ResourceStrings.GetFourthText());
        }

        /// <summary>
        /// Reads values of the machine.
        /// </summary>
        /// <param name="identity">The identity of the value.</param>
        /// <param name="count">The count of values.</param>
        /// <returns>The values.</returns>
        public object[] ReadValue(string identity, Int32 count)
        {
            Guard.NotNull(identity, "identity");
            DenyIfIsDisposed();
            DenyIfNotConnected();

            NckTrace.VerboseCallWithMessage<SinumerikClient>("{0}, {1}", identity, count);

            var entity = this.ResolveIdentity(identity);
            var nckType = entity as NckType;
            if (nckType != null)
            {
                this.DemandFeatures(NckFeatures.Read);
                // MakeArrayType turns the resolved scalar type into an array type of count
                // elements, so a single request covers all of them.
                nckType = nckType.MakeArrayType(count);

                var nckValue = new NckValue(nckType);

                try
                {
                    // The return value is not used here. The values are taken afterwards from
                    // nckValue, which the read fills.
                    this.deviceConnection.ReadValue(nckValue);
                }
                catch (Exception ex)
                {
                    if (this.plcSession == null && !this.deviceConnection.IsConnected)
                    {
                        this.SetState(SinumerikClientState.Disconnected);
                    }

                    NcuException.ThrowTranslated(ex);
                }

                // Exception: Cast is worth to try, Exception is handled before.
                return nckValue.As<Array>().Cast<object>().ToArray();
            }

            var plcType = entity as PlcType;
            if (plcType != null)
            {
                this.EnsurePlcLicensed();
                this.DemandFeatures(PlcFeatures.Read);

                // Same widening for a PLC type, using the same count.
                plcType = plcType.MakeArrayType(count);

                var plcValue = new PlcValue(plcType);

                try
                {
                    this.plcSession.Read(plcValue);
                }
                catch (Exception ex)
                {
                    if (this.plcSession == null && !this.deviceConnection.IsConnected)
                    {
                        this.SetState(SinumerikClientState.Disconnected);
                    }

                    NcuException.ThrowTranslated(ex);
                }

                // Cast<object> boxes each element, so value-type elements become boxed objects in
                // the returned object[].
                return plcValue.As<Array>().Cast<object>().ToArray();
            }

            throw new ArgumentException(ResourceStrings.GetFourthText());
        }

        /// <summary>
        /// Reads typesafe values of the machine.
        /// </summary>
        /// <typeparam name="T">The return type of the value.</typeparam>
        /// <param name="identity">The identity of the value.</param>
        /// <param name="count">The count of values.</param>
        /// <returns>The values.</returns>
        public T[] ReadValue<T>(string identity, Int32 count)
        {
            Guard.NotNull(identity, "identity");
            DenyIfIsDisposed();
            DenyIfNotConnected();

            NckTrace.VerboseCallWithMessage<SinumerikClient>("{0}, {1}, {2}", typeof(T), identity, count);

            var entity = this.ResolveIdentity(identity);
            var nckType = entity as NckType;
            if (nckType != null)
            {
                this.DemandFeatures(NckFeatures.Read);
                // Same widening as the untyped overload, but typed as T[] so the library returns
                // the array without the object[] copy.
                nckType = nckType.MakeArrayType(count);

                var nckValue = new NckValue(nckType).AsValue<T[]>();

                try
                {
                    return this.deviceConnection.ReadValue(nckValue);
                }
                catch (Exception ex)
                {
                    if (this.plcSession == null && !this.deviceConnection.IsConnected)
                    {
                        this.SetState(SinumerikClientState.Disconnected);
                    }

                    NcuException.ThrowTranslated(ex);
                }
            }

            var plcType = entity as PlcType;
            if (plcType != null)
            {
                this.EnsurePlcLicensed();
                this.DemandFeatures(PlcFeatures.Read);

                // The PLC side uses the same count and T[] typing.
                plcType = plcType.MakeArrayType(count);

                var plcValue = new PlcValue(plcType).AsValue<T[]>();

                try
                {
                    return this.plcSession.Read(plcValue);
                }
                catch (Exception ex)
                {
                    if (this.plcSession == null && !this.deviceConnection.IsConnected)
                    {
                        this.SetState(SinumerikClientState.Disconnected);
                    }
                    NcuException.ThrowTranslated(ex);
                }
            }

            throw new ArgumentException(ResourceStrings.GetFourthText());
        }

        /// <summary>
        /// Reads multiple values of the machine.
        /// </summary>
        /// <param name="identities">The identities of the values.</param>
        public object[] ReadValues(IEnumerable<string> identities)
        {
            // The sequence is enumerated once for the null checks and again to resolve identities,
            // so it should be a stable collection. A lazily generated sequence runs once for each
            // enumeration.
            Guard.NotNull((object)identities, nameof(identities), false);
            foreach (var identity in identities)
            {
                Guard.NotNull(identity, "identity");
            }

            DenyIfIsDisposed();
            DenyIfNotConnected();

            NckTrace.VerboseCallWithMessage<SinumerikClient>("{0}", identities);

            // values keeps NC and PLC wrappers in the caller's order. Each transport reads its own
            // subset, and results are collected from this list afterwards. For example, nc1, plc1,
            // nc2 becomes one NC call for nc1 and nc2 and one PLC call for plc1, and the values
            // are returned in the order nc1, plc1, nc2.
            var values = new List<object>();
            foreach (var identity in identities)
            {
                var entity = this.ResolveIdentity(identity);
                var nckType = entity as NckType;
                if (nckType != null)
                {
                    values.Add(new NckValue(nckType));
                }
                else
                {
                    var plcType = entity as PlcType;
                    if (plcType != null)
                    {
                        values.Add(new PlcValue(plcType));
                    }
                    else
                    {
                        // An identity that resolves to neither type fails the whole batch before
                        // any read is sent.
                        throw new ArgumentException(ResourceStrings.GetFourthText());
                    }
                }
            }

            // OfType is lazy, so both Any() and the transport call enumerate the list again.
            // Features are demanded only for a transport that has values, so an all-NC batch works
            // with the PLC side disabled.
            var nckValues = values.OfType<INckValue>();
            if (nckValues.Any())
            {
                this.DemandFeatures(NckFeatures.Read);

                try
                {
                    this.deviceConnection.ReadValues(nckValues);
                }
                catch (Exception ex)
                {
                    if (this.plcSession == null && !this.deviceConnection.IsConnected)
                    {
                        this.SetState(SinumerikClientState.Disconnected);
                    }

                    NcuException.ThrowTranslated(ex);
                }
            }

            // This point is reached only if the NC read did not throw. A failure there ends the
            // call before the PLC part is attempted.
            var plcValues = values.OfType<IPlcValue>();
            if (plcValues.Any())
            {
                this.EnsurePlcLicensed();
                this.DemandFeatures(PlcFeatures.Read);

                try
                {
                    this.plcSession.ReadMany(plcValues);
                }
                catch (Exception ex)
                {
                    if (this.plcSession == null && !this.deviceConnection.IsConnected)
                    {
                        this.SetState(SinumerikClientState.Disconnected);
                    }

                    NcuException.ThrowTranslated(ex);
                }
            }

            // Each wrapper's Value is read after both transports have finished, in the original
            // order.
            var results = new List<object>();
            foreach (var value in values)
            {
                var nckValue = value as INckValue;
                if (nckValue != null)
                {
                    results.Add(nckValue.Value);
                }
                else
                {
                    var plcValue = value as IPlcValue;
                    if (plcValue != null)
                    {
                        results.Add(plcValue.Value);
                    }
                }
            }

            return results.ToArray();
        }

        /// <summary>
        /// Reads multiple values of the machine.
        /// </summary>
        /// <typeparam name="T">The return type of the value.</typeparam>
        /// <param name="identities">The identities of the values.</param>
        public T[] ReadValues<T>(IEnumerable<string> identities)
        {
            Guard.NotNull((object)identities, nameof(identities), false);
            foreach (var identity in identities)
            {
                Guard.NotNull(identity, "identity");
            }

            DenyIfIsDisposed();
            DenyIfNotConnected();

            NckTrace.VerboseCallWithMessage<SinumerikClient>("{0}, {1}", typeof(T), identities);

            // Same split as the untyped overload. Each wrapper is typed with AsValue<T>, so both
            // sides return values of T.
            var values = new List<object>();
            foreach (var identity in identities)
            {
                var entity = this.ResolveIdentity(identity);
                var nckType = entity as NckType;
                if (nckType != null)
                {
                    values.Add(new NckValue(nckType).AsValue<T>());
                }
                else
                {
                    var plcType = entity as PlcType;
                    if (plcType != null)
                    {
                        values.Add(new PlcValue(plcType).AsValue<T>());
                    }
                    else
                    {
                        throw new ArgumentException(ResourceStrings.GetFourthText());
                    }
                }
            }

            // The typed wrappers are selected by their generic interfaces, and the PLC part below
            // uses ReadMany2<T> on the same list.
            var nckValues = values.OfType<INckValue<T>>();
            if (nckValues.Any())
            {
                this.DemandFeatures(NckFeatures.Read);

                try
                {
                    this.deviceConnection.ReadValues(nckValues);
                }
                catch (Exception ex)
                {
                    if (this.plcSession == null && !this.deviceConnection.IsConnected)
                    {
                        this.SetState(SinumerikClientState.Disconnected);
                    }

                    NcuException.ThrowTranslated(ex);
                }
            }

            var plcValues = values.OfType<IPlcValue<T>>();
            if (plcValues.Any())
            {
                this.EnsurePlcLicensed();
                this.DemandFeatures(PlcFeatures.Read);

                try
                {
                    this.plcSession.ReadMany2<T>(plcValues);
                }
                catch (Exception ex)
                {
                    if (this.plcSession == null && !this.deviceConnection.IsConnected)
                    {
                        this.SetState(SinumerikClientState.Disconnected);
                    }

                    NcuException.ThrowTranslated(ex);
                }
            }

            // Results are collected in input order from each typed wrapper's Value.
            var results = new List<T>();
            foreach (var value in values)
            {
                var nckValue = value as INckValue<T>;
                if (nckValue != null)
                {
                    results.Add(nckValue.Value);
                }
                else
                {
                    var plcValue = value as IPlcValue<T>;
                    if (plcValue != null)
                    {
                        results.Add(plcValue.Value);
                    }
                }
            }

            return results.ToArray();
        }

        /// <summary>
        /// Reads multiple values of the machine.
        /// </summary>
        /// <param name="identities">The identities of the values.</param>
        public object[] ReadValues(params string[] identities)
        {
            NckTrace.VerboseCallWithMessage<SinumerikClient>("{0}", identities);
            // AsEnumerable returns the array itself, so a null array reaches the null Guard in the
            // enumerable overload.
            return this.ReadValues(identities.AsEnumerable());
        }

        /// <summary>
        /// Reads multiple values of the machine.
        /// </summary>
        /// <typeparam name="T">The return type of the values.</typeparam>
        /// <param name="identities">The identities of the values.</param>
        public T[] ReadValues<T>(params string[] identities)
        {
            NckTrace.VerboseCallWithMessage<SinumerikClient>("{0}, {1}", typeof(T), identities);
            // Same forwarding for the typed form. A null array reaches the Guard unchanged.
            return this.ReadValues<T>(identities.AsEnumerable());
        }
        #endregion
        #region ReadVariable

        /// <summary>
        /// Reads a value of the machine.
        /// </summary>
        /// <param name="variable">The variable to read.</param>
        /// <returns>The value of the variable.</returns>
        public object ReadVariable(NcuVariable variable)
        {
            Guard.NotNull((object)variable, "variable", false);
            DenyIfIsDisposed();
            DenyIfNotConnected();

            NckTrace.VerboseCallWithMessage<SinumerikClient>("{0}", variable);

            // An NcuVariable carries its own value wrapper, so no identity lookup takes place.
            // GetNckEntity is tried first, and GetPlcEntity only when that result is not an
            // INckValue.
            var nckValue = variable.GetNckEntity() as INckValue;
            if (nckValue != null)
            {
                this.DemandFeatures(NckFeatures.Read);

                try
                {
                    return this.deviceConnection.ReadValue(nckValue);
                }
                catch (Exception ex)
                {
                    if (this.plcSession == null && !this.deviceConnection.IsConnected)
                    {
                        this.SetState(SinumerikClientState.Disconnected);
                    }

                    NcuException.ThrowTranslated(ex);
                }
            }

            var plcValue = variable.GetPlcEntity() as IPlcValue;
            if (plcValue != null)
            {
                this.EnsurePlcLicensed();
                this.DemandFeatures(PlcFeatures.Read);

                try
                {
                    return this.plcSession.Read(plcValue);
                }
                catch (Exception ex)
                {
                    if (this.plcSession == null && !this.deviceConnection.IsConnected)
                    {
                        this.SetState(SinumerikClientState.Disconnected);
                    }

                    NcuException.ThrowTranslated(ex);
                }
            }

            // A variable that yields neither wrapper is rejected with a different message text
            // from the one used for unresolved identities.
            throw new ArgumentException(ResourceStrings.GetFifthText());
        }

        /// <summary>
        /// Reads multiple values of the machine.
        /// </summary>
        /// <param name="variables">The variables to read.</param>
        public object[] ReadVariables(IEnumerable<NcuVariable> variables)
        {
            Guard.NotNull((object)variables, "variables", true);
            DenyIfIsDisposed();
            DenyIfNotConnected();

            NckTrace.VerboseCallWithMessage<SinumerikClient>("{0}", variables);

            var nckValues = new List<INckValue>();
            var plcValues = new List<IPlcValue>();

            // Variables are split into NC and PLC lists in one pass. A variable with neither
            // wrapper fails the batch before any read.
            foreach (var variable in variables)
            {
                var nckValue = variable.GetNckEntity() as INckValue;
                if (nckValue != null)
                {
                    nckValues.Add(nckValue);
                }
                else
                {
                    var plcValue = variable.GetPlcEntity() as IPlcValue;
                    if (plcValue != null)
                    {
                        plcValues.Add(plcValue);
                    }
                    else
                    {
                        throw new ArgumentException(ResourceStrings.GetFifthText());
                    }
                }
            }

            // Each transport is called only when it has values, and the NC read runs before the
            // PLC read.
            if (nckValues.Count != 0)
            {
                this.DemandFeatures(NckFeatures.Read);

                try
                {
                    this.deviceConnection.ReadValues(nckValues);
                }
                catch (Exception ex)
                {
                    if (this.plcSession == null && !this.deviceConnection.IsConnected)
                    {
                        this.SetState(SinumerikClientState.Disconnected);
                    }

                    NcuException.ThrowTranslated(ex);
                }
            }

            if (plcValues.Count != 0)
            {
                this.EnsurePlcLicensed();
                this.DemandFeatures(PlcFeatures.Read);

                try
                {
                    this.plcSession.ReadMany(plcValues);
                }
                catch (Exception ex)
                {
                    if (this.plcSession == null && !this.deviceConnection.IsConnected)
                    {
                        this.SetState(SinumerikClientState.Disconnected);
                    }

                    NcuException.ThrowTranslated(ex);
                }
            }
            
            // The sequence is enumerated again to collect each variable's Value after the reads,
            // so a lazy sequence must yield the same variables both times. Results come back in
            // input order.
            return variables.Select(v => v.Value).ToArray();
        }

        /// <summary>
        /// Reads multiple values of the machine.
        /// </summary>
        /// <param name="variables">The variables to read.</param>
        public object[] ReadVariables(params NcuVariable[] variables)
        {
            NckTrace.VerboseCallWithMessage<SinumerikClient>("{0}", variables);
            return this.ReadVariables(variables.AsEnumerable());
        }
        #endregion
        #region Subscriptions

        /// <summary>
        /// Registers a NCU event subscription for a particular <see cref="SinumerikClient"/> machine object and for exceptions generated by the machine object in the machine's thread.
        /// </summary>
        /// <returns>The generated <see cref="NcuEventSubscription"/> object to enable event handling.</returns>
        public NcuEventSubscription SubscribeEvents()
        {
            NckTrace.VerboseCallWithMessage<SinumerikClient>("Subscribing for NCU events.");
            // Uses the Default mode. All state and configuration checks happen in the mode
            // overload.
            return this.SubscribeEvents(NcuSubscriptionMode.Default);
        }

        /// <summary>
        /// Registers a NCU event subscription for a particular <see cref="SinumerikClient"/> machine object and for exceptions generated by the machine object in the machine's thread.
        /// </summary>
        /// <returns>The generated <see cref="NcuEventSubscription"/> object to enable event handling.</returns>
        public NcuEventSubscription SubscribeEvents(NcuSubscriptionMode mode)
        {
            // The client must be Connected, and at least one controller must have subscriptions
            // enabled, or EnsureEventsEnabled throws.
            DenyIfIsDisposed();
            DenyIfNotConnected();
            this.EnsureEventsEnabled();

            NckTrace.VerboseCallWithMessage<SinumerikClient>("Subscribing for NCU events.", mode);

            try
            {
                // CreateEventSubscription gathers the PLC and NC subscriptions for the mode. A
                // null result leads to the InvalidOperationException after the try block.
                var subscription = this.CreateEventSubscription(mode);
                if (subscription != null)
                {
                    ValueTask task;

                    task = new ValueTask();
                    // Reinstate is started and the subscription added in one locked step, so a
                    // concurrent HandleDisconnected or DisconnectCore finds it. The returned
                    // ValueTask is awaited only after the lock is left, and this thread blocks
                    // until reinstatement finishes.
                    lock (this.subscriptionsSyncRoot)
                    {
                        task = subscription.Reinstate();
                        this.subscriptions.Add(subscription);
                    }

                    task.GetAwaiter().GetResult();
                    return subscription;
                }
            }
            catch (Exception ex)
            {
                // A failure in creation or reinstatement goes through
                // NcuException.ThrowTranslated. A subscription already added to the list stays
                // there until DisconnectCore disposes it.
                NcuException.ThrowTranslated(ex);
            }

            throw new InvalidOperationException("Event subscription could not be generated.");
        }

        /// <summary>
        /// Registers a NCU event subscription for a particular <see cref="SinumerikClient"/> machine object and for exceptions generated by the machine object in the machine's thread with specific <paramref name="received"/> callback function.
        /// </summary>
        /// <param name="received">The callback which invokes, if events were received.</param>
        /// <returns>The generated <see cref="NcuEventSubscription"/> object to enable event handling.</returns>
        public NcuEventSubscription SubscribeEvents(NcuEventReceivedEventHandler received)
        {
            NckTrace.VerboseCallWithMessage<SinumerikClient>("Subscribing for NCU events.", received);
            // Uses the Default mode, with the callback attached in the overload below.
            return this.SubscribeEvents(received, NcuSubscriptionMode.Default);
        }

        /// <summary>
        /// Registers a NCU event subscription for a particular <see cref="SinumerikClient"/> machine object and for exceptions generated by the machine object in the machine's thread with specific <paramref name="received"/> callback function.
        /// </summary>
        /// <param name="received">The callback which invokes, if events were received.</param>
        /// <returns>The generated <see cref="NcuEventSubscription"/> object to enable event handling.</returns>
        public NcuEventSubscription SubscribeEvents(NcuEventReceivedEventHandler received, NcuSubscriptionMode mode)
        {
            Guard.NotNull((object)received, "received", false);
            DenyIfIsDisposed();
            DenyIfNotConnected();
            // Same checks as the mode-only overload, with a null callback rejected first.
            this.EnsureEventsEnabled();

            NckTrace.VerboseCallWithMessage<SinumerikClient>("Subscribing for NCU events.", received, mode);

            try
            {
                var subscription = this.CreateEventSubscription(mode);
                if (subscription != null)
                {
                    ValueTask task;

                    task = new ValueTask();
                    // The callback is attached before Reinstate, so events raised during
                    // reinstatement already reach it.
                    subscription.EventReceived += received;
                    lock (this.subscriptionsSyncRoot)
                    {
                        task = subscription.Reinstate();
                        this.subscriptions.Add(subscription);
                    }

                    task.GetAwaiter().GetResult();
                    // Refresh runs only in this overload, after reinstatement has completed.
                    subscription.Refresh();

                    return subscription;
                }
            }
            catch (Exception ex)
            {
                NcuException.ThrowTranslated(ex);
            }

            throw new InvalidOperationException("Event subscription could not be generated.");
        }

        /// <summary>
        /// Creates the <see cref="NcuEventSubscription"/> for the specified <paramref name="mode"/>.
        /// </summary>
        private NcuEventSubscription CreateEventSubscription(NcuSubscriptionMode mode)
        {
            // The client mode is cast by numeric value to the PLC and NC mode enums, so one flag
            // set selects both sides. Both sequences are lazy iterators, so their subscriptions
            // are created only when the sequences are enumerated.
            var plcSubscriptions = this.GetPlcSubscriptions((PlcSubscriptionMode)mode);
            var nckSubscriptions = this.GetNckSubscriptions((NckSubscriptionMode)mode);

            var subscription = new NcuEventSubscription(this, mode);
            subscription.ReplaceSubscriptions(plcSubscriptions, nckSubscriptions);

            return subscription;
        }

        /// <summary>
        /// Gets the <see cref="Simatic.Advanced.PlcSubscription"/> collection.
        /// </summary>
        private IEnumerable<PlcSubscription> GetPlcSubscriptions(PlcSubscriptionMode mode)
        {
            // Yields nothing when the logic section has subscriptions disabled or the license is
            // not valid, so an NC-only subscription still works.
            if (!this.Configuration.LogicController.IsSubscribeEnabled())
            {
                yield break;
            }

            if (!Licenser.IsValid())
            {
                NckTrace.Warning("Logic controller event subscriptions missing a valid license.");
                yield break;
            }

            // A mode of 0 selects cyclic only, and polling needs its own flag. For example, Cyclic
            // together with Polling yields two PLC subscriptions, while Polling alone yields one.
            if (mode == 0 || (mode & PlcSubscriptionMode.Cyclic) == PlcSubscriptionMode.Cyclic)
            {
                yield return this.plcSession.Subscribe(PlcSubscriptionMode.Cyclic);
                NckTrace.Warning("Plc cyclic event subscription was added.");
            }
            else
            {
                NckTrace.Warning("Plc cyclic event subscription is not requested.");
            }

            if ((mode & PlcSubscriptionMode.Polling) == PlcSubscriptionMode.Polling)
            {
                yield return this.plcSession.Subscribe(PlcSubscriptionMode.Polling);
                NckTrace.Information("Plc polling event subscription was added.");
            }
            else
            {
                NckTrace.Warning("Plc polling event subscription is not requested.");
            }
        }

        /// <summary>
        /// Gets the <see cref="NckSubscription"/> collection.
        /// </summary>
        private IEnumerable<NckSubscription> GetNckSubscriptions(NckSubscriptionMode mode)
        {
            if (!this.Configuration.NumericalController.IsSubscriptionActive())
            {
                yield break;
            }

            // A mode of 0 or the Polling flag yields two polling subscriptions on the numerical
            // connection, one on EventLoadAddress and one on EventBitAddress. Any other mode
            // yields none on the NC side.
            if (mode == 0 || (mode & NckSubscriptionMode.Polling) == NckSubscriptionMode.Polling)
            {
                yield return this.deviceConnection.CreateSubscription(SinumerikClient.EventLoadAddress, NckSubscriptionMode.Polling);
                NckTrace.Information("Ncu polling event subscription was added.");

                yield return this.deviceConnection.CreateSubscription(SinumerikClient.EventBitAddress, NckSubscriptionMode.Polling);
                NckTrace.Information("Ncu polling event subscription was added.");
            }
            else
            {
                NckTrace.Warning("Ncu polling event subscription is not requested.");
            }
        }

        /// <summary>
        /// Ensures that event subscriptions are enabled for the logic or the numerical controller.
        /// </summary>
        private void EnsureEventsEnabled()
        {
            var clientConfiguration = this.Configuration;
            var isPlcEnabled = clientConfiguration.LogicController.IsSubscribeEnabled();
            var isNckEnabled = clientConfiguration.NumericalController.IsSubscriptionActive();

            // Throws only when both sides are disabled. With either one enabled, the subscription
            // is built from that side alone.
            if (!isPlcEnabled && !isNckEnabled)
            {
                NckTrace.Error("Event subscriptions are not allowed, because neither the logic controller nor the numerical controller is enabled (invalid license or disabled client configuration).");
                throw new InvalidOperationException("Neither the logic controller nor the numerical controller is enabled.");
            }
        }
        #endregion
        #region NckTrace

        /// <summary>
        /// Starts SIEMENS NC trace with specific <see cref="NckTraceSetup"/>.
        /// </summary>
        /// <param name="traceSetup">The setup in a specific <see cref="NckTraceSetup"/>.</param>
        public void SinumerikTrace(NckTraceSetup traceSetup)
        {
            DenyIfIsDisposed();
            DenyIfNotConnected();

            NckTrace.VerboseCallWithMessage<SinumerikClient>("Starting NC trace ...");
            // Starting a trace demands the Write feature, not Read, and uses only the numerical
            // connection.
            this.DemandFeatures(NckFeatures.Write);

            try
            {
                this.deviceConnection.SinumerikTrace(traceSetup);
            }
            catch (Exception ex)
            {
                if (this.plcSession == null && !this.deviceConnection.IsConnected)
                {
                    this.SetState(SinumerikClientState.Disconnected);
                }

                NcuException.ThrowTranslated(ex);
            }
        }
        #endregion
        #region File System

        /// <summary>
        /// Downloads a file to the NCU.
        /// </summary>
        /// <param name="fileName">The file name in the local file system.</param>
        /// <param name="file">The NC file.</param>
        public void Download(string fileName, NcFile file)
        {
            Guard.NotNull(fileName, "fileName");
            Guard.NotNull((object)file, "file", false);

            DenyIfIsDisposed();
            DenyIfNotConnected();

            NckTrace.VerboseCallWithMessage<SinumerikClient>("NC File {0}", file);
            // Download demands Write and Upload demands Read. Both use only the numerical
            // connection, so it must be open even when the PLC is connected too.
            this.DemandFeatures(NckFeatures.Write);

            try
            {
                this.deviceConnection.Download(fileName, file);
            }
            catch (Exception ex)
            {
                if (this.plcSession == null && !this.deviceConnection.IsConnected)
                {
                    this.SetState(SinumerikClientState.Disconnected);
                }

                NcuException.ThrowTranslated(ex);
                throw;
            }
        }

        /// <summary>
        /// Uploads a file from the NCU.
        /// </summary>
        /// <param name="fileName">The file name in the file system of the NCU.</param>
        public NcFile Upload(string fileName)
        {
            Guard.NotNull(fileName, "fileName");

            DenyIfIsDisposed();
            DenyIfNotConnected();

            NckTrace.VerboseCallWithMessage<SinumerikClient>("NC File {0}", fileName);
            // Upload checks the Read feature before the transfer and returns the NcFile produced
            // by the numerical connection.
            this.DemandFeatures(NckFeatures.Read);

            try
            {
                return this.deviceConnection.Upload(fileName);
            }
            catch (Exception ex)
            {
                if (this.plcSession == null && !this.deviceConnection.IsConnected)
                {
                    this.SetState(SinumerikClientState.Disconnected);
                }

                NcuException.ThrowTranslated(ex);
                throw;
            }
        }
        #endregion
        #region WriteValue

        /// <summary>
        /// Writes a value at the machine.
        /// </summary>
        /// <param name="identity">The identity of the value.</param>
        /// <param name="value">The value to write.</param>
        public void WriteValue(string identity, object value)
        {
            // Both the identity and the value must be non-null. A null resolution result is
            // checked explicitly before the type tests.
            Guard.NotNull(identity, "identity");
            Guard.NotNull(value, "value", false);
            DenyIfIsDisposed();
            DenyIfNotConnected();

            NckTrace.VerboseCallWithMessage<SinumerikClient>("{0}, {1}", identity, value);

            var entity = this.ResolveIdentity(identity);
            if (entity == null)
            {
                throw new ArgumentException(ResourceStrings.GetFourthText());
            }
            else
            {
                var nckType = entity as NckType;
                if (nckType != null)
                {
                    this.DemandFeatures(NckFeatures.Write);

                    // The raw value goes into the NckValue constructor, so converting it to the
                    // variable's type is left to NckValue.
                    var nckValue = new NckValue(nckType, value);

                    try
                    {
                        this.deviceConnection.WriteValue(nckValue);
                    }
                    catch (Exception ex)
                    {
                        if (this.plcSession == null && !this.deviceConnection.IsConnected)
                        {
                            this.SetState(SinumerikClientState.Disconnected);
                        }

                        NcuException.ThrowTranslated(ex);
                    }
                }
                else
                {
                    PlcType plcType = entity as PlcType;
                    if (plcType != null)
                    {
                        this.EnsurePlcLicensed();
                        this.DemandFeatures(PlcFeatures.Write);

                        // The PLC branch needs both the license check and the Write feature before
                        // the value is built.
                        var plcValue = new PlcValue(plcType, value);

                        try
                        {
                            this.plcSession.Write2<object>(plcValue);
                        }
                        catch (Exception ex)
                        {
                            if (this.plcSession == null && !this.deviceConnection.IsConnected)
                            {
                                this.SetState(SinumerikClientState.Disconnected);
                            }

                            NcuException.ThrowTranslated(ex);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes a value at the machine.
        /// </summary>
        /// <typeparam name="T">The type of the value.</typeparam>
        /// <param name="identity">The identity of the value.</param>
        /// <param name="value">The value to write.</param>
        public void WriteValue<T>(string identity, T value)
        {
            Guard.NotNull(identity, "identity");
            Guard.NotNull((object)value, "value", false);
            DenyIfIsDisposed();
            DenyIfNotConnected();

            NckTrace.VerboseCallWithMessage<SinumerikClient>("{0}, {1}", identity, value);

            var entity = this.ResolveIdentity(identity);
            if (entity == null)
            {
                throw new ArgumentException(ResourceStrings.GetFourthText());
            }
            else
            {
                var nckType = entity as NckType;
                if (nckType != null)
                {
                    this.DemandFeatures(NckFeatures.Write);

                    // The typed wrapper keeps T through the write, with no object boxing at this
                    // level.
                    var nckValue = new NckValue(nckType, value).AsValue<T>();

                    try
                    {
                        this.deviceConnection.WriteValue(nckValue);
                    }
                    catch (Exception ex)
                    {
                        if (this.plcSession == null && !this.deviceConnection.IsConnected)
                        {
                            this.SetState(SinumerikClientState.Disconnected);
                        }

                        NcuException.ThrowTranslated(ex);
                    }
                }
                else
                {
                    PlcType plcType = entity as PlcType;
                    if (plcType != null)
                    {
                        this.EnsurePlcLicensed();
                        this.DemandFeatures(PlcFeatures.Write);

                        var plcValue = new PlcValue(plcType, value).AsValue<T>();

                        try
                        {
                            this.plcSession.Write2(plcValue);
                        }
                        catch (Exception ex)
                        {
                            if (this.plcSession == null && !this.deviceConnection.IsConnected)
                            {
                                this.SetState(SinumerikClientState.Disconnected);
                            }

                            NcuException.ThrowTranslated(ex);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes values at the machine.
        /// </summary>
        /// <param name="identity">The identity of the value.</param>
        /// <param name="value">The values to write.</param>
        public void WriteValue(string identity, object[] value)
        {
            Guard.NotNull(identity, "identity");
            Guard.NotNull((object)value, "value", false);
            DenyIfIsDisposed();
            DenyIfNotConnected();

            NckTrace.VerboseCallWithMessage<SinumerikClient>("{0}, {1}", identity, value);

            var entity = this.ResolveIdentity(identity);
            if (entity == null)
            {
                throw new ArgumentException(ResourceStrings.GetFourthText());
            }
            else
            {
                var nckType = entity as NckType;
                if (nckType != null)
                {
                    this.DemandFeatures(NckFeatures.Write);
                    // The array length sets the element count. ToTypedArray converts the object[]
                    // to the element type of the NC type, so {1, 2.5} for a double array becomes
                    // double[] {1.0, 2.5}.
                    nckType = nckType.MakeArrayType(value.Length);

                    var nckValue = new NckValue(nckType, ToTypedArray(value, nckType.FrameworkType));

                    try
                    {
                        this.deviceConnection.WriteValue(nckValue);
                    }
                    catch (Exception ex)
                    {
                        if (this.plcSession == null && !this.deviceConnection.IsConnected)
                        {
                            this.SetState(SinumerikClientState.Disconnected);
                        }

                        NcuException.ThrowTranslated(ex);
                    }
                }
                else
                {
                    PlcType plcType = entity as PlcType;
                    if (plcType != null)
                    {
                        this.EnsurePlcLicensed();
                        this.DemandFeatures(PlcFeatures.Write);

                        plcType = plcType.MakeArrayType(value.Length);

                        // Same conversion against the PLC type's FrameworkType after widening to
                        // value.Length elements.
                        var plcValue = new PlcValue(plcType, ToTypedArray(value, plcType.FrameworkType));

                        try
                        {
                            this.plcSession.Write2<object>(plcValue);
                        }
                        catch (Exception ex)
                        {
                            if (this.plcSession == null && !this.deviceConnection.IsConnected)
                            {
                                this.SetState(SinumerikClientState.Disconnected);
                            }

                            NcuException.ThrowTranslated(ex);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes values at the machine.
        /// </summary>
        /// <typeparam name="T">The type of the value.</typeparam>
        /// <param name="identity">The identity of the value.</param>
        /// <param name="value">The values to write.</param>
        public void WriteValue<T>(string identity, T[] value)
        {
            Guard.NotNull(identity, "identity");
            DenyIfIsDisposed();
            DenyIfNotConnected();

            NckTrace.VerboseCallWithMessage<SinumerikClient>("{0}, {1}, {2}", typeof(T), identity, value);

            var entity = this.ResolveIdentity(identity);
            if (entity == null)
            {
                throw new ArgumentException(ResourceStrings.GetFourthText());
            }
            else
            {
                var nckType = entity as NckType;
                if (nckType != null)
                {
                    this.DemandFeatures(NckFeatures.Write);
                    // The T[] is passed to NckValue as it is, without ToTypedArray, and its length
                    // sets the element count.
                    nckType = nckType.MakeArrayType(value.Length);

                    var nckValue = new NckValue(nckType, value).AsValue<T[]>();

                    try
                    {
                        this.deviceConnection.WriteValue(nckValue);
                    }
                    catch (Exception ex)
                    {
                        if (this.plcSession == null && !this.deviceConnection.IsConnected)
                        {
                            this.SetState(SinumerikClientState.Disconnected);
                        }

                        NcuException.ThrowTranslated(ex);
                    }
                }
                else
                {
                    PlcType plcType = entity as PlcType;
                    if (plcType != null)
                    {
                        this.EnsurePlcLicensed();
                        this.DemandFeatures(PlcFeatures.Write);

                        plcType = plcType.MakeArrayType(value.Length);

                        var plcValue = new PlcValue(plcType, value).AsValue<T[]>();

                        try
                        {
                            this.plcSession.Write2(plcValue);
                        }
                        catch (Exception ex)
                        {
                            if (this.plcSession == null && !this.deviceConnection.IsConnected)
                            {
                                this.SetState(SinumerikClientState.Disconnected);
                            }

                            NcuException.ThrowTranslated(ex);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes multiple values at the machine.
        /// </summary>
        /// <param name="identityValues">The identities and values to write.</param>
        public void WriteValues(IEnumerable<KeyValuePair<string, object>> identityValues)
        {
            // All pairs are validated before any resolution or transport call, so a null key or
            // value fails the batch with nothing sent.
            Guard.NotNull((object)identityValues, nameof(identityValues), false);
            foreach (var identityValue in identityValues)
            {
                Guard.NotNull(identityValue.Key, "identity");
                Guard.NotNull(identityValue.Value, "value", false);
            }

            DenyIfIsDisposed();
            DenyIfNotConnected();

            NckTrace.VerboseCallWithMessage<SinumerikClient>("{0}", identityValues);

            // Wrappers keep the input order. NC values go out in one WriteValues call before the
            // PLC values are handed to the session.
            var values = new List<object>();
            foreach (var identityValue in identityValues)
            {
                var entity = this.ResolveIdentity(identityValue.Key);
                var value = identityValue.Value;
                var nckType = entity as NckType;
                if (nckType != null)
                {
                    values.Add(new NckValue(nckType, value));
                }
                else
                {
                    var plcType = entity as PlcType;
                    if (plcType != null)
                    {
                        values.Add(new PlcValue(plcType, value));
                    }
                    else
                    {
                        // An unresolved identity fails the whole batch before any transport call.
                        throw new ArgumentException(ResourceStrings.GetFourthText());
                    }
                }
            }

            var nckValues = values.OfType<INckValue>();
            if (nckValues.Any())
            {
                // Features are demanded only for a side that has values. A failure on the NC side
                // ends the call before the PLC part is attempted.
                this.DemandFeatures(NckFeatures.Write);

                try
                {
                    this.deviceConnection.WriteValues(nckValues);
                }
                catch (Exception ex)
                {
                    if (this.plcSession == null && !this.deviceConnection.IsConnected)
                    {
                        this.SetState(SinumerikClientState.Disconnected);
                    }

                    NcuException.ThrowTranslated(ex);
                }
            }

            var plcValues = values.OfType<IPlcValue>();
            if (plcValues.Any())
            {
                this.EnsurePlcLicensed();
                this.DemandFeatures(PlcFeatures.Write);

                try
                {
                    this.plcSession.ReadMany2(plcValues);
                }
                catch (Exception ex)
                {
                    if (this.plcSession == null && !this.deviceConnection.IsConnected)
                    {
                        this.SetState(SinumerikClientState.Disconnected);
                    }

                    NcuException.ThrowTranslated(ex);
                }
            }
        }

        /// <summary>
        /// Writes multiple values at the machine.
        /// </summary>
        /// <typeparam name="T">The type of the values.</typeparam>
        /// <param name="identityValues">The identities and values to write.</param>
        public void WriteValues<T>(IEnumerable<KeyValuePair<string, T>> identityValues)
        {
            Guard.NotNull((object)identityValues, nameof(identityValues), false);
            foreach (var identityValue in identityValues)
            {
                Guard.NotNull(identityValue.Key, "identity");
                Guard.NotNull((object)identityValue.Value, "value", false);
            }

            DenyIfIsDisposed();
            DenyIfNotConnected();

            NckTrace.VerboseCallWithMessage<SinumerikClient>("{0}, {1}", typeof(T), identityValues);

            var values = new List<object>();
            foreach (var identityValue in identityValues)
            {
                var entity = this.ResolveIdentity(identityValue.Key);
                var value = identityValue.Value;
                var nckType = entity as NckType;
                if (nckType != null)
                {
                    // Each pair becomes a typed wrapper through AsValue<T>. The PLC list is later
                    // passed on as an IEnumerable of IPlcValue.
                    values.Add(new NckValue(nckType, value).AsValue<T>());
                }
                else
                {
                    var plcType = entity as PlcType;
                    if (plcType != null)
                    {
                        values.Add(new PlcValue(plcType, value).AsValue<T>());
                    }
                    else
                    {
                        throw new ArgumentException(ResourceStrings.GetFourthText());
                    }
                }
            }

            var nckValues = values.OfType<INckValue<T>>();
            if (nckValues.Any())
            {
                this.DemandFeatures(NckFeatures.Write);

                try
                {
                    this.deviceConnection.WriteValues(nckValues);
                }
                catch (Exception ex)
                {
                    if (this.plcSession == null && !this.deviceConnection.IsConnected)
                    {
                        this.SetState(SinumerikClientState.Disconnected);
                    }

                    NcuException.ThrowTranslated(ex);
                }
            }

            var plcValues = values.OfType<IPlcValue<T>>();
            if (plcValues.Any())
            {
                this.EnsurePlcLicensed();
                this.DemandFeatures(PlcFeatures.Write);

                try
                {
                    this.plcSession.ReadMany2((IEnumerable<IPlcValue>)plcValues);
                }
                catch (Exception ex)
                {
                    if (this.plcSession == null && !this.deviceConnection.IsConnected)
                    {
                        this.SetState(SinumerikClientState.Disconnected);
                    }

                    NcuException.ThrowTranslated(ex);
                }
            }
        }

        /// <summary>
        /// Writes multiple values at the machine.
        /// </summary>
        /// <param name="identityValues">The identities and values to write.</param>
        public void WriteValues(params KeyValuePair<string, object>[] identityValues)
        {
            NckTrace.VerboseCallWithMessage<SinumerikClient>("{0}", identityValues);
            // AsEnumerable returns the array itself, so a null array reaches the Guard in the
            // enumerable overload.
            this.WriteValues(identityValues.AsEnumerable());
        }

        /// <summary>
        /// Writes multiple values at the machine.
        /// </summary>
        /// <param name="identityValues">The identities and values to write.</param>
        public void WriteValues<T>(params KeyValuePair<string, T>[] identityValues)
        {
            NckTrace.VerboseCallWithMessage<SinumerikClient>("{0}", identityValues);
            // Same forwarding for the typed pairs.
            this.WriteValues<T>(identityValues.AsEnumerable());
        }
        #endregion
        #region WriteVariable

        /// <summary>
        /// Writes a value at the machine.
        /// </summary>
        /// <param name="variable">The variable to write.</param>
        public void WriteVariable(NcuVariable variable)
        {
            Guard.NotNull((object)variable, "variable", false);
            DenyIfIsDisposed();
            DenyIfNotConnected();

            NckTrace.VerboseCallWithMessage<SinumerikClient>("{0}", variable);

            // No identity lookup takes place: the variable's own wrapper is used. NC values go
            // through the batch WriteValues with a one-element array, and PLC values through
            // Write.
            var nckValue = variable.GetNckEntity() as INckValue;
            if (nckValue != null)
            {
                this.DemandFeatures(NckFeatures.Write);

                try
                {
                    this.deviceConnection.WriteValues(new INckValue[] { nckValue });
                }
                catch (Exception ex)
                {
                    if (this.plcSession == null && !this.deviceConnection.IsConnected)
                    {
                        this.SetState(SinumerikClientState.Disconnected);
                    }

                    NcuException.ThrowTranslated(ex);
                }
            }
            else
            {
                var plcValue = variable.GetPlcEntity() as IPlcValue;
                if (plcValue != null)
                {
                    this.EnsurePlcLicensed();
                    this.DemandFeatures(PlcFeatures.Write);

                    try
                    {
                        this.plcSession.Write(plcValue);
                    }
                    catch (Exception ex)
                    {
                        if (this.plcSession == null && !this.deviceConnection.IsConnected)
                        {
                            this.SetState(SinumerikClientState.Disconnected);
                        }

                        NcuException.ThrowTranslated(ex);
                    }
                }
                else
                {
                    // A variable that yields neither wrapper is rejected before any transport
                    // call.
                    throw new ArgumentException(ResourceStrings.GetFifthText());
                }
            }
        }

        /// <summary>
        /// Writes multiple values at the machine.
        /// </summary>
        /// <param name="variables">The variables to write.</param>
        public void WriteVariables(IEnumerable<NcuVariable> variables)
        {
            Guard.NotNull((object)variables, "variables", true);
            DenyIfIsDisposed();
            DenyIfNotConnected();

            NckTrace.VerboseCallWithMessage<SinumerikClient>("{0}", variables);

            var nckValues = new List<INckValue>();
            var plcValues = new List<IPlcValue>();

            // Variables are split into NC and PLC lists in one pass, and a variable with neither
            // wrapper fails the batch before anything is sent.
            foreach (var variable in variables)
            {
                var nckValue = variable.GetNckEntity() as INckValue;
                if (nckValue != null)
                {
                    nckValues.Add(nckValue);
                }
                else
                {
                    var plcValue = variable.GetPlcEntity() as IPlcValue;
                    if (plcValue != null)
                    {
                        plcValues.Add(plcValue);
                    }
                    else
                    {
                        throw new ArgumentException(ResourceStrings.GetFifthText());
                    }
                }
            }

            // Each side is called only when it has values, with the NC values sent first.
            if (nckValues.Count != 0)
            {
                this.DemandFeatures(NckFeatures.Write);

                try
                {
                    this.deviceConnection.WriteValues(nckValues);
                }
                catch (Exception ex)
                {
                    if (this.plcSession == null && !this.deviceConnection.IsConnected)
                    {
                        this.SetState(SinumerikClientState.Disconnected);
                    }

                    NcuException.ThrowTranslated(ex);
                }
            }

            if (plcValues.Count != 0)
            {
                this.EnsurePlcLicensed();
                this.DemandFeatures(PlcFeatures.Write);

                try
                {
                    this.plcSession.ReadMany2(plcValues);
                }
                catch (Exception ex)
                {
                    if (this.plcSession == null && !this.deviceConnection.IsConnected)
                    {
                        this.SetState(SinumerikClientState.Disconnected);
                    }

                    NcuException.ThrowTranslated(ex);
                }
            }
        }

        /// <summary>
        /// Writes multiple values at the machine.
        /// </summary>
        /// <param name="variables">The variables to write.</param>
        public void WriteVariables(params NcuVariable[] variables)
        {
            NckTrace.VerboseCallWithMessage<SinumerikClient>("{0}", variables);
            // AsEnumerable returns the array itself, so a null array reaches the Guard in the
            // enumerable overload.
            this.WriteVariables(variables.AsEnumerable());
        }
        #endregion
    }
}
