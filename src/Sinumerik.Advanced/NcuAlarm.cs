/*
 * Represents an NCK alarm as an event; it passes number, subnumber, state, the coming and going
 * time stamps, path and arguments unchanged to the base event and adds no state of its own.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Security.Permissions;

namespace Sinumerik.Advanced
{
    /// <summary>
    /// Represents an NCK alarm in a SINUMERIK operate system.
    /// </summary>
    public class NcuAlarm : NcuEvent
    {

        /// <summary>
        /// Being internal, this constructor can be called only from inside this assembly.
        /// </summary>
        internal NcuAlarm(long number, long subNumber, NcuEventState state, DateTime timeStampComing, DateTime timeStampGoing, string path, IEnumerable<object> arguments)
            : base(
                number,
                subNumber,
                state,
                timeStampComing,
                timeStampGoing,
                path,
                arguments
            )
        {
        }

    }
}
