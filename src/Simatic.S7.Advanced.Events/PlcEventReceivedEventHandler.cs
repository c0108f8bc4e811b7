namespace Simatic.Advanced
{
    /// <summary>
    /// Represents the method that handles the <see cref="PlcEventSubscription.EventReceived">EventReceived</see> event.
    /// </summary>
    /// <param name="sender">The subscription that received the event.</param>
    /// <param name="e">The data of the event.</param>
    public delegate void PlcEventReceivedEventHandler(object sender, PlcEventReceivedEventArgs e);
}
