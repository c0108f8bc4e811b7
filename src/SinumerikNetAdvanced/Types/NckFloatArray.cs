using System;

namespace Sinumerik.Advanced
{
    /// <summary>
    /// Represents a 32-bit floating-point number array in the NC.
    /// </summary>
    public class NckFloatArray : NckArray<float, NckFloat>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NckFloatArray"/> class.
        /// </summary>
        /// <param name="type">The NC type of the array.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="type"/> is <see langword="null"/>.
        /// </exception>
        public NckFloatArray(NckFloatArrayType type)
            : base(type, Array.Empty<float>())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NckFloatArray"/> class.
        /// </summary>
        /// <param name="identity">
        /// The identity of the array in the NC. This should be a channel or NC variable and its
        /// full name should end in an index, e.g. "Channel 1/R1[0]".
        /// </param>
        /// <param name="length">The length of the array.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="identity"/> is <see langword="null"/>.
        /// </exception>
        public NckFloatArray(NckIdentity identity, int length)
            : this(NckFloatArrayType.Of(identity, length))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NckFloatArray"/> class.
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
        public NckFloatArray(NckIdentity identity, params float[] values)
            : this(NckFloatArrayType.Of(identity, values.Length), values)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NckFloatArray"/> class.
        /// </summary>
        /// <param name="type">The NC type of the array.</param>
        /// <param name="values">The array of values.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="type"/> is <see langword="null"/>.
        /// -or-
        /// <paramref name="values"/> is <see langword="null"/>.
        /// </exception>
        public NckFloatArray(NckFloatArrayType type, params float[] values)
            : base(type, values)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NckFloatArray"/> class.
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
        public NckFloatArray(NckIdentity identity, NckName name, int length)
            : base(NckFloatArrayType.Of(identity, length), name, Array.Empty<float>())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NckFloatArray"/> class.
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
        public NckFloatArray(NckIdentity identity, NckName name, params float[] values)
            : base(NckFloatArrayType.Of(identity, values.Length), name, values)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NckFloatArray"/> class.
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
        public NckFloatArray(NckFloatArrayType type, NckName name, params float[] values)
            : base(type, name, values)
        {
        }

        /// <inheritdoc/>
        protected override NckFloat GetElementCore(int index)
        {
            NckFloatType type = (NckFloatType)this.Type.GetElementType(index);
            string name = $"{this.Name}[{index}]";
            return new NckFloat(type, (NckName)name, this[index]);
        }

        /// <inheritdoc/>
        protected override float[] GetValueCore(NckDeviceConnection connection)
        {
            float[] values = connection.ReadFloat((NckFloatArrayType)this.Type);
            float[] value = this.Value;
            Array.Copy(values, value, Math.Min(values.Length, value.Length));
            return this.Value;
        }

        /// <inheritdoc/>
        protected override void SetValueCore(NckDeviceConnection connection, float[] value)
        {
            connection.WriteFloat((NckFloatArrayType)this.Type, value);
            float[] array = this.Value;
            Array.Copy(value, array, Math.Min(value.Length, array.Length));
        }
    }
}
