/*
 * Carries the connection state before and after a change, both set once in the constructor and
 * exposed as read-only properties.
 */
namespace Simatic.Advanced
{
    using System;
    using System.Diagnostics;

    public class PlcDeviceConnectionStateChangedEventArgs : EventArgs
    {
        #region Private fields

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PlcDeviceConnectionState newState;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PlcDeviceConnectionState oldState;

        #endregion

        #region Public constructors

        /// <summary>
        /// The two states are stored exactly as given. Equal old and new values are accepted.
        /// </summary>
        public PlcDeviceConnectionStateChangedEventArgs(PlcDeviceConnectionState oldState, PlcDeviceConnectionState newState)
        {
            this.oldState = oldState;
            this.newState = newState;
        }

        #endregion

        #region Public properties

        public PlcDeviceConnectionState NewState
        {
            get { return newState; }
        }

        public PlcDeviceConnectionState OldState
        {
            get { return oldState; }
        }

        #endregion
    }
}
