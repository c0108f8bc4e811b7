/*
 * Holds PLC settings and provides read-only list wrappers for NskLink and DefItem lists. A new
 * PlcConfiguration starts with Features set to All and IsEnabled true, and subscription is allowed
 * only while the Subscribe flag is set and the configuration is enabled.
 */
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;


namespace Sinumerik.Advanced
{
    public class PlcConfiguration
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PlcChannelType _channelType;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PlcFeatures _features;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isEnabled;
        /// <summary>
        /// The constructor is internal, so only this assembly creates configurations; ChannelType
        /// keeps its enum default.
        /// </summary>
        internal PlcConfiguration()
        {
            Features = PlcFeatures.All;
            IsEnabled = true;  // default is true
        }
        public PlcChannelType ChannelType
        {
            get { return _channelType; }
            set { _channelType = value; }
        }

        public PlcFeatures Features
        {
            get { return this._features; }
            set { this._features = value; }
        }

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set { _isEnabled = value; }
        }

        /// <summary>
        /// The masked comparison needs all Subscribe bits set, so other flags in Features do not
        /// change the result.
        /// </summary>
        internal bool IsSubscribeEnabled()
        {
            return (Features & PlcFeatures.Subscribe) == PlcFeatures.Subscribe 
                && IsEnabled;
        }

    }


    public class NskLinkReadOnlyCollection : ReadOnlyCollection<NskLink>
    {
        internal NskLinkReadOnlyCollection(IList<NskLink> list) : base(list)
        {
        }
    }

    /// <summary>
    /// The generic argument separates this non-generic class from its base of the same name.
    /// </summary>
    public class ReadOnlyCollection : ReadOnlyCollection<DefItem>
    {
        internal ReadOnlyCollection(IList<DefItem> list) : base(list)
        {
        }
    }
}
