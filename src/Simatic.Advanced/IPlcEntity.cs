namespace Simatic.Advanced
{
    /// <summary>
    /// Represents an entity described by a <see cref="PlcType"/>.
    /// </summary>
    public interface IPlcEntity
    {
        /// <summary>
        /// Gets the type that describes this entity.
        /// </summary>
        PlcType Type { get; }
    }
}
