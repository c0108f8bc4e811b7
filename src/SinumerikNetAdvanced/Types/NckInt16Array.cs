using System;

namespace Sinumerik.Advanced
{
    /// <summary>
    /// Represents an signed 16-bit integer array in the NC.
    /// </summary>
    public class NckInt16Array : NckArray<short, NckInt16>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NckInt16Array"/> class.
        /// </summary>
        /// <param name="type">The NC type of the array.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="type"/> is <see langword="null"/>.
        /// </exception>
        public NckInt16Array(NckInt16ArrayType type)
            : base(type, Array.Empty<short>())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NckInt16Array"/> class.
        /// </summary>
        /// <param name="identity">
        /// The identity of the array in the NC. This should be a channel or NC variable and its
        /// full name should end in an index, e.g. "Channel 1/R1[0]".
        /// </param>
        /// <param name="length">The length of the array.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="identity"/> is <see langword="null"/>.
        /// </exception>
        public NckInt16Array(NckIdentity identity, int length)
            : this(NckInt16ArrayType.Of(identity, length))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NckInt16Array"/> class.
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
        public NckInt16Array(NckIdentity identity, params short[] values)
            : this(NckInt16ArrayType.Of(identity, values.Length), values)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NckInt16Array"/> class.
        /// </summary>
        /// <param name="type">The NC type of the array.</param>
        /// <param name="values">The array of values.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="type"/> is <see langword="null"/>.
        /// -or-
        /// <paramref name="values"/> is <see langword="null"/>.
        /// </exception>
        public NckInt16Array(NckInt16ArrayType type, params short[] values)
            : base(type, values)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NckInt16Array"/> class.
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
        public NckInt16Array(NckIdentity identity, NckName name, int length)
            : base(NckInt16ArrayType.Of(identity, length), name, Array.Empty<short>())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NckInt16Array"/> class.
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
        public NckInt16Array(NckIdentity identity, NckName name, params short[] values)
            : base(NckInt16ArrayType.Of(identity, values.Length), name, values)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NckInt16Array"/> class.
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
        public NckInt16Array(NckInt16ArrayType type, NckName name, params short[] values)
            : base(type, name, values)
        {
        }

        /// <inheritdoc/>
        protected override NckInt16 GetElementCore(int index)
        {
            NckInt16Type type = (NckInt16Type)this.Type.GetElementType(index);
            string name = $"{this.Name}[{index}]";
            return new NckInt16(type, (NckName)name, this[index]);
        }

        /// <inheritdoc/>
        protected override short[] GetValueCore(NckDeviceConnection connection)
        {
            short[] values = connection.ReadInt16((NckInt16ArrayType)this.Type);
            short[] value = this.Value;
            Array.Copy(values, value, Math.Min(values.Length, value.Length));
            return this.Value;
        }

        /// <inheritdoc/>
        protected override void SetValueCore(NckDeviceConnection connection, short[] value)
        {
            connection.WriteInt16((NckInt16ArrayType)this.Type, value);
            short[] array = this.Value;
            Array.Copy(value, array, Math.Min(value.Length, array.Length));
        }
    }
}
