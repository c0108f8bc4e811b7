using System;

namespace Simatic.Advanced
{
    /// <summary>
    /// Specifies how a <see cref="PlcSubscription">PlcSubscription</see> receives its data.
    /// </summary>
    [Flags]
    public enum PlcSubscriptionMode
    {
        /// <summary>Both cyclic and polling.</summary>
        Default = 0,

        /// <summary>The device sends the data cyclically.</summary>
        Cyclic = 1,

        /// <summary>The data is polled from the device.</summary>
        Polling = 2
    }
}
