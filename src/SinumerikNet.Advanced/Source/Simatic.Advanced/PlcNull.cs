using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Text;


namespace Simatic.Advanced
{
    /// <summary>
    /// Represents a <see cref="IPlcValue">value-like</see> <see cref="IPlcEntity">entity</see> that does nothing.
    /// </summary>
    /// <remarks>
    /// <para>You can use <see cref="PlcNull"/> to configure some operations that look like assignment but actually does not assign value. For example:
    /// setting the value of a <see cref="PlcNull"/> on a device does nothing;
    /// getting the value of a <see cref="PlcNull"/> from a device returns nothing.</para>
    /// </remarks>
    public sealed class PlcNull : IPlcValue, IPlcSymbol, ISupportInitialize
    {
        #region Fields

        /// <summary>
        /// Description and Tag stay null until assigned; no constructor sets them.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        String _Description;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        PlcName _Name;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        PlcStatus _Status;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        PlcType _Type;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        Object _Tag;

        #endregion


        #region Initialization

        /// <summary>
        /// Initializes a new instance of <see cref="PlcNull"/> to refer to the value at the given address (byte).
        /// </summary>
        /// <param name="address">The address of this null value of type byte.</param>
        /// <exception cref="ArgumentNullException"/>
        public PlcNull(PlcAddress address) : this(address, 1) { }

        /// <summary>
        /// Initializes a new instance of <see cref="PlcNull"/> to refer to the value at the given address
        /// and of the given <paramref name="length"/>.
        /// </summary>
        /// <param name="address">The address of this null value.</param>
        /// <param name="length">The length of the actual <see cref="PlcNull"/> simulated, the value of this parameter will be reported by <see cref="Type">Type</see>.</param>
        /// <exception cref="ArgumentNullException"/>
        /// <exception cref="ArgumentOutOfRangeException"/>
        public PlcNull(PlcAddress address, Int32 length)
            : this()
        {
            ArgumentGuard.NotNull(address, StringTable.GetString(-305630954), false);

            // Length must be at least 1, so zero or negative lengths are rejected. The
            // single-argument constructor passes 1.
            ArgumentGuard.InRange<Int32>(length, StringTable.GetString(-305633796), 1, Int32.MaxValue);

            // The name comes from a fixed table entry, so every instance has the same name
            // regardless of address or length.
            this._Name = (PlcName)StringTable.GetString(-305633841);

            // Type code Empty with CLR type void marks the value as carrying no data. The address
            // and length are still kept here, because relocation and the reported size both come
            // from this Type.
            this._Type = PlcType.Of(PlcTypeCode.Empty, typeof(void), address, length);
        }

        private PlcNull()
        {
            // Runs before the argument checks of the public constructors. The status is never
            // reassigned afterwards, so Status always returns this initial instance.
            this._Status = new PlcStatus();
        }

        #endregion


        #region Properties

        /// <summary>
        /// Gets or sets the description of this <see cref="PlcNull"/>.
        /// </summary>
        public String Description
        {
            get { return this._Description; }
            set { this._Description = value; }
        }

        /// <summary>
        /// Gets the name of this <see cref="PlcNull"/>.
        /// </summary>
        public PlcName Name
        {
            get { return this._Name; }
        }

        /// <summary>
        /// Gets or sets a user defined object associated with this <see cref="PlcNull"/>.
        /// </summary>
        public Object Tag
        {
            get { return this._Tag; }
            set { this._Tag = value; }
        }

        /// <summary>
        /// Gets the type of this <see cref="PlcNull"/>.
        /// </summary>
        public PlcType Type
        {
            get { return this._Type; }
        }

        #endregion


        #region Interface implementation

        event ValueChangedEventHandler IPlcValue.Changed
        {
            // Empty accessors store nothing, so a subscribed handler is never kept or called.
            add { }
            remove { }
        }

        PlcStatus IPlcStatusProvider.Status
        {
            get { return this._Status; }
        }

        Object IPlcValue.Value
        {
            // Always null, and assignments are discarded, so reading back after a set still gives
            // null.
            get { return null; }
            set { }
        }

        /// <summary>
        /// Initialization brackets are accepted but defer nothing, since no property needs
        /// batching.
        /// </summary>
        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }

        Object IPlcValue.GetValue(IPlcDevice device)
        {
            // The device is null-checked even though nothing is read, so a null argument still
            // fails.
            ArgumentGuard.NotNull(device, StringTable.GetString(-305632224), false);
            return null;
        }

        Object IPlcValue.GetValue(PlcDeviceConnection connection)
        {
            ArgumentGuard.NotNull(connection, StringTable.GetString(-305632593), false);
            return null;
        }

        IPlcRelocatable IPlcRelocatable.Relocate(Int32 operandNumber)
        {
            // The explicit interface members forward to the public overloads, which return
            // IPlcValue.
            return Relocate(operandNumber);
        }

        IPlcRelocatable IPlcRelocatable.Relocate(Int32 operandNumber, Int32 byteNumber)
        {
            return Relocate(operandNumber, byteNumber);
        }

        IPlcRelocatable IPlcRelocatable.Relocate(Int32 operandNumber, Int32 byteNumber, Int32 bitNumber)
        {
            return Relocate(operandNumber, byteNumber, bitNumber);
        }

        IPlcRelocatable IPlcRelocatable.Relocate(PlcAddress address)
        {
            return Relocate(address);
        }

        void IPlcValue.SetValue(IPlcDevice device)
        {
            // Only the argument check runs; nothing is written to the device.
            ArgumentGuard.NotNull(device, StringTable.GetString(-305632224), false);
        }

        void IPlcValue.SetValue(IPlcDevice device, Object value)
        {
            ArgumentGuard.NotNull(device, StringTable.GetString(-305632224), false);
        }

        void IPlcValue.SetValue(PlcDeviceConnection connection)
        {
            ArgumentGuard.NotNull(connection, StringTable.GetString(-305632593), false);
        }

        void IPlcValue.SetValue(PlcDeviceConnection connection, object value)
        {
            ArgumentGuard.NotNull(connection, StringTable.GetString(-305632593), false);
        }

        /// <summary>
        /// Returns the notation of this <see cref="PlcNull"/>.
        /// </summary>
        /// <returns>The notation of this <see cref="PlcNull"/>.</returns>
        public override String ToString()
        {
            return StringTable.GetString(-305632163);
        }

        #endregion


        #region Methods

        /// <summary>
        /// Determine if the given <see cref="Value">value</see> has legitimate type for this <see cref="PlcNull"/>.
        /// </summary>
        /// <param name="value">The PLC value to test.</param>
        /// <returns><see langword="true"/> if the given <paramref name="value"/> is <see langword="null"/>;
        /// otherwise, <see langword="false"/>.</returns>
        public Boolean IsValidType(Object value)
        {
            // Only null is accepted, so IsValidType and IsValidValue give the same answer for
            // every input.
            return value == null;
        }

        /// <summary>
        /// Determine if the given <paramref name="value"/> is a valid <see cref="Value">value</see> for this <see cref="PlcNull"/>.
        /// </summary>
        /// <param name="value">The PLC value to test.</param>
        /// <returns><see langword="true"/> if the given <paramref name="value"/> is <see langword="null"/>;
        /// otherwise, <see langword="false"/>.</returns>
        public Boolean IsValidValue(Object value)
        {
            return value == null;
        }

        /// <summary>
        /// Creates a <see cref="PlcNull"/> instance which is shifted by the given <paramref name="operandNumber"/>.
        /// </summary>
        /// <param name="operandNumber">The operand number relative to the current value.</param>
        /// <returns>The <see cref="PlcNull"/> instance which is shifted from the current value by the given <paramref name="operandNumber"/>.</returns>
        public IPlcValue Relocate(Int32 operandNumber)
        {
            // Shifts by operand only; the byte and bit offsets are 0.
            return Relocate(operandNumber, 0);
        }

        /// <summary>
        /// Creates a <see cref="PlcNull"/> instance which is shifted by the given amount.
        /// </summary>
        /// <param name="operandNumber">The operand number relative to the current value.</param>
        /// <param name="byteNumber">The byte number relative to the current value.</param>
        /// <returns>The <see cref="PlcNull"/> instance which is shifted from the current value using the number offsets.</returns>
        public IPlcValue Relocate(Int32 operandNumber, Int32 byteNumber)
        {
            return Relocate(operandNumber, byteNumber, 0);
        }

        /// <summary>
        /// Creates a <see cref="PlcNull"/> instance which is shifted by the given amount.
        /// </summary>
        /// <param name="operandNumber">The operand number relative to the current value.</param>
        /// <param name="byteNumber">The byte number relative to the current value.</param>
        /// <param name="bitNumber">The bit number relative to the current value.</param>
        /// <returns>The <see cref="PlcNull"/> instance which is shifted from the current value using the number offsets.</returns>
        public IPlcValue Relocate(Int32 operandNumber, Int32 byteNumber, Int32 bitNumber)
        {
            // Returns a new instance and leaves this one unchanged. Only the shifted address and
            // the length carry over, so Description and Tag are not copied.
            return new PlcNull(this._Type.Address.Offset(operandNumber, byteNumber, bitNumber), this._Type.Length);
        }

        /// <summary>
        /// Creates a <see cref="PlcNull"/> instance at the given <paramref name="address"/>.
        /// </summary>
        /// <param name="address">A <see cref="PlcAddress">PlcAddress</see> of the target memory area.</param>
        /// <returns>The shifted <see cref="PlcNull"/> instance.</returns>
        /// <exception cref="ArgumentNullException"/>
        public IPlcValue Relocate(PlcAddress address)
        {
            ArgumentGuard.NotNull(address, StringTable.GetString(-305630954), false);
            // Keeps the current length at the new address. As in the offset overloads, Description
            // and Tag are not copied.
            return new PlcNull(address, this._Type.Length);
        }

        /// <summary>
        /// This method is always empty and does nothing.
        /// </summary>
        /// <param name="value">The value to validate.</param>
        public void ValidateValue(Object value)
        {
        }

        #endregion
    }
}
