/*
 * Carries the state an event left and the state it entered, as NckEvent passes them when
 * MarkDeleted or CopyFrom changes the state.
 */
namespace Sinumerik.Advanced;

using System;

public class NckEventStateChangedEventArgs : EventArgs
{
    private readonly NckEventState newState;

    private readonly NckEventState oldState;

    public NckEventState NewState => newState;

    public NckEventState OldState => oldState;

    public NckEventStateChangedEventArgs(NckEventState oldState, NckEventState newState)
    {
        this.oldState = oldState;
        this.newState = newState;
    }
}
