/*
 * Carries the state a device connection left and the state it entered, both fixed at construction,
 * for handlers of a connection state change.
 */
namespace Sinumerik.Advanced;

using System;

public class NckDeviceConnectionStateChangedEventArgs : EventArgs
{
    private readonly NckDeviceConnectionState newState;

    private readonly NckDeviceConnectionState oldState;

    public NckDeviceConnectionState NewState => newState;

    public NckDeviceConnectionState OldState => oldState;

    public NckDeviceConnectionStateChangedEventArgs(NckDeviceConnectionState oldState, NckDeviceConnectionState newState)
    {
        this.oldState = oldState;
        this.newState = newState;
    }
}
