namespace Simatic.Advanced
{
    /// <summary>
    /// <para>
    /// Defines helper methods for the <see cref="PlcRawType"/> enumerated type.
    /// </para>
    /// </summary>
    public static class PlcRawTypeExtension
    {
        /// <summary>
        /// <para>
        /// Returns the character representation of the type.
        /// </para>
        /// </summary>
        /// <param name="value">A type code.</param>
        /// <returns>A character representation of the type.</returns>
        public static char GetChar(PlcRawType value)
        {
            // These methods are plain statics without "this" parameters, so they are called on the
            // class name, not on a PlcRawType value.
            return PlcRawTypes.GetChar(value);
        }

        /// <summary>
        /// <para>
        /// Returns the size, in bytes, of values of this type.
        /// </para>
        /// </summary>
        /// <param name="value">A type code.</param>
        /// <returns>The size, in bytes, of values of this type.</returns>
        /// <exception cref="System.ArgumentException">The type is not supported.</exception>
        public static int GetSize(PlcRawType value)
        {
            // With no unit given, the size is in bytes, as in PlcRawTypes.GetSize.
            return GetSize(value, true);
        }

        /// <summary>
        /// <para>
        /// Returns the size, in bits or bytes, of values of this type.
        /// </para>
        /// </summary>
        /// <param name="value">A type code.</param>
        /// <param name="inBytes"><see langword="true"/> to have the size expressed in bytes;
        /// <see langword="false"/> to have the size in bits.</param>
        /// <returns>The size, in bytes or bits, of values of this type.</returns>
        /// <exception cref="System.ArgumentException">The type is not supported.</exception>
        public static int GetSize(PlcRawType value, bool inBytes)
        {
            // This delegates all the work, so the results and the ArgumentException for unknown
            // values are those of PlcRawTypes.
            return PlcRawTypes.GetSize(value, inBytes);
        }

        /// <summary>
        /// <para>
        /// Returns the string representation of this type.
        /// </para>
        /// </summary>
        /// <param name="value">A type code.</param>
        /// <returns>A string representation of the type.</returns>
        public static string GetString(PlcRawType value)
        {
            // The result is the single-character code, as returned by PlcRawTypes.GetString.
            return PlcRawTypes.GetString(value);
        }
    }
}
