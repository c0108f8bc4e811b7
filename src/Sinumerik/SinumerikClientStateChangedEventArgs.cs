/*
 * Event data for a client state change, carrying the state before and after the change. Both
 * values are fixed in the constructor and read through get-only properties.
 */
using System;
using System.Diagnostics;

namespace Sinumerik.Advanced
{
    public class SinumerikClientStateChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Arguments come as old state, then new state, which is the reverse of the order the
        /// fields are declared below.
        /// </summary>
        public SinumerikClientStateChangedEventArgs(SinumerikClientState oldState, SinumerikClientState newState)
        {
            this.m_OldState = oldState;
            this.m_NewState = newState;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly SinumerikClientState m_NewState;

        public SinumerikClientState NewState
        {
            get
            {
                return this.m_NewState;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly SinumerikClientState m_OldState;

        public SinumerikClientState OldState
        {
            get
            {
                return this.m_OldState;
            }
        }
    }
}
