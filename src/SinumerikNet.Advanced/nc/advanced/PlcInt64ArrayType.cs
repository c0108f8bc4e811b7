using System;

namespace Simatic.Advanced
{
    /// <summary>
    /// Represents an 64-bit signed integer array.
    /// </summary>
    public class PlcInt64ArrayType : PlcArrayType
    {
        /// <summary>
        /// Internal so that instances are obtained through the Of factories below instead of being
        /// built from a definition by callers.
        /// </summary>
        internal PlcInt64ArrayType(PlcTypeDefinition definition) : base(definition)
        {
        }

        /// <summary>
        /// Gets the default value.
        /// </summary>
        /// <value>The default value is equal to <c>new long[<paramref name="Length"/>]</c>.</value>
        public override object DefaultValue
        {
            get
            {
                // Allocates a fresh array on every call, so a caller that fills the default cannot
                // alter it for anyone else. With Length 4 this is { 0, 0, 0, 0 }.
                return new long[Length];
            }
        }

        /// <summary>
        /// Returns the relative <see cref="PlcInt64ArrayType"/> object for the specifed length.
        /// </summary>
        /// <param name="length">Length of the array.</param>
        /// <returns>A relative <see cref="PlcInt64ArrayType"/> object.</returns>
        public static PlcInt64ArrayType Of(int length)
        {
            // The cast expects the factory to return a PlcInt64ArrayType for LInt with a length.
            // Any other result throws InvalidCastException here.
            return (PlcInt64ArrayType)PlcType.Of(PlcTypeCode.LInt, typeof(long), length);
        }

        /// <summary>
        /// Returns the absolute <see cref="PlcInt64ArrayType"/> object for the specified identity and length.
        /// </summary>
        /// <param name="identity">Absolute address that this type describes.</param>
        /// <param name="length">Length of the array.</param>
        /// <returns>An absolute <see cref="PlcInt64ArrayType"/> object.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="identity"/> is <c>null</c>.</exception>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="length"/> is negative.</exception>
        public static PlcInt64ArrayType Of(PlcIdentity identity, int length)
        {
            // Same cast rule as above. A null identity or a negative length is rejected by the
            // factory before the cast runs.
            return (PlcInt64ArrayType)PlcType.Of(PlcTypeCode.LInt, typeof(long), identity, length);
        }

        /// <summary>
        /// Returns the absolute <see cref="PlcInt64ArrayType"/> object for the specified identity, name, and length.
        /// </summary>
        /// <param name="identity">Absolute address that this type describes.</param>
        /// <param name="name">Symbolic name that refers to the address.</param>
        /// <param name="length">Length of the array.</param>
        /// <returns>An absolute <see cref="PlcInt64ArrayType"/> object.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="identity"/> is <c>null</c>.</exception>
        public static PlcInt64ArrayType Of(PlcIdentity identity, PlcName name, int length)
        {
            return (PlcInt64ArrayType)PlcType.Of(PlcTypeCode.LInt, typeof(long), identity, name, length);
        }

        /// <summary>
        /// Creates a new <see cref="PlcInt64Array"/> object for this type with the default value.
        /// </summary>
        /// <returns>A <see cref="PlcInt64Array"/> object for this <see cref="PlcInt64ArrayType"/> object.</returns>
        public override IPlcEntity CreateEntity()
        {
            return new PlcInt64Array(this);
        }
    }
}
