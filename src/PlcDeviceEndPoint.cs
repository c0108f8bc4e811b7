/*
 * Base class for device endpoints. It holds local and remote TSAP bytes and offers string views of
 * them that convert through one shared encoding. It also keeps a list of change handlers that can
 * be added or removed without a lock. Subclasses call RaiseChanged to notify those handlers; the
 * TSAP setters here never raise it.
 */
namespace Simatic.Advanced
{
    using System;
    using System.Diagnostics;
    using System.Net.Sockets;
    using System.Text;
    using System.Threading;

    public abstract class PlcDeviceEndPoint
    {
        #region Public fields

        /// <summary>
        /// The encoding is looked up by a name from the string table once, when the type is
        /// initialized. The same encoding is used in both directions, so a string set and read back
        /// comes out unchanged only if the encoding can represent all of its characters.
        /// </summary>
        public static readonly Encoding TsapEncoding = Encoding.GetEncoding(StringTable.GetString(-305633451));

        #endregion

        #region Private fields

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private EventHandler changed;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] localTSAP;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] remoteTSAP;

        #endregion

        #region Protected constructors

        protected PlcDeviceEndPoint()
        {
            // Nothing to do
        }

        #endregion

        #region Public methods

        public abstract AddressFamily AddressFamily { get; }

        /// <summary>
        /// Compare-and-swap loop: combine the handler onto the list seen so far, and publish the
        /// result only if the field still holds that list; otherwise retry with the newer list.
        /// Concurrent adds and removes therefore never overwrite each other.
        /// </summary>
        internal void AddChangedHandler(EventHandler handler)
        {
            EventHandler oldEventHandler = changed;

            EventHandler left;

            do
            {
                left = oldEventHandler;

                EventHandler newEventHandler = (EventHandler)Delegate.Combine(left, handler);

                oldEventHandler = Interlocked.CompareExchange(ref changed, newEventHandler, left);
            }
            while (oldEventHandler != left);
        }

        /// <summary>
        /// Same retry loop as AddChangedHandler. Removing a handler that is not in the list leaves
        /// the list as it was.
        /// </summary>
        internal void RemoveChangedHandler(EventHandler handler)
        {
            EventHandler oldEventHandler = changed;

            EventHandler left;

            do
            {
                left = oldEventHandler;

                EventHandler newEventHandler = (EventHandler)Delegate.Remove(left, handler);

                oldEventHandler = Interlocked.CompareExchange(ref changed, newEventHandler, left);
            }
            while (oldEventHandler != left);
        }

        public byte[] LocalTSAP
        {
            get { return localTSAP; }

            // The caller's array is stored as is, not copied.
            set { localTSAP = value; }
        }

        public string LocalTSAPValue
        {
            get
            {
                // A null byte array gives a null string, never an empty one, and setting null
                // clears the bytes.
                if (localTSAP == null)
                {
                    return null;
                }
                else
                {
                    return TsapEncoding.GetString(localTSAP);
                }
            }

            set
            {
                if (value == null)
                {
                    localTSAP = null;
                }
                else
                {
                    localTSAP = TsapEncoding.GetBytes(value);
                }
            }
        }

        public byte[] RemoteTSAP
        {
            get { return remoteTSAP; }

            set { remoteTSAP = value; }
        }

        public string RemoteTSAPValue
        {
            get
            {
                if (remoteTSAP == null)
                {
                    return null;
                }
                else
                {
                    return TsapEncoding.GetString(remoteTSAP);
                }
            }

            set
            {
                if (value == null)
                {
                    remoteTSAP = null;
                }
                else
                {
                    remoteTSAP = TsapEncoding.GetBytes(value);
                }
            }
        }

        #endregion

        #region Protected methods

        protected void OnChanged(EventArgs e)
        {
            // The null-conditional call reads the field once, so a concurrent removal that empties
            // the list cannot make this call throw.
            changed?.Invoke(this, e);
        }

        protected void RaiseChanged()
        {
            OnChanged(EventArgs.Empty);
        }

        #endregion
    }
}
