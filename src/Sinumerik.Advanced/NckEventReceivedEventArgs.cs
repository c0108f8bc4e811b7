/*
 * Hands a received device event to handlers, which can set Handled; the flag is a plain read-write
 * value the raiser can inspect afterwards.
 */
namespace Sinumerik.Advanced;

using System;

public class NckEventReceivedEventArgs : EventArgs
{
    private readonly NckEvent eventData;

    private bool handled;

    public NckEvent Event => eventData;

    public bool Handled
    {
        get
        {
            return handled;
        }
        set
        {
            handled = value;
        }
    }

    public NckEventReceivedEventArgs(NckEvent eventData)
    {
        this.eventData = eventData;
    }
}
