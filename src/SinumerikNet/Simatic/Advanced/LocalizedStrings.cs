/// <summary>
/// Messages of the checks made by <see cref="Simatic.Advanced.PlcType"/> and its members.
/// </summary>
internal static class LocalizedStrings
{
    /// <summary>The raw type of an address does not fit the type.</summary>
    public static string LocalizedText1
    {
        get { return "The raw type of the address does not match the raw type of the PLC type."; }
    }

    /// <summary>A structure type that has no relative type can not be relocated.</summary>
    public static string LocalizedText2
    {
        get { return "A structure type that was not made absolute from a relative type can not be relocated."; }
    }

    /// <summary>A relative type can not be relocated.</summary>
    public static string LocalizedText3
    {
        get { return "The PLC type has no address and can not be relocated."; }
    }

    /// <summary>A CLR type that has no PLC type.</summary>
    public static string LocalizedText6
    {
        get { return "The type does not describe a PLC data type."; }
    }

    /// <summary>A type code that is not valid here.</summary>
    public static string LocalizedText11
    {
        get { return "The PLC type code is not valid."; }
    }

    /// <summary>A member can not be of type Void.</summary>
    public static string LocalizedText9()
    {
        return "A member of a PLC structure can not be of the type Void.";
    }
}
