namespace Simatic.Advanced
{
    /// <summary>
    /// Describes an array member of a PLC structure.
    /// </summary>
    public interface IPlcArrayInfo : IPlcValueInfo
    {
        /// <summary>
        /// Gets the number of elements.
        /// </summary>
        int Length { get; }
    }
}
