using System;

namespace Sinumerik.Advanced
{
    /// <summary>
    /// Specifies how an <see cref="NcuEventSubscription"/> observes the NCU; the values match
    /// <see cref="NckSubscriptionMode"/>.
    /// </summary>
    [Flags]
    public enum NcuSubscriptionMode
    {
        /// <summary>The default mode: cyclic and polling.</summary>
        Default = 0,

        /// <summary>The device sends the data cyclically.</summary>
        Cyclic = 1,

        /// <summary>The data is polled from the device.</summary>
        Polling = 2
    }
}
