namespace Simatic.Advanced
{
    /// <summary>
    /// Specifies the memory area of a PLC operand.
    /// </summary>
    public enum PlcOperandType
    {
        /// <summary>The process image of the inputs.</summary>
        Input = 0,

        /// <summary>The periphery inputs.</summary>
        PeripheryInput = 1,

        /// <summary>The process image of the outputs.</summary>
        Output = 2,

        /// <summary>The periphery outputs.</summary>
        PeripheryOutput = 3,

        /// <summary>The flags (bit memory).</summary>
        Flag = 4,

        /// <summary>A data block.</summary>
        DataBlock = 5,

        /// <summary>A user defined type.</summary>
        UserDefinedType = 6,

        /// <summary>The counters.</summary>
        Counter = 7,

        /// <summary>The timers.</summary>
        Timer = 8,
    }
}
