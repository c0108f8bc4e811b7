using System;

namespace Sinumerik.Advanced
{
    /// <summary>
    /// Represents a subscription that delivers the <see cref="NckEvent"/>s of an NCK address.
    /// </summary>
    public abstract class NckEventSubscription : NckSubscription
    {
        /// <summary>
        /// Occurs when an event is received.
        /// </summary>
        public event EventHandler<NckEventReceivedEventArgs> EventReceived;

        private protected NckEventSubscription(NckDeviceConnection connection)
            : base(connection)
        {
            NckTrace.VerboseCall<NckEventSubscription>(Array.Empty<object>());
        }

        /// <summary>
        /// Raises the <see cref="EventReceived"/> event.
        /// </summary>
        /// <param name="e">An <see cref="NckEventReceivedEventArgs"/> that contains the event data.</param>
        protected virtual void OnEventReceived(NckEventReceivedEventArgs e)
        {
            EventReceived?.Invoke(this, e);
        }
    }
}
