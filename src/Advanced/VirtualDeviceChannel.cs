using System.Diagnostics;

namespace Simatic.Advanced
{
    /// <summary>
    /// The channel of a <see cref="VirtualDeviceConnection"/>: there is no wire, opening and connecting always succeed.
    /// </summary>
    internal sealed class VirtualDeviceChannel : PlcDeviceConnectionChannel
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool isConnected;

        public VirtualDeviceChannel(VirtualDeviceConnection connection)
            : base(connection)
        {
        }

        public override bool IsConnected => this.isConnected;

        protected override PlcStatus CloseCore()
        {
            this.isConnected = false;
            return new PlcStatus();
        }

        protected override PlcStatus ConnectCore()
        {
            this.isConnected = true;
            return new PlcStatus();
        }

        protected override PlcStatus OpenCore()
        {
            return new PlcStatus();
        }
    }
}
