namespace Simatic.Advanced
{
    /// <summary>
    /// Represents a PLC entity with a symbolic name.
    /// </summary>
    public interface IPlcSymbol
    {
        /// <summary>
        /// Gets the symbolic name.
        /// </summary>
        PlcName Name { get; }
    }
}
