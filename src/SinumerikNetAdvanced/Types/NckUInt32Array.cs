using System;

namespace Sinumerik.Advanced
{
    /// <summary>
    /// Represents an unsigned 32-bit integer array in the NC.
    /// </summary>
    [CLSCompliant(false)]
    public class NckUInt32Array : NckArray<uint, NckUInt32>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NckUInt32Array"/> class.
        /// </summary>
        /// <param name="type">The NC type of the array.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="type"/> is <see langword="null"/>.
        /// </exception>
        public NckUInt32Array(NckUInt32ArrayType type)
            : base(type, Array.Empty<uint>())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NckUInt32Array"/> class.
        /// </summary>
        /// <param name="identity">
        /// The identity of the array in the NC. This should be a channel or NC variable and its
        /// full name should end in an index, e.g. "Channel 1/R1[0]".
        /// </param>
        /// <param name="length">The length of the array.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="identity"/> is <see langword="null"/>.
        /// </exception>
        public NckUInt32Array(NckIdentity identity, int length)
            : this(NckUInt32ArrayType.Of(identity, length))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NckUInt32Array"/> class.
        /// </summary>
        /// <param name="identity">
        /// The identity of the array in the NC. This should be a channel or NC variable and its
        /// full name should end in an index, e.g. "Channel 1/R1[0]".
        /// </param>
        /// <param name="values">The array of values.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="identity"/> is <see langword="null"/>.
        /// -or-
        /// <paramref name="values"/> is <see langword="null"/>.
        /// </exception>
        public NckUInt32Array(NckIdentity identity, params uint[] values)
            : this(NckUInt32ArrayType.Of(identity, values.Length), values)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NckUInt32Array"/> class.
        /// </summary>
        /// <param name="type">The NC type of the array.</param>
        /// <param name="values">The array of values.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="type"/> is <see langword="null"/>.
        /// -or-
        /// <paramref name="values"/> is <see langword="null"/>.
        /// </exception>
        public NckUInt32Array(NckUInt32ArrayType type, params uint[] values)
            : base(type, values)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NckUInt32Array"/> class.
        /// </summary>
        /// <param name="identity">
        /// The identity of the array in the NC. This should be a channel or NC variable and its
        /// full name should end in an index, e.g. "Channel 1/R1[0]".
        /// </param>
        /// <param name="name">The name of the array without an index, e.g. "R1".</param>
        /// <param name="length">The length of the array.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="identity"/> is <see langword="null"/>.
        /// -or-
        /// <paramref name="name"/> is <see langword="null"/>.
        /// </exception>
        public NckUInt32Array(NckIdentity identity, NckName name, int length)
            : base(NckUInt32ArrayType.Of(identity, length), name, Array.Empty<uint>())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NckUInt32Array"/> class.
        /// </summary>
        /// <param name="identity">
        /// The identity of the array in the NC. This should be a channel or NC variable and its
        /// full name should end in an index, e.g. "Channel 1/R1[0]".
        /// </param>
        /// <param name="name">The name of the array without an index, e.g. "R1".</param>
        /// <param name="values">The array of values.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="identity"/> is <see langword="null"/>.
        /// -or-
        /// <paramref name="name"/> is <see langword="null"/>.
        /// -or-
        /// <paramref name="values"/> is <see langword="null"/>.
        /// </exception>
        public NckUInt32Array(NckIdentity identity, NckName name, params uint[] values)
            : base(NckUInt32ArrayType.Of(identity, values.Length), name, values)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NckUInt32Array"/> class.
        /// </summary>
        /// <param name="type">The NC type of the array.</param>
        /// <param name="name">The name of the array without an index, e.g. "R1".</param>
        /// <param name="values">The array of values.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="type"/> is <see langword="null"/>.
        /// -or-
        /// <paramref name="name"/> is <see langword="null"/>.
        /// -or-
        /// <paramref name="values"/> is <see langword="null"/>.
        /// </exception>
        public NckUInt32Array(NckUInt32ArrayType type, NckName name, params uint[] values)
            : base(type, name, values)
        {
        }

        /// <inheritdoc/>
        protected override NckUInt32 GetElementCore(int index)
        {
            // The element type comes from the array type per index, so each element describes its
            // own slot.
            NckUInt32Type type = (NckUInt32Type)this.Type.GetElementType(index);
            // Element names append the index, e.g. Name "R2" and index 0 give "R2[0]".
            string name = $"{this.Name}[{index}]";
            // uint is a value type, so the element holds a copy taken now. Later changes on either
            // side do not reach the other.
            return new NckUInt32(type, (NckName)name, this[index]);
        }

        /// <inheritdoc/>
        protected override uint[] GetValueCore(NckDeviceConnection connection)
        {
            // Read from the device, using the array type to describe what to read.
            uint[] values = connection.ReadUInt32((NckUInt32ArrayType)this.Type);
            uint[] value = this.Value;
            // Copies into the array already held instead of replacing it, so existing references
            // see the new data. The Value setter is not used, so no Changed event fires. Only the
            // shorter length is copied: 4 values read against 2 held copies 2, and 2 read against
            // 4 held leaves the last 2 untouched.
            Array.Copy(values, value, Math.Min(values.Length, value.Length));
            return this.Value;
        }

        /// <inheritdoc/>
        protected override void SetValueCore(NckDeviceConnection connection, uint[] value)
        {
            // The device is written first, so a failing write leaves the held array unchanged.
            connection.WriteUInt32((NckUInt32ArrayType)this.Type, value);
            uint[] array = this.Value;
            // Same shorter-length rule as reading: elements beyond the held array's length go to
            // the device but are not kept locally.
            Array.Copy(value, array, Math.Min(value.Length, array.Length));
        }
    }
}
