/*
 * Builds alarm events from archive header data, normalizing the state and timestamp before passing
 * them to the NckEvent base constructor.
 */
using System;
using System.Collections.Generic;
using Simatic.Advanced;

namespace Sinumerik.Advanced
{
    public class NckAlarm : NckEvent
    {
        internal NckAlarm (long identifier, long date, NckEventState state, DateTime dateTime, string description, IEnumerable<object> values)
            : base (identifier, date, state, dateTime, description, values)
        {
        }

        /// <summary>
        /// A timestamp with this value is treated as unset and mapped to DateTime.MinValue.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)]
        private static readonly DateTime unsetTimestamp = new DateTime(2000, 1, 1, 0, 0, 0);

        internal static NckAlarm FromAlarmData (ArchiveHeader data)
        {
            // Null data, or a payload of zero, yields null instead of an alarm.
            if (data != null)
            {
                if (data.GetPayload() > 0u)
                {
                    // The state defaults to Created and is replaced by the primary offset when one
                    // is present, cast directly to the enum.
                    NckEventState state = NckEventState.Created;
                    uint? num = data.PrimaryOffset ();
                    if (num.HasValue)
                    {
                        state = (NckEventState)(int)num.Value;
                    }

                    var date = data.Timestamp ();
                    // Both the PLC minimum and the unset timestamp collapse to DateTime.MinValue,
                    // so either marker reads the same way.
                    bool flag2 = date == PlcDateTime.MinValue;
                    if (flag2)
                    {
                        date = DateTime.MinValue;
                    }
                    else
                    {
                        bool flag3 = date == unsetTimestamp;
                        if (flag3)
                        {
                            date = DateTime.MinValue;
                        }
                    }

                    // The payload becomes the identifier and Minor becomes the date value. No
                    // description is supplied.
                    return new NckAlarm (data.GetPayload (), data.Minor (), state, date, null, data.Entries ());
                }
            }

            return null;
        }
    }
}
