namespace Simatic.Advanced
{
    /// <summary>
    /// Represents a PLC entity that can be moved to another address.
    /// </summary>
    public interface IPlcRelocatable
    {
        /// <summary>
        /// Returns a copy moved by the specified number of operands.
        /// </summary>
        IPlcRelocatable Relocate(int operandNumber);

        /// <summary>
        /// Returns a copy moved by the specified number of operands and bytes.
        /// </summary>
        IPlcRelocatable Relocate(int operandNumber, int byteNumber);

        /// <summary>
        /// Returns a copy moved by the specified number of operands, bytes and bits.
        /// </summary>
        IPlcRelocatable Relocate(int operandNumber, int byteNumber, int bitNumber);

        /// <summary>
        /// Returns a copy located at the specified address.
        /// </summary>
        IPlcRelocatable Relocate(PlcAddress address);
    }

    /// <summary>
    /// Represents a PLC entity that can be moved to another address, giving back its own kind.
    /// </summary>
    /// <typeparam name="T">The kind of the relocated entity.</typeparam>
    public interface IPlcRelocatable<T> : IPlcRelocatable
    {
        /// <summary>
        /// Returns a copy moved by the specified number of operands.
        /// </summary>
        new T Relocate(int operandNumber);

        /// <summary>
        /// Returns a copy moved by the specified number of operands and bytes.
        /// </summary>
        new T Relocate(int operandNumber, int byteNumber);

        /// <summary>
        /// Returns a copy moved by the specified number of operands, bytes and bits.
        /// </summary>
        new T Relocate(int operandNumber, int byteNumber, int bitNumber);

        /// <summary>
        /// Returns a copy located at the specified address.
        /// </summary>
        new T Relocate(PlcAddress address);
    }
}
