/*
 * Holds process-wide static subscriber lists for ten connection life-cycle events, plus one
 * status-evaluation callback that library code consults before throwing. Subscribers attach
 * through event accessors that update the backing delegate field with a compare-and-swap retry
 * loop. If another thread adds or removes a handler at the same moment, the loop retries instead
 * of discarding that change. Internal Raise methods snapshot a field, wrap the connection in a
 * fresh event-args object and invoke the handlers with a null sender, since there is no instance
 * to report. EvaluateStatusCore reads the callback once and throws the status exception for a
 * non-success code unless the callback reports the status as handled.
 */
using System;
using System.Diagnostics;
using System.Threading;

#pragma warning disable CS8600, CS8602, CS8603


namespace Simatic.Advanced
{
    /// <summary>
    /// Provides static events that notify about the life cycle of every <see cref="PlcDeviceConnection">PlcDeviceConnection</see>
    /// and a callback that can be set using <see cref="EvaluateStatus">EvaluateStatus</see> for status checking.
    /// </summary>
    public static class PlcNotifications
    {
        #region Events

        /// <summary>
        /// Backing multicast delegate for ConnectionClosed, where null means no subscribers.
        /// Because it is static, one list is shared by every connection in the process. It is
        /// written only through the accessors below and read only by RaiseConnectionClosed.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static EventHandler<PlcDeviceConnectionEventArgs>? connectionClosed;

        /// <summary>
        /// Occurs after a <see cref="PlcDeviceConnection">PlcDeviceConnection</see> has been closed.
        /// </summary>
        public static event EventHandler<PlcDeviceConnectionEventArgs>? ConnectionClosed
        {
            // Adds the handler with a compare-and-swap loop instead of a lock. A plain
            // read-combine-write would let two simultaneous subscriptions start from the same
            // list, and the second write would drop the first handler.
            add
            {
                // Snapshot taken once before the loop. Later passes refresh it from the value
                // CompareExchange returns rather than re-reading the field.
                EventHandler<PlcDeviceConnectionEventArgs>? oldHandler = PlcNotifications.connectionClosed;
                EventHandler<PlcDeviceConnectionEventArgs>? currentHandler;

                // Each pass combines against one fixed snapshot and then tries to publish the
                // result.
                do
                {
                    currentHandler = oldHandler;
                    // Delegate.Combine builds a new delegate and leaves the snapshot untouched.
                    // Combining with null yields the other operand, so the first subscriber
                    // becomes the whole list and adding null changes nothing. Subscribing the same
                    // handler twice appends it twice, so it then runs twice per raise.
                    EventHandler<PlcDeviceConnectionEventArgs>? newHandler = (EventHandler<PlcDeviceConnectionEventArgs>?)Delegate.Combine(currentHandler, value);
                    // CompareExchange stores newHandler only if the field still holds
                    // currentHandler, and it returns whatever the field held. Example: thread A
                    // snapshots list L while thread B publishes L+b. A's exchange then returns L+b
                    // instead of L, so A loops, combines onto L+b and publishes L+b+a.
                    oldHandler = Interlocked.CompareExchange(ref PlcNotifications.connectionClosed, newHandler, currentHandler);
                } while (oldHandler != currentHandler);
            }
            // Mirrors the add accessor but calls Delegate.Remove, retried the same way, so a
            // removal racing with an add keeps both changes.
            remove
            {
                // Starting snapshot for the removal loop, refreshed from CompareExchange on each
                // retry.
                EventHandler<PlcDeviceConnectionEventArgs>? oldHandler = PlcNotifications.connectionClosed;
                EventHandler<PlcDeviceConnectionEventArgs>? currentHandler;

                do
                {
                    currentHandler = oldHandler;
                    // Delegate.Remove drops the last occurrence of value's invocation list. If
                    // value was never subscribed it returns the snapshot unchanged. Removing the
                    // only handler yields null, which makes the matching raise skip handler
                    // invocation entirely.
                    EventHandler<PlcDeviceConnectionEventArgs>? newHandler = (EventHandler<PlcDeviceConnectionEventArgs>?)Delegate.Remove(currentHandler, value);
                    // Publishes the shortened list only if no other thread changed the field since
                    // the snapshot; otherwise the loop repeats with the returned value.
                    oldHandler = Interlocked.CompareExchange(ref PlcNotifications.connectionClosed, newHandler, currentHandler);
                } while (oldHandler != currentHandler);
            }
        }

        /// <summary>
        /// Backing list for ConnectionClosing, read by RaiseConnectionClosing and updated only
        /// through the accessors below.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static EventHandler<PlcDeviceConnectionEventArgs>? connectionClosing;

        /// <summary>
        /// Occurs before a <see cref="PlcDeviceConnection">PlcDeviceConnection</see> is being closed.
        /// </summary>
        public static event EventHandler<PlcDeviceConnectionEventArgs>? ConnectionClosing
        {
            // Same lock-free combine-and-publish loop as ConnectionClosed, but targeting
            // connectionClosing.
            add
            {
                EventHandler<PlcDeviceConnectionEventArgs>? oldHandler = PlcNotifications.connectionClosing;
                EventHandler<PlcDeviceConnectionEventArgs>? currentHandler;

                do
                {
                    currentHandler = oldHandler;
                    EventHandler<PlcDeviceConnectionEventArgs>? newHandler = (EventHandler<PlcDeviceConnectionEventArgs>?)Delegate.Combine(currentHandler, value);
                    oldHandler = Interlocked.CompareExchange(ref PlcNotifications.connectionClosing, newHandler, currentHandler);
                } while (oldHandler != currentHandler);
            }
            // Removal retry loop with the same shape; removing a handler that was never added
            // leaves the list as it is.
            remove
            {
                EventHandler<PlcDeviceConnectionEventArgs>? oldHandler = PlcNotifications.connectionClosing;
                EventHandler<PlcDeviceConnectionEventArgs>? currentHandler;

                do
                {
                    currentHandler = oldHandler;
                    EventHandler<PlcDeviceConnectionEventArgs>? newHandler = (EventHandler<PlcDeviceConnectionEventArgs>?)Delegate.Remove(currentHandler, value);
                    oldHandler = Interlocked.CompareExchange(ref PlcNotifications.connectionClosing, newHandler, currentHandler);
                } while (oldHandler != currentHandler);
            }
        }

        /// <summary>
        /// Backing list for ConnectionConnected; null until the first subscription succeeds.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static EventHandler<PlcDeviceConnectionEventArgs>? connectionConnected;

        /// <summary>
        /// Occurs after a <see cref="PlcDeviceConnection">PlcDeviceConnection</see> has been connected.
        /// </summary>
        public static event EventHandler<PlcDeviceConnectionEventArgs>? ConnectionConnected
        {
            // Subscription loop for ConnectionConnected; an add racing with another add or remove
            // is retried, not lost.
            add
            {
                EventHandler<PlcDeviceConnectionEventArgs>? oldHandler = PlcNotifications.connectionConnected;
                EventHandler<PlcDeviceConnectionEventArgs>? currentHandler;

                do
                {
                    currentHandler = oldHandler;
                    EventHandler<PlcDeviceConnectionEventArgs>? newHandler = (EventHandler<PlcDeviceConnectionEventArgs>?)Delegate.Combine(currentHandler, value);
                    oldHandler = Interlocked.CompareExchange(ref PlcNotifications.connectionConnected, newHandler, currentHandler);
                } while (oldHandler != currentHandler);
            }
            // Removal loop for ConnectionConnected; once the last handler is removed,
            // RaiseConnectionConnected stops allocating event args.
            remove
            {
                EventHandler<PlcDeviceConnectionEventArgs>? oldHandler = PlcNotifications.connectionConnected;
                EventHandler<PlcDeviceConnectionEventArgs>? currentHandler;

                do
                {
                    currentHandler = oldHandler;
                    EventHandler<PlcDeviceConnectionEventArgs>? newHandler = (EventHandler<PlcDeviceConnectionEventArgs>?)Delegate.Remove(currentHandler, value);
                    oldHandler = Interlocked.CompareExchange(ref PlcNotifications.connectionConnected, newHandler, currentHandler);
                } while (oldHandler != currentHandler);
            }
        }

        /// <summary>
        /// Backing list for ConnectionConnecting, shared process-wide like the other event fields.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static EventHandler<PlcDeviceConnectionEventArgs>? connectionConnecting;

        /// <summary>
        /// Occurs before a <see cref="PlcDeviceConnection">PlcDeviceConnection</see> is being connected.
        /// </summary>
        public static event EventHandler<PlcDeviceConnectionEventArgs>? ConnectionConnecting
        {
            // Compare-and-swap add for ConnectionConnecting, identical in logic to the accessors
            // above.
            add
            {
                EventHandler<PlcDeviceConnectionEventArgs>? oldHandler = PlcNotifications.connectionConnecting;
                EventHandler<PlcDeviceConnectionEventArgs>? currentHandler;

                do
                {
                    currentHandler = oldHandler;
                    EventHandler<PlcDeviceConnectionEventArgs>? newHandler = (EventHandler<PlcDeviceConnectionEventArgs>?)Delegate.Combine(currentHandler, value);
                    oldHandler = Interlocked.CompareExchange(ref PlcNotifications.connectionConnecting, newHandler, currentHandler);
                } while (oldHandler != currentHandler);
            }
            remove
            {
                EventHandler<PlcDeviceConnectionEventArgs>? oldHandler = PlcNotifications.connectionConnecting;
                EventHandler<PlcDeviceConnectionEventArgs>? currentHandler;

                do
                {
                    currentHandler = oldHandler;
                    EventHandler<PlcDeviceConnectionEventArgs>? newHandler = (EventHandler<PlcDeviceConnectionEventArgs>?)Delegate.Remove(currentHandler, value);
                    oldHandler = Interlocked.CompareExchange(ref PlcNotifications.connectionConnecting, newHandler, currentHandler);
                } while (oldHandler != currentHandler);
            }
        }

        /// <summary>
        /// Backing list for ConnectionCreated, read only by RaiseConnectionCreated.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static EventHandler<PlcDeviceConnectionEventArgs>? connectionCreated;

        /// <summary>
        /// Occurs after a <see cref="PlcDeviceConnection">PlcDeviceConnection</see> has been created.
        /// </summary>
        public static event EventHandler<PlcDeviceConnectionEventArgs>? ConnectionCreated
        {
            // Subscribing here affects only later RaiseConnectionCreated calls; a raise already
            // under way works from its own snapshot.
            add
            {
                EventHandler<PlcDeviceConnectionEventArgs>? oldHandler = PlcNotifications.connectionCreated;
                EventHandler<PlcDeviceConnectionEventArgs>? currentHandler;

                do
                {
                    currentHandler = oldHandler;
                    EventHandler<PlcDeviceConnectionEventArgs>? newHandler = (EventHandler<PlcDeviceConnectionEventArgs>?)Delegate.Combine(currentHandler, value);
                    oldHandler = Interlocked.CompareExchange(ref PlcNotifications.connectionCreated, newHandler, currentHandler);
                } while (oldHandler != currentHandler);
            }
            remove
            {
                EventHandler<PlcDeviceConnectionEventArgs>? oldHandler = PlcNotifications.connectionCreated;
                EventHandler<PlcDeviceConnectionEventArgs>? currentHandler;

                do
                {
                    currentHandler = oldHandler;
                    EventHandler<PlcDeviceConnectionEventArgs>? newHandler = (EventHandler<PlcDeviceConnectionEventArgs>?)Delegate.Remove(currentHandler, value);
                    oldHandler = Interlocked.CompareExchange(ref PlcNotifications.connectionCreated, newHandler, currentHandler);
                } while (oldHandler != currentHandler);
            }
        }

        /// <summary>
        /// Backing list for ConnectionDisconnected.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static EventHandler<PlcDeviceConnectionEventArgs>? connectionDisconnected;

        /// <summary>
        /// Occurs after a <see cref="PlcDeviceConnection">PlcDeviceConnection</see> has been disconnected.
        /// </summary>
        public static event EventHandler<PlcDeviceConnectionEventArgs>? ConnectionDisconnected
        {
            add
            {
                EventHandler<PlcDeviceConnectionEventArgs>? oldHandler = PlcNotifications.connectionDisconnected;
                EventHandler<PlcDeviceConnectionEventArgs>? currentHandler;

                do
                {
                    currentHandler = oldHandler;
                    EventHandler<PlcDeviceConnectionEventArgs>? newHandler = (EventHandler<PlcDeviceConnectionEventArgs>?)Delegate.Combine(currentHandler, value);
                    oldHandler = Interlocked.CompareExchange(ref PlcNotifications.connectionDisconnected, newHandler, currentHandler);
                } while (oldHandler != currentHandler);
            }
            remove
            {
                EventHandler<PlcDeviceConnectionEventArgs>? oldHandler = PlcNotifications.connectionDisconnected;
                EventHandler<PlcDeviceConnectionEventArgs>? currentHandler;

                do
                {
                    currentHandler = oldHandler;
                    EventHandler<PlcDeviceConnectionEventArgs>? newHandler = (EventHandler<PlcDeviceConnectionEventArgs>?)Delegate.Remove(currentHandler, value);
                    oldHandler = Interlocked.CompareExchange(ref PlcNotifications.connectionDisconnected, newHandler, currentHandler);
                } while (oldHandler != currentHandler);
            }
        }

        /// <summary>
        /// Backing list for ConnectionFaulted; handlers run on whichever thread calls
        /// RaiseConnectionFaulted.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static EventHandler<PlcDeviceConnectionEventArgs>? connectionFaulted;

        /// <summary>
        /// Occurs after a <see cref="PlcDeviceConnection">PlcDeviceConnection</see> has been faulted.
        /// </summary>
        public static event EventHandler<PlcDeviceConnectionEventArgs>? ConnectionFaulted
        {
            add
            {
                EventHandler<PlcDeviceConnectionEventArgs>? oldHandler = PlcNotifications.connectionFaulted;
                EventHandler<PlcDeviceConnectionEventArgs>? currentHandler;

                do
                {
                    currentHandler = oldHandler;
                    EventHandler<PlcDeviceConnectionEventArgs>? newHandler = (EventHandler<PlcDeviceConnectionEventArgs>?)Delegate.Combine(currentHandler, value);
                    oldHandler = Interlocked.CompareExchange(ref PlcNotifications.connectionFaulted, newHandler, currentHandler);
                } while (oldHandler != currentHandler);
            }
            remove
            {
                EventHandler<PlcDeviceConnectionEventArgs>? oldHandler = PlcNotifications.connectionFaulted;
                EventHandler<PlcDeviceConnectionEventArgs>? currentHandler;

                do
                {
                    currentHandler = oldHandler;
                    EventHandler<PlcDeviceConnectionEventArgs>? newHandler = (EventHandler<PlcDeviceConnectionEventArgs>?)Delegate.Remove(currentHandler, value);
                    oldHandler = Interlocked.CompareExchange(ref PlcNotifications.connectionFaulted, newHandler, currentHandler);
                } while (oldHandler != currentHandler);
            }
        }

        /// <summary>
        /// Backing list for ConnectionOpened.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static EventHandler<PlcDeviceConnectionEventArgs>? connectionOpened;

        /// <summary>
        /// Occurs after a <see cref="PlcDeviceConnection">PlcDeviceConnection</see> has been opened.
        /// </summary>
        public static event EventHandler<PlcDeviceConnectionEventArgs>? ConnectionOpened
        {
            add
            {
                EventHandler<PlcDeviceConnectionEventArgs>? oldHandler = PlcNotifications.connectionOpened;
                EventHandler<PlcDeviceConnectionEventArgs>? currentHandler;

                do
                {
                    currentHandler = oldHandler;
                    EventHandler<PlcDeviceConnectionEventArgs>? newHandler = (EventHandler<PlcDeviceConnectionEventArgs>?)Delegate.Combine(currentHandler, value);
                    oldHandler = Interlocked.CompareExchange(ref PlcNotifications.connectionOpened, newHandler, currentHandler);
                } while (oldHandler != currentHandler);
            }
            remove
            {
                EventHandler<PlcDeviceConnectionEventArgs>? oldHandler = PlcNotifications.connectionOpened;
                EventHandler<PlcDeviceConnectionEventArgs>? currentHandler;

                do
                {
                    currentHandler = oldHandler;
                    EventHandler<PlcDeviceConnectionEventArgs>? newHandler = (EventHandler<PlcDeviceConnectionEventArgs>?)Delegate.Remove(currentHandler, value);
                    oldHandler = Interlocked.CompareExchange(ref PlcNotifications.connectionOpened, newHandler, currentHandler);
                } while (oldHandler != currentHandler);
            }
        }

        /// <summary>
        /// Backing list for ConnectionOpening, read by RaiseConnectionOpening.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static EventHandler<PlcDeviceConnectionEventArgs>? connectionOpening;

        /// <summary>
        /// Occurs before a <see cref="PlcDeviceConnection">PlcDeviceConnection</see> is being opened.
        /// </summary>
        public static event EventHandler<PlcDeviceConnectionEventArgs>? ConnectionOpening
        {
            add
            {
                EventHandler<PlcDeviceConnectionEventArgs>? oldHandler = PlcNotifications.connectionOpening;
                EventHandler<PlcDeviceConnectionEventArgs>? currentHandler;

                do
                {
                    currentHandler = oldHandler;
                    EventHandler<PlcDeviceConnectionEventArgs>? newHandler = (EventHandler<PlcDeviceConnectionEventArgs>?)Delegate.Combine(currentHandler, value);
                    oldHandler = Interlocked.CompareExchange(ref PlcNotifications.connectionOpening, newHandler, currentHandler);
                } while (oldHandler != currentHandler);
            }
            remove
            {
                EventHandler<PlcDeviceConnectionEventArgs>? oldHandler = PlcNotifications.connectionOpening;
                EventHandler<PlcDeviceConnectionEventArgs>? currentHandler;

                do
                {
                    currentHandler = oldHandler;
                    EventHandler<PlcDeviceConnectionEventArgs>? newHandler = (EventHandler<PlcDeviceConnectionEventArgs>?)Delegate.Remove(currentHandler, value);
                    oldHandler = Interlocked.CompareExchange(ref PlcNotifications.connectionOpening, newHandler, currentHandler);
                } while (oldHandler != currentHandler);
            }
        }

        /// <summary>
        /// Backing list for the state-change event. It is typed with the derived args class, so its
        /// handlers receive the old and new states as well as the connection.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static EventHandler<PlcDeviceConnectionStateChangedEventArgs>? connectionStateChanged;

        /// <summary>
        /// Occurs after the <see cref="PlcDeviceConnection">PlcDeviceConnection</see> has been changed its state.
        /// </summary>
        public static event EventHandler<PlcDeviceConnectionStateChangedEventArgs>? ConnectionStateChanged
        {
            // Same compare-and-swap add, typed for the state-change args.
            add
            {
                EventHandler<PlcDeviceConnectionStateChangedEventArgs>? oldHandler = PlcNotifications.connectionStateChanged;
                EventHandler<PlcDeviceConnectionStateChangedEventArgs>? currentHandler;

                do
                {
                    currentHandler = oldHandler;
                    // Combine step typed for the state-change delegate, so the cast back yields
                    // the same handler type stored in the field.
                    EventHandler<PlcDeviceConnectionStateChangedEventArgs>? newHandler = (EventHandler<PlcDeviceConnectionStateChangedEventArgs>?)Delegate.Combine(currentHandler, value);
                    oldHandler = Interlocked.CompareExchange(ref PlcNotifications.connectionStateChanged, newHandler, currentHandler);
                } while (oldHandler != currentHandler);
            }
            // Removal loop for the state-change event, retried on contention like the others.
            remove
            {
                EventHandler<PlcDeviceConnectionStateChangedEventArgs>? oldHandler = PlcNotifications.connectionStateChanged;
                EventHandler<PlcDeviceConnectionStateChangedEventArgs>? currentHandler;

                do
                {
                    currentHandler = oldHandler;
                    EventHandler<PlcDeviceConnectionStateChangedEventArgs>? newHandler = (EventHandler<PlcDeviceConnectionStateChangedEventArgs>?)Delegate.Remove(currentHandler, value);
                    oldHandler = Interlocked.CompareExchange(ref PlcNotifications.connectionStateChanged, newHandler, currentHandler);
                } while (oldHandler != currentHandler);
            }
        }

        #endregion
        #region Callbacks

        /// <summary>
        /// Single callback slot rather than an event. Assigning the property replaces whatever
        /// callback was there, and assigning null restores the default of throwing on any failed
        /// status.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static EvaluateStatusDelegate? evaluateStatus;

        /// <summary>
        /// Represents the method that will be called to evaluate the status of an operation.
        /// </summary>
        /// <param name="provider">The status information.</param>
        /// <returns><see langword="true"/> if the status has been handled and no exception is to be thrown;
        /// otherwise, <see langword="false"/>.</returns>
        public delegate Boolean EvaluateStatusDelegate(IPlcStatusProvider provider);

        /// <summary>
        /// Gets or sets the callback <see cref="EvaluateStatusDelegate">method</see> that will be called by <see cref="EvaluateStatusCore">EvaluateStatusCore</see>.
        /// </summary>
        public static EvaluateStatusDelegate? EvaluateStatus
        {
            get { return PlcNotifications.evaluateStatus; }
            // Plain field assignment with no compare-and-swap loop. The next EvaluateStatusCore
            // call reads whatever value the field holds at that moment.
            set { PlcNotifications.evaluateStatus = value; }
        }

        #endregion


        #region Methods

        /// <summary>
        /// Calls the <see cref="EvaluateStatus">EvaluateStatus</see> delegate, if any. If there is no delegate or the
        /// delegate returned <see langword="false"/> and the <see cref="PlcStatus">PlcStatus</see> <c>Code</c> is a failure,
        /// the exception of the status is thrown.
        /// </summary>
        /// <param name="provider">The status information.</param>
        public static void EvaluateStatusCore(IPlcStatusProvider provider)
        {
            // Read once into a local, so the null check and the call use the same delegate even if
            // the property is reassigned meanwhile.
            EvaluateStatusDelegate? callback = PlcNotifications.evaluateStatus;

            // With no callback, the status is checked directly. With a callback, it is invoked
            // first; returning true skips the check entirely, so even a failed status is not
            // thrown. An exception thrown by the callback itself propagates to the caller
            // unchanged.
            if (callback == null || !callback(provider))
            {
                // Reached only when no callback is set or the callback returned false.
                PlcStatus status = provider.Status;

                // Only Success passes. Example: the callback returns false and the code is
                // Success, so the method returns quietly. With no callback and any other code, the
                // status exception is thrown.
                if (status.Code != PlcStatusCode.Success)
                {
                    // Throws the exception instance the status carries. Rethrowing an existing
                    // object this way records the stack trace from this point.
                    throw status.Exception;
                }
            }
        }

        #endregion


        #region Nested Types

        /// <summary>
        /// Provides data for the notification events relating to a <see cref="PlcDeviceConnection">PlcDeviceConnection</see>.
        /// </summary>
        public class PlcDeviceConnectionEventArgs : EventArgs
        {
            #region Fields

            /// <summary>
            /// The connection the event reports on. It is assigned only in the constructor, and no
            /// setter exists, so it is fixed for the lifetime of the args object.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private PlcDeviceConnection connection;

            #endregion


            #region Initialization

            /// <summary>
            /// Initializes a new instance of the <see cref="PlcDeviceConnectionEventArgs">PlcDeviceConnectionEventArgs</see> class.
            /// </summary>
            /// <param name="connection">The <see cref="PlcDeviceConnection">PlcDeviceConnection</see> associated with this event.</param>
            /// <exception cref="ArgumentNullException"/>
            public PlcDeviceConnectionEventArgs(PlcDeviceConnection connection)
            {
                // A null connection is rejected before it is stored. Because a new args object is
                // built on every raise that has subscribers, this check runs on each of those
                // raises.
                ArgumentGuard.NotNull(connection, StringTable.GetString(-305632593), false);
                // Stored only after the guard passes, so Connection returns the non-null value the
                // constructor received.
                this.connection = connection;
            }

            #endregion


            #region Properties

            /// <summary>
            /// Gets the <see cref="PlcDeviceConnection">PlcDeviceConnection</see> associated with this event.
            /// </summary>
            public PlcDeviceConnection Connection
            {
                get { return this.connection; }
            }

            #endregion
        }

        /// <summary>
        /// Provides data for the event used when the connection state of a <see cref="PlcDeviceConnection">PlcDeviceConnection</see>
        /// changes.
        /// </summary>
        public class PlcDeviceConnectionStateChangedEventArgs : PlcDeviceConnectionEventArgs
        {
            #region Fields

            /// <summary>
            /// Set only by the constructor; there is no check that it differs from oldState.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private PlcDeviceConnectionState newState;
            /// <summary>
            /// Companion to newState, recording the state before the change; set only in the
            /// constructor.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private PlcDeviceConnectionState oldState;

            #endregion


            #region Initialization

            /// <summary>
            /// Initializes a new instance of the <see cref="PlcDeviceConnectionStateChangedEventArgs">PlcDeviceConnectionStateChangedEventArgs</see> class.
            /// </summary>
            /// <param name="connection">The <see cref="PlcDeviceConnection">PlcDeviceConnection</see> associated with this event.</param>
            /// <param name="oldState">The old <see cref="PlcDeviceConnectionState">PlcDeviceConnectionState</see> of the connection.</param>
            /// <param name="newState">The new <see cref="PlcDeviceConnectionState">PlcDeviceConnectionState</see> of the connection.</param>
            /// <exception cref="ArgumentNullException"/>
            public PlcDeviceConnectionStateChangedEventArgs(PlcDeviceConnection connection,
                                                            PlcDeviceConnectionState oldState, PlcDeviceConnectionState newState)
                : base(connection)
            {
                // The base constructor has already rejected a null connection before these
                // assignments run. The states are stored exactly as passed, even if they are
                // equal.
                this.oldState = oldState;
                this.newState = newState;
            }

            #endregion


            #region Properties

            /// <summary>
            /// Gets the new <see cref="PlcDeviceConnectionState">PlcDeviceConnectionState</see> associated with this event.
            /// </summary>
            public PlcDeviceConnectionState NewState
            {
                get { return this.newState; }
            }

            /// <summary>
            /// Gets the old <see cref="PlcDeviceConnectionState">PlcDeviceConnectionState</see> associated with this event.
            /// </summary>
            public PlcDeviceConnectionState OldState
            {
                get { return this.oldState; }
            }

            #endregion
        }

        #endregion


        #region Raising Events

        /// <summary>
        /// Raise helper for ConnectionClosed. It is internal, so subscribers outside this assembly
        /// can listen but cannot trigger the event.
        /// </summary>
        internal static void RaiseConnectionClosed(PlcDeviceConnection connection)
        {
            // Local copy of the field. The accessors may swap the field at any time, and the copy
            // fixes which handlers this raise runs; a handler added mid-raise waits for the next
            // one.
            EventHandler<PlcDeviceConnectionEventArgs>? handler = PlcNotifications.connectionClosed;

            // With no subscribers, no args object is built, so the connection's null check is
            // skipped on this path.
            if (handler != null)
            {
                // The sender is null because the event is static, so handlers must use the args to
                // find the connection. Handlers run synchronously in subscription order on the
                // calling thread, and an exception from one stops the rest and propagates out of
                // this method.
                handler(null, new PlcDeviceConnectionEventArgs(connection));
            }
        }

        internal static void RaiseConnectionClosing(PlcDeviceConnection connection)
        {
            // Snapshot of the ConnectionClosing list, taken for the same reason as in
            // RaiseConnectionClosed.
            EventHandler<PlcDeviceConnectionEventArgs>? handler = PlcNotifications.connectionClosing;

            if (handler != null)
            {
                // A fresh args object is built per raise, so handlers never share an instance
                // across raises.
                handler(null, new PlcDeviceConnectionEventArgs(connection));
            }
        }

        internal static void RaiseConnectionConnected(PlcDeviceConnection connection)
        {
            // Snapshot of the ConnectionConnected list; a concurrent unsubscribe cannot turn it
            // null between the check and the call.
            EventHandler<PlcDeviceConnectionEventArgs>? handler = PlcNotifications.connectionConnected;

            if (handler != null)
            {
                handler(null, new PlcDeviceConnectionEventArgs(connection));
            }
        }

        internal static void RaiseConnectionConnecting(PlcDeviceConnection connection)
        {
            // Snapshot of the ConnectionConnecting list.
            EventHandler<PlcDeviceConnectionEventArgs>? handler = PlcNotifications.connectionConnecting;

            if (handler != null)
            {
                handler(null, new PlcDeviceConnectionEventArgs(connection));
            }
        }

        internal static void RaiseConnectionCreated(PlcDeviceConnection connection)
        {
            // Snapshot of the ConnectionCreated list.
            EventHandler<PlcDeviceConnectionEventArgs>? handler = PlcNotifications.connectionCreated;

            if (handler != null)
            {
                // Passing a null connection throws from the args constructor here, but only when
                // at least one handler is subscribed.
                handler(null, new PlcDeviceConnectionEventArgs(connection));
            }
        }

        internal static void RaiseConnectionDisconnected(PlcDeviceConnection connection)
        {
            // Snapshot of the ConnectionDisconnected list.
            EventHandler<PlcDeviceConnectionEventArgs>? handler = PlcNotifications.connectionDisconnected;

            if (handler != null)
            {
                handler(null, new PlcDeviceConnectionEventArgs(connection));
            }
        }

        internal static void RaiseConnectionFaulted(PlcDeviceConnection connection)
        {
            // Snapshot of the ConnectionFaulted list; a handler that throws here stops the
            // remaining handlers and surfaces to the caller.
            EventHandler<PlcDeviceConnectionEventArgs>? handler = PlcNotifications.connectionFaulted;

            if (handler != null)
            {
                handler(null, new PlcDeviceConnectionEventArgs(connection));
            }
        }

        internal static void RaiseConnectionOpened(PlcDeviceConnection connection)
        {
            // Snapshot of the ConnectionOpened list.
            EventHandler<PlcDeviceConnectionEventArgs>? handler = PlcNotifications.connectionOpened;

            if (handler != null)
            {
                handler(null, new PlcDeviceConnectionEventArgs(connection));
            }
        }

        internal static void RaiseConnectionOpening(PlcDeviceConnection connection)
        {
            // Snapshot of the ConnectionOpening list.
            EventHandler<PlcDeviceConnectionEventArgs>? handler = PlcNotifications.connectionOpening;

            if (handler != null)
            {
                handler(null, new PlcDeviceConnectionEventArgs(connection));
            }
        }

        /// <summary>
        /// The only raise helper that takes extra data. It forwards oldState and newState unchanged
        /// into the derived args.
        /// </summary>
        internal static void RaiseConnectionStateChanged(PlcDeviceConnection connection, PlcDeviceConnectionState oldState, PlcDeviceConnectionState newState)
        {
            // Snapshot of the state-change list, typed for the derived args.
            EventHandler<PlcDeviceConnectionStateChangedEventArgs>? handler = PlcNotifications.connectionStateChanged;

            if (handler != null)
            {
                // Builds the derived args, whose base constructor applies the same null check on
                // the connection before the states are stored.
                handler(null, new PlcDeviceConnectionStateChangedEventArgs(connection, oldState, newState));
            }
        }

        #endregion
    }
}
