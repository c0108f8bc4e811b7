using System;
using System.Diagnostics;

namespace Sinumerik.Advanced
{
/// <summary>
/// Provides data for the <see cref="NcuEventSubscription.EventReceived"/> event.
/// </summary>
public class NcuEventReceivedEventArgs : EventArgs
{
#region Private Fields
//=======================================================================
//                                                           Private Fields

[DebuggerBrowsable(DebuggerBrowsableState.Never)]
private readonly NcuEvent _eventData;

/// <summary>
/// Starts false. Nothing in this class sets it, so it changes only when a receiver assigns Handled.
/// </summary>
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
private Boolean           _handled;

//                                                           Private Fields
//-----------------------------------------------------------------------
#endregion
#region Constructors
//=======================================================================
//                                                              Constructors

/// <summary>Initializes a new instance of the <see cref="NcuEventReceivedEventArgs"/> class.</summary>
/// <param name="eventData">The NCU event.</param>
public NcuEventReceivedEventArgs(NcuEvent eventData)
{
	// Stored as given; a null event is not rejected.
	_eventData = eventData;
}

//                                                              Constructors
//-----------------------------------------------------------------------
#endregion
#region Public Properties
//=======================================================================
//                                                             Public Properties

/// <summary>Gets the NCU event.</summary>
/// <value>The NCU event.</value>
public NcuEvent Event
{
	// For a tracked instance, NcuEventSubscription raises the same object on creation,
	// acknowledgement and deletion, updated in place, so receivers can match notifications by
	// reference.
	get { return _eventData; }
}

/// <summary>
/// Gets or sets a value indicating whether the event was handled by the receiver.
/// You can use this to indicate whether the callback was responsible for accepting
/// the event and if not leave unset to allow other callbacks to handle the event.
/// The default value is <see langword="false"/>.
/// </summary>
/// <value><see langword="true"/> if the event was handled; otherwise, <see langword="false"/>.</value>
public Boolean Handled
{
	get { return _handled; }
	set { _handled = value; }
}

//                                                             Public Properties
//-----------------------------------------------------------------------
#endregion
}
}
