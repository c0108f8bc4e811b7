namespace Simatic.Advanced
{
    /// <summary>
    /// Describes a value member of a PLC structure with its initial value.
    /// </summary>
    public interface IPlcValueInfo : IPlcMemberInfo
    {
        /// <summary>
        /// Gets the value the member starts with.
        /// </summary>
        object InitialValue { get; }
    }
}
