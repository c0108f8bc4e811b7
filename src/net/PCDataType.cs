namespace Simatic
{
    /// <summary>
    /// The PC-side data type a multi-variable request converts the PLC data to or from
    /// (sizes in bytes: 1, 2, 2, 4, 4, 4, 8, 1, 8, 8).
    /// </summary>
    [System.CLSCompliant(false)]
    public enum PCDataType
    {
        /// <summary>Unsigned 8-bit value (byte, sbyte, char).</summary>
        BYTE = 0,

        /// <summary>Signed 16-bit value.</summary>
        INT16 = 1,

        /// <summary>Unsigned 16-bit value.</summary>
        WORD16 = 2,

        /// <summary>Signed 32-bit value.</summary>
        INT32 = 3,

        /// <summary>Unsigned 32-bit value.</summary>
        WORD32 = 4,

        /// <summary>32-bit floating point value.</summary>
        FLOAT = 5,

        /// <summary>64-bit floating point value.</summary>
        DOUBLE = 6,

        /// <summary>Characters, one byte each.</summary>
        STRING = 7,

        /// <summary>Signed 64-bit value.</summary>
        INT64 = 8,

        /// <summary>Unsigned 64-bit value.</summary>
        UINT64 = 9,
    }
}
