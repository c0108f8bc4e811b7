using System;
using System.Diagnostics;

namespace Sinumerik.Advanced
{
/// <summary>
/// Immutable after construction: it carries one event's previous and new state. The two values are
/// not checked against each other.
/// </summary>
public class NcuEventStateChangedEventArgs : EventArgs
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly NcuEventState _newState;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly NcuEventState _oldState;

	/// <summary>Initializes a new instance of the <see cref="NcuEventStateChangedEventArgs"/> class.</summary>
	public NcuEventStateChangedEventArgs(
			NcuEventState oldState,
			NcuEventState newState)
	{
		_oldState = oldState;
		_newState = newState;
	}

#region Public Properties

	/// <summary>Gets the new state of the event.</summary>
	public NcuEventState NewState
	{
		get { return _newState; }
	}

	/// <summary>Gets the previous state of the event.</summary>
	public NcuEventState OldState
	{
		get { return _oldState; }
	}

#endregion
}
}
