using System;
using System.Collections.Generic;

namespace Sinumerik.Advanced
{
/// <summary>
/// An event (an activation of an alarm or a message) of an NCU.
/// </summary>
public class NcuMessage : NcuEvent
{
	/// <summary>
	/// Only forwards to NcuEvent. The type alone marks an event as a message rather than an alarm.
	/// </summary>
	internal NcuMessage(
			Int64                   eventId,
			Int64                   instanceId,
			NcuEventState           state,
			DateTime               sourceTimestamp,
			DateTime               localTimestamp,
			String                  message,
			IEnumerable<Object>    parameters)
	: base(
			eventId,
			instanceId,
			state,
			sourceTimestamp,
			localTimestamp,
			message,
			parameters)
	{ }
}
}
