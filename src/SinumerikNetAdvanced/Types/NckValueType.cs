namespace Sinumerik.Advanced
{
    /// <summary>
    /// Represents a NC value type for a specific type.
    /// </summary>
    public abstract class NckValueType : NckType
    {
        /// <inheritdoc/>
        public abstract override INckEntity CreateEntity();

        /// <summary>
        /// Internal, so only types in this assembly can derive, and each must supply CreateEntity.
        /// </summary>
        internal NckValueType(NckVariableInfo constructorWitness)
            : base(constructorWitness)
        {
        }
    }
}
