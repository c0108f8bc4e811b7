namespace Simatic.Advanced
{
    /// <summary>
    /// Specifies the PLC encoding of a time value.
    /// </summary>
    public enum PlcTimePrecision
    {
        /// <summary>TIME: signed milliseconds in a double word.</summary>
        Time = 0,

        /// <summary>TIME_OF_DAY: milliseconds since midnight in a double word.</summary>
        TimeOfDay = 1,

        /// <summary>S5TIME: three BCD digits and a time base in a word.</summary>
        S5Time = 2,
    }
}
