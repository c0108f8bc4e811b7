using System;

namespace Sinumerik.Advanced
{
    /// <summary>
    /// Represents a NC type that is an unsigned 32-bit integer.
    /// </summary>
    [CLSCompliant(false)]
    public class NckUInt32Type : NckValueType
    {
        /// <summary>
        /// Initializes a new instance of the <see
        /// cref="NckUInt32Type"/> class.
        /// </summary>
        internal NckUInt32Type(NckVariableInfo constructorWitness)
            : base(constructorWitness)
        {
        }

        /// <inheritdoc/>
        public sealed override object DefaultValue => 0U;

        /// <inheritdoc/>
        public sealed override int Size => sizeof(uint);

        /// <summary>
        /// Returns the NC type for a channel or NC variable unsigned 32-bit integer named.
        /// </summary>
        /// <param name="identity">
        /// The channel or NC variable for which to create the type.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="identity"/> is <see langword="null"/>.
        /// </exception>
        public static NckUInt32Type Of(NckIdentity identity)
        {
            // Little-endian double-word layout is the default when no endianness is given.
            return (NckUInt32Type)NckType.Of(
                NckTypeCode.DWord,
                NckTypeEndianness.LittleEndian,
                typeof(uint),
                identity);
        }

        /// <summary>
        /// Returns the NC type for a channel or NC variable unsigned 32-bit integer with a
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
        public static NckUInt32Type Of(NckIdentity identity, NckName name)
        {
            // The name is passed separately from the identity, so the type can carry a name other
            // than the identity's own.
            return (NckUInt32Type)NckType.Of(
                NckTypeCode.DWord,
                NckTypeEndianness.LittleEndian,
                typeof(uint),
                identity,
                name);
        }

        /// <summary>
        /// Returns the NC type for a channel or NC variable unsigned 32-bit integer with a
        /// specific endianness.
        /// </summary>
        /// <param name="identity">
        /// The channel or NC variable for which to create the type.
        /// </param>
        /// <param name="endianness">
        /// The endianness of the unsigned 32-bit integer.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="identity"/> is <see langword="null"/>.
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="endianness"/> is not one of the enumeration values.
        /// </exception>
        public static NckUInt32Type Of(NckIdentity identity, NckTypeEndianness endianness)
        {
            // Only the endianness differs from the defaulting overload.
            return (NckUInt32Type)NckType.Of(
                NckTypeCode.DWord,
                endianness,
                typeof(uint),
                identity);
        }

        /// <summary>
        /// Returns the NC type for a channel or NC variable unsigned 32-bit integer with a
        /// specific endianness and name.
        /// </summary>
        /// <param name="identity">
        /// The channel or NC variable for which to create the type.
        /// </param>
        /// <param name="endianness">
        /// The endianness of the unsigned 32-bit integer.
        /// </param>
        /// <param name="name">The name of the NC variable, e.g. "R1".</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="identity"/> is <see langword="null"/> -or-
        /// <paramref name="name"/> is <see langword="null"/>.
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="endianness"/> is not one of the enumeration values.
        /// </exception>
        public static NckUInt32Type Of(
            NckIdentity identity,
            NckTypeEndianness endianness,
            NckName name)
        {
            // Caller-chosen endianness with an explicit name. Endianness comes before name in this
            // argument order.
            return (NckUInt32Type)NckType.Of(
                NckTypeCode.DWord,
                endianness,
                typeof(uint),
                identity,
                name);
        }

        /// <inheritdoc/>
        public override INckEntity CreateEntity()
        {
            // Each call creates a new NckUInt32 bound to this type, starting at 0 through its type
            // constructor.
            return new NckUInt32(this);
        }

        /// <inheritdoc/>
        public override byte[] GetData(object value)
        {
            // A non-empty array contributes only its first element, e.g. new uint[] { 7, 8 }
            // encodes 7. An empty array stays as it is and fails the check below.
            if (value is Array array && array.Length > 0)
            {
                value = array.GetValue(0);
            }

            // Requires an exact boxed uint. A boxed int 7 or a ushort 7 throws even though it
            // would fit.
            if (!(value is uint))
            {
                throw new ArgumentException("The object is not an unsigned 32-bit integer.");
            }

            return this.GetData((uint)value);
        }

        /// <inheritdoc/>
        public override object GetValue(byte[] data)
        {
            // Decodes a single uint from the data.
            return this.GetValue<uint>(data);
        }
    }
}
