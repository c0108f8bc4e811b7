using System.Collections.Generic;
using System.Linq;

namespace Simatic.Advanced
{
    /// <summary>
    /// A connection to a <see cref="SimaticDevice"/>: nodes are read and written through the S7 driver in multi-item requests.
    /// </summary>
    public class SimaticDeviceConnection : PlcDeviceConnection
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SimaticDeviceConnection"/> class.
        /// </summary>
        /// <param name="device">The device to connect to.</param>
        public SimaticDeviceConnection(SimaticDevice device)
            : base(device)
        {
        }

        /// <summary>Gets the device of the connection.</summary>
        public new SimaticDevice Device => (SimaticDevice)base.Device;

        internal SimaticConnectionChannel GetChannel()
        {
            return (SimaticConnectionChannel)this.Channel;
        }

        /// <summary>Creates the channel over the S7 driver.</summary>
        protected override PlcDeviceConnectionChannel CreateChannel()
        {
            return new SimaticConnectionChannel(this);
        }

        /// <summary>Creates a node that splits itself into driver items.</summary>
        protected override PlcDataNode CreateNode(PlcType type)
        {
            ArgumentGuard.NotNull(type, nameof(type), false);
            return new IdentityDataNode(type);
        }

        /// <summary>Creates a node that splits the value object into driver items.</summary>
        protected override PlcDataNode CreateNode(PlcType type, IPlcValue value)
        {
            ArgumentGuard.NotNull(type, nameof(type), false);
            ArgumentGuard.NotNull(value, nameof(value), false);
            return new PlcTagNode(type, value);
        }

        /// <summary>Creates a node that splits the structure's members into driver items.</summary>
        protected override PlcDataNode CreateNode(PlcObject instance)
        {
            ArgumentGuard.NotNull(instance, nameof(instance), false);
            return new PlcValueNode2(instance);
        }

        /// <summary>Reads the nodes in one multi-item request.</summary>
        protected override IEnumerable<object> ReadNodesCore(IEnumerable<PlcDataNode> nodes)
        {
            PlcDataNode[] items = nodes.ToArray();
            this.Status.CopyFrom(this.GetChannel().ReadNodes(items));
            this.Completed(items);
            return items.Select(item => item.Value).ToArray();
        }

        /// <summary>Writes the nodes in one multi-item request.</summary>
        protected override void WriteNodesCore(IEnumerable<PlcDataNode> nodes)
        {
            PlcDataNode[] items = nodes.ToArray();
            this.Status.CopyFrom(this.GetChannel().WriteNodes(items));
            this.Completed(items);
        }

        // Keeps each node's status as the status of its type; a connected connection whose link to the device is gone
        // becomes disconnected, so that Connect links it again.
        private void Completed(PlcDataNode[] items)
        {
            foreach (PlcDataNode item in items)
            {
                if (item.Status.GetEffectiveCode() == PlcStatusCode.SocketError) item.Status.SetSocketCode(this.Status.GetEffectiveSocketCode());
                this.GetStatus(item.Type).CopyFrom(item.Status);
            }

            if (this.State == PlcDeviceConnectionState.Connected && !this.GetChannel().IsConnected)
            {
                this.State = PlcDeviceConnectionState.Disconnected;
            }
        }
    }
}
