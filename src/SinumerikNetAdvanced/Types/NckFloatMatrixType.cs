using System;
using System.Collections.Generic;

namespace Sinumerik.Advanced
{
    /// <summary>
    /// Represents a NC type that is a matrix of 32-bit floating-point numbers.
    /// </summary>
    public class NckFloatMatrixType : NckMatrixType
    {
        /// <summary>
        /// Initializes a new instance of the <see
        /// cref="NckFloatMatrixType"/> class.
        /// </summary>
        internal NckFloatMatrixType(NckTypeInfo constructorWitness)
            : base(constructorWitness)
        {
        }

        /// <inheritdoc/>
        public sealed override object DefaultValue
        {
            get
            {
                return this.Rank == 1
                    ? new float[this.Length]
                    : (object)new float[this.GetUpperBound(0), this.GetUpperBound(1)];
            }
        }

        /// <inheritdoc/>
        public sealed override int Size => sizeof(float) * this.Length;

        /// <summary>
        /// Returns the NC type for a matrix of 32-bit floating-point numbers.
        /// </summary>
        /// <param name="dimensions">An list of the dimensions of the matrix.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="dimensions"/> is <see langword="null"/>.
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="dimensions"/> contains a dimension that is negative.
        /// </exception>
        public static NckFloatMatrixType Of(params int[] dimensions)
        {
            return (NckFloatMatrixType)NckType.Of(
                NckTypeCode.Float,
                NckTypeEndianness.LittleEndian,
                typeof(float),
                (IEnumerable<int>)dimensions);
        }

        /// <summary>
        /// Returns the NC type for a channel or NC variable matrix of 32-bit floating-point numbers.
        /// </summary>
        /// <param name="identity">
        /// The channel or NC variable for which to create the type.
        /// </param>
        /// <param name="dimensions">An list of the dimensions of the matrix.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="identity"/> is <see langword="null"/> -or-
        /// <paramref name="dimensions"/> is <see langword="null"/>.
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="dimensions"/> contains a dimension that is negative.
        /// </exception>
        public static NckFloatMatrixType Of(NckIdentity identity, params int[] dimensions)
        {
            return (NckFloatMatrixType)NckType.Of(
                NckTypeCode.Float,
                NckTypeEndianness.LittleEndian,
                typeof(float),
                identity,
                (IEnumerable<int>)dimensions);
        }

        /// <summary>
        /// Returns the NC type for a channel or NC variable matrix of 32-bit floating-point numbers.
        /// </summary>
        /// <param name="identity">
        /// The channel or NC variable for which to create the type.
        /// </param>
        /// <param name="name">The name of the matrix, e.g. "R1".</param>
        /// <param name="dimensions">An list of the dimensions of the matrix.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="identity"/> is <see langword="null"/> -or-
        /// <paramref name="name"/> is <see langword="null"/> -or-
        /// <paramref name="dimensions"/> is <see langword="null"/>.
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="dimensions"/> contains a dimension that is negative.
        /// </exception>
        public static NckFloatMatrixType Of(
            NckIdentity identity,
            NckName name,
            params int[] dimensions)
        {
            return (NckFloatMatrixType)NckType.Of(
                NckTypeCode.Float,
                NckTypeEndianness.LittleEndian,
                typeof(float),
                identity,
                name,
                (IEnumerable<int>)dimensions);
        }

        /// <summary>
        /// Returns the NC type for a matrix of 32-bit floating-point numbers.
        /// </summary>
        /// <param name="endianness">
        /// The endianness of the 32-bit floating-point numbers in the array.
        /// </param>
        /// <param name="dimensions">An list of the dimensions of the matrix.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="dimensions"/> is <see langword="null"/>.
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="endianness"/> is not one of the enumeration values -or-
        /// <paramref name="dimensions"/> contains a dimension that is negative.
        /// </exception>
        public static NckFloatMatrixType Of(
            NckTypeEndianness endianness,
            params int[] dimensions)
        {
            return (NckFloatMatrixType)NckType.Of(
                NckTypeCode.Float,
                endianness,
                typeof(float),
                (IEnumerable<int>)dimensions);
        }

        /// <summary>
        /// Returns the NC type for a channel or NC variable matrix of 32-bit floating-point numbers.
        /// </summary>
        /// <param name="identity">
        /// The channel or NC variable for which to create the type.
        /// </param>
        /// <param name="endianness">
        /// The endianness of the 32-bit floating-point numbers in the array.
        /// </param>
        /// <param name="dimensions">An list of the dimensions of the matrix.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="identity"/> is <see langword="null"/> -or-
        /// <paramref name="dimensions"/> is <see langword="null"/>.
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="endianness"/> is not one of the enumeration values -or-
        /// <paramref name="dimensions"/> contains a dimension that is negative.
        /// </exception>
        public static NckFloatMatrixType Of(
            NckIdentity identity,
            NckTypeEndianness endianness,
            params int[] dimensions)
        {
            return (NckFloatMatrixType)NckType.Of(
                NckTypeCode.Float,
                endianness,
                typeof(float),
                identity,
                (IEnumerable<int>)dimensions);
        }

        /// <summary>
        /// Returns the NC type for a channel or NC variable matrix of 32-bit floating-point numbers.
        /// </summary>
        /// <param name="identity">
        /// The channel or NC variable for which to create the type.
        /// </param>
        /// <param name="endianness">
        /// The endianness of the 32-bit floating-point numbers in the array.
        /// </param>
        /// <param name="name">The name of the array without an index, e.g. "R1".</param>
        /// <param name="dimensions">An list of the dimensions of the matrix.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="identity"/> is <see langword="null"/> -or-
        /// <paramref name="name"/> is <see langword="null"/> -or-
        /// <paramref name="dimensions"/> is <see langword="null"/>.
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="endianness"/> is not one of the enumeration values -or-
        /// <paramref name="dimensions"/> contains a dimension that is negative.
        /// </exception>
        public static NckFloatMatrixType Of(
            NckIdentity identity,
            NckTypeEndianness endianness,
            NckName name,
            params int[] dimensions)
        {
            return (NckFloatMatrixType)NckType.Of(
                NckTypeCode.Float,
                endianness,
                typeof(float),
                identity,
                name,
                (IEnumerable<int>)dimensions);
        }

        /// <summary>Returns the current type: a matrix type is an entity of its own, not a value.</summary>
        /// <returns>The current type.</returns>
        public override INckEntity CreateEntity()
        {
            return this;
        }

        /// <inheritdoc/>
        public override byte[] GetData(object value)
        {
            return this.GetMatrixData<float>(value, sizeof(float));
        }

        /// <inheritdoc/>
        public override object GetValue(byte[] data)
        {
            return this.GetMatrixValue<float>(data, sizeof(float));
        }
    }
}
