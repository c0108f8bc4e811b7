/*
 * Models a device event identified by event and instance IDs, with a message, parameters, a state,
 * a device-side timestamp and a local receive time. Code in the assembly updates an existing event
 * in place through CopyFrom or MarkDeleted, and both raise StateChanged only when the state
 * actually differs. Tag is left for callers to attach their own object.
 */
namespace Sinumerik.Advanced;

using System;
using System.Collections.Generic;
using System.Linq;

public abstract class NckEvent
{
    private readonly long eventId;
    private readonly long instanceId;
    private DateTime localTimestamp;
    private readonly string message;
    private IEnumerable<object> parameters;
    private NckEventState state;
    private object tag;
    private DateTime sourceTimestamp;

    public event EventHandler<NckEventStateChangedEventArgs> StateChanged;

    public long EventId => eventId;

    public long InstanceId => instanceId;

    public DateTime LocalTimestamp => localTimestamp;

    public string Message => message;

    public IEnumerable<object> Parameters => parameters;

    public NckEventState State => state;

    public object Tag
    {
        get
        {
            return tag;
        }
        set
        {
            tag = value;
        }
    }

    public DateTime SourceTimestamp => sourceTimestamp;

    private protected NckEvent(long eventId, long instanceId, NckEventState state, DateTime sourceTimestamp, string message, IEnumerable<object> parameters)
    {
        this.eventId = eventId;
        this.instanceId = instanceId;
        this.state = state;
        this.sourceTimestamp = sourceTimestamp;
        // The local time is taken in UTC at construction, independent of the source timestamp
        // passed in.
        localTimestamp = DateTime.UtcNow;
        this.message = message;
        // The parameters are snapshotted into an array; a null sequence makes ToArray throw
        // ArgumentNullException.
        this.parameters = parameters.ToArray();
    }

    internal virtual long GetEventId()
    {
        return EventId;
    }

    internal void MarkDeleted()
    {
        if (state != NckEventState.Deleted)
        {
            NckEventState oldState = state;
            state = NckEventState.Deleted;
            NckEventState newState = state;
            OnStateChanged(new NckEventStateChangedEventArgs(oldState, newState));
        }
    }

    /// <summary>
    /// Takes the state, parameters and both timestamps from another event, while IDs and message
    /// stay as constructed; the parameters are taken by reference here, without the array snapshot
    /// the constructor makes.
    /// </summary>
    internal void CopyFrom(NckEvent value)
    {
        Guard.NotNull(value, StringTable.GetString(-305632514), false);
        NckEventState oldState = state;
        state = value.State;
        parameters = value.Parameters;
        sourceTimestamp = value.SourceTimestamp;
        localTimestamp = value.LocalTimestamp;
        NckEventState newState = state;
        if (oldState != newState)
        {
            OnStateChanged(new NckEventStateChangedEventArgs(oldState, newState));
        }
    }

    protected virtual void OnStateChanged(NckEventStateChangedEventArgs e)
    {
        StateChanged?.Invoke(this, e);
    }
}
