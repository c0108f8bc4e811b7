namespace Simatic.Advanced
{
    /// <summary>
    /// Specifies how an address is written.
    /// </summary>
    public enum PlcAddressFormat
    {
        /// <summary>The full address, including the data block number (for example DB1.DBW2).</summary>
        FullQualified = 0,

        /// <summary>The short address, without the data block number (for example DBW2).</summary>
        Short = 1,
    }
}
