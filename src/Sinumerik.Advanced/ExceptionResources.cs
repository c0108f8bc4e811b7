namespace Sinumerik.Advanced
{
    /// <summary>
    /// Holds the texts of the exceptions thrown by the NC types and devices.
    /// </summary>
    internal static class ExceptionResources
    {
        /// <summary>Gets the text for a value that does not fit an array type.</summary>
        public static string NoArrayTypeValueGetData => "The value is not an array of the element type of this NC array type.";

        /// <summary>Gets the text for a value that does not fit a value type.</summary>
        public static string NoValueTypeValueGetData => "The value is not of the value type of this NC type.";

        /// <summary>Gets the text for a variable file whose format is unknown.</summary>
        public static string NotValideFileFormat => "The file format is not valid: variable files end in .nsk or .def.";
    }
}
