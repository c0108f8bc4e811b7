namespace Simatic.Advanced
{
    /// <summary>
    /// Specifies the mnemonic standard used to write operands and addresses.
    /// </summary>
    public enum PlcOperandStandard
    {
        /// <summary>German (Siemens) mnemonics: E, A, M, PE, PA, T, Z.</summary>
        Siemens = 0,

        /// <summary>International (IEC) mnemonics: I, Q, M, PEI, PEQ, T, C.</summary>
        IEC = 1,
    }
}
