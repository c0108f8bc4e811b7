using System;

namespace Sinumerik.Advanced
{
    /// <summary>
    /// Represents a NC type that is an signed 16-bit integer.
    /// </summary>
    public class NckInt16Type : NckValueType
    {
        /// <summary>
        /// Initializes a new instance of the <see
        /// cref="NckInt16Type"/> class.
        /// </summary>
        internal NckInt16Type(NckTypeInfo constructorWitness)
            : base(constructorWitness)
        {
        }

        /// <inheritdoc/>
        public sealed override object DefaultValue => (short)0;

        /// <inheritdoc/>
        public sealed override int Size => sizeof(short);

        /// <summary>
        /// Returns the NC type for a channel or NC variable signed 16-bit integer named.
        /// </summary>
        /// <param name="identity">
        /// The channel or NC variable for which to create the type.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="identity"/> is <see langword="null"/>.
        /// </exception>
        public static NckInt16Type Of(NckIdentity identity)
        {
            return (NckInt16Type)NckType.Of(
                NckTypeCode.Int,
                NckTypeEndianness.LittleEndian,
                typeof(short),
                identity);
        }

        /// <summary>
        /// Returns the NC type for a channel or NC variable signed 16-bit integer with a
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
        public static NckInt16Type Of(NckIdentity identity, NckName name)
        {
            return (NckInt16Type)NckType.Of(
                NckTypeCode.Int,
                NckTypeEndianness.LittleEndian,
                typeof(short),
                identity,
                name);
        }

        /// <summary>
        /// Returns the NC type for a channel or NC variable signed 16-bit integer with a
        /// specific endianness.
        /// </summary>
        /// <param name="identity">
        /// The channel or NC variable for which to create the type.
        /// </param>
        /// <param name="endianness">
        /// The endianness of the signed 16-bit integer.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="identity"/> is <see langword="null"/>.
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="endianness"/> is not one of the enumeration values.
        /// </exception>
        public static NckInt16Type Of(NckIdentity identity, NckTypeEndianness endianness)
        {
            return (NckInt16Type)NckType.Of(
                NckTypeCode.Int,
                endianness,
                typeof(short),
                identity);
        }

        /// <summary>
        /// Returns the NC type for a channel or NC variable signed 16-bit integer with a
        /// specific endianness and name.
        /// </summary>
        /// <param name="identity">
        /// The channel or NC variable for which to create the type.
        /// </param>
        /// <param name="endianness">
        /// The endianness of the signed 16-bit integer.
        /// </param>
        /// <param name="name">The name of the NC variable, e.g. "R1".</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="identity"/> is <see langword="null"/> -or-
        /// <paramref name="name"/> is <see langword="null"/>.
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="endianness"/> is not one of the enumeration values.
        /// </exception>
        public static NckInt16Type Of(
            NckIdentity identity,
            NckTypeEndianness endianness,
            NckName name)
        {
            return (NckInt16Type)NckType.Of(
                NckTypeCode.Int,
                endianness,
                typeof(short),
                identity,
                name);
        }

        /// <inheritdoc/>
        public override INckEntity CreateEntity()
        {
            return new NckInt16(this);
        }

        /// <inheritdoc/>
        public override byte[] GetData(object value)
        {
            if (value is Array array && array.Length > 0)
            {
                value = array.GetValue(0);
            }

            if (!(value is short))
            {
                throw new ArgumentException("The object is not an signed 16-bit integer.");
            }

            return this.GetData((short)value);
        }

        /// <inheritdoc/>
        public override object GetValue(byte[] data)
        {
            return this.GetValue<short>(data);
        }
    }
}
