/*
 * Carries one received event record to handlers, along with a settable Handled flag that each
 * handler can read and change.
 */
using System;
using System.Diagnostics;
namespace Simatic.Advanced;

public class PlcEventReceivedEventArgs : EventArgs
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly PlcEvent eventData;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool handled;

	public PlcEvent Event => eventData;

	/// <summary>
	/// Plain mutable flag starting at false; this class only stores it and never reads it.
	/// </summary>
	public bool Handled
	{
		get
		{
			return handled;
		}
		set
		{
			handled = value;
		}
	}

	/// <summary>
	/// The argument is stored as given, without a null check.
	/// </summary>
	public PlcEventReceivedEventArgs(PlcEvent eventData)
	{
		this.eventData = eventData;
	}
}
