namespace Simatic.Advanced
{
    /// <summary>
    /// Provides the status of the last operation on a PLC entity.
    /// </summary>
    public interface IPlcStatusProvider
    {
        /// <summary>
        /// Gets the status of the last operation.
        /// </summary>
        PlcStatus Status { get; }
    }
}
