namespace Simatic.Advanced
{
    /// <summary>
    /// Describes a member of a PLC structure.
    /// </summary>
    public interface IPlcMemberInfo : IPlcSymbol, IPlcEntity, IPlcRelocatable
    {
        /// <summary>
        /// Returns a member that is located at the specified identity.
        /// </summary>
        /// <param name="identity">The address or operand to locate the member at.</param>
        /// <returns>The absolute member; this instance if it is already absolute.</returns>
        IPlcMemberInfo MakeAbsoluteMember(PlcIdentity identity);
    }
}
