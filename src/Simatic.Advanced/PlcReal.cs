using System;

namespace Simatic.Advanced
{
    /// <summary>
    /// <para>
    /// Represents a PLC real value.
    /// </para>
    /// </summary>
    public class PlcReal : PlcValue<float>
    {
        /// <summary>
        /// <para>
        /// Initializes a new instance of the <see cref="PlcReal"/> class.
        /// </para>
        /// </summary>
        /// <param name="identity">The member identity.</param>
        /// <exception cref="ArgumentNullException"><paramref name="identity"/> is <see langword="null"/>.</exception>
        public PlcReal(PlcIdentity identity) : this(identity, 0) { }

        /// <summary>
        /// <para>
        /// Initializes a new instance of the <see cref="PlcReal"/> class.
        /// </para>
        /// </summary>
        /// <param name="type">The PLC real type.</param>
        /// <exception cref="ArgumentNullException"><paramref name="type"/> is <see langword="null"/>.</exception>
        public PlcReal(PlcRealType type) : this(type, 0) { }

        /// <summary>
        /// <para>
        /// Initializes a new instance of the <see cref="PlcReal"/> class.
        /// </para>
        /// </summary>
        /// <param name="identity">The member identity.</param>
        /// <param name="value">The initial value.</param>
        /// <exception cref="ArgumentNullException"><paramref name="identity"/> is <see langword="null"/>.</exception>
        public PlcReal(PlcIdentity identity, float value) : this(PlcRealType.Of(identity), value) { }

        /// <summary>
        /// <para>
        /// Initializes a new instance of the <see cref="PlcReal"/> class.
        /// </para>
        /// </summary>
        /// <param name="type">The PLC real type.</param>
        /// <param name="value">The initial value.</param>
        /// <exception cref="ArgumentNullException"><paramref name="type"/> is <see langword="null"/>.</exception>
        public PlcReal(PlcRealType type, float value) : base(type, value) { }

        /// <summary>
        /// <para>
        /// Initializes a new instance of the <see cref="PlcReal"/> class.
        /// </para>
        /// </summary>
        /// <param name="identity">The member identity.</param>
        /// <param name="name">The member name.</param>
        /// <exception cref="ArgumentNullException"><paramref name="identity"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="name"/> is <see langword="null"/>.</exception>
        public PlcReal(PlcIdentity identity, PlcName name) : this(identity, name, 0) { }

        /// <summary>
        /// <para>
        /// Initializes a new instance of the <see cref="PlcReal"/> class.
        /// </para>
        /// </summary>
        /// <param name="type">The PLC real type.</param>
        /// <param name="name">The member name.</param>
        /// <exception cref="ArgumentNullException"><paramref name="type"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="name"/> is <see langword="null"/>.</exception>
        public PlcReal(PlcRealType type, PlcName name) : this(type, name, 0) { }

        /// <summary>
        /// <para>
        /// Initializes a new instance of the <see cref="PlcReal"/> class.
        /// </para>
        /// </summary>
        /// <param name="identity">The member identity.</param>
        /// <param name="name">The member name.</param>
        /// <param name="value">The initial value.</param>
        /// <exception cref="ArgumentNullException"><paramref name="identity"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="name"/> is <see langword="null"/>.</exception>
        public PlcReal(PlcIdentity identity, PlcName name, float value) : this(PlcRealType.Of(identity), name, value) { }

        /// <summary>
        /// <para>
        /// Initializes a new instance of the <see cref="PlcReal"/> class.
        /// </para>
        /// </summary>
        /// <param name="type">The PLC real type.</param>
        /// <param name="name">The member name.</param>
        /// <param name="value">The initial value.</param>
        /// <exception cref="ArgumentNullException"><paramref name="type"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="name"/> is <see langword="null"/>.</exception>
        public PlcReal(PlcRealType type, PlcName name, float value) : base(type, name, value) { }

        /// <summary>
        /// <para>
        /// Returns a copy of the member's value obtained from the device specified.
        /// </para>
        /// </summary>
        /// <param name="connection">The connection that performs the actual communication.</param>
        /// <returns>A copy of the member's value obtained from the device specified.</returns>
        /// <exception cref="ArgumentException">No local copy found for this member.</exception>
        protected override float GetValueCore(PlcDeviceConnection connection)
        {
            // The device value is stored through Value. After a read, the local copy matches the
            // device.
            Value = connection.ReadReal((PlcRealType)Type);
            // The stored value is returned. A Value override would be applied before the caller
            // sees the result.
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
            // The relocated copy keeps the name and the current local value. The address goes to
            // the PlcIdentity constructor, which derives the real type from it.
            return new PlcReal(address, Name, Value);
        }

        /// <summary>
        /// <para>
        /// Sets the member's value on the device specified.
        /// </para>
        /// </summary>
        /// <param name="connection">The connection that performs the actual communication.</param>
        /// <param name="value">The value to set.</param>
        /// <exception cref="ArgumentException">No local copy found for this member.</exception>
        protected override void SetValueCore(PlcDeviceConnection connection, float value)
        {
            // The device write comes first. If it throws, the local Value keeps its previous
            // content.
            connection.WriteReal((PlcRealType)Type, value);
            // The local copy is updated only after a successful write.
            Value = value;
        }
    }
}
