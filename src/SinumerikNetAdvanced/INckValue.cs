using System.ComponentModel;

namespace Sinumerik.Advanced
{
    /// <summary>Represents a value of an NC type.</summary>
    public interface INckValue : INckSymbol, INckEntity, INckStatusProvider, ISupportInitialize
    {
        /// <summary>Occurs when the value has changed.</summary>
        event ValueChangedEventHandler Changed;

        /// <summary>Gets or sets an object containing any additional data for the value.</summary>
        object Tag { get; set; }

        /// <summary>Gets or sets the value.</summary>
        object Value { get; set; }

        /// <summary>Reads the value from the device.</summary>
        /// <param name="device">The device to read from.</param>
        /// <returns>The value read.</returns>
        object GetValue(INckDevice device);

        /// <summary>Reads the value through the connection.</summary>
        /// <param name="connection">The connection to read through.</param>
        /// <returns>The value read.</returns>
        object GetValue(NckDeviceConnection connection);

        /// <summary>Determines whether the specified value has the type of the value.</summary>
        /// <param name="value">The value to check.</param>
        /// <returns>true if the value has the type of the value, otherwise false.</returns>
        bool IsValidType(object value);

        /// <summary>Determines whether the specified value is valid for the value.</summary>
        /// <param name="value">The value to check.</param>
        /// <returns>true if the value is valid, otherwise false.</returns>
        bool IsValidValue(object value);

        /// <summary>Writes the value to the device.</summary>
        /// <param name="device">The device to write to.</param>
        void SetValue(INckDevice device);

        /// <summary>Writes the specified value to the device.</summary>
        /// <param name="device">The device to write to.</param>
        /// <param name="value">The value to write.</param>
        void SetValue(INckDevice device, object value);

        /// <summary>Writes the value through the connection.</summary>
        /// <param name="connection">The connection to write through.</param>
        void SetValue(NckDeviceConnection connection);

        /// <summary>Writes the specified value through the connection.</summary>
        /// <param name="connection">The connection to write through.</param>
        /// <param name="value">The value to write.</param>
        void SetValue(NckDeviceConnection connection, object value);

        /// <summary>Checks whether the specified value is valid for the value and throws if not.</summary>
        /// <param name="value">The value to check.</param>
        void ValidateValue(object value);
    }
}
