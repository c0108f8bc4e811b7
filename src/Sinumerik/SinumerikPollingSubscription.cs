using System;

namespace Sinumerik.Advanced
{
    /// <summary>
    /// Represents a subscription that observes the alarm or message records of an NCK address
    /// by polling them at the publishing interval.
    /// </summary>
    /// <typeparam name="TSource">The record read: <see cref="ArchiveHeader"/> or <see cref="MessageSource"/>.</typeparam>
    /// <typeparam name="TEvent">The event a record becomes.</typeparam>
    internal sealed class SinumerikPollingSubscription<TSource, TEvent> : SinumerikEventSubscription<TSource, TEvent>
        where TSource : class
        where TEvent : NckEvent
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SinumerikPollingSubscription{TSource, TEvent}"/> class.
        /// </summary>
        /// <param name="connection">The connection to read through.</param>
        /// <param name="address">The address of the records.</param>
        /// <param name="convert">Makes an event of a record; returns null for an empty record.</param>
        public SinumerikPollingSubscription(SinumerikDeviceConnection connection, NckAddress address, Func<TSource, TEvent> convert)
            : base(connection, address, convert)
        {
        }

        /// <inheritdoc />
        public override NckSubscriptionMode Mode => NckSubscriptionMode.Polling;
    }
}
