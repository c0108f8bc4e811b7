namespace Simatic.Advanced
{
    /// <summary>
    /// Specifies the raw width of a PLC address.
    /// </summary>
    public enum PlcRawType
    {
        /// <summary>A single bit (X).</summary>
        Bit = 0,

        /// <summary>A byte (B).</summary>
        Byte = 1,

        /// <summary>A word of two bytes (W).</summary>
        Word = 2,

        /// <summary>A double word of four bytes (D).</summary>
        DWord = 3,
    }
}
