/*
 * Immutable pair of the state before and after a transition, built once and exposed through
 * read-only properties.
 */
using System;
using System.Diagnostics;
namespace Simatic.Advanced;

public class PlcEventStateChangedEventArgs : EventArgs
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly PlcEventState newState;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly PlcEventState oldState;

	public PlcEventState NewState => newState;

	public PlcEventState OldState => oldState;

	/// <summary>
	/// Parameter order is old then new. PlcEvent passes the captured prior state first and the
	/// freshly stored state second.
	/// </summary>
	public PlcEventStateChangedEventArgs(PlcEventState oldState, PlcEventState newState)
	{
		this.oldState = oldState;
		this.newState = newState;
	}
}
