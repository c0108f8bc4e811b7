namespace Simatic.Advanced
{
    /// <summary>
    /// Specifies the family of a SIMATIC S7 device.
    /// </summary>
    public enum SimaticDeviceType
    {
        /// <summary>An S7-300 or S7-400 device.</summary>
        S7300_400 = 0,

        /// <summary>An S7-200 device.</summary>
        S7200 = 1,

        /// <summary>An S7-300 device.</summary>
        S7300 = 2,

        /// <summary>An S7-400 device.</summary>
        S7400 = 3,

        /// <summary>An S7-1200 device.</summary>
        S71200 = 4,

        /// <summary>An S7-1500 device.</summary>
        S71500 = 5
    }
}
