using System;

namespace Sinumerik.Advanced
{
    /// <summary>
    /// Represents a NC type that is an unsigned 16-bit integer.
    /// </summary>
    [CLSCompliant(false)]
    public class NckUInt16Type : NckValueType
    {
        /// <summary>
        /// Initializes a new instance of the <see
        /// cref="NckUInt16Type"/> class.
        /// </summary>
        internal NckUInt16Type(NckVariableInfo constructorWitness)
            : base(constructorWitness)
        {
        }

        /// <inheritdoc/>
        public sealed override object DefaultValue => (ushort)0;

        /// <inheritdoc/>
        public sealed override int Size => sizeof(ushort);

        /// <summary>
        /// Returns the NC type for a channel or NC variable unsigned 16-bit integer named.
        /// </summary>
        /// <param name="identity">
        /// The channel or NC variable for which to create the type.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="identity"/> is <see langword="null"/>.
        /// </exception>
        public static NckUInt16Type Of(NckIdentity identity)
        {
            // Little-endian word layout is the default when no endianness is given.
            return (NckUInt16Type)NckType.Of(
                NckTypeCode.Word,
                NckTypeEndianness.LittleEndian,
                typeof(ushort),
                identity);
        }

        /// <summary>
        /// Returns the NC type for a channel or NC variable unsigned 16-bit integer with a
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
        public static NckUInt16Type Of(NckIdentity identity, NckName name)
        {
            // The name is passed separately from the identity, so the type can carry a name other
            // than the identity's own.
            return (NckUInt16Type)NckType.Of(
                NckTypeCode.Word,
                NckTypeEndianness.LittleEndian,
                typeof(ushort),
                identity,
                name);
        }

        /// <summary>
        /// Returns the NC type for a channel or NC variable unsigned 16-bit integer with a
        /// specific endianness.
        /// </summary>
        /// <param name="identity">
        /// The channel or NC variable for which to create the type.
        /// </param>
        /// <param name="endianness">
        /// The endianness of the unsigned 16-bit integer.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="identity"/> is <see langword="null"/>.
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="endianness"/> is not one of the enumeration values.
        /// </exception>
        public static NckUInt16Type Of(NckIdentity identity, NckTypeEndianness endianness)
        {
            // Only the endianness differs from the defaulting overload.
            return (NckUInt16Type)NckType.Of(
                NckTypeCode.Word,
                endianness,
                typeof(ushort),
                identity);
        }

        /// <summary>
        /// Returns the NC type for a channel or NC variable unsigned 16-bit integer with a
        /// specific endianness and name.
        /// </summary>
        /// <param name="identity">
        /// The channel or NC variable for which to create the type.
        /// </param>
        /// <param name="endianness">
        /// The endianness of the unsigned 16-bit integer.
        /// </param>
        /// <param name="name">The name of the NC variable, e.g. "R1".</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="identity"/> is <see langword="null"/> -or-
        /// <paramref name="name"/> is <see langword="null"/>.
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="endianness"/> is not one of the enumeration values.
        /// </exception>
        public static NckUInt16Type Of(
            NckIdentity identity,
            NckTypeEndianness endianness,
            NckName name)
        {
            // Caller-chosen endianness with an explicit name. Endianness comes before name in this
            // argument order.
            return (NckUInt16Type)NckType.Of(
                NckTypeCode.Word,
                endianness,
                typeof(ushort),
                identity,
                name);
        }

        /// <inheritdoc/>
        public override INckEntity CreateEntity()
        {
            // Each call creates a new single-value entity bound to this type.
            return new NckUInt16(this);
        }

        /// <inheritdoc/>
        public override byte[] GetData(object value)
        {
            // A non-empty array contributes only its first element, e.g. new ushort[] { 7, 8 }
            // encodes 7. An empty array stays as it is and fails the check below.
            if (value is Array array && array.Length > 0)
            {
                value = array.GetValue(0);
            }

            // Requires an exact boxed ushort. A boxed int 7 throws even though it would fit.
            if (!(value is ushort))
            {
                throw new ArgumentException("The object is not an unsigned 16-bit integer.");
            }

            return this.GetData((ushort)value);
        }

        /// <inheritdoc/>
        public override object GetValue(byte[] data)
        {
            // Decodes a single ushort from the data.
            return this.GetValue<ushort>(data);
        }
    }
}
