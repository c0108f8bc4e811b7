using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Simatic.Advanced
{
    /// <summary>
    /// Represents a connection to a PLC device: it is opened, connected and closed, and reads and writes values,
    /// value objects (<see cref="IPlcValue"/>) and structures (<see cref="PlcObject"/>) of the device.
    /// </summary>
    public abstract class PlcDeviceConnection : IDisposable, IPlcStatusProvider
    {
        /// <summary>Defines the default interval of the watchdog in milliseconds.</summary>
        public static readonly int DefaultInterval = 5000;

        /// <summary>Defines the default duration in milliseconds to wait in blocking operations.</summary>
        public static readonly int DefaultTimeout = 5000;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly PlcDevice device;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly PlcStatus status;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Dictionary<PlcType, PlcStatus> statuses;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly object statusesLock;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly object stateLock;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly object syncRoot;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PlcDeviceConnectionChannel channel;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PlcDeviceConnectionState state;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool isDisposed;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int breakDetectionTimeout;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int connectTimeout;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int receiveTimeout;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int transmitTimeout;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool useBreakDetection;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool useWatchDog;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int watchDogInterval;

        /// <summary>
        /// Initializes a new instance of the <see cref="PlcDeviceConnection"/> class for the specified device.
        /// </summary>
        /// <param name="device">The device to connect to.</param>
        protected PlcDeviceConnection(PlcDevice device)
        {
            ArgumentGuard.NotNull(device, nameof(device), false);

            this.device = device;
            this.status = new PlcStatus();
            this.statuses = new Dictionary<PlcType, PlcStatus>();
            this.statusesLock = new object();
            this.stateLock = new object();
            this.syncRoot = new object();
            this.breakDetectionTimeout = DefaultTimeout;
            this.connectTimeout = DefaultTimeout;
            this.receiveTimeout = DefaultTimeout;
            this.transmitTimeout = DefaultTimeout;
            this.watchDogInterval = DefaultInterval;
            this.state = PlcDeviceConnectionState.Initial;

            PlcTrace.WriteParams<PlcDeviceConnection>(device);
            PlcNotifications.RaiseConnectionCreated(this);
        }

        /// <summary>Occurs when the connection enters the <see cref="PlcDeviceConnectionState.Closed"/> state.</summary>
        public event EventHandler Closed;

        /// <summary>Occurs when the connection enters the <see cref="PlcDeviceConnectionState.Closing"/> state.</summary>
        public event EventHandler Closing;

        /// <summary>Occurs when the connection enters the <see cref="PlcDeviceConnectionState.Connected"/> state.</summary>
        public event EventHandler Connected;

        /// <summary>Occurs when the connection enters the <see cref="PlcDeviceConnectionState.Connecting"/> state.</summary>
        public event EventHandler Connecting;

        /// <summary>Occurs when the connection enters the <see cref="PlcDeviceConnectionState.Disconnected"/> state.</summary>
        public event EventHandler Disconnected;

        /// <summary>Occurs when the connection enters the <see cref="PlcDeviceConnectionState.Faulted"/> state.</summary>
        public event EventHandler Faulted;

        /// <summary>Occurs when the connection enters the <see cref="PlcDeviceConnectionState.Opened"/> state.</summary>
        public event EventHandler Opened;

        /// <summary>Occurs when the connection enters the <see cref="PlcDeviceConnectionState.Opening"/> state.</summary>
        public event EventHandler Opening;

        /// <summary>Occurs when the <see cref="State"/> changed.</summary>
        public event EventHandler<PlcDeviceConnectionStateChangedEventArgs> StateChanged;

        /// <summary>Gets or sets the time in milliseconds after which a broken link is detected.</summary>
        public int BreakDetectionTimeout
        {
            get => this.breakDetectionTimeout;
            set => this.breakDetectionTimeout = CheckTimeout(value);
        }

        /// <summary>Gets or sets the time in milliseconds to wait for the link to the device.</summary>
        public int ConnectTimeout
        {
            get => this.connectTimeout;
            set => this.connectTimeout = CheckTimeout(value);
        }

        /// <summary>Gets the device of the connection.</summary>
        public PlcDevice Device => this.device;

        /// <summary>Gets a value indicating whether the connection is linked to the device.</summary>
        public virtual bool IsConnected
        {
            get
            {
                DenyIfIsDisposed();
                return this.channel != null && this.channel.IsConnected;
            }
        }

        /// <summary>Gets or sets the time in milliseconds to wait for an answer of the device.</summary>
        public int ReceiveTimeout
        {
            get => this.receiveTimeout;
            set => this.receiveTimeout = CheckTimeout(value);
        }

        /// <summary>Gets the state of the connection.</summary>
        public PlcDeviceConnectionState State
        {
            get => this.state;
            protected set
            {
                PlcDeviceConnectionState oldState;

                lock (this.stateLock)
                {
                    oldState = this.state;
                    if (oldState == value)
                    {
                        return;
                    }

                    this.state = value;
                }

                OnStateChanged(new PlcDeviceConnectionStateChangedEventArgs(oldState, value));

                switch (value)
                {
                    case PlcDeviceConnectionState.Opening: OnOpening(EventArgs.Empty); break;
                    case PlcDeviceConnectionState.Opened: OnOpened(EventArgs.Empty); break;
                    case PlcDeviceConnectionState.Connecting: OnConnecting(EventArgs.Empty); break;
                    case PlcDeviceConnectionState.Connected: OnConnected(EventArgs.Empty); break;
                    case PlcDeviceConnectionState.Disconnected: OnDisconnected(EventArgs.Empty); break;
                    case PlcDeviceConnectionState.Closing: OnClosing(EventArgs.Empty); break;
                    case PlcDeviceConnectionState.Closed: OnClosed(EventArgs.Empty); break;
                    case PlcDeviceConnectionState.Faulted: OnFaulted(EventArgs.Empty); break;
                }
            }
        }

        /// <summary>Gets the status of the last operation of the connection.</summary>
        public PlcStatus Status => this.status;

        /// <summary>Gets or sets the time in milliseconds to wait while sending to the device.</summary>
        public int TransmitTimeout
        {
            get => this.transmitTimeout;
            set => this.transmitTimeout = CheckTimeout(value);
        }

        /// <summary>Gets or sets a value indicating whether a broken link is detected (TCP keep-alive).</summary>
        public bool UseBreakDetection
        {
            get => this.useBreakDetection;
            set => this.useBreakDetection = value;
        }

        /// <summary>Gets or sets a value indicating whether a watchdog keeps the link to the device alive.</summary>
        public bool UseWatchDog
        {
            get => this.useWatchDog;
            set => this.useWatchDog = value;
        }

        /// <summary>Gets or sets the interval of the watchdog in milliseconds.</summary>
        public int WatchDogInterval
        {
            get => this.watchDogInterval;
            set => this.watchDogInterval = CheckTimeout(value);
        }

        /// <summary>Gets the channel of the connection, once it has been opened.</summary>
        protected internal PlcDeviceConnectionChannel Channel => this.channel;

        /// <summary>
        /// Closes the connection. A connection that has not been opened or is already closed stays as it is.
        /// </summary>
        public void Close()
        {
            DenyIfIsDisposed();
            PlcTrace.WriteVerboseMessage<PlcDeviceConnection>(StringTable.GetString(-305632626));

            lock (this.stateLock)
            {
                switch (this.state)
                {
                    case PlcDeviceConnectionState.Initial:
                    case PlcDeviceConnectionState.Closing:
                    case PlcDeviceConnectionState.Closed:
                    case PlcDeviceConnectionState.Faulted:
                        return;
                }
            }

            this.State = PlcDeviceConnectionState.Closing;

            try
            {
                using (new PlcConnectionLock(this))
                {
                    CloseCore();
                }

                this.State = PlcDeviceConnectionState.Closed;
            }
            catch (Exception ex)
            {
                this.State = PlcDeviceConnectionState.Faulted;
                throw Wrap(ex);
            }
        }

        /// <summary>
        /// Links the opened connection to the device.
        /// </summary>
        /// <exception cref="InvalidOperationException">The connection has not been opened.</exception>
        /// <exception cref="PlcException">The device could not be reached.</exception>
        public void Connect()
        {
            DenyIfIsDisposed();
            DenyIfFaulted();
            Sinumerik.Advanced.LicenseManager2.Require(this);
            PlcTrace.WriteVerboseMessage<PlcDeviceConnection>(StringTable.GetString(-305632614));

            lock (this.stateLock)
            {
                if (this.state == PlcDeviceConnectionState.Connecting || this.state == PlcDeviceConnectionState.Connected)
                {
                    return;
                }

                DenyIfNotReady();
            }

            this.State = PlcDeviceConnectionState.Connecting;

            try
            {
                using (new PlcConnectionLock(this))
                {
                    ConnectCore();
                }

                this.State = PlcDeviceConnectionState.Connected;
            }
            catch (Exception ex)
            {
                this.State = PlcDeviceConnectionState.Disconnected;
                throw Wrap(ex);
            }
        }

        /// <summary>
        /// Closes the connection and releases its resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Gets the status of the last operation on the specified type (address).
        /// </summary>
        /// <param name="type">The type (address).</param>
        /// <returns>The status of the type.</returns>
        public PlcStatus GetStatus(PlcType type)
        {
            ArgumentGuard.NotNull(type, nameof(type), false);

            lock (this.statusesLock)
            {
                if (!this.statuses.TryGetValue(type, out PlcStatus result))
                {
                    result = new PlcStatus();
                    this.statuses.Add(type, result);
                }

                return result;
            }
        }

        /// <summary>
        /// Opens the connection. An open connection stays as it is.
        /// </summary>
        /// <exception cref="PlcException">The connection could not be opened; the connection is faulted.</exception>
        public void Open()
        {
            DenyIfIsDisposed();
            DenyIfFaulted();
            Sinumerik.Advanced.LicenseManager2.Require(this);
            PlcTrace.WriteVerboseMessage<PlcDeviceConnection>(StringTable.GetString(-305632543));

            lock (this.stateLock)
            {
                if (this.state != PlcDeviceConnectionState.Initial && this.state != PlcDeviceConnectionState.Closed)
                {
                    return;
                }
            }

            this.State = PlcDeviceConnectionState.Opening;

            try
            {
                using (new PlcConnectionLock(this))
                {
                    OpenCore();
                }

                this.State = PlcDeviceConnectionState.Opened;
            }
            catch (Exception ex)
            {
                this.State = PlcDeviceConnectionState.Faulted;
                throw Wrap(ex);
            }
        }

        /// <summary>
        /// Reads the value of the specified type (address) from the device.
        /// </summary>
        /// <param name="type">The type (address) to read.</param>
        /// <returns>The value read; an array for an array type.</returns>
        public object ReadValue(PlcType type)
        {
            ArgumentGuard.NotNull(type, nameof(type), false);

            PlcDataNode node = CreateNode(type);
            ReadNodes(node);
            return node.Value;
        }

        /// <summary>
        /// Reads the value of the specified identity (address or name) as the specified CLR type from the device.
        /// </summary>
        /// <typeparam name="T">The CLR type of the value.</typeparam>
        /// <param name="identity">The address to read.</param>
        /// <returns>The value read.</returns>
        public T ReadValue<T>(PlcIdentity identity)
        {
            ArgumentGuard.NotNull(identity, nameof(identity), false);
            return (T)ReadValue(PlcType.Of<T>(identity));
        }

        /// <summary>
        /// Reads the value object from the device.
        /// </summary>
        /// <param name="value">The value object; it takes the value read and the status of the read.</param>
        public void ReadValue(IPlcValue value)
        {
            ArgumentGuard.NotNull(value, nameof(value), false);
            ReadValues(new[] { value });
        }

        /// <summary>
        /// Reads the elements of an array at the specified address from the device.
        /// </summary>
        /// <typeparam name="T">The CLR type of the elements.</typeparam>
        /// <param name="address">The address of the first element.</param>
        /// <param name="length">The number of elements.</param>
        /// <returns>The elements read.</returns>
        public T[] ReadValues<T>(PlcAddress address, int length)
        {
            ArgumentGuard.NotNull(address, nameof(address), false);

            if (length < 1)
            {
                throw new ArgumentOutOfRangeException(nameof(length));
            }

            return (T[])ReadValue(PlcType.Of(typeof(T), address, length));
        }

        /// <summary>
        /// Reads the value objects from the device in one request.
        /// </summary>
        /// <param name="values">The value objects; each takes the value read and the status of its read.</param>
        public void ReadValues(IEnumerable<IPlcValue> values)
        {
            ArgumentGuard.NotNull(values, nameof(values), true);

            IPlcValue[] items = values.Distinct().ToArray();
            if (items.Length == 0)
            {
                return;
            }

            PlcDataNode[] nodes = items.Select(item => CreateNode(item.Type, item)).ToArray();
            DenyIfIsDisposed();
            DenyIfNotReady();

            using (new PlcConnectionLock(this, items))
            {
                ReadNodeTree(nodes);
            }
        }

        /// <summary>
        /// Reads the value objects from the device in one request.
        /// </summary>
        /// <param name="values">The value objects; each takes the value read and the status of its read.</param>
        public void ReadValues(params IPlcValue[] values)
        {
            ReadValues((IEnumerable<IPlcValue>)values);
        }

        /// <summary>
        /// Reads all members of the structure from the device in one request.
        /// </summary>
        /// <typeparam name="T">The type of the structure.</typeparam>
        /// <param name="instance">The structure; its members take the values read.</param>
        /// <returns>The structure.</returns>
        public T ReadObject<T>(T instance) where T : PlcObject
        {
            ArgumentGuard.NotNull(instance, nameof(instance), false);

            ReadNodes(CreateNode(instance));
            return instance;
        }

        /// <summary>
        /// Creates a structure and reads all of its members from the device in one request.
        /// </summary>
        /// <typeparam name="T">The type of the structure.</typeparam>
        /// <returns>The structure read.</returns>
        public T ReadObject<T>() where T : PlcObject, new()
        {
            return ReadObject(new T());
        }

        /// <summary>
        /// Creates a subscription to the alarms and messages of the device; it raises its
        /// <see cref="PlcEventSubscription.EventReceived"/> event when an alarm or message comes and when it goes.
        /// </summary>
        /// <param name="mode">The mode of the subscription.</param>
        /// <returns>The subscription, reading at its <see cref="PlcSubscription.PublishingInterval"/>.</returns>
        public PlcEventSubscription CreateSubscription(PlcSubscriptionMode mode)
        {
            DenyIfIsDisposed();
            DenyIfNotReady();
            return new PlcAlarmSubscription(new PacketClient(this), mode);
        }

        /// <summary>
        /// Writes the value of the specified type (address) to the device.
        /// </summary>
        /// <param name="type">The type (address) to write.</param>
        /// <param name="value">The value; an array for an array type.</param>
        public void WriteValue(PlcType type, object value)
        {
            ArgumentGuard.NotNull(type, nameof(type), false);

            PlcDataNode node = CreateNode(type);
            node.Value = value;
            WriteNodes(node);
        }

        /// <summary>
        /// Writes the value of the specified identity (address or name) as the specified CLR type to the device.
        /// </summary>
        /// <typeparam name="T">The CLR type of the value.</typeparam>
        /// <param name="identity">The address to write.</param>
        /// <param name="value">The value.</param>
        public void WriteValue<T>(PlcIdentity identity, T value)
        {
            ArgumentGuard.NotNull(identity, nameof(identity), false);
            WriteValue(PlcType.Of<T>(identity), value);
        }

        /// <summary>
        /// Writes the value object to the device.
        /// </summary>
        /// <param name="value">The value object; it takes the status of the write.</param>
        public void WriteValue(IPlcValue value)
        {
            ArgumentGuard.NotNull(value, nameof(value), false);
            WriteValues(new[] { value });
        }

        /// <summary>
        /// Writes the elements of an array at the specified address to the device.
        /// </summary>
        /// <typeparam name="T">The CLR type of the elements.</typeparam>
        /// <param name="address">The address of the first element.</param>
        /// <param name="values">The elements.</param>
        public void WriteValues<T>(PlcAddress address, IEnumerable<T> values)
        {
            ArgumentGuard.NotNull(address, nameof(address), false);
            ArgumentGuard.NotNull(values, nameof(values), false);

            T[] items = values.ToArray();
            if (items.Length == 0)
            {
                return;
            }

            WriteValue(PlcType.Of(typeof(T), address, items.Length), items);
        }

        /// <summary>
        /// Writes the elements of an array at the specified address to the device.
        /// </summary>
        /// <typeparam name="T">The CLR type of the elements.</typeparam>
        /// <param name="address">The address of the first element.</param>
        /// <param name="values">The elements.</param>
        public void WriteValues<T>(PlcAddress address, params T[] values)
        {
            WriteValues(address, (IEnumerable<T>)values);
        }

        /// <summary>
        /// Writes the value objects to the device in one request.
        /// </summary>
        /// <param name="values">The value objects; each takes the status of its write.</param>
        public void WriteValues(IEnumerable<IPlcValue> values)
        {
            ArgumentGuard.NotNull(values, nameof(values), true);

            IPlcValue[] items = values.Distinct().ToArray();
            if (items.Length == 0)
            {
                return;
            }

            PlcDataNode[] nodes = items.Select(item => CreateNode(item.Type, item)).ToArray();
            DenyIfIsDisposed();
            DenyIfNotReady();

            using (new PlcConnectionLock(this, items))
            {
                WriteNodeTree(nodes);
            }
        }

        /// <summary>
        /// Writes the value objects to the device in one request.
        /// </summary>
        /// <param name="values">The value objects; each takes the status of its write.</param>
        public void WriteValues(params IPlcValue[] values)
        {
            WriteValues((IEnumerable<IPlcValue>)values);
        }

        /// <summary>
        /// Writes all writable members of the structure to the device in one request.
        /// </summary>
        /// <param name="instance">The structure.</param>
        public void WriteObject(PlcObject instance)
        {
            ArgumentGuard.NotNull(instance, nameof(instance), false);
            WriteNodes(CreateNode(instance));
        }

        /// <summary>Reads the Boolean value of the specified type (address) from the device.</summary>
        public bool ReadBoolean(PlcBooleanType type)
        {
            return ((bool)this.ReadValue((PlcType)type));
        }

        /// <summary>Writes the Boolean value of the specified type (address) to the device.</summary>
        public void WriteBoolean(PlcBooleanType type, bool value)
        {
            this.WriteValue((PlcType)type, value);
        }

        /// <summary>Reads the Boolean values of the specified array type (address) from the device.</summary>
        public bool[] ReadBoolean(PlcBooleanArrayType type)
        {
            return (bool[])this.ReadValue((PlcType)type);
        }

        /// <summary>Writes the Boolean values of the specified array type (address) to the device.</summary>
        public void WriteBoolean(PlcBooleanArrayType type, params bool[] values)
        {
            ArgumentGuard.NotNull(values, nameof(values), false);
            this.WriteValue((PlcType)type, FitArray(values, type.Length));
        }

        /// <summary>Reads the 8-bit unsigned integer value of the specified type (address) from the device.</summary>
        public byte ReadByte(PlcByteType type)
        {
            return ((byte)this.ReadValue((PlcType)type));
        }

        /// <summary>Writes the 8-bit unsigned integer value of the specified type (address) to the device.</summary>
        public void WriteByte(PlcByteType type, byte value)
        {
            this.WriteValue((PlcType)type, value);
        }

        /// <summary>Reads the 8-bit unsigned integer values of the specified array type (address) from the device.</summary>
        public byte[] ReadByte(PlcByteArrayType type)
        {
            return (byte[])this.ReadValue((PlcType)type);
        }

        /// <summary>Writes the 8-bit unsigned integer values of the specified array type (address) to the device.</summary>
        public void WriteByte(PlcByteArrayType type, params byte[] values)
        {
            ArgumentGuard.NotNull(values, nameof(values), false);
            this.WriteValue((PlcType)type, FitArray(values, type.Length));
        }

        /// <summary>Reads the character value of the specified type (address) from the device.</summary>
        public char ReadChar(PlcCharType type)
        {
            return ((char)this.ReadValue((PlcType)type));
        }

        /// <summary>Writes the character value of the specified type (address) to the device.</summary>
        public void WriteChar(PlcCharType type, char value)
        {
            this.WriteValue((PlcType)type, value);
        }

        /// <summary>Reads the character values of the specified array type (address) from the device.</summary>
        public char[] ReadChar(PlcCharArrayType type)
        {
            return (char[])this.ReadValue((PlcType)type);
        }

        /// <summary>Writes the character values of the specified array type (address) to the device.</summary>
        public void WriteChar(PlcCharArrayType type, params char[] values)
        {
            ArgumentGuard.NotNull(values, nameof(values), false);
            this.WriteValue((PlcType)type, FitArray(values, type.Length));
        }

        /// <summary>Reads the 16-bit integer value of the specified type (address) from the device.</summary>
        public short ReadInt16(PlcInt16Type type)
        {
            return ((short)this.ReadValue((PlcType)type));
        }

        /// <summary>Writes the 16-bit integer value of the specified type (address) to the device.</summary>
        public void WriteInt16(PlcInt16Type type, short value)
        {
            this.WriteValue((PlcType)type, value);
        }

        /// <summary>Reads the 16-bit integer values of the specified array type (address) from the device.</summary>
        public short[] ReadInt16(PlcInt16ArrayType type)
        {
            return (short[])this.ReadValue((PlcType)type);
        }

        /// <summary>Writes the 16-bit integer values of the specified array type (address) to the device.</summary>
        public void WriteInt16(PlcInt16ArrayType type, params short[] values)
        {
            ArgumentGuard.NotNull(values, nameof(values), false);
            this.WriteValue((PlcType)type, FitArray(values, type.Length));
        }

        /// <summary>Reads the 32-bit integer value of the specified type (address) from the device.</summary>
        public int ReadInt32(PlcInt32Type type)
        {
            return ((int)this.ReadValue((PlcType)type));
        }

        /// <summary>Writes the 32-bit integer value of the specified type (address) to the device.</summary>
        public void WriteInt32(PlcInt32Type type, int value)
        {
            this.WriteValue((PlcType)type, value);
        }

        /// <summary>Reads the 32-bit integer values of the specified array type (address) from the device.</summary>
        public int[] ReadInt32(PlcInt32ArrayType type)
        {
            return (int[])this.ReadValue((PlcType)type);
        }

        /// <summary>Writes the 32-bit integer values of the specified array type (address) to the device.</summary>
        public void WriteInt32(PlcInt32ArrayType type, params int[] values)
        {
            ArgumentGuard.NotNull(values, nameof(values), false);
            this.WriteValue((PlcType)type, FitArray(values, type.Length));
        }

        /// <summary>Reads the 64-bit integer value of the specified type (address) from the device.</summary>
        public long ReadInt64(PlcInt64Type type)
        {
            return ((long)this.ReadValue((PlcType)type));
        }

        /// <summary>Writes the 64-bit integer value of the specified type (address) to the device.</summary>
        public void WriteInt64(PlcInt64Type type, long value)
        {
            this.WriteValue((PlcType)type, value);
        }

        /// <summary>Reads the 64-bit integer values of the specified array type (address) from the device.</summary>
        public long[] ReadInt64(PlcInt64ArrayType type)
        {
            return (long[])this.ReadValue((PlcType)type);
        }

        /// <summary>Writes the 64-bit integer values of the specified array type (address) to the device.</summary>
        public void WriteInt64(PlcInt64ArrayType type, params long[] values)
        {
            ArgumentGuard.NotNull(values, nameof(values), false);
            this.WriteValue((PlcType)type, FitArray(values, type.Length));
        }

        /// <summary>Reads the 16-bit unsigned integer value of the specified type (address) from the device.</summary>
        [CLSCompliant(false)]
        public ushort ReadUInt16(PlcUInt16Type type)
        {
            return ((ushort)this.ReadValue((PlcType)type));
        }

        /// <summary>Writes the 16-bit unsigned integer value of the specified type (address) to the device.</summary>
        [CLSCompliant(false)]
        public void WriteUInt16(PlcUInt16Type type, ushort value)
        {
            this.WriteValue((PlcType)type, value);
        }

        /// <summary>Reads the 16-bit unsigned integer values of the specified array type (address) from the device.</summary>
        [CLSCompliant(false)]
        public ushort[] ReadUInt16(PlcUInt16ArrayType type)
        {
            return (ushort[])this.ReadValue((PlcType)type);
        }

        /// <summary>Writes the 16-bit unsigned integer values of the specified array type (address) to the device.</summary>
        [CLSCompliant(false)]
        public void WriteUInt16(PlcUInt16ArrayType type, params ushort[] values)
        {
            ArgumentGuard.NotNull(values, nameof(values), false);
            this.WriteValue((PlcType)type, FitArray(values, type.Length));
        }

        /// <summary>Reads the 32-bit unsigned integer value of the specified type (address) from the device.</summary>
        [CLSCompliant(false)]
        public uint ReadUInt32(PlcUInt32Type type)
        {
            return ((uint)this.ReadValue((PlcType)type));
        }

        /// <summary>Writes the 32-bit unsigned integer value of the specified type (address) to the device.</summary>
        [CLSCompliant(false)]
        public void WriteUInt32(PlcUInt32Type type, uint value)
        {
            this.WriteValue((PlcType)type, value);
        }

        /// <summary>Reads the 32-bit unsigned integer values of the specified array type (address) from the device.</summary>
        [CLSCompliant(false)]
        public uint[] ReadUInt32(PlcUInt32ArrayType type)
        {
            return (uint[])this.ReadValue((PlcType)type);
        }

        /// <summary>Writes the 32-bit unsigned integer values of the specified array type (address) to the device.</summary>
        [CLSCompliant(false)]
        public void WriteUInt32(PlcUInt32ArrayType type, params uint[] values)
        {
            ArgumentGuard.NotNull(values, nameof(values), false);
            this.WriteValue((PlcType)type, FitArray(values, type.Length));
        }

        /// <summary>Reads the 64-bit unsigned integer value of the specified type (address) from the device.</summary>
        [CLSCompliant(false)]
        public ulong ReadUInt64(PlcUInt64Type type)
        {
            return ((ulong)this.ReadValue((PlcType)type));
        }

        /// <summary>Writes the 64-bit unsigned integer value of the specified type (address) to the device.</summary>
        [CLSCompliant(false)]
        public void WriteUInt64(PlcUInt64Type type, ulong value)
        {
            this.WriteValue((PlcType)type, value);
        }

        /// <summary>Reads the 64-bit unsigned integer values of the specified array type (address) from the device.</summary>
        [CLSCompliant(false)]
        public ulong[] ReadUInt64(PlcUInt64ArrayType type)
        {
            return (ulong[])this.ReadValue((PlcType)type);
        }

        /// <summary>Writes the 64-bit unsigned integer values of the specified array type (address) to the device.</summary>
        [CLSCompliant(false)]
        public void WriteUInt64(PlcUInt64ArrayType type, params ulong[] values)
        {
            ArgumentGuard.NotNull(values, nameof(values), false);
            this.WriteValue((PlcType)type, FitArray(values, type.Length));
        }

        /// <summary>Reads the single-precision floating-point value (REAL) of the specified type (address) from the device.</summary>
        public float ReadReal(PlcRealType type)
        {
            return ((float)this.ReadValue((PlcType)type));
        }

        /// <summary>Writes the single-precision floating-point value (REAL) of the specified type (address) to the device.</summary>
        public void WriteReal(PlcRealType type, float value)
        {
            this.WriteValue((PlcType)type, value);
        }

        /// <summary>Reads the single-precision floating-point values (REAL) of the specified array type (address) from the device.</summary>
        public float[] ReadReal(PlcRealArrayType type)
        {
            return (float[])this.ReadValue((PlcType)type);
        }

        /// <summary>Writes the single-precision floating-point values (REAL) of the specified array type (address) to the device.</summary>
        public void WriteReal(PlcRealArrayType type, params float[] values)
        {
            ArgumentGuard.NotNull(values, nameof(values), false);
            this.WriteValue((PlcType)type, FitArray(values, type.Length));
        }

        /// <summary>Reads the double-precision floating-point value (LREAL) of the specified type (address) from the device.</summary>
        public double ReadLReal(PlcLRealType type)
        {
            return ((double)this.ReadValue((PlcType)type));
        }

        /// <summary>Writes the double-precision floating-point value (LREAL) of the specified type (address) to the device.</summary>
        public void WriteLReal(PlcLRealType type, double value)
        {
            this.WriteValue((PlcType)type, value);
        }

        /// <summary>Reads the double-precision floating-point values (LREAL) of the specified array type (address) from the device.</summary>
        public double[] ReadLReal(PlcLRealArrayType type)
        {
            return (double[])this.ReadValue((PlcType)type);
        }

        /// <summary>Writes the double-precision floating-point values (LREAL) of the specified array type (address) to the device.</summary>
        public void WriteLReal(PlcLRealArrayType type, params double[] values)
        {
            ArgumentGuard.NotNull(values, nameof(values), false);
            this.WriteValue((PlcType)type, FitArray(values, type.Length));
        }

        /// <summary>Reads the floating-point value stored as REAL of the specified type (address) from the device.</summary>
        public double ReadDouble(PlcDoubleType type)
        {
            return ((double)this.ReadValue((PlcType)type));
        }

        /// <summary>Writes the floating-point value stored as REAL of the specified type (address) to the device.</summary>
        public void WriteDouble(PlcDoubleType type, double value)
        {
            this.WriteValue((PlcType)type, value);
        }

        /// <summary>Reads the floating-point values stored as REAL of the specified array type (address) from the device.</summary>
        public double[] ReadDouble(PlcDoubleArrayType type)
        {
            return (double[])this.ReadValue((PlcType)type);
        }

        /// <summary>Writes the floating-point values stored as REAL of the specified array type (address) to the device.</summary>
        public void WriteDouble(PlcDoubleArrayType type, params double[] values)
        {
            ArgumentGuard.NotNull(values, nameof(values), false);
            this.WriteValue((PlcType)type, FitArray(values, type.Length));
        }

        /// <summary>Reads the string value of the specified type (address) from the device.</summary>
        public string ReadString(PlcStringType type)
        {
            return ((string)this.ReadValue((PlcType)type));
        }

        /// <summary>Writes the string value of the specified type (address) to the device.</summary>
        public void WriteString(PlcStringType type, string value)
        {
            this.WriteValue((PlcType)type, value);
        }

        /// <summary>Reads the date value of the specified type (address) from the device.</summary>
        public DateTime ReadDate(PlcDateType type)
        {
            return ((DateTime)this.ReadValue((PlcType)type));
        }

        /// <summary>Writes the date value of the specified type (address) to the device.</summary>
        public void WriteDate(PlcDateType type, DateTime value)
        {
            this.WriteValue((PlcType)type, value);
        }

        /// <summary>Reads the date and time value (DATE_AND_TIME) of the specified type (address) from the device.</summary>
        public DateTime ReadDateTime(PlcDateTimeType type)
        {
            return ((DateTime)this.ReadValue((PlcType)type));
        }

        /// <summary>Writes the date and time value (DATE_AND_TIME) of the specified type (address) to the device.</summary>
        public void WriteDateTime(PlcDateTimeType type, DateTime value)
        {
            this.WriteValue((PlcType)type, value);
        }

        /// <summary>Reads the date and time value (DTL) of the specified type (address) from the device.</summary>
        public DateTime ReadDateTimeLong(PlcDateTimeLongType type)
        {
            return ((DateTime)this.ReadValue((PlcType)type));
        }

        /// <summary>Writes the date and time value (DTL) of the specified type (address) to the device.</summary>
        public void WriteDateTimeLong(PlcDateTimeLongType type, DateTime value)
        {
            this.WriteValue((PlcType)type, value);
        }

        /// <summary>Reads the time value (TIME) of the specified type (address) from the device.</summary>
        public TimeSpan ReadTime(PlcTimeType type)
        {
            return ((TimeSpan)this.ReadValue((PlcType)type));
        }

        /// <summary>Writes the time value (TIME) of the specified type (address) to the device.</summary>
        public void WriteTime(PlcTimeType type, TimeSpan value)
        {
            this.WriteValue((PlcType)type, value);
        }

        /// <summary>Reads the time of day value of the specified type (address) from the device.</summary>
        public TimeSpan ReadTimeOfDay(PlcTimeOfDayType type)
        {
            return ((TimeSpan)this.ReadValue((PlcType)type));
        }

        /// <summary>Writes the time of day value of the specified type (address) to the device.</summary>
        public void WriteTimeOfDay(PlcTimeOfDayType type, TimeSpan value)
        {
            this.WriteValue((PlcType)type, value);
        }

        /// <summary>Reads the S5 time value of the specified type (address) from the device.</summary>
        public TimeSpan ReadS5Time(PlcS5TimeType type)
        {
            return ((TimeSpan)this.ReadValue((PlcType)type));
        }

        /// <summary>Writes the S5 time value of the specified type (address) to the device.</summary>
        public void WriteS5Time(PlcS5TimeType type, TimeSpan value)
        {
            this.WriteValue((PlcType)type, value);
        }

        /// <summary>Gets the object the connection locks while it works.</summary>
        internal object GetSyncRoot() => this.syncRoot;

        /// <summary>Gets a value indicating whether the connection has been disposed.</summary>
        internal bool IsDisposed() => this.isDisposed;

        /// <summary>When overridden in a derived class, creates the channel to the device.</summary>
        protected abstract PlcDeviceConnectionChannel CreateChannel();

        /// <summary>When overridden in a derived class, reads the values of the nodes from the device.</summary>
        /// <param name="nodes">The nodes (leaves) to read; each takes its value and status.</param>
        /// <returns>The values read.</returns>
        protected abstract IEnumerable<object> ReadNodesCore(IEnumerable<PlcDataNode> nodes);

        /// <summary>When overridden in a derived class, writes the values of the nodes to the device.</summary>
        /// <param name="nodes">The nodes (leaves) to write; each takes its status.</param>
        protected abstract void WriteNodesCore(IEnumerable<PlcDataNode> nodes);

        /// <summary>Closes the channel to the device.</summary>
        protected virtual void CloseCore()
        {
            if (this.channel != null)
            {
                PlcDeviceConnectionChannel current = this.channel;
                this.channel = null;

                this.status.CopyFrom(current.Close());
                current.Dispose();
            }
        }

        /// <summary>Links the channel to the device.</summary>
        protected virtual void ConnectCore()
        {
            if (this.channel != null)
            {
                this.status.CopyFrom(this.channel.Connect());
            }
        }

        /// <summary>Creates the channel to the device and opens it.</summary>
        protected virtual void OpenCore()
        {
            if (this.channel == null)
            {
                this.channel = CreateChannel();
                this.status.CopyFrom(this.channel.Open());
            }
        }

        /// <summary>Creates the data node that reads or writes the specified type.</summary>
        protected virtual PlcDataNode CreateNode(PlcType type)
        {
            ArgumentGuard.NotNull(type, nameof(type), false);
            return new PlcTypeNode(type);
        }

        /// <summary>Creates the data node that reads or writes the specified value object.</summary>
        protected virtual PlcDataNode CreateNode(PlcType type, IPlcValue value)
        {
            ArgumentGuard.NotNull(type, nameof(type), false);
            ArgumentGuard.NotNull(value, nameof(value), false);
            return new PlcValueNode(type, value);
        }

        /// <summary>Creates the data node that reads or writes the members of the specified structure.</summary>
        protected virtual PlcDataNode CreateNode(PlcObject instance)
        {
            ArgumentGuard.NotNull(instance, nameof(instance), false);
            return new PlcObjectNode(instance);
        }

        /// <summary>Throws if the connection has been disposed.</summary>
        protected void DenyIfIsDisposed()
        {
            if (this.isDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
        }

        /// <summary>Throws if the connection is faulted.</summary>
        protected void DenyIfFaulted()
        {
            if (this.state == PlcDeviceConnectionState.Faulted)
            {
                throw new InvalidOperationException(StringTable.GetString(-305632561));
            }
        }

        /// <summary>Throws if the connection is neither opened nor connected.</summary>
        protected void DenyIfNotReady()
        {
            switch (this.state)
            {
                case PlcDeviceConnectionState.Opened:
                case PlcDeviceConnectionState.Connecting:
                case PlcDeviceConnectionState.Connected:
                case PlcDeviceConnectionState.Disconnected:
                    return;
                default:
                    throw new InvalidOperationException(StringTable.GetString(-305632453));
            }
        }

        /// <summary>Closes the connection (unless it is faulted) and marks it disposed.</summary>
        protected virtual void Dispose(bool disposing)
        {
            if (this.isDisposed)
            {
                return;
            }

            if (disposing)
            {
                if (this.state != PlcDeviceConnectionState.Faulted)
                {
                    Close();
                }
                else
                {
                    this.channel?.Dispose();
                    this.channel = null;
                }
            }

            this.isDisposed = true;
        }

        /// <summary>Raises the <see cref="Closed"/> event.</summary>
        protected virtual void OnClosed(EventArgs e)
        {
            this.Closed?.Invoke(this, e);
            PlcNotifications.RaiseConnectionClosed(this);
        }

        /// <summary>Raises the <see cref="Closing"/> event.</summary>
        protected virtual void OnClosing(EventArgs e)
        {
            this.Closing?.Invoke(this, e);
            PlcNotifications.RaiseConnectionClosing(this);
        }

        /// <summary>Raises the <see cref="Connected"/> event.</summary>
        protected virtual void OnConnected(EventArgs e)
        {
            this.Connected?.Invoke(this, e);
            PlcNotifications.RaiseConnectionConnected(this);
        }

        /// <summary>Raises the <see cref="Connecting"/> event.</summary>
        protected virtual void OnConnecting(EventArgs e)
        {
            this.Connecting?.Invoke(this, e);
            PlcNotifications.RaiseConnectionConnecting(this);
        }

        /// <summary>Raises the <see cref="Disconnected"/> event.</summary>
        protected virtual void OnDisconnected(EventArgs e)
        {
            this.Disconnected?.Invoke(this, e);
            PlcNotifications.RaiseConnectionDisconnected(this);
        }

        /// <summary>Raises the <see cref="Faulted"/> event.</summary>
        protected virtual void OnFaulted(EventArgs e)
        {
            this.Faulted?.Invoke(this, e);
            PlcNotifications.RaiseConnectionFaulted(this);
        }

        /// <summary>Raises the <see cref="Opened"/> event.</summary>
        protected virtual void OnOpened(EventArgs e)
        {
            this.Opened?.Invoke(this, e);
            PlcNotifications.RaiseConnectionOpened(this);
        }

        /// <summary>Raises the <see cref="Opening"/> event.</summary>
        protected virtual void OnOpening(EventArgs e)
        {
            this.Opening?.Invoke(this, e);
            PlcNotifications.RaiseConnectionOpening(this);
        }

        /// <summary>Raises the <see cref="StateChanged"/> event.</summary>
        protected virtual void OnStateChanged(PlcDeviceConnectionStateChangedEventArgs e)
        {
            this.StateChanged?.Invoke(this, e);
            PlcNotifications.RaiseConnectionStateChanged(this, e.OldState, e.NewState);
        }

        private static int CheckTimeout(int value)
        {
            if (value < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(value));
            }

            return value;
        }

        private static T[] FitArray<T>(T[] values, int length)
        {
            if (values.Length == length || length < 1)
            {
                return values;
            }

            T[] result = new T[length];
            Array.Copy(values, result, Math.Min(values.Length, length));
            return result;
        }

        private static IEnumerable<PlcDataNode> Leaves(IEnumerable<PlcDataNode> nodes)
        {
            return nodes.SelectMany(node => node.Descendants()).Where(node => !node.HasNodes && node.Type != null && node.Type.TypeCode != PlcTypeCode.Object);
        }

        private static Exception Wrap(Exception exception)
        {
            if (exception is PlcException || exception is ArgumentException || exception is InvalidOperationException || exception is NotSupportedException)
            {
                return exception;
            }

            if (exception is TimeoutException)
            {
                return new PlcException(PlcStatusCode.Timeout, 0, exception);
            }

            if (exception is System.Net.Sockets.SocketException socketException)
            {
                return new PlcException(PlcStatusCode.SocketError, (int)socketException.SocketErrorCode, exception);
            }

            return new PlcException(PlcStatusCode.General, 0, exception);
        }

        private void ReadNodes(params PlcDataNode[] nodes)
        {
            DenyIfIsDisposed();
            DenyIfNotReady();

            using (new PlcConnectionLock(this, nodes))
            {
                ReadNodeTree(nodes);
            }
        }

        private void ReadNodeTree(IEnumerable<PlcDataNode> nodes)
        {
            PlcDataNode[] leaves = Leaves(nodes).Where(node => node.CanRead).ToArray();
            DenyIfNotAddressed(leaves);
            if (leaves.Length != 0)
            {
                ReadNodesCore(leaves).ToArray();
            }
        }

        private void WriteNodes(params PlcDataNode[] nodes)
        {
            DenyIfIsDisposed();
            DenyIfNotReady();

            using (new PlcConnectionLock(this, nodes))
            {
                WriteNodeTree(nodes);
            }
        }

        private void WriteNodeTree(IEnumerable<PlcDataNode> nodes)
        {
            PlcDataNode[] leaves = Leaves(nodes).Where(node => node.CanWrite).ToArray();
            DenyIfNotAddressed(leaves);
            if (leaves.Length != 0)
            {
                WriteNodesCore(leaves);
            }
        }

        // A type named by a symbol instead of an address can't reach the device: it is a bad reference, not a crash.
        private static void DenyIfNotAddressed(PlcDataNode[] leaves)
        {
            PlcDataNode leaf = leaves.FirstOrDefault(node => node.Type.Address == null);
            if (leaf != null)
            {
                throw new PlcException(PlcStatusCode.BadReference, 0, null, leaf.Type);
            }
        }
    }
}
