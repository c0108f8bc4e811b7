/*
 * Publishes process-wide notifications about the lifecycle of NckDeviceConnection objects, and
 * lets the host replace how an NC status is turned into an exception. The Raise methods are
 * internal, so only code in this assembly can fire the events. Each Raise method wraps the
 * connection in a new event-args object and invokes the matching static event with a null sender.
 * EvaluateStatusCore tries the shared EvaluateStatus hook first. It falls back to throwing the
 * provider's status exception only when no hook is set or the hook returns false.
 */
using System;

namespace Sinumerik.Advanced
{
    public static class NckNotifications
    {
        /// <summary>
        /// Event data that carries the connection the notification is about, shared by every
        /// lifecycle event except the state change.
        /// </summary>
        public class NckDeviceConnectionEventArgs : EventArgs
        {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private readonly NckDeviceConnection connection;

            public NckDeviceConnectionEventArgs(NckDeviceConnection connection)
            {
                // A null connection is rejected here, so Connection on args built through this
                // constructor is never null.
                Guard.NotNull((object)connection, StringTable.GetString(-305632593), false);
                this.connection = connection;
            }

            public NckDeviceConnection Connection => connection;
        }

        public class NckDeviceConnectionStateChangedEventArgs : NckDeviceConnectionEventArgs
        {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private readonly NckDeviceConnectionState newState;

            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private readonly NckDeviceConnectionState oldState;

            /// <summary>
            /// The base(connection) call runs the null check before either state is stored.
            /// </summary>
            public NckDeviceConnectionStateChangedEventArgs(NckDeviceConnection connection,
                NckDeviceConnectionState oldState, NckDeviceConnectionState newState) : base(connection)
            {
                this.oldState = oldState;
                this.newState = newState;
            }

            public NckDeviceConnectionState NewState => newState;

            public NckDeviceConnectionState OldState => oldState;
        }

        /// <summary>
        /// Static backing field for the hook, shared by every caller in the process; setting it
        /// affects all later status evaluations.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private static EvaluateStatusDelegate evaluateStatus;

        /// <summary>
        /// The events are static, so a subscribed handler and its target object stay reachable
        /// until the handler is explicitly removed.
        /// </summary>
        [field: System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public static event System.EventHandler<NckDeviceConnectionEventArgs> ConnectionClosed;

        [field: System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public static event System.EventHandler<NckDeviceConnectionEventArgs> ConnectionClosing;

        [field: System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public static event System.EventHandler<NckDeviceConnectionEventArgs> ConnectionConnected;

        [field: System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public static event System.EventHandler<NckDeviceConnectionEventArgs> ConnectionConnecting;

        [field: System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public static event System.EventHandler<NckDeviceConnectionEventArgs> ConnectionCreated;

        [field: System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public static event System.EventHandler<NckDeviceConnectionEventArgs> ConnectionDisconnected;

        [field: System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public static event System.EventHandler<NckDeviceConnectionEventArgs> ConnectionFaulted;

        [field: System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public static event System.EventHandler<NckDeviceConnectionEventArgs> ConnectionOpened;

        [field: System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public static event System.EventHandler<NckDeviceConnectionEventArgs> ConnectionOpening;

        [field: System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public static event System.EventHandler<NckDeviceConnectionStateChangedEventArgs> ConnectionStateChanged;

        /// <summary>
        /// There is no locking, so a set simply replaces the hook for every thread that reads it
        /// afterwards.
        /// </summary>
        public static EvaluateStatusDelegate EvaluateStatus
        {
            get { return evaluateStatus; }
            set { evaluateStatus = value; }
        }

        /// <summary>
        /// The hook returns true to mean it has fully handled the provider's status. Returning
        /// false hands the status back to the default throw-on-error check.
        /// </summary>
        public delegate bool EvaluateStatusDelegate(INckStatusProvider provider);

        public static void EvaluateStatusCore(INckStatusProvider provider)
        {
            // Reading the property once into a local means the null check and the call use the
            // same delegate, even if another thread changes the hook in between.
            EvaluateStatusDelegate evaluate = EvaluateStatus;
            // The || short-circuits: a null hook is never invoked, and a hook that returns true
            // skips the default check entirely.
            if (evaluate == null || !evaluate(provider))
            {
                NckStatus status = provider.Status;
                // Any nonzero code is treated as an error. For example, Code 0 returns normally,
                // while Code 5 throws whatever exception the status object supplies.
                if (status.Code != 0)
                    throw status.Exception;
            }
        }

        internal static void RaiseConnectionClosed(NckDeviceConnection connection)
        {
            // The sender is null because the event is static. An exception thrown by a handler
            // propagates to the code that called this Raise method.
            ConnectionClosed?.Invoke(null, new NckDeviceConnectionEventArgs(connection));
        }

        internal static void RaiseConnectionClosing(NckDeviceConnection connection)
        {
            ConnectionClosing?.Invoke(null, new NckDeviceConnectionEventArgs(connection));
        }

        internal static void RaiseConnectionConnected(NckDeviceConnection connection)
        {
            ConnectionConnected?.Invoke(null, new NckDeviceConnectionEventArgs(connection));
        }

        internal static void RaiseConnectionConnecting(NckDeviceConnection connection)
        {
            ConnectionConnecting?.Invoke(null, new NckDeviceConnectionEventArgs(connection));
        }

        internal static void RaiseConnectionCreated(NckDeviceConnection connection)
        {
            ConnectionCreated?.Invoke(null, new NckDeviceConnectionEventArgs(connection));
        }

        internal static void RaiseConnectionDisconnected(NckDeviceConnection connection)
        {
            ConnectionDisconnected?.Invoke(null, new NckDeviceConnectionEventArgs(connection));
        }

        internal static void RaiseConnectionFaulted(NckDeviceConnection connection)
        {
            ConnectionFaulted?.Invoke(null, new NckDeviceConnectionEventArgs(connection));
        }

        internal static void RaiseConnectionOpened(NckDeviceConnection connection)
        {
            ConnectionOpened?.Invoke(null, new NckDeviceConnectionEventArgs(connection));
        }

        internal static void RaiseConnectionOpening(NckDeviceConnection connection)
        {
            ConnectionOpening?.Invoke(null, new NckDeviceConnectionEventArgs(connection));
        }

        internal static void RaiseConnectionStateChanged(NckDeviceConnection connection, NckDeviceConnectionState oldState, NckDeviceConnectionState newState)
        {
            // Old and new state are passed through unchanged, so handlers can compare them to see
            // which transition happened.
            ConnectionStateChanged?.Invoke(null, new NckDeviceConnectionStateChangedEventArgs(connection, oldState, newState));
        }
    }
}
