using System;
using System.Collections.Generic;

namespace Sinumerik.Advanced
{
    /// <summary>
    /// Represents a NC type that is a matrix of unsigned 16-bit integers.
    /// </summary>
    [CLSCompliant(false)]
    public class NckUInt16MatrixType : NckMatrixType
    {
        /// <summary>
        /// Initializes a new instance of the <see
        /// cref="NckUInt16MatrixType"/> class.
        /// </summary>
        internal NckUInt16MatrixType(NckVariableInfo constructorWitness)
            : base(constructorWitness)
        {
        }

        /// <inheritdoc/>
        public sealed override object DefaultValue
        {
            get
            {
                // Rank 1 produces a flat array of Length elements. Any other rank produces a
                // two-dimensional array sized by GetUpperBound(0) and GetUpperBound(1), so
                // dimensions beyond the second have no place in the default value.
                return this.Rank == 1
                    ? new ushort[this.Length]
                    : (object)new ushort[this.GetUpperBound(0), this.GetUpperBound(1)];
            }
        }

        /// <inheritdoc/>
        public sealed override int Size => sizeof(ushort) * this.Length;

        /// <summary>
        /// Returns the NC type for a matrix of unsigned 16-bit integers.
        /// </summary>
        /// <param name="dimensions">An list of the dimensions of the matrix.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="dimensions"/> is <see langword="null"/>.
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="dimensions"/> contains a dimension that is negative.
        /// </exception>
        public static NckUInt16MatrixType Of(params int[] dimensions)
        {
            // The cast to IEnumerable<int> selects the NckType.Of overload that takes a dimension
            // sequence. Little-endian is the default.
            return (NckUInt16MatrixType)NckType.Of(
                NckTypeCode.Word,
                NckTypeEndianness.LittleEndian,
                typeof(ushort),
                (IEnumerable<int>)dimensions);
        }

        /// <summary>
        /// Returns the NC type for a channel or NC variable matrix of unsigned 16-bit integers.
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
        public static NckUInt16MatrixType Of(NckIdentity identity, params int[] dimensions)
        {
            // Same dimension-sequence overload and little-endian default, bound to the given
            // identity.
            return (NckUInt16MatrixType)NckType.Of(
                NckTypeCode.Word,
                NckTypeEndianness.LittleEndian,
                typeof(ushort),
                identity,
                (IEnumerable<int>)dimensions);
        }

        /// <summary>
        /// Returns the NC type for a channel or NC variable matrix of unsigned 16-bit integers.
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
        public static NckUInt16MatrixType Of(
            NckIdentity identity,
            NckName name,
            params int[] dimensions)
        {
            // The name is passed separately from the identity, so the matrix can carry a name
            // other than the identity's own.
            return (NckUInt16MatrixType)NckType.Of(
                NckTypeCode.Word,
                NckTypeEndianness.LittleEndian,
                typeof(ushort),
                identity,
                name,
                (IEnumerable<int>)dimensions);
        }

        /// <summary>
        /// Returns the NC type for a matrix of unsigned 16-bit integers.
        /// </summary>
        /// <param name="endianness">
        /// The endianness of the unsigned 16-bit integers in the array.
        /// </param>
        /// <param name="dimensions">An list of the dimensions of the matrix.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="dimensions"/> is <see langword="null"/>.
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="endianness"/> is not one of the enumeration values -or-
        /// <paramref name="dimensions"/> contains a dimension that is negative.
        /// </exception>
        public static NckUInt16MatrixType Of(
            NckTypeEndianness endianness,
            params int[] dimensions)
        {
            // Only the endianness differs from the defaulting overload. The cast still selects the
            // dimension-sequence overload.
            return (NckUInt16MatrixType)NckType.Of(
                NckTypeCode.Word,
                endianness,
                typeof(ushort),
                (IEnumerable<int>)dimensions);
        }

        /// <summary>
        /// Returns the NC type for a channel or NC variable matrix of unsigned 16-bit integers.
        /// </summary>
        /// <param name="identity">
        /// The channel or NC variable for which to create the type.
        /// </param>
        /// <param name="endianness">
        /// The endianness of the unsigned 16-bit integers in the array.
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
        public static NckUInt16MatrixType Of(
            NckIdentity identity,
            NckTypeEndianness endianness,
            params int[] dimensions)
        {
            // Caller-chosen endianness, bound to the given identity.
            return (NckUInt16MatrixType)NckType.Of(
                NckTypeCode.Word,
                endianness,
                typeof(ushort),
                identity,
                (IEnumerable<int>)dimensions);
        }

        /// <summary>
        /// Returns the NC type for a channel or NC variable matrix of unsigned 16-bit integers.
        /// </summary>
        /// <param name="identity">
        /// The channel or NC variable for which to create the type.
        /// </param>
        /// <param name="endianness">
        /// The endianness of the unsigned 16-bit integers in the array.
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
        public static NckUInt16MatrixType Of(
            NckIdentity identity,
            NckTypeEndianness endianness,
            NckName name,
            params int[] dimensions)
        {
            // Caller-chosen endianness with an explicit name. Endianness comes before name in this
            // argument order.
            return (NckUInt16MatrixType)NckType.Of(
                NckTypeCode.Word,
                endianness,
                typeof(ushort),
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
            // Unlike the array type, no ushort[] check is done here. The value is handed to
            // GetMatrixData with a 2-byte element size.
            return this.GetMatrixData<ushort>(value, sizeof(ushort));
        }

        /// <inheritdoc/>
        public override object GetValue(byte[] data)
        {
            // Decodes with the same 2-byte element size used for encoding.
            return this.GetMatrixValue<ushort>(data, sizeof(ushort));
        }
    }
}
