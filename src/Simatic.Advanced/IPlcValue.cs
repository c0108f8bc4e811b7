namespace Simatic.Advanced
{
    /// <summary>
    /// Represents a value in the PLC.
    /// </summary>
    public interface IPlcValue : IPlcEntity, IPlcSymbol, IPlcStatusProvider, IPlcRelocatable
    {
        /// <summary>
        /// Occurs when the value changes.
        /// </summary>
        event ValueChangedEventHandler Changed;

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        object Value { get; set; }

        /// <summary>
        /// Reads the value from the specified device.
        /// </summary>
        object GetValue(IPlcDevice device);

        /// <summary>
        /// Reads the value using the specified connection.
        /// </summary>
        object GetValue(PlcDeviceConnection connection);

        /// <summary>
        /// Writes the current value to the specified device.
        /// </summary>
        void SetValue(IPlcDevice device);

        /// <summary>
        /// Writes the specified value to the specified device.
        /// </summary>
        void SetValue(IPlcDevice device, object value);

        /// <summary>
        /// Writes the current value using the specified connection.
        /// </summary>
        void SetValue(PlcDeviceConnection connection);

        /// <summary>
        /// Writes the specified value using the specified connection.
        /// </summary>
        void SetValue(PlcDeviceConnection connection, object value);
    }

    /// <summary>
    /// Represents a typed value in the PLC.
    /// </summary>
    /// <typeparam name="T">The CLR type of the value.</typeparam>
    public interface IPlcValue<T> : IPlcValue
    {
        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        new T Value { get; set; }
    }
}
