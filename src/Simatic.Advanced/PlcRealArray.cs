using System;

namespace Simatic.Advanced
{
    /// <summary>
    /// <para>
    /// Represents a PLC real array value.
    /// </para>
    /// </summary>
    public class PlcRealArray : PlcArray<float, PlcReal>
    {
        /// <summary>
        /// <para>
        /// Initializes a new instance of the <see cref="PlcRealArray"/> class.
        /// </para>
        /// </summary>
        /// <param name="type">The PLC real array type.</param>
        /// <exception cref="ArgumentNullException"><paramref name="type"/> is <see langword="null"/>.</exception>
        public PlcRealArray(PlcRealArrayType type) : base(type, Array.Empty<float>()) { }

        /// <summary>
        /// <para>
        /// Initializes a new instance of the <see cref="PlcRealArray"/> class.
        /// </para>
        /// </summary>
        /// <param name="identity">The member identity.</param>
        /// <param name="length">The number of elements.</param>
        /// <exception cref="ArgumentNullException"><paramref name="identity"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="length"/> is negative.</exception>
        public PlcRealArray(PlcIdentity identity, int length) : this(PlcRealArrayType.Of(identity, length)) { }

        /// <summary>
        /// <para>
        /// Initializes a new instance of the <see cref="PlcRealArray"/> class.
        /// </para>
        /// </summary>
        /// <param name="identity">The member identity.</param>
        /// <param name="values">The array values.</param>
        /// <exception cref="ArgumentNullException"><paramref name="identity"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="values"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentException"><paramref name="values"/> is empty.</exception>
        public PlcRealArray(PlcIdentity identity, params float[] values) : this(PlcRealArrayType.Of(identity, values.Length), values) { }

        /// <summary>
        /// <para>
        /// Initializes a new instance of the <see cref="PlcRealArray"/> class.
        /// </para>
        /// </summary>
        /// <param name="type">The PLC real array type.</param>
        /// <param name="values">The array values.</param>
        /// <exception cref="ArgumentNullException"><paramref name="type"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="values"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentException"><paramref name="values"/> is empty.</exception>
        public PlcRealArray(PlcRealArrayType type, params float[] values) : base(type, values) { }

        /// <summary>
        /// <para>
        /// Initializes a new instance of the <see cref="PlcRealArray"/> class.
        /// </para>
        /// </summary>
        /// <param name="identity">The member identity.</param>
        /// <param name="name">The member name.</param>
        /// <param name="length">The number of elements.</param>
        /// <exception cref="ArgumentNullException"><paramref name="identity"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="name"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="length"/> is negative.</exception>
        public PlcRealArray(PlcIdentity identity, PlcName name, int length) : base(PlcRealArrayType.Of(identity, length), name, Array.Empty<float>()) { }

        /// <summary>
        /// <para>
        /// Initializes a new instance of the <see cref="PlcRealArray"/> class.
        /// </para>
        /// </summary>
        /// <param name="identity">The member identity.</param>
        /// <param name="name">The member name.</param>
        /// <param name="values">The array values.</param>
        /// <exception cref="ArgumentNullException"><paramref name="identity"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="values"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="name"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentException"><paramref name="values"/> is empty.</exception>
        public PlcRealArray(PlcIdentity identity, PlcName name, params float[] values) : base(PlcRealArrayType.Of(identity, values.Length), name, values) { }

        /// <summary>
        /// <para>
        /// Initializes a new instance of the <see cref="PlcRealArray"/> class.
        /// </para>
        /// </summary>
        /// <param name="type">The PLC real array type.</param>
        /// <param name="name">The member name.</param>
        /// <param name="values">The array values.</param>
        /// <exception cref="ArgumentNullException"><paramref name="type"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="values"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="name"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentException"><paramref name="values"/> is empty.</exception>
        public PlcRealArray(PlcRealArrayType type, PlcName name, params float[] values) : base(type, name, values) { }

        /// <summary>
        /// <para>
        /// Returns the member at the zero-based index specified.
        /// </para>
        /// </summary>
        /// <param name="index">Zero-based index of the member.</param>
        /// <returns>The member at the zero-based index specified.</returns>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="index"/> is negative or greater than the number of elements.</exception>
        protected override PlcReal GetElementCore(int index)
        {
            PlcRealType elementType = (PlcRealType)Type.GetElementType(index);
            string name = string.Format(StringTable.GetString(-305632227), Name, index);
            return new PlcReal(elementType, (PlcName)name, this[index]);
        }

        /// <summary>
        /// <para>
        /// Returns a copy of the member's value obtained from the device specified.
        /// </para>
        /// </summary>
        /// <param name="connection">The connection that performs the actual communication.</param>
        /// <returns>A copy of the member's value obtained from the device specified.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="connection"/> is <see langword="null"/>.</exception>
        protected override float[] GetValueCore(PlcDeviceConnection connection)
        {
            float[] values = connection.ReadReal((PlcRealArrayType)Type);
            float[] localValues = Value;
            Array.Copy(values, localValues, System.Math.Min(values.Length, localValues.Length));
            return Value;
        }

        /// <summary>
        /// <para>
        /// Returns a copy of the property relocated at the address specified.
        /// </para>
        /// </summary>
        /// <param name="address">The property address.</param>
        /// <returns>A copy of the property relocated at the address specified.</returns>
        protected override IPlcValue RelocateCore(PlcAddress address)
        {
            return new PlcRealArray(address, Name, (float[])Value.Clone());
        }

        /// <summary>
        /// <para>
        /// Sets the member's value on the device specified.
        /// </para>
        /// </summary>
        /// <param name="connection">The connection that performs the actual communication.</param>
        /// <param name="value">The value to set.</param>
        /// <exception cref="ArgumentNullException"><paramref name="connection"/> is <see langword="null"/>.</exception>
        protected override void SetValueCore(PlcDeviceConnection connection, float[] value)
        {
            connection.WriteReal((PlcRealArrayType)Type, value);
            float[] localValues = Value;
            Array.Copy(value, localValues, System.Math.Min(value.Length, localValues.Length));
        }
    }
}
