/*
 * Abstract subscription base that adds an EventReceived notification on top of PlcSubscription;
 * derived types raise it through OnEventReceived.
 */
using System;
namespace Simatic.Advanced;

public abstract class PlcEventSubscription : PlcSubscription
{
	/// <summary>
	/// Handlers run synchronously on whatever thread calls OnEventReceived.
	/// </summary>
	public event PlcEventReceivedEventHandler EventReceived;

	private protected PlcEventSubscription(PacketClient info)
		: base(info)
	{
		// Writes a trace entry typed to this class, with an empty argument array.
		PlcTrace.WriteParams<PlcEventSubscription>(Array.Empty<object>());
	}

	/// <summary>
	/// Overridable raise point; it skips invocation when no handler is attached.
	/// </summary>
	protected virtual void OnEventReceived(PlcEventReceivedEventArgs e)
	{
		EventReceived?.Invoke(this, e);
	}
}
