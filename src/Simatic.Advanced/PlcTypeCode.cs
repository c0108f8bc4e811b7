namespace Simatic.Advanced
{
    /// <summary>
    /// Specifies the data type of a PLC entity.
    /// </summary>
    public enum PlcTypeCode
    {
        /// <summary>No type.</summary>
        Void = 0,

        /// <summary>No type (placeholder entities).</summary>
        Empty = Void,

        /// <summary>BOOL.</summary>
        Bool = 1,

        /// <summary>BYTE.</summary>
        Byte = 2,

        /// <summary>CHAR.</summary>
        Char = 3,

        /// <summary>INT (16 bit signed).</summary>
        Int = 4,

        /// <summary>WORD (16 bit unsigned).</summary>
        Word = 5,

        /// <summary>DINT (32 bit signed).</summary>
        DInt = 6,

        /// <summary>DWORD (32 bit unsigned).</summary>
        DWord = 7,

        /// <summary>LINT (64 bit signed).</summary>
        LInt = 8,

        /// <summary>LWORD (64 bit unsigned).</summary>
        LWord = 9,

        /// <summary>REAL (32 bit floating point).</summary>
        Real = 10,

        /// <summary>LREAL (64 bit floating point).</summary>
        LReal = 11,

        /// <summary>Double (64 bit floating point).</summary>
        Double = 12,

        /// <summary>DATE.</summary>
        Date = 13,

        /// <summary>TIME.</summary>
        Time = 14,

        /// <summary>TIME_OF_DAY.</summary>
        TimeOfDay = 15,

        /// <summary>S5TIME.</summary>
        S5Time = 16,

        /// <summary>DATE_AND_TIME.</summary>
        DateTime = 17,

        /// <summary>DTL.</summary>
        DateTimeLong = 18,

        /// <summary>STRING.</summary>
        String = 19,

        /// <summary>A structure (PlcObject).</summary>
        Object = 20,
    }
}
