using System;

namespace Simatic.Advanced
{
    /// <summary>
    /// Represents a 64-bit floating-point value array.
    /// </summary>
    public class PlcLRealArrayType : PlcArrayType
    {
        /// <summary>
        /// Internal so that instances are obtained through the Of factories below instead of being
        /// built from a definition by callers.
        /// </summary>
        internal PlcLRealArrayType(PlcTypeDefinition definition) : base(definition)
        {
        }

        /// <summary>
        /// Gets the default value.
        /// </summary>
        /// <value>The default value is equal to <c>new double[<paramref name="Length"/>]</c>.</value>
        public override object DefaultValue
        {
            get
            {
                // Allocates a fresh array on every call, so a caller that fills the default cannot
                // alter it for anyone else. With Length 2 this is { 0.0, 0.0 }.
                return new double[Length];
            }
        }

        /// <summary>
        /// Returns the relative <see cref="PlcLRealArrayType"/> object for the specifed length.
        /// </summary>
        /// <param name="length">Length of the array.</param>
        /// <returns>A relative <see cref="PlcLRealArrayType"/> object.</returns>
        public static PlcLRealArrayType Of(int length)
        {
            // The cast expects the factory to return a PlcLRealArrayType for LReal with a length.
            // Any other result throws InvalidCastException here.
            return (PlcLRealArrayType)PlcType.Of(PlcTypeCode.LReal, typeof(double), length);
        }

        /// <summary>
        /// Returns the absolute <see cref="PlcLRealArrayType"/> object for the specified identity and length.
        /// </summary>
        /// <param name="identity">Absolute address that this type describes.</param>
        /// <param name="length">Length of the array.</param>
        /// <returns>An absolute <see cref="PlcLRealArrayType"/> object.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="identity"/> is <c>null</c>.</exception>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="length"/> is negative.</exception>
        public static PlcLRealArrayType Of(PlcIdentity identity, int length)
        {
            // Same cast rule as above. A null identity or a negative length is rejected by the
            // factory before the cast runs.
            return (PlcLRealArrayType)PlcType.Of(PlcTypeCode.LReal, typeof(double), identity, length);
        }

        /// <summary>
        /// Returns the absolute <see cref="PlcLRealArrayType"/> object for the specified identity, name, and length.
        /// </summary>
        /// <param name="identity">Absolute address that this type describes.</param>
        /// <param name="name">Symbolic name that refers to the address.</param>
        /// <param name="length">Length of the array.</param>
        /// <returns>An absolute <see cref="PlcLRealArrayType"/> object.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="identity"/> is <c>null</c>.</exception>
        public static PlcLRealArrayType Of(PlcIdentity identity, PlcName name, int length)
        {
            return (PlcLRealArrayType)PlcType.Of(PlcTypeCode.LReal, typeof(double), identity, name, length);
        }

        /// <summary>
        /// Creates a new <see cref="PlcLRealArray"/> object for this type with the default value.
        /// </summary>
        /// <returns>A <see cref="PlcLRealArray"/> object for this <see cref="PlcLRealArrayType"/> object.</returns>
        public override IPlcEntity CreateEntity()
        {
            // Starts with the default value defined by this type.
            return new PlcLRealArray(this);
        }
    }
}
