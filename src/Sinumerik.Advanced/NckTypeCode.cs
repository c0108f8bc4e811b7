namespace Sinumerik.Advanced
{
    /// <summary>Specifies the basic data type of an NC type.</summary>
    /// <remarks>The numbers are the data format numbers of the NSK link definitions (little endian; big endian adds 10).</remarks>
    public enum NckTypeCode
    {
        /// <summary>No data type.</summary>
        Empty = 0,
        /// <summary>An 8-bit character.</summary>
        Char = 1,
        /// <summary>An unsigned 16-bit integer.</summary>
        Word = 2,
        /// <summary>A signed 32-bit integer.</summary>
        DInt = 3,
        /// <summary>A 32-bit floating-point number.</summary>
        Float = 4,
        /// <summary>A 64-bit floating-point number.</summary>
        Double = 5,
        /// <summary>A string of 8-bit characters.</summary>
        String = 6,
        /// <summary>A boolean value.</summary>
        Boolean = 7,
        /// <summary>A signed 8-bit integer.</summary>
        Byte = 8,
        /// <summary>A signed 16-bit integer.</summary>
        Int = 9,
        /// <summary>An unsigned 32-bit integer.</summary>
        DWord = 10,
    }
}
