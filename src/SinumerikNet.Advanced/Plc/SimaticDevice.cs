using System;
using System.Diagnostics;

namespace Simatic.Advanced
{
    /// <summary>
    /// A SIMATIC S7 device reached over ISO-on-TCP.
    /// </summary>
    public class SimaticDevice : PlcDevice
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SimaticDeviceType type;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SimaticChannelType channelType;

        /// <summary>Initializes a new instance for the device at the specified IP address.</summary>
        /// <param name="address">The IP address of the device.</param>
        public SimaticDevice(string address)
            : this(new IPDeviceEndPoint(address))
        {
        }

        /// <summary>Initializes a new instance for the device of the specified type at the specified IP address.</summary>
        public SimaticDevice(string address, SimaticDeviceType type)
            : this(new IPDeviceEndPoint(address), type)
        {
        }

        /// <summary>Initializes a new instance for the device at the specified end point.</summary>
        public SimaticDevice(IPDeviceEndPoint endPoint)
            : this(endPoint, SimaticDeviceType.S7300_400)
        {
        }

        /// <summary>Initializes a new instance for the device of the specified type at the specified end point.</summary>
        public SimaticDevice(IPDeviceEndPoint endPoint, SimaticDeviceType type)
            : this(endPoint, type, SimaticChannelType.ProgrammerDevice)
        {
        }

        /// <summary>Initializes a new instance for the device of the specified type and channel at the specified end point.</summary>
        public SimaticDevice(IPDeviceEndPoint endPoint, SimaticDeviceType type, SimaticChannelType channelType)
            : base(endPoint)
        {
            this.type = type;
            this.channelType = channelType;
        }

        /// <summary>Gets or sets the kind of channel used to talk to the device.</summary>
        public SimaticChannelType ChannelType
        {
            get { return this.channelType; }
            set { this.channelType = value; }
        }

        /// <summary>Gets or sets the family of the device.</summary>
        public SimaticDeviceType Type
        {
            get { return this.type; }
            set { this.type = value; }
        }

        /// <summary>
        /// Reads the identification, the name and the clock of the device over a connection of its own.
        /// </summary>
        /// <exception cref="PlcException">The device could not be reached.</exception>
        public override IPlcDeviceInfo GetInfo()
        {
            PlcDeviceInfo info = null;
            this.Run(channel =>
            {
                PlcStatus status = channel.ReadDeviceInfo(this, out info);
                return status;
            });
            return info;
        }

        /// <summary>Creates a connection to the device.</summary>
        protected override PlcDeviceConnection CreateConnectionCore()
        {
            return new SimaticDeviceConnection(this);
        }

        /// <summary>Reads the length of the data block over a connection of its own.</summary>
        protected override PlcBlockInfo GetBlockCore(PlcOperand operand)
        {
            return new PlcDataBlockInfo(this, operand, this.ReadBlockLength);
        }

        private int? ReadBlockLength(PlcOperand operand)
        {
            int? length = null;
            this.Run(channel => channel.ReadDbLength(operand, out length));
            return length;
        }

        private void Run(Func<SimaticConnectionChannel, PlcStatus> operation)
        {
            using (SimaticDeviceConnection connection = new SimaticDeviceConnection(this))
            {
                connection.Open();
                connection.Connect();

                PlcStatus status = operation(connection.GetChannel());
                if (status != null && status.Code != PlcStatusCode.NoError)
                {
                    throw status.Exception;
                }
            }
        }
    }
}
