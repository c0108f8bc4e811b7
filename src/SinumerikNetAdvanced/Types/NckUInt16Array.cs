using System;

namespace Sinumerik.Advanced
{
    /// <summary>
    /// Represents an unsigned 16-bit integer array in the NC.
    /// </summary>
    [CLSCompliant(false)]
    public class NckUInt16Array : NckArray<ushort, NckUInt16>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NckUInt16Array"/> class.
        /// </summary>
        /// <param name="type">The NC type of the array.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="type"/> is <see langword="null"/>.
        /// </exception>
        public NckUInt16Array(NckUInt16ArrayType type)
            : base(type, Array.Empty<ushort>())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NckUInt16Array"/> class.
        /// </summary>
        /// <param name="identity">
        /// The identity of the array in the NC. This should be a channel or NC variable and its
        /// full name should end in an index, e.g. "Channel 1/R1[0]".
        /// </param>
        /// <param name="length">The length of the array.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="identity"/> is <see langword="null"/>.
        /// </exception>
        public NckUInt16Array(NckIdentity identity, int length)
            : this(NckUInt16ArrayType.Of(identity, length))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NckUInt16Array"/> class.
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
        public NckUInt16Array(NckIdentity identity, params ushort[] values)
            : this(NckUInt16ArrayType.Of(identity, values.Length), values)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NckUInt16Array"/> class.
        /// </summary>
        /// <param name="type">The NC type of the array.</param>
        /// <param name="values">The array of values.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="type"/> is <see langword="null"/>.
        /// -or-
        /// <paramref name="values"/> is <see langword="null"/>.
        /// </exception>
        public NckUInt16Array(NckUInt16ArrayType type, params ushort[] values)
            : base(type, values)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NckUInt16Array"/> class.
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
        public NckUInt16Array(NckIdentity identity, NckName name, int length)
            : base(NckUInt16ArrayType.Of(identity, length), name, Array.Empty<ushort>())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NckUInt16Array"/> class.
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
        public NckUInt16Array(NckIdentity identity, NckName name, params ushort[] values)
            : base(NckUInt16ArrayType.Of(identity, values.Length), name, values)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NckUInt16Array"/> class.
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
        public NckUInt16Array(NckUInt16ArrayType type, NckName name, params ushort[] values)
            : base(type, name, values)
        {
        }

        /// <inheritdoc/>
        protected override NckUInt16 GetElementCore(int index)
        {
            // The element type comes from the array type per index, so each element describes its
            // own slot.
            NckUInt16Type type = (NckUInt16Type)this.Type.GetElementType(index);
            // Element names append the index, e.g. Name "R1" and index 3 give "R1[3]".
            string name = $"{this.Name}[{index}]";
            // ushort is a value type, so the element holds a copy taken now. Later changes to the
            // array do not reach it, and changes to it do not reach the array.
            return new NckUInt16(type, (NckName)name, this[index]);
        }

        /// <inheritdoc/>
        protected override ushort[] GetValueCore(NckDeviceConnection connection)
        {
            // Read from the device, using the array type to describe what to read.
            ushort[] values = connection.ReadUInt16((NckUInt16ArrayType)this.Type);
            ushort[] value = this.Value;
            // Copies into the array already held instead of replacing it, so existing references
            // see the new data. The Value setter is not used, so no Changed event fires. Only the
            // shorter length is copied: 5 values read against 3 held copies 3, and 3 read against
            // 5 held leaves the last 2 untouched.
            Array.Copy(values, value, Math.Min(values.Length, value.Length));
            return this.Value;
        }

        /// <inheritdoc/>
        protected override void SetValueCore(NckDeviceConnection connection, ushort[] value)
        {
            // The device is written first, so a failing write leaves the held array unchanged.
            connection.WriteUInt16((NckUInt16ArrayType)this.Type, value);
            ushort[] array = this.Value;
            // Same shorter-length rule as reading: elements beyond the held array's length go to
            // the device but are not kept locally.
            Array.Copy(value, array, Math.Min(value.Length, array.Length));
        }
    }
}
