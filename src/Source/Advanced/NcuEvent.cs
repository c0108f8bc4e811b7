using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using static System.String;

namespace Sinumerik.Advanced
{
    /// <summary>
    /// Represents a NCU event, making available event data as well as its operational actions.
    /// </summary>
    [DebuggerDisplay("EventID={EventId}, Message={Message}")]
    public abstract class NcuEvent
    {
        /// <summary>
        /// Event identifiers that IsSystemError treats as system errors. They are matched exactly,
        /// not as ranges.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly long[]
                systemErrorIds = new long[] { 1000, 1001, 1002, 1003, 1005, 1010, 1011, 1012, 1013, 1014, 1015, 1016, 1017, 1018, 1019, 1160 };

        /// <summary>
        /// Filled lazily by GetConfiguration from EventId. It stays null until first read, and also
        /// while no configuration is found.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private EventConfiguration configuration;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private NcuEventState state;

        /// <summary>
        /// Backing delegate for StateChanged. The add and remove accessors replace it only through
        /// CompareExchange.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private EventHandler<NcuEventStateChangedEventArgs> stateChanged;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private NcuEventAreaInfo area;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private long eventId;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private long instanceId;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime localTimestamp;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private String message;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IEnumerable<Object> parameters;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private NcuEventSource source;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Object tag;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime sourceTimestamp;

        /// <summary>
        /// Initializes a new instance of the <see cref="NcuEvent"/> class.
        /// </summary>
        /// <param name="eventId">The event identifier.</param>
        /// <param name="instanceId">The event instance identifier.</param>
        /// <param name="state">The event state.</param>
        /// <param name="sourceTimestamp">The event timestamp from system source (e.g. Active NC).</param>
        /// <param name="localTimestamp">The event timestamp from local source (e.g. Runtime NCU).</param>
        /// <param name="message">The event message, localized.</param>
        /// <param name="parameters">The event parameters.</param>
        protected NcuEvent(Int64 eventId, Int64 instanceId, NcuEventState state, DateTime sourceTimestamp, DateTime localTimestamp, String message, IEnumerable<Object> parameters)
        {
            SetEventId(eventId);
            SetInstanceId(instanceId);
            // Nck is the fallback source. It and a null Area remain when TryClassify does not
            // recognise the identifier.
            SetSource(NcuEventSource.Nck);
            // Raises StateChanged when state differs from the field's default value. No handler
            // can be attached yet, but an OnStateChanged override runs before the derived
            // constructor body.
            SetState(state);
            NcuEventSource? eventSource;
            NcuEventArea? eventArea;
            Int64? minEventId, maxEventId;
            // On success all four out values are used with .Value, so a successful classification
            // must set every one of them.
            if (NcuEventRanges.TryClassify(eventId, out eventSource, out eventArea, out minEventId, out maxEventId))
            {
                SetArea(new NcuEventAreaInfo(eventArea.Value, minEventId.Value, maxEventId.Value));
                SetSource(eventSource.Value);
            }
            SetSourceTimestamp(sourceTimestamp);
            SetLocalTimestamp(localTimestamp);
            SetMessage(message);
            // Snapshot into a read-only list, so later changes to the caller's sequence do not
            // show. A null sequence throws ArgumentNullException from ToList.
            SetParameters(parameters.ToList().AsReadOnly());
        }

        /// <summary>
        /// Occurs when the state of an event changes.
        /// </summary>
        public event EventHandler<NcuEventStateChangedEventArgs> StateChanged
        {
            add
            {
                EventHandler<NcuEventStateChangedEventArgs> handler = stateChanged;
                EventHandler<NcuEventStateChangedEventArgs> assumed;

                // Lock-free add: it retries until no other thread has swapped the delegate between
                // the read and the exchange, so concurrent subscriptions are not lost.
                do
                {
                    assumed = handler;
                    EventHandler<NcuEventStateChangedEventArgs> combined = (EventHandler<NcuEventStateChangedEventArgs>)Delegate.Combine(assumed, value);
                    handler = Interlocked.CompareExchange(ref stateChanged, combined, assumed);
                }
                while (handler != assumed);
            }
            remove
            {
                EventHandler<NcuEventStateChangedEventArgs> handler = stateChanged;
                EventHandler<NcuEventStateChangedEventArgs> assumed;

                // Same retry loop for removal. Removing a handler that was never added leaves the
                // delegate unchanged.
                do
                {
                    assumed = handler;
                    EventHandler<NcuEventStateChangedEventArgs> combined = (EventHandler<NcuEventStateChangedEventArgs>)Delegate.Remove(assumed, value);
                    handler = Interlocked.CompareExchange(ref stateChanged, combined, assumed);
                }
                while (handler != assumed);
            }
        }

        /// <summary>
        /// Gets the event operational actions.
        /// </summary>
        public NcuEventActions Actions => GetConfiguration()?.GetActions() ?? NcuEventActions.None;

        /// <summary>
        /// Gets information about the event area.
        /// </summary>
        public NcuEventAreaInfo Area => area;

        /// <summary>
        /// Gets any additional operational actions available for current event.
        /// </summary>
        public NcuEventClearance Clearance => GetConfiguration()?.GetClearance() ?? NcuEventClearance.None;

        /// <summary>
        /// Gets the event identifier.
        /// </summary>
        public Int64 EventId => eventId;

        /// <summary>
        /// Gets the infeed actions available for current event.
        /// </summary>
        public SinamicsEventActions InfeedActions => GetConfiguration()?.GetInfeedActions() ?? SinamicsEventActions.None;

        /// <summary>
        /// Gets the event instance identifier.
        /// </summary>
        public Int64 InstanceId => instanceId;

        /// <summary>
        /// Gets event timestamp from local source (e.g. Runtime NCU).
        /// </summary>
        public DateTime LocalTimestamp => localTimestamp;

        /// <summary>
        /// Gets the event message, localized.
        /// </summary>
        public String Message => message;

        /// <summary>
        /// Gets the event parameters.
        /// </summary>
        public IEnumerable<Object> Parameters => parameters;

        /// <summary>
        /// Gets the servo actions available for current event.
        /// </summary>
        public SinamicsEventActions ServoActions => GetConfiguration()?.GetServoActions() ?? SinamicsEventActions.None;

        /// <summary>
        /// Gets the event source.
        /// </summary>
        public NcuEventSource Source => source;

        /// <summary>
        /// Gets the event stop modes available for current event.
        /// </summary>
        public NcuEventStopModes StopModes => GetConfiguration()?.GetStopModes() ?? NcuEventStopModes.None;

        /// <summary>
        /// Gets the event state.
        /// </summary>
        public NcuEventState State => state;

        /// <summary>
        /// Gets or sets an arbitrary object value that can be used to store custom information about this instance.
        /// </summary>
        /// <returns>
        /// An <see cref="T:System.Object" /> instance that is to be associated with this instance.
        /// </returns>
        public Object Tag
        {
            get => tag;
            set => tag = value;
        }

        /// <summary>
        /// Gets event timestamp from system source (e.g. Active NC).
        /// </summary>
        public DateTime SourceTimestamp => sourceTimestamp;

        /// <summary>
        /// Gets the vector actions available for current event.
        /// </summary>
        public SinamicsEventActions VectorActions => GetConfiguration()?.GetVectorActions() ?? SinamicsEventActions.None;

        private void SetArea(NcuEventAreaInfo value)
        {
            area = value;
        }

        private void SetEventId(Int64 value)
        {
            eventId = value;
        }

        private void SetInstanceId(Int64 value)
        {
            instanceId = value;
        }

        private void SetLocalTimestamp(DateTime value)
        {
            localTimestamp = value;
        }

        private void SetMessage(String value)
        {
            message = value;
        }

        private void SetParameters(IEnumerable<Object> value)
        {
            parameters = value;
        }

        private void SetSource(NcuEventSource value)
        {
            source = value;
        }

        private void SetState(NcuEventState value)
        {
            // Assigning the current state again raises nothing.
            if (state != value)
            {
                // The old value is captured before assignment so the event args carry both old and
                // new state.
                NcuEventState before = state;
                state = value;
                OnStateChanged(new NcuEventStateChangedEventArgs(before, state));
            }
        }

        private void SetSourceTimestamp(DateTime value)
        {
            sourceTimestamp = value;
        }

        private EventConfiguration GetConfiguration()
        {
            // A null result is not cached, so Find runs again on every access for identifiers
            // without configuration. There is no synchronisation, so concurrent first readers may
            // each call Find.
            if (configuration == null)
            {
                configuration = EventConfiguration.Find(EventId);
            }

            return configuration;
        }

        /// <summary>
		/// Determines whether an <see cref="NcuEvent"/> is a system error.
		/// </summary>
		/// <param name="eventData">The event data.</param>
		/// <returns><see langword="true"/> if the specified <see cref="NcuEvent"/> is a system error; 
		/// otherwise <see langword="false"/>.</returns>
        public static Boolean IsSystemError(NcuEvent eventData)
        {
            Guard.NotNull(eventData, StringTable.GetString(-305558721));
            return systemErrorIds.Contains(eventData.EventId);
        }

        internal void MarkDeleted()
        {
            // StateChanged fires only on the first transition to Deleted. Later calls do nothing.
            if (State != NcuEventState.Deleted)
            {
                SetState(NcuEventState.Deleted);
            }
        }

        internal void CopyFrom(NcuEvent other)
        {
            // State is copied last so StateChanged handlers see the other copied values already in
            // place. Parameters are shared by reference. Tag and the cached configuration are not
            // copied.
            SetEventId(other.EventId);
            SetInstanceId(other.InstanceId);
            SetSourceTimestamp(other.SourceTimestamp);
            SetLocalTimestamp(other.LocalTimestamp);
            SetArea(other.Area);
            SetSource(other.Source);
            SetParameters(other.Parameters);
            SetMessage(other.Message);
            SetState(other.State);
        }

        /// <summary>
        /// Raises the <see cref="StateChanged"/> event.
        /// </summary>
        /// <param name="e">The <see cref="NcuEventStateChangedEventArgs"/> 
		/// instance containing the event data.</param>
        protected virtual void OnStateChanged(NcuEventStateChangedEventArgs e)
        {
            // A local copy means a concurrent unsubscribe between the null check and the call
            // cannot make it invoke null.
            EventHandler<NcuEventStateChangedEventArgs> handler = stateChanged;

            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
