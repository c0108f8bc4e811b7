using System;

namespace Simatic.Advanced
{
    /// <summary>
    /// A PLC device that lives in memory: its connections keep the written memory areas and read them back.
    /// </summary>
    public class VirtualDevice : PlcDevice
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VirtualDevice"/> class.
        /// </summary>
        public VirtualDevice()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VirtualDevice"/> class with a name.
        /// </summary>
        /// <param name="name">The name of the device.</param>
        public VirtualDevice(string name)
            : this()
        {
            this.Name = name;
        }

        /// <summary>
        /// Gets the device information: the name of the device and the current time.
        /// </summary>
        public override IPlcDeviceInfo GetInfo()
        {
            PlcDeviceInfo info = new PlcDeviceInfo(this);
            info.Name = this.Name;
            info.ModuleType = this.GetType().Name;
            info.Time = DateTime.Now;
            return info;
        }

        /// <summary>
        /// Creates a connection to the in-memory device.
        /// </summary>
        protected override PlcDeviceConnection CreateConnectionCore()
        {
            return new VirtualDeviceConnection(this);
        }

        /// <summary>
        /// Gets the block information: the memory lives in each connection, so the device itself holds no blocks.
        /// </summary>
        protected override PlcBlockInfo GetBlockCore(PlcOperand operand)
        {
            return new PlcDataBlockInfo(this, operand, item => null);
        }
    }
}
