using System;

namespace Sinumerik.Advanced
{
    /// <summary>
    /// Specifies how an <see cref="NckSubscription"/> observes the device.
    /// </summary>
    [Flags]
    public enum NckSubscriptionMode
    {
        /// <summary>The default mode: cyclic and polling.</summary>
        Default = 0,

        /// <summary>The device sends the data cyclically.</summary>
        Cyclic = 1,

        /// <summary>The data is polled from the device.</summary>
        Polling = 2
    }
}
