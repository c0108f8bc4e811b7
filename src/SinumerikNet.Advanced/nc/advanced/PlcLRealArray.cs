using System;
using System.Linq;
using System.Text;

namespace Simatic.Advanced
{
    /// <summary>
    /// Represents a 64-bit floating-point value array.
    /// </summary>
    public class PlcLRealArray : PlcArray<double, PlcLReal>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PlcLRealArray"/> class with the specified absolute address
        /// type and zero as the initial length.
        /// </summary>
        /// <param name="type">Absolute address type of the array.</param>
        /// <exception cref="ArgumentNullException"><paramref name="type"/> is <c>null</c>.</exception>
        public PlcLRealArray(PlcLRealArrayType type) : base(type, Array.Empty<double>())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlcLRealArray"/> class with the specified absolute address
        /// and length.
        /// </summary>
        /// <param name="identity">Absolute address of the array.</param>
        /// <param name="length">Length of the array.</param>
        /// <exception cref="ArgumentNullException"><paramref name="identity"/> is <c>null</c>.</exception>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="length"/> is negative.</exception>
        public PlcLRealArray(PlcIdentity identity, int length) : this(PlcLRealArrayType.Of(identity, length))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlcLRealArray"/> class with the specified absolute address
        /// and initial values.
        /// </summary>
        /// <param name="identity">Absolute address of the array.</param>
        /// <param name="values">Initial values of the value array.</param>
        /// <exception cref="ArgumentNullException">
        /// <para><paramref name="identity"/> is <c>null</c>.</para>
        /// <para>-or-</para>
        /// <para><paramref name="values"/> is <c>null</c> or empty.</para>
        /// </exception>
        /// <exception cref="ArgumentException">
        /// <para><paramref name="values"/> contains an invalid value at position 0.</para>
        /// <para>-or-</para>
        /// <para><paramref name="values"/> contains an invalid value at position 1.</para>
        /// <para>-or-</para>
        /// <para><paramref name="values"/> contains an invalid value at position n.</para>
        /// </exception>
        public PlcLRealArray(PlcIdentity identity, params double[] values)
            : this(PlcLRealArrayType.Of(identity, values.Length), values)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlcLRealArray"/> class with the specified absolute address
        /// type and initial values.
        /// </summary>
        /// <param name="type">Absolute address type of the array.</param>
        /// <param name="values">Initial values of the value array.</param>
        /// <exception cref="ArgumentNullException">
        /// <para><paramref name="type"/> is <c>null</c>.</para>
        /// <para>-or-</para>
        /// <para><paramref name="values"/> is <c>null</c> or empty.</para>
        /// </exception>
        /// <exception cref="ArgumentException">
        /// <para><paramref name="values"/> contains an invalid value at position 0.</para>
        /// <para>-or-</para>
        /// <para><paramref name="values"/> contains an invalid value at position 1.</para>
        /// <para>-or-</para>
        /// <para><paramref name="values"/> contains an invalid value at position n.</para>
        /// </exception>
        public PlcLRealArray(PlcLRealArrayType type, params double[] values) : base(type, values)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlcLRealArray"/> class with the specified absolute address,
        /// symbolic name, and length.
        /// </summary>
        /// <param name="identity">Absolute address of the array.</param>
        /// <param name="name">Symbolic name of the array.</param>
        /// <param name="length">Length of the array.</param>
        /// <exception cref="ArgumentNullException">
        /// <para><paramref name="identity"/> is <c>null</c>.</para>
        /// <para>-or-</para>
        /// <para><paramref name="name"/> is <c>null</c>.</para>
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="length"/> is a negative value.
        /// </exception>
        public PlcLRealArray(PlcIdentity identity, PlcName name, int length)
            : base(PlcLRealArrayType.Of(identity, length), name, Array.Empty<double>())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlcLRealArray"/> class with the specified absolute address,
        /// symbolic name, and initial values.
        /// </summary>
        /// <param name="identity">Absolute address of the array.</param>
        /// <param name="name">Symbolic name of the array.</param>
        /// <param name="values">Initial values of the value array.</param>
        /// <exception cref="ArgumentNullException">
        /// <para><paramref name="identity"/> is <c>null</c>.</para>
        /// <para>-or-</para>
        /// <para><paramref name="name"/> is <c>null</c>.</para>
        /// <para>-or-</para>
        /// <para><paramref name="values"/> is <c>null</c> or empty.</para>
        /// </exception>
        /// <exception cref="ArgumentException">
        /// <para><paramref name="values"/> contains an invalid value at position 0.</para>
        /// <para>-or-</para>
        /// <para><paramref name="values"/> contains an invalid value at position 1.</para>
        /// <para>-or-</para>
        /// <para><paramref name="values"/> contains an invalid value at position n.</para>
        /// </exception>
        public PlcLRealArray(PlcIdentity identity, PlcName name, params double[] values)
            : base(PlcLRealArrayType.Of(identity, values.Length), name, values)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlcLRealArray"/> class with the specified absolute address
        /// type, symbolic name, and initial values.
        /// </summary>
        /// <param name="type">Absolute address type of the array.</param>
        /// <param name="name">Symbolic name of the array.</param>
        /// <param name="values">Initial values of the value array.</param>
        /// <exception cref="ArgumentNullException">
        /// <para><paramref name="type"/> is <c>null</c>.</para>
        /// <para>-or-</para>
        /// <para><paramref name="name"/> is <c>null</c>.</para>
        /// <para>-or-</para>
        /// <para><paramref name="values"/> is <c>null</c> or empty.</para>
        /// </exception>
        /// <exception cref="ArgumentException">
        /// <para><paramref name="values"/> contains an invalid value at position 0.</para>
        /// <para>-or-</para>
        /// <para><paramref name="values"/> contains an invalid value at position 1.</para>
        /// <para>-or-</para>
        /// <para><paramref name="values"/> contains an invalid value at position n.</para>
        /// </exception>
        public PlcLRealArray(PlcLRealArrayType type, PlcName name, params double[] values)
            : base(type, name, values)
        {
        }

        /// <summary>
        /// Returns an absolute element type at the specified zero-based index.
        /// </summary>
        /// <param name="index">Zero-based index of the element to return.</param>
        /// <returns>An absolute element type at the specified zero-based index.</returns>
        protected override PlcLReal GetElementCore(int index)
        {
            var elementType = (PlcLRealType)Type.GetElementType(index);
            var name = string.Format(StringTable.GetString(-305632227), Name, index);
            return new PlcLReal(elementType, name, this[index]);
        }

        /// <summary>
        /// Returns the current value from the PLC device.
        /// </summary>
        /// <param name="connection">The active <see cref="PlcDeviceConnection"/> for the target PLC device.</param>
        /// <returns>The current value of this object.</returns>
        protected override double[] GetValueCore(PlcDeviceConnection connection)
        {
            var value = connection.ReadLReal((PlcLRealArrayType)Type);
            var myValue = Value;
            Array.Copy(value, myValue, Math.Min(value.Length, myValue.Length));
            return Value;
        }

        /// <summary>
        /// Creates a new instance of the object with the specified address.
        /// </summary>
        /// <param name="address">Address to be assigned to the object.</param>
        /// <returns>A new instance of <see cref="PlcLRealArray"/> class with the specified address.</returns>
        protected override IPlcValue RelocateCore(PlcAddress address)
        {
            return new PlcLRealArray((PlcIdentity)address, Name, (double[])Value.Clone());
        }

        /// <summary>
        /// Writes a specified value to the PLC device.
        /// </summary>
        /// <param name="connection">The active <see cref="PlcDeviceConnection"/> for the target PLC device.</param>
        /// <param name="value">The value to set.</param>
        protected override void SetValueCore(PlcDeviceConnection connection, double[] value)
        {
            connection.WriteLReal((PlcLRealArrayType)Type, value);
            var myValue = Value;
            Array.Copy(value, myValue, Math.Min(value.Length, myValue.Length));
        }
    }
}
