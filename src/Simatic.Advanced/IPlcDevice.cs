namespace Simatic.Advanced
{
    /// <summary>
    /// Represents a PLC device.
    /// </summary>
    public interface IPlcDevice
    {
        /// <summary>Gets or sets the device's connection end point.</summary>
        PlcDeviceEndPoint EndPoint { get; set; }

        /// <summary>Gets or sets the name of the device.</summary>
        string Name { get; set; }

        /// <summary>Creates a new connection to the device.</summary>
        PlcDeviceConnection CreateConnection();

        /// <summary>Creates a connection to the device or returns the last one created.</summary>
        PlcDeviceConnection CreateConnection(bool createNew);

        /// <summary>Gets the block information of the specified operand.</summary>
        PlcBlockInfo GetBlock(PlcOperand operand);

        /// <summary>Gets the device information.</summary>
        IPlcDeviceInfo GetInfo();
    }
}
