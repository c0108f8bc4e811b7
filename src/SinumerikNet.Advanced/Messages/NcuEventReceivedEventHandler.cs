namespace Sinumerik.Advanced
{
    /// <summary>
    /// Represents the method that handles the <see cref="NcuEventSubscription.EventReceived"/> event.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">An <see cref="NcuEventReceivedEventArgs"/> that contains the event data.</param>
    public delegate void NcuEventReceivedEventHandler(object sender, NcuEventReceivedEventArgs e);
}
