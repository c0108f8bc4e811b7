using System;
using System.Linq;

namespace Simatic.Advanced
{
    /// <summary>
    /// Represents a 64-bit floating-point value.
    /// </summary>
    public class PlcLReal : PlcValue<double>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PlcLReal"/> class with the specified absolute address.
        /// </summary>
        /// <param name="identity">Absolute address of the value.</param>
        /// <exception cref="ArgumentNullException"><paramref name="identity"/> is <c>null</c>.</exception>
        public PlcLReal(PlcIdentity identity) : this(identity, 0)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlcLReal"/> class with the specified absolute address type.
        /// </summary>
        /// <param name="type">Absolute address type of the value.</param>
        /// <exception cref="ArgumentNullException"><paramref name="type"/> is <c>null</c>.</exception>
        public PlcLReal(PlcLRealType type) : this(type, 0)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlcLReal"/> class with the specified absolute address and
        /// value.
        /// </summary>
        /// <param name="identity">Absolute address of the value.</param>
        /// <param name="value">Initial value.</param>
        /// <exception cref="ArgumentNullException"><paramref name="identity"/> is <c>null</c>.</exception>
        public PlcLReal(PlcIdentity identity, double value) : this(PlcLRealType.Of(identity), value)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlcLReal"/> class with the specified absolute address type
        /// and value.
        /// </summary>
        /// <param name="type">Absolute address type of the value.</param>
        /// <param name="value">Initial value.</param>
        /// <exception cref="ArgumentNullException"><paramref name="type"/> is <c>null</c>.</exception>
        public PlcLReal(PlcLRealType type, double value) : base(type, value)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlcLReal"/> class with the specified absolute address and
        /// name.
        /// </summary>
        /// <param name="identity">Absolute address of the value.</param>
        /// <param name="name">Symbolic name of the value.</param>
        /// <exception cref="ArgumentNullException"><paramref name="identity"/> is <c>null</c>.</exception>
        public PlcLReal(PlcIdentity identity, PlcName name) : this(identity, name, 0)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlcLReal"/> class with the specified absolute address type
        /// and symbolic name.
        /// </summary>
        /// <param name="type">Absolute address type of the value.</param>
        /// <param name="name">Symbolic name of the value.</param>
        /// <exception cref="ArgumentNullException"><paramref name="type"/> is <c>null</c>.</exception>
        public PlcLReal(PlcLRealType type, PlcName name) : this(type, name, 0)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlcLReal"/> class with the specified absolute address,
        /// symbolic name, and value.
        /// </summary>
        /// <param name="identity">Absolute address of the value.</param>
        /// <param name="name">Symbolic name of the value.</param>
        /// <param name="value">Initial value.</param>
        /// <exception cref="ArgumentNullException"><paramref name="identity"/> is <c>null</c>.</exception>
        public PlcLReal(PlcIdentity identity, PlcName name, double value) : this(PlcLRealType.Of(identity), name, value)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlcLReal"/> class with the specified absolute address type,
        /// symbolic name, and value.
        /// </summary>
        /// <param name="type">Absolute address type of the value.</param>
        /// <param name="name">Symbolic name of the value.</param>
        /// <param name="value">Initial value.</param>
        /// <exception cref="ArgumentNullException"><paramref name="type"/> is <c>null</c>.</exception>
        public PlcLReal(PlcLRealType type, PlcName name, double value) : base(type, name, value)
        {
        }

        /// <summary>
        /// Returns the current value from the PLC device.
        /// </summary>
        /// <param name="connection">The active <see cref="PlcDeviceConnection"/> for the target PLC device.</param>
        /// <returns>The current value of this object.</returns>
        protected override double GetValueCore(PlcDeviceConnection connection)
        {
            // The device value is cached in Value, so later reads of Value without a connection
            // reflect the last successful device read.
            Value = connection.ReadLReal((PlcLRealType)Type);
            // Returns the cached field just assigned, so the return value and Value always agree.
            return Value;
        }

        /// <summary>
        /// Creates a new instance of the object with the specified address.
        /// </summary>
        /// <param name="address">Address to be assigned to the object.</param>
        /// <returns>A new instance of <see cref="PlcLReal"/> class with the specified address.</returns>
        protected override IPlcValue RelocateCore(PlcAddress address)
        {
            // The cast throws InvalidCastException if the address is not a PlcIdentity. Name and
            // the current Value carry over, so the relocated object starts with the same name and
            // value.
            return new PlcLReal((PlcIdentity)address, Name, Value);
        }

        /// <summary>
        /// Writes a specified value to the PLC device.
        /// </summary>
        /// <param name="connection">The active <see cref="PlcDeviceConnection"/> for the target PLC device.</param>
        /// <param name="value">The value to set.</param>
        protected override void SetValueCore(PlcDeviceConnection connection, double value)
        {
            // The device is written first. If the write throws, the next line is skipped and Value
            // keeps its previous content.
            connection.WriteLReal((PlcLRealType)Type, value);
            // Updated only after a successful write, so the cache holds what was last sent or
            // read.
            Value = value;
        }
    }
}
