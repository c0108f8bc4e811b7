/*
 * Describes a matrix of signed bytes and converts it to and from raw data. Every Of factory fixes
 * the type code to Byte and the CLR element type to sbyte, uses little-endian unless an endianness
 * is passed, and delegates to the NckMatrixType factory. GetData and GetValue pass the work to
 * generic matrix helpers with an element size of one byte.
 */
using System;
using System.Text.Json.Serialization;

namespace Sinumerik.Advanced
{
    public class NckByteMatrixType : NckMatrixType
    {
        internal NckByteMatrixType(NckTypeInfo info) : base(info)
        {
        }

        /// <summary>
        /// A rank-1 matrix defaults to a one-dimensional array of Length zeros. Any other rank
        /// falls through to a two-dimensional array sized from GetUpperBound of dimensions 0 and 1,
        /// so dimensions beyond the second are not represented. Each read creates a new array.
        /// </summary>
        public sealed override object DefaultValue
        {
            get
            {
                if (Rank == 1)
                    return new sbyte[Length];
                return new sbyte[GetUpperBound(0), GetUpperBound(1)];
            }
        }

        /// <summary>
        /// Each element takes one byte, so the byte size equals the element count.
        /// </summary>
        public sealed override int Size => Length;

        /// <summary>
        /// The cast throws InvalidCastException if the base factory returns some other
        /// NckMatrixType subclass for these arguments.
        /// </summary>
        public static NckByteMatrixType Of(params int[] dimensions) =>
            (NckByteMatrixType) Of(NckTypeCode.Byte, NckTypeEndianness.LittleEndian, typeof(sbyte), dimensions);

        public static NckByteMatrixType Of(NckIdentity identity, params int[] dimensions) =>
            (NckByteMatrixType) Of(NckTypeCode.Byte, NckTypeEndianness.LittleEndian, typeof(sbyte), identity,
                dimensions);

        public static NckByteMatrixType Of(NckIdentity identity, NckName name, params int[] dimensions) =>
            (NckByteMatrixType) Of(
                NckTypeCode.Byte, NckTypeEndianness.LittleEndian, typeof(sbyte), identity, name, dimensions);

        public static NckByteMatrixType Of(NckTypeEndianness endianness, params int[] dimensions) =>
            (NckByteMatrixType) Of(NckTypeCode.Byte, endianness, typeof(sbyte), dimensions);

        public static NckByteMatrixType Of(NckIdentity identity, NckTypeEndianness endianness, params int[] dimensions) =>
            (NckByteMatrixType) Of(NckTypeCode.Byte, endianness, typeof(sbyte), identity, dimensions);

        public static NckByteMatrixType Of(NckIdentity identity, NckTypeEndianness endianness, NckName name,
            params int[] dimensions) =>
            (NckByteMatrixType) Of(
                NckTypeCode.Byte, endianness, typeof(sbyte), identity, name, dimensions);

        /// <summary>Returns the current type: a matrix type is an entity of its own, not a value.</summary>
        /// <returns>The current type.</returns>
        public override INckEntity CreateEntity()
        {
            return this;
        }

        /// <inheritdoc/>
        public override byte[] GetData(object value)
        {
            return this.GetMatrixData<sbyte>(value, sizeof(sbyte));
        }

        /// <inheritdoc/>
        public override object GetValue(byte[] data)
        {
            return this.GetMatrixValue<sbyte>(data, sizeof(sbyte));
        }
    }
}
