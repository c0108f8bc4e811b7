/*
 * Merges the events of the PLC and NCK child subscriptions into one EventReceived stream of
 * NcuMessage and NcuAlarm objects. Handlers on the children are attached after
 * base.ReplaceSubscriptions and detached before it, on dispose and on unsubscribe. Each child
 * event gets an NcuEventState and a message text from Owner.GetEventMessage, then passes a
 * per-source filter keyed by instance id. A Created event is raised once and tracked, later
 * Acknowledged or Deleted events update and raise the tracked object, and Deleted drops it.
 * ActivateChildren raises every still-tracked event as deleted and empties the filters.
 */
using Simatic;
using Simatic.Advanced;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Sinumerik.Advanced
{
/// <summary>
/// Provides access to the events and messages of a Sinumerik NCU device.
/// </summary>
public class NcuEventSubscription : NcuSubscription
{
#region Private Fields
//=======================================================================
//                                                            Private Fields

[DebuggerBrowsable(DebuggerBrowsableState.Never)]
private readonly Dictionary<NcuEventSource, Dictionary<Int64, NcuEvent>> _eventFilters;
/// <summary>
/// Guards the two dictionaries themselves; each inner filter dictionary has its own lock in
/// _eventFiltersLocks.
/// </summary>
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
private readonly Object                                                  _eventFiltersLock;
/// <summary>
/// Gets an entry for a source in the same locked step that adds its filter, so every key of
/// _eventFilters has a lock here.
/// </summary>
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
private readonly Dictionary<NcuEventSource, Object>                      _eventFiltersLocks;
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
private NcuEventReceivedEventHandler                                     _eventReceived;

//                                                            Private Fields
//-----------------------------------------------------------------------
#endregion
#region Constructors
//=======================================================================
//                                                              Constructors

internal NcuEventSubscription(
		SinumerikClient       client,
		NcuSubscriptionMode   subscriptionMode)
: base(client, subscriptionMode)
{
	_eventFilters        = new Dictionary<NcuEventSource, Dictionary<Int64, NcuEvent>>();
	_eventFiltersLock    = new Object();
	_eventFiltersLocks   = new Dictionary<NcuEventSource, Object>();

	NckTrace.VerboseCall<NcuEventSubscription>();
}

//                                                              Constructors
//-----------------------------------------------------------------------
#endregion
#region Public Members
//=======================================================================
//                                                               Public Members

/// <summary>Occurs when an event is received.</summary>
public event NcuEventReceivedEventHandler EventReceived
{
	// Lock-free add: combine with a snapshot and publish only if the field still holds that
	// snapshot, retrying when another thread changed it in between.
	add
	{
		// Thread-safe adding
		NcuEventReceivedEventHandler localEventReceived;
		NcuEventReceivedEventHandler updatedEventReceived;
		do
		{
			localEventReceived   = _eventReceived;
			updatedEventReceived = (NcuEventReceivedEventHandler)
					MulticastDelegate.Combine(localEventReceived, value);
		} while (!Object.ReferenceEquals(
				System.Threading.Interlocked.CompareExchange(
						ref _eventReceived,
						updatedEventReceived,
						localEventReceived),
				localEventReceived));
	}
	// Same compare-and-swap retry as add, using Remove.
	remove
	{
		// Thread-safe removing
		NcuEventReceivedEventHandler localEventReceived;
		NcuEventReceivedEventHandler updatedEventReceived;
		do
		{
			localEventReceived   = _eventReceived;
			updatedEventReceived = (NcuEventReceivedEventHandler)
					MulticastDelegate.Remove(localEventReceived, value);
		} while (!Object.ReferenceEquals(
				System.Threading.Interlocked.CompareExchange(
						ref _eventReceived,
						updatedEventReceived,
						localEventReceived),
				localEventReceived));
	}
}

#endregion
#region Abstract-base implementations
//=======================================================================
//                                                   Abstract-base implementations

internal override void ReplaceSubscriptions(
		IEnumerable<PlcSubscription> plcSubscriptions,
		IEnumerable<NckSubscription> nckSubscriptions)
{
	// Unregister event handlers
	RemoveSourceChanged();

	// Detaching first and attaching after keeps handlers only on the new child set, with none left
	// on replaced children.
	base.ReplaceSubscriptions(plcSubscriptions, nckSubscriptions);

	// Register event handlers
	AddSourceChanged();
}

/// <summary>Releases the unmanaged resources used by this class
/// and optionally releases the managed resources.</summary>
protected override void Dispose(Boolean disposing)
{
	if (disposing)
	{
		RemoveSourceChanged();
	}

	base.Dispose(disposing);
}

#endregion
#region Extended-interface implementations
//=======================================================================
//                                                Extended-interface implementations

/// <summary>Raises the <see cref="EventReceived"/> event.</summary>
protected virtual void OnEventReceived(NcuEventReceivedEventArgs e)
{
	// Reading the field once means a concurrent removal to null cannot cause a null invocation.
	var callback = _eventReceived;
	if (callback != null)
		callback(this, e);
}

/// <summary>
/// Releases all resources used by the current instance of the <see cref="NcuEventSubscription"/> class
/// and calls <see cref="NcuSubscription.Unsubscribe"/>.
/// </summary>
protected override void UnsubscribeCore()
{
	RemoveSourceChanged();
	base.UnsubscribeCore();
}

internal override void ActivateChildren()
{
	base.ActivateChildren();

	// The outer lock is held while RaiseAndClear takes each per-source lock.
	lock (_eventFiltersLock)
		RaiseAndClear(_eventFilters);
}

/// <summary>
/// Marks each tracked event deleted and raises it, then empties all filters, so later Created
/// events with the same instance ids are raised again.
/// </summary>
internal void RaiseAndClear(Dictionary<NcuEventSource, Dictionary<Int64, NcuEvent>> eventFilters)
{
	foreach (var eventFilterPair in eventFilters)
	lock (_eventFiltersLocks[eventFilterPair.Key])
	foreach (var ncuEvent    in eventFilterPair.Value.Values)
	{
		ncuEvent.MarkDeleted();
		OnEventReceived(new NcuEventReceivedEventArgs(ncuEvent));
	}

	eventFilters.Clear();
}

//                                                Extended-interface implementations
//-----------------------------------------------------------------------
#endregion

private void AddSourceChanged()
{
	lock (SyncRoot)
	{
		foreach(var plcEventSubscription in GetPlcSubscriptions().OfType<PlcEventSubscription>())
			plcEventSubscription.EventReceived += plcEventSubscription_EventReceived;

		foreach (var nckEventSubscription in GetNckSubscriptions().OfType<NckEventSubscription>())
			nckEventSubscription.EventReceived += nckEventSubscription_EventReceived;
	}
}

private void RemoveSourceChanged()
{
	lock (SyncRoot)
	{
		foreach(var plcEventSubscription in GetPlcSubscriptions().OfType<PlcEventSubscription>())
			plcEventSubscription.EventReceived -= plcEventSubscription_EventReceived;

		foreach (var nckEventSubscription in GetNckSubscriptions().OfType<NckEventSubscription>())
			nckEventSubscription.EventReceived -= nckEventSubscription_EventReceived;
	}
}

/// <summary>
/// Combines the looked-up text with the source message. A lookup of "Text:" with message "M" gives
/// "Text : M"; when either part is null or empty only the other is returned, and a negative id
/// skips the lookup.
/// </summary>
private String GetMessage(Int64 eventId, String message, IEnumerable<Object> parameters)
{
	String result = null;
	if (eventId >= 0)
		result = Owner.GetEventMessage(eventId, parameters.ToArray());
	// Trailing colons are cut so the " : " joiner does not double them.
	if (result != null)
		result = result.Trim().TrimEnd(':');

	if (string.IsNullOrEmpty(result))
		return message;
	if (string.IsNullOrEmpty(message))
		return result;

	return result + " : " + message;
}

private void nckEventSubscription_EventReceived(
		Object                     sender,
		NckEventReceivedEventArgs  e)
{
	var source     = e.Event;
	var eventState = NcuEventState.Created;
	// NCK events have only two outcomes here: Deleted, or Created for every other state.
	if (source.State == NckEventState.Deleted)
		eventState = NcuEventState.Deleted;

	var message = GetMessage(source.EventId, source.Message, source.Parameters);

	if (source is NckMessage)
		OnEventReceived(
				new NcuMessage(
						source.EventId,
						source.InstanceId,
						eventState,
						source.SourceTimestamp,
						source.LocalTimestamp,
						message,
						source.Parameters));
	else
		OnEventReceived(
				new NcuAlarm(
						source.EventId,
						source.InstanceId,
						eventState,
						source.SourceTimestamp,
						source.LocalTimestamp,
						message,
						source.Parameters));
}

private void plcEventSubscription_EventReceived(
		Object                     sender,
		PlcEventReceivedEventArgs  e)
{
	var source     = e.Event;
	var eventState = NcuEventState.Created;
	// PLC events may also map to Acknowledged; any other state becomes Created.
	if (source.State == PlcEventState.Acknowledged)
		eventState = NcuEventState.Acknowledged;
	else if (source.State == PlcEventState.Deleted)
		eventState = NcuEventState.Deleted;

	// PLC events carry no own text, so the message is the looked-up text alone, or null.
	var message = GetMessage(source.EventId, null, source.Parameters);

	if (source is PlcMessage)
		OnEventReceived(
				new NcuMessage(
						source.EventId,
						source.InstanceId,
						eventState,
						source.SourceTimestamp,
						source.LocalTimestamp,
						message,
						source.Parameters));
	else
		OnEventReceived(
				new NcuAlarm(
						source.EventId,
						source.InstanceId,
						eventState,
						source.SourceTimestamp,
						source.LocalTimestamp,
						message,
						source.Parameters));
}

/// <summary>
/// Finds or creates the per-source filter and lock, then branches on the state; each branch raises
/// at most once.
/// </summary>
private void OnEventReceived(NcuEvent ncuEvent)
{
	NckTrace.VerboseCallWithMessage<NcuEventSubscription>("Raising 'EventReceived' event handlers.");

	Dictionary<Int64, NcuEvent> eventFilter = null;
	Object eventFilterLock = null;
	lock (_eventFiltersLock)
	{
		// get filter
		var eventSource = ncuEvent.Source;
		if (!_eventFilters.TryGetValue(eventSource, out eventFilter))
		{
			eventFilter = new Dictionary<Int64, NcuEvent>();
			_eventFilters.Add(eventSource, eventFilter);
		}

		// get filter lock
		if (!_eventFiltersLocks.TryGetValue(eventSource, out eventFilterLock))
		{
			eventFilterLock = new Object();
			_eventFiltersLocks.Add(eventSource, eventFilterLock);
		}
	}

	// start event-filter
	if (ncuEvent.State == NcuEventState.Created)
	{
		lock (eventFilterLock)
		{
			// A repeated Created for an instance id already tracked is swallowed, so subscribers
			// see it only once.
			if (!eventFilter.ContainsKey(ncuEvent.InstanceId))
			{
				eventFilter.Add(ncuEvent.InstanceId, ncuEvent);
				// This raise runs while the per-source lock is held, so handlers execute inside
				// it.
				OnEventReceived(new NcuEventReceivedEventArgs(ncuEvent));
			}
		}

		return;
	}

	// acknowledgement event-instance
	if (ncuEvent.State == NcuEventState.Acknowledged)
	{
		lock (eventFilterLock)
		{
			NcuEvent trackedEvent;
			if (eventFilter.TryGetValue(ncuEvent.InstanceId, out trackedEvent))
			{
				// Subscribers receive the same object they got on Created, now updated, rather
				// than the new one.
				trackedEvent.CopyFrom(ncuEvent);
				ncuEvent = trackedEvent;
			}
			else
				NckTrace.InformationFormat("The tracked event could not be found. Event ID = {0}, Event instance ID = {1}",
				           ncuEvent.EventId, ncuEvent.InstanceId);
		}

		// Raised outside the lock, and raised even when the instance was not tracked.
		OnEventReceived(new NcuEventReceivedEventArgs(ncuEvent));
		return;
	}

	// end event-instance
	if (ncuEvent.State == NcuEventState.Deleted)
	{
		lock (eventFilterLock)
		{
			NcuEvent trackedEvent;
			if (eventFilter.TryGetValue(ncuEvent.InstanceId, out trackedEvent))
			{
				// Removing the entry ends tracking, so a later Created with this instance id is
				// raised again.
				eventFilter.Remove(ncuEvent.InstanceId);
				trackedEvent.CopyFrom(ncuEvent);
				ncuEvent = trackedEvent;
			}
			else
				NckTrace.InformationFormat("The tracked event could not be found. Event ID = {0}, Event instance ID = {1}",
				           ncuEvent.EventId, ncuEvent.InstanceId);
		}

		OnEventReceived(new NcuEventReceivedEventArgs(ncuEvent));
		return;
	}

	NckTrace.VerboseCallWithMessage("Unsupported event-state. NCU event State = {0}",
	           ncuEvent.State);
	// States other than the three above skip the filter and are raised as received.
	OnEventReceived(new NcuEventReceivedEventArgs(ncuEvent));
}
}
}
