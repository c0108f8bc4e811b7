using System;

namespace Sinumerik.Advanced
{
    /// <summary>
    /// Represents a NC type that is a 32-bit floating-point number.
    /// </summary>
    public class NckFloatType : NckValueType
    {
        /// <summary>
        /// Initializes a new instance of the <see
        /// cref="NckFloatType"/> class.
        /// </summary>
        internal NckFloatType(NckTypeInfo constructorWitness)
            : base(constructorWitness)
        {
        }

        /// <inheritdoc/>
        public sealed override object DefaultValue => (float)0;

        /// <inheritdoc/>
        public sealed override int Size => sizeof(float);

        /// <summary>
        /// Returns the NC type for a channel or NC variable 32-bit floating-point number named.
        /// </summary>
        /// <param name="identity">
        /// The channel or NC variable for which to create the type.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="identity"/> is <see langword="null"/>.
        /// </exception>
        public static NckFloatType Of(NckIdentity identity)
        {
            return (NckFloatType)NckType.Of(
                NckTypeCode.Float,
                NckTypeEndianness.LittleEndian,
                typeof(float),
                identity);
        }

        /// <summary>
        /// Returns the NC type for a channel or NC variable 32-bit floating-point number with a
        /// specific name.
        /// </summary>
        /// <param name="identity">
        /// The channel or NC variable for which to create the type.
        /// </param>
        /// <param name="name">The name of the NC variable, e.g. "R1".</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="identity"/> is <see langword="null"/> -or-
        /// <paramref name="name"/> is <see langword="null"/>.
        /// </exception>
        public static NckFloatType Of(NckIdentity identity, NckName name)
        {
            return (NckFloatType)NckType.Of(
                NckTypeCode.Float,
                NckTypeEndianness.LittleEndian,
                typeof(float),
                identity,
                name);
        }

        /// <summary>
        /// Returns the NC type for a channel or NC variable 32-bit floating-point number with a
        /// specific endianness.
        /// </summary>
        /// <param name="identity">
        /// The channel or NC variable for which to create the type.
        /// </param>
        /// <param name="endianness">
        /// The endianness of the 32-bit floating-point number.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="identity"/> is <see langword="null"/>.
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="endianness"/> is not one of the enumeration values.
        /// </exception>
        public static NckFloatType Of(NckIdentity identity, NckTypeEndianness endianness)
        {
            return (NckFloatType)NckType.Of(
                NckTypeCode.Float,
                endianness,
                typeof(float),
                identity);
        }

        /// <summary>
        /// Returns the NC type for a channel or NC variable 32-bit floating-point number with a
        /// specific endianness and name.
        /// </summary>
        /// <param name="identity">
        /// The channel or NC variable for which to create the type.
        /// </param>
        /// <param name="endianness">
        /// The endianness of the 32-bit floating-point number.
        /// </param>
        /// <param name="name">The name of the NC variable, e.g. "R1".</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="identity"/> is <see langword="null"/> -or-
        /// <paramref name="name"/> is <see langword="null"/>.
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="endianness"/> is not one of the enumeration values.
        /// </exception>
        public static NckFloatType Of(
            NckIdentity identity,
            NckTypeEndianness endianness,
            NckName name)
        {
            return (NckFloatType)NckType.Of(
                NckTypeCode.Float,
                endianness,
                typeof(float),
                identity,
                name);
        }

        /// <inheritdoc/>
        public override INckEntity CreateEntity()
        {
            return new NckFloat(this);
        }

        /// <inheritdoc/>
        public override byte[] GetData(object value)
        {
            if (value is Array array && array.Length > 0)
            {
                value = array.GetValue(0);
            }

            if (!(value is float))
            {
                throw new ArgumentException("The object is not a 32-bit floating-point number.");
            }

            return this.GetData((float)value);
        }

        /// <inheritdoc/>
        public override object GetValue(byte[] data)
        {
            return this.GetValue<float>(data);
        }
    }
}
