using System;

namespace Simatic.Advanced
{
    /// <summary>
    /// <para>
    /// Represents a PLC real array type.
    /// </para>
    /// </summary>
    public class PlcRealArrayType : PlcArrayType
    {
        /// <summary>
        /// The constructor is internal, so callers obtain instances through the Of methods, which
        /// cast the result of the shared factory.
        /// </summary>
        internal PlcRealArrayType(PlcTypeDefinition definition) : base(definition) { }

        /// <summary>
        /// <para>
        /// Returns the default value of this entity.
        /// </para>
        /// </summary>
        public override object DefaultValue => new float[Length];

        /// <summary>
        /// <para>
        /// Returns the type corresponding to its identity.
        /// </para>
        /// </summary>
        /// <param name="length">Number of elements</param>
        /// <returns>The type corresponding to its identity.</returns>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="length"/> is negative.</exception>
        public static new PlcRealArrayType Of(int length)
        {
            // This creates a relative array type with the given length. The cast expects the
            // factory to return a real array type for code Real with a length.
            return (PlcRealArrayType)PlcType.Of(PlcTypeCode.Real, typeof(float), length);
        }

        /// <summary>
        /// <para>
        /// Returns the type corresponding to the identity specified.
        /// </para>
        /// </summary>
        /// <param name="identity">An identity.</param>
        /// <param name="length">Number of elements</param>
        /// <returns>The type corresponding to the identity specified.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="identity"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="length"/> is negative.</exception>
        public static new PlcRealArrayType Of(PlcIdentity identity, int length)
        {
            // This is the same as the length-only overload, but bound to the given identity.
            return (PlcRealArrayType)PlcType.Of(PlcTypeCode.Real, typeof(float), identity, length);
        }

        /// <summary>
        /// <para>
        /// Returns the type corresponding to the identity and name specified.
        /// </para>
        /// </summary>
        /// <param name="identity">An identity.</param>
        /// <param name="name">A name.</param>
        /// <param name="length">Number of elements</param>
        /// <returns>The type corresponding to the identity and name specified.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="identity"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="name"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="length"/> is negative.</exception>
        public static new PlcRealArrayType Of(PlcIdentity identity, PlcName name, int length)
        {
            // This form adds a name to the identity and length.
            return (PlcRealArrayType)PlcType.Of(PlcTypeCode.Real, typeof(float), identity, name, length);
        }

        /// <summary>
        /// <para>
        /// Creates a new entity of this type.
        /// </para>
        /// </summary>
        /// <returns>A new entity of the type.</returns>
        public override IPlcEntity CreateEntity()
        {
            // The new entity starts with an empty value array.
            return new PlcRealArray(this);
        }
    }
}
