using System;

namespace Sinumerik.Advanced
{
    /// <summary>
    /// Represents a NC type that is an array of signed 16-bit integers.
    /// </summary>
    public class NckInt16ArrayType : NckArrayType
    {
        /// <summary>
        /// Initializes a new instance of the <see
        /// cref="NckInt16ArrayType"/> class.
        /// </summary>
        internal NckInt16ArrayType(NckTypeInfo constructorWitness)
            : base(constructorWitness)
        {
        }

        /// <inheritdoc/>
        public sealed override object DefaultValue => new short[this.Length];

        /// <inheritdoc/>
        public sealed override int Size => sizeof(short) * this.Length;

        /// <summary>
        /// Returns the NC type for an array of a specific number of signed 16-bit integers.
        /// </summary>
        /// <param name="length">The number of signed 16-bit integers in the array.</param>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="length"/> is less than zero.
        /// </exception>
        public static NckInt16ArrayType Of(int length)
        {
            return (NckInt16ArrayType)NckType.Of(
                NckTypeCode.Int,
                NckTypeEndianness.LittleEndian,
                typeof(short),
                length);
        }

        /// <summary>
        /// Returns the NC type for a channel or NC variable array of a specific number of unsigned
        /// 16-bit integers.
        /// </summary>
        /// <param name="identity">
        /// The channel or NC variable for which to create the type.
        /// </param>
        /// <param name="length">The number of signed 16-bit integers in the array.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="identity"/> is <see langword="null"/>.
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="length"/> is less than zero.
        /// </exception>
        public static NckInt16ArrayType Of(NckIdentity identity, int length)
        {
            return (NckInt16ArrayType)NckType.Of(
                NckTypeCode.Int,
                NckTypeEndianness.LittleEndian,
                typeof(short),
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
        /// <param name="length">The number of signed 16-bit integers in the array.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="identity"/> is <see langword="null"/>.
        /// -or-
        /// <paramref name="name"/> is <see langword="null"/>.
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="length"/> is less than zero.
        /// </exception>
        public static NckInt16ArrayType Of(NckIdentity identity, NckName name, int length)
        {
            return (NckInt16ArrayType)NckType.Of(
                NckTypeCode.Int,
                NckTypeEndianness.LittleEndian,
                typeof(short),
                identity,
                name,
                length);
        }

        /// <summary>
        /// Returns the NC type for an array of a specific number of signed 16-bit integers.
        /// </summary>
        /// <param name="endianness">
        /// The endianness of the signed 16-bit integers in the array.
        /// </param>
        /// <param name="length">The number of signed 16-bit integers in the array.</param>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="endianness"/> is not one of the enumeration values -or-
        /// <paramref name="length"/> is less than zero.
        /// </exception>
        public static NckInt16ArrayType Of(NckTypeEndianness endianness, int length)
        {
            return (NckInt16ArrayType)NckType.Of(
                NckTypeCode.Int,
                endianness,
                typeof(short),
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
        /// The endianness of the signed 16-bit integers in the array.
        /// </param>
        /// <param name="length">The number of signed 16-bit integers in the array.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="identity"/> is <see langword="null"/>.
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="endianness"/> is not one of the enumeration values -or-
        /// <paramref name="length"/> is less than zero.
        /// </exception>
        public static NckInt16ArrayType Of(
            NckIdentity identity,
            NckTypeEndianness endianness,
            int length)
        {
            return (NckInt16ArrayType)NckType.Of(
                NckTypeCode.Int,
                endianness,
                typeof(short),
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
        /// The endianness of the signed 16-bit integers in the array.
        /// </param>
        /// <param name="name">The name of the array without an index, e.g. "R1".</param>
        /// <param name="length">The number of signed 16-bit integers in the array.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="identity"/> is <see langword="null"/>.
        /// -or-
        /// <paramref name="name"/> is <see langword="null"/>.
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="endianness"/> is not one of the enumeration values -or-
        /// <paramref name="length"/> is less than zero.
        /// </exception>
        public static NckInt16ArrayType Of(
            NckIdentity identity,
            NckTypeEndianness endianness,
            NckName name,
            int length)
        {
            return (NckInt16ArrayType)NckType.Of(
                NckTypeCode.Int,
                endianness,
                typeof(short),
                identity,
                name,
                length);
        }

        /// <inheritdoc/>
        public override INckEntity CreateEntity()
        {
            return new NckInt16Array(this);
        }

        /// <inheritdoc/>
        public override byte[] GetData(object value)
        {
            if (!(value is short[] array))
            {
                throw new ArgumentException("The object is not an array of signed 16-bit integers.");
            }

            return this.GetData(array, sizeof(short));
        }

        /// <inheritdoc/>
        public override object GetValue(byte[] data)
        {
            return this.GetValue<short>(data, sizeof(short));
        }
    }
}
