/*
 * A PlcEvent subtype that adds no state or behavior of its own.
 */
using System;
using System.Collections.Generic;

namespace Simatic.Advanced
{
    public class PlcMessage : PlcEvent
    {
        /// <summary>
        /// Internal, so only this assembly constructs it; all arguments pass unchanged to PlcEvent.
        /// </summary>
        internal PlcMessage(long eventId, PlcEventState state, bool acknowledgeable, bool generator, DateTime time,
            IEnumerable<Object> arguments) : base(eventId, state, acknowledgeable, generator, time, arguments)
        {
        }
    }
}
