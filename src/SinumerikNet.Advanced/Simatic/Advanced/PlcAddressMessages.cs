/// <summary>
/// Messages of the argument checks made when a PLC address is built.
/// </summary>
internal static class PlcAddressMessages
{
    /// <summary>Counter and timer operands have no bits.</summary>
    public static string CounterOrTimerHasNoBit()
    {
        return "Counter and timer operands can not be addressed bit by bit.";
    }

    /// <summary>A bit address needs a bit number.</summary>
    public static string BitNumberRequired()
    {
        return "The raw type Bit requires a bit number.";
    }

    /// <summary>Only bit addresses have a bit number.</summary>
    public static string OnlyBitHasBitNumber()
    {
        return "Only an address of the raw type Bit has a bit number.";
    }

    /// <summary>Only data blocks have an operand number.</summary>
    public static string OnlyDataBlockHasNumber()
    {
        return "Only a data block operand has an operand number.";
    }

    /// <summary>A data block needs an operand number.</summary>
    public static string DataBlockNumberRequired()
    {
        return "A data block operand requires an operand number.";
    }

    /// <summary>User defined types can not be addressed.</summary>
    public static string UserDefinedTypeNotAddressable()
    {
        return "A user defined type operand can not be addressed.";
    }
}
