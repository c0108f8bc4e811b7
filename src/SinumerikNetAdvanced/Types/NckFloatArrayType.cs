using System;

namespace Sinumerik.Advanced
{
    /// <summary>
    /// Represents a NC type that is an array of 32-bit floating-point numbers.
    /// </summary>
    public class NckFloatArrayType : NckArrayType
    {
        /// <summary>
        /// Initializes a new instance of the <see
        /// cref="NckFloatArrayType"/> class.
        /// </summary>
        internal NckFloatArrayType(NckTypeInfo constructorWitness)
            : base(constructorWitness)
        {
        }

        /// <inheritdoc/>
        public sealed override object DefaultValue => new float[this.Length];

        /// <inheritdoc/>
        public sealed override int Size => sizeof(float) * this.Length;

        /// <summary>
        /// Returns the NC type for an array of a specific number of 32-bit floating-point numbers.
        /// </summary>
        /// <param name="length">The number of 32-bit floating-point numbers in the array.</param>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="length"/> is less than zero.
        /// </exception>
        public static NckFloatArrayType Of(int length)
        {
            return (NckFloatArrayType)NckType.Of(
                NckTypeCode.Float,
                NckTypeEndianness.LittleEndian,
                typeof(float),
                length);
        }

        /// <summary>
        /// Returns the NC type for a channel or NC variable array of a specific number of unsigned
        /// 16-bit integers.
        /// </summary>
        /// <param name="identity">
        /// The channel or NC variable for which to create the type.
        /// </param>
        /// <param name="length">The number of 32-bit floating-point numbers in the array.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="identity"/> is <see langword="null"/>.
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="length"/> is less than zero.
        /// </exception>
        public static NckFloatArrayType Of(NckIdentity identity, int length)
        {
            return (NckFloatArrayType)NckType.Of(
                NckTypeCode.Float,
                NckTypeEndianness.LittleEndian,
                typeof(float),
                identity,
                length);
        }

        /// <summary>
        /// Returns the NC type for a channel or NC variable array of a specific number of unsigned
        /// 16-bit integers.
        /// </summary>
        /// <param name="identity">
        /// The channel or NC variable for which to create the type.
        /// </param>
        /// <param name="name">The name of the array without an index, e.g. "R1".</param>
        /// <param name="length">The number of 32-bit floating-point numbers in the array.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="identity"/> is <see langword="null"/>.
        /// -or-
        /// <paramref name="name"/> is <see langword="null"/>.
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="length"/> is less than zero.
        /// </exception>
        public static NckFloatArrayType Of(NckIdentity identity, NckName name, int length)
        {
            return (NckFloatArrayType)NckType.Of(
                NckTypeCode.Float,
                NckTypeEndianness.LittleEndian,
                typeof(float),
                identity,
                name,
                length);
        }

        /// <summary>
        /// Returns the NC type for an array of a specific number of 32-bit floating-point numbers.
        /// </summary>
        /// <param name="endianness">
        /// The endianness of the 32-bit floating-point numbers in the array.
        /// </param>
        /// <param name="length">The number of 32-bit floating-point numbers in the array.</param>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="endianness"/> is not one of the enumeration values -or-
        /// <paramref name="length"/> is less than zero.
        /// </exception>
        public static NckFloatArrayType Of(NckTypeEndianness endianness, int length)
        {
            return (NckFloatArrayType)NckType.Of(
                NckTypeCode.Float,
                endianness,
                typeof(float),
                length);
        }

        /// <summary>
        /// Returns the NC type for a channel or NC variable array of a specific number of unsigned
        /// 16-bit integers.
        /// </summary>
        /// <param name="identity">
        /// The channel or NC variable for which to create the type.
        /// </param>
        /// <param name="endianness">
        /// The endianness of the 32-bit floating-point numbers in the array.
        /// </param>
        /// <param name="length">The number of 32-bit floating-point numbers in the array.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="identity"/> is <see langword="null"/>.
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="endianness"/> is not one of the enumeration values -or-
        /// <paramref name="length"/> is less than zero.
        /// </exception>
        public static NckFloatArrayType Of(
            NckIdentity identity,
            NckTypeEndianness endianness,
            int length)
        {
            return (NckFloatArrayType)NckType.Of(
                NckTypeCode.Float,
                endianness,
                typeof(float),
                identity,
                length);
        }

        /// <summary>
        /// Returns the NC type for a channel or NC variable array of a specific number of unsigned
        /// 16-bit integers.
        /// </summary>
        /// <param name="identity">
        /// The channel or NC variable for which to create the type.
        /// </param>
        /// <param name="endianness">
        /// The endianness of the 32-bit floating-point numbers in the array.
        /// </param>
        /// <param name="name">The name of the array without an index, e.g. "R1".</param>
        /// <param name="length">The number of 32-bit floating-point numbers in the array.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="identity"/> is <see langword="null"/>.
        /// -or-
        /// <paramref name="name"/> is <see langword="null"/>.
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="endianness"/> is not one of the enumeration values -or-
        /// <paramref name="length"/> is less than zero.
        /// </exception>
        public static NckFloatArrayType Of(
            NckIdentity identity,
            NckTypeEndianness endianness,
            NckName name,
            int length)
        {
            return (NckFloatArrayType)NckType.Of(
                NckTypeCode.Float,
                endianness,
                typeof(float),
                identity,
                name,
                length);
        }

        /// <inheritdoc/>
        public override INckEntity CreateEntity()
        {
            return new NckFloatArray(this);
        }

        /// <inheritdoc/>
        public override byte[] GetData(object value)
        {
            if (!(value is float[] array))
            {
                throw new ArgumentException("The object is not an array of 32-bit floating-point numbers.");
            }

            return this.GetData(array, sizeof(float));
        }

        /// <inheritdoc/>
        public override object GetValue(byte[] data)
        {
            return this.GetValue<float>(data, sizeof(float));
        }
    }
}
