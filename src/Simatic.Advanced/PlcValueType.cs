namespace Simatic.Advanced
{
    /// <summary>
    /// Provides information on a PLC type that describes a single value (a scalar or a string).
    /// </summary>
    public abstract class PlcValueType : PlcType
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PlcValueType"/> class.
        /// </summary>
        /// <param name="definition">What defines the type.</param>
        internal PlcValueType(PlcTypeDefinition definition)
            : base(definition)
        {
        }
    }
}
