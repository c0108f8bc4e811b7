namespace Simatic.Advanced
{
    /// <summary>
    /// Specifies the PLC encoding of a date value.
    /// </summary>
    public enum PlcDatePrecision
    {
        /// <summary>DATE: days since 1990-01-01 in a word.</summary>
        Date = 0,

        /// <summary>DATE_AND_TIME: eight BCD bytes, milliseconds precision.</summary>
        DateTime = 1,

        /// <summary>DTL: twelve bytes, nanoseconds precision.</summary>
        DateTimeLong = 2,
    }
}
