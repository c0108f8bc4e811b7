namespace Simatic.Advanced;

/// <summary>
/// Represents the base class of array types.
/// </summary>
public abstract class PlcArrayType : PlcType
{
    /// <summary>
    /// Creates a new instance of the type for this type.
    /// </summary>
    public abstract override IPlcEntity CreateEntity();

    /// <summary>
    /// The constructor is internal, so subclasses can only come from this assembly.
    /// </summary>
    internal PlcArrayType(PlcTypeDefinition definition) : base(definition)
    {
    }
}
