using System;

namespace Sinumerik.Advanced
{
    /// <summary>
    /// Represents a NC type that is an array of unsigned 32-bit integers.
    /// </summary>
    [CLSCompliant(false)]
    public class NckUInt32ArrayType : NckArrayType
    {
        /// <summary>
        /// Initializes a new instance of the <see
        /// cref="NckUInt32ArrayType"/> class.
        /// </summary>
        internal NckUInt32ArrayType(NckVariableInfo constructorWitness)
            : base(constructorWitness)
        {
        }

        /// <inheritdoc/>
        public sealed override object DefaultValue => new uint[this.Length];

        /// <inheritdoc/>
        public sealed override int Size => sizeof(uint) * this.Length;

        /// <summary>
        /// Returns the NC type for an array of a specific number of unsigned 32-bit integers.
        /// </summary>
        /// <param name="length">The number of unsigned 32-bit integers in the array.</param>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="length"/> is less than zero.
        /// </exception>
        public static NckUInt32ArrayType Of(int length)
        {
            // Little-endian double-word layout is the default when no endianness is given. length
            // counts elements, not bytes.
            return (NckUInt32ArrayType)NckType.Of(
                NckTypeCode.DWord,
                NckTypeEndianness.LittleEndian,
                typeof(uint),
                length);
        }

        /// <summary>
        /// Returns the NC type for a channel or NC variable array of a specific number of unsigned
        /// 32-bit integers.
        /// </summary>
        /// <param name="identity">
        /// The channel or NC variable for which to create the type.
        /// </param>
        /// <param name="length">The number of unsigned 32-bit integers in the array.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="identity"/> is <see langword="null"/>.
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="length"/> is less than zero.
        /// </exception>
        public static NckUInt32ArrayType Of(NckIdentity identity, int length)
        {
            // Same little-endian default, bound to the given identity.
            return (NckUInt32ArrayType)NckType.Of(
                NckTypeCode.DWord,
                NckTypeEndianness.LittleEndian,
                typeof(uint),
                identity,
                length);
        }

        /// <summary>
        /// Returns the NC type for a channel or NC variable array of a specific number of unsigned
        /// 32-bit integers.
        /// </summary>
        /// <param name="identity">
        /// The channel or NC variable for which to create the type.
        /// </param>
        /// <param name="name">The name of the array without an index, e.g. "R1".</param>
        /// <param name="length">The number of unsigned 32-bit integers in the array.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="identity"/> is <see langword="null"/>.
        /// -or-
        /// <paramref name="name"/> is <see langword="null"/>.
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="length"/> is less than zero.
        /// </exception>
        public static NckUInt32ArrayType Of(NckIdentity identity, NckName name, int length)
        {
            // The name is passed separately from the identity, so the type can carry a name other
            // than the identity's own.
            return (NckUInt32ArrayType)NckType.Of(
                NckTypeCode.DWord,
                NckTypeEndianness.LittleEndian,
                typeof(uint),
                identity,
                name,
                length);
        }

        /// <summary>
        /// Returns the NC type for an array of a specific number of unsigned 32-bit integers.
        /// </summary>
        /// <param name="endianness">
        /// The endianness of the unsigned 32-bit integers in the array.
        /// </param>
        /// <param name="length">The number of unsigned 32-bit integers in the array.</param>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="endianness"/> is not one of the enumeration values -or-
        /// <paramref name="length"/> is less than zero.
        /// </exception>
        public static NckUInt32ArrayType Of(NckTypeEndianness endianness, int length)
        {
            // Only the endianness differs from the overload that defaults to little-endian.
            return (NckUInt32ArrayType)NckType.Of(
                NckTypeCode.DWord,
                endianness,
                typeof(uint),
                length);
        }

        /// <summary>
        /// Returns the NC type for a channel or NC variable array of a specific number of unsigned
        /// 32-bit integers.
        /// </summary>
        /// <param name="identity">
        /// The channel or NC variable for which to create the type.
        /// </param>
        /// <param name="endianness">
        /// The endianness of the unsigned 32-bit integers in the array.
        /// </param>
        /// <param name="length">The number of unsigned 32-bit integers in the array.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="identity"/> is <see langword="null"/>.
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="endianness"/> is not one of the enumeration values -or-
        /// <paramref name="length"/> is less than zero.
        /// </exception>
        public static NckUInt32ArrayType Of(
            NckIdentity identity,
            NckTypeEndianness endianness,
            int length)
        {
            // Caller-chosen endianness, bound to the given identity.
            return (NckUInt32ArrayType)NckType.Of(
                NckTypeCode.DWord,
                endianness,
                typeof(uint),
                identity,
                length);
        }

        /// <summary>
        /// Returns the NC type for a channel or NC variable array of a specific number of unsigned
        /// 32-bit integers.
        /// </summary>
        /// <param name="identity">
        /// The channel or NC variable for which to create the type.
        /// </param>
        /// <param name="endianness">
        /// The endianness of the unsigned 32-bit integers in the array.
        /// </param>
        /// <param name="name">The name of the array without an index, e.g. "R1".</param>
        /// <param name="length">The number of unsigned 32-bit integers in the array.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="identity"/> is <see langword="null"/>.
        /// -or-
        /// <paramref name="name"/> is <see langword="null"/>.
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="endianness"/> is not one of the enumeration values -or-
        /// <paramref name="length"/> is less than zero.
        /// </exception>
        public static NckUInt32ArrayType Of(
            NckIdentity identity,
            NckTypeEndianness endianness,
            NckName name,
            int length)
        {
            // Caller-chosen endianness with an explicit name. Endianness comes before name in this
            // argument order.
            return (NckUInt32ArrayType)NckType.Of(
                NckTypeCode.DWord,
                endianness,
                typeof(uint),
                identity,
                name,
                length);
        }

        /// <inheritdoc/>
        public override INckEntity CreateEntity()
        {
            // Each call creates a new array entity bound to this type.
            return new NckUInt32Array(this);
        }

        /// <inheritdoc/>
        public override byte[] GetData(object value)
        {
            // Only an exact uint[] is accepted. An int[] or a single boxed uint throws
            // ArgumentException.
            if (!(value is uint[] array))
            {
                throw new ArgumentException("The object is not an array of unsigned 32-bit integers.");
            }

            // Encodes with an element size of 4 bytes. For example, 10 elements give 40 bytes, the
            // same figure Size gives for Length 10.
            return this.GetData(array, sizeof(uint));
        }

        /// <inheritdoc/>
        public override object GetValue(byte[] data)
        {
            // Decodes with the same 4-byte element size, so 40 bytes of data correspond to 10
            // elements.
            return this.GetValue<uint>(data, sizeof(uint));
        }
    }
}
