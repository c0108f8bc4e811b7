namespace Sinumerik.Advanced
{
    /// <summary>Represents a value of an NC type with the framework type <typeparamref name="T"/>.</summary>
    /// <typeparam name="T">The framework type of the value.</typeparam>
    public interface INckValue<T> : INckValue
    {
        /// <summary>Occurs when the value has changed.</summary>
        new event ValueChangedEventHandler<T> Changed;

        /// <summary>Gets or sets the value.</summary>
        new T Value { get; set; }

        /// <summary>Reads the value from the device.</summary>
        /// <param name="device">The device to read from.</param>
        /// <returns>The value read.</returns>
        new T GetValue(INckDevice device);

        /// <summary>Reads the value through the connection.</summary>
        /// <param name="connection">The connection to read through.</param>
        /// <returns>The value read.</returns>
        new T GetValue(NckDeviceConnection connection);

        /// <summary>Writes the specified value to the device.</summary>
        /// <param name="device">The device to write to.</param>
        /// <param name="value">The value to write.</param>
        void SetValue(INckDevice device, T value);

        /// <summary>Writes the specified value through the connection.</summary>
        /// <param name="connection">The connection to write through.</param>
        /// <param name="value">The value to write.</param>
        void SetValue(NckDeviceConnection connection, T value);
    }
}
