using System;


namespace Simatic.Advanced
{
    /// <summary>
    /// Represents utility methods for PlcOperandType.
    /// </summary>
    public static class PlcOperandTypes
    {
        /// <summary>
        /// Retrieves the operand type of the specified operand representation.
        /// </summary>
        /// <param name="value">The representation of the operand type.</param>
        /// <returns>The operand type.</returns>
        [System.Diagnostics.DebuggerStepThrough]
        public static PlcOperandType GetType(string value)
        {
            // Siemens is the default syntax.
            return PlcOperandTypes.GetType(value, PlcOperandStandard.Siemens);
        }


        /// <summary>
        /// Retrieves the operand type of the specified operand representation with the specified standard.
        /// </summary>
        /// <param name="value">The representation of the operand type.</param>
        /// <param name="standard">The standard to apply.</param>
        /// <returns>The operand type.</returns>
        [System.Diagnostics.DebuggerStepThrough]
        public static PlcOperandType GetType(string value, PlcOperandStandard standard)
        {
            ArgumentGuard.NotNull(value, "value");
            // Matching is case-insensitive, so "db" and "DB" give the same type.
            value = value.ToUpperInvariant();
            if (standard == PlcOperandStandard.IEC)
            {
                if (value == "C") return PlcOperandType.Counter;
                if (value == "DB") return PlcOperandType.DataBlock;
                if (value == "M") return PlcOperandType.Flag;
                if (value == "I") return PlcOperandType.Input;
                if (value == "Q") return PlcOperandType.Output;
                // IEC also accepts PI, PQ and F as aliases. GetString only emits PEI, PEQ and M,
                // so parsing an alias and formatting it back yields the canonical symbol.
                if (value == "PEI" || value == "PI") return PlcOperandType.PeripheryInput;
                if (value == "PEQ" || value == "PQ") return PlcOperandType.PeripheryOutput;
                if (value == "F") return PlcOperandType.Flag;
                if (value == "T") return PlcOperandType.Timer;
                if (value == "UDT") return PlcOperandType.UserDefinedType;
            }
            else if (standard == PlcOperandStandard.Siemens)
            {
                if (value == "Z") return PlcOperandType.Counter;
                if (value == "DB") return PlcOperandType.DataBlock;
                if (value == "M") return PlcOperandType.Flag;
                if (value == "E") return PlcOperandType.Input;
                if (value == "A") return PlcOperandType.Output;
                if (value == "PE") return PlcOperandType.PeripheryInput;
                if (value == "PA") return PlcOperandType.PeripheryOutput;
                if (value == "T") return PlcOperandType.Timer;
                if (value == "UDT") return PlcOperandType.UserDefinedType;
            }

            // Reached for an unknown symbol or an unknown standard value.
            throw new ArgumentException();
        }

        /// <summary>
        /// Retrieves the symbol representation for the specified type with Siemens syntax.
        /// </summary>
        /// <param name="value">The operand type.</param>
        /// <returns>The symbol representation.</returns>
        public static char GetChar(PlcOperandType value)
        {
            return PlcOperandTypes.GetChar(value, PlcOperandStandard.Siemens);
        }

        /// <summary>
        /// Retrieves the symbol representation for the specified type with the specified standard.
        /// </summary>
        /// <param name="value">The operand type.</param>
        /// <param name="standard">The standard to apply.</param>
        /// <returns>The symbol representation.</returns>
        public static char GetChar(PlcOperandType value, PlcOperandStandard standard)
        {
            // Only the first letter is returned, so it is not unique. PeripheryInput and
            // PeripheryOutput both give 'P' in either syntax.
            return PlcOperandTypes.GetString(value, standard)[0];
        }

        /// <summary>
        /// Retrieves the representation for the specified operand type with Siemens syntax.
        /// </summary>
        /// <param name="value">The operand type.</param>
        /// <returns>The operand representation.</returns>
        public static string GetString(PlcOperandType value)
        {
            return PlcOperandTypes.GetString(value, PlcOperandStandard.Siemens);
        }

        /// <summary>
        /// Retrieves the representation for the specified operand type and specified standard.
        /// </summary>
        /// <param name="value">The operand type.</param>
        /// <param name="standard">The standard to apply.</param>
        /// <returns>The operand representation.</returns>
        public static string GetString(PlcOperandType value, PlcOperandStandard standard)
        {
            // Must stay the inverse of GetType for the canonical symbols in each syntax.
            if (standard == PlcOperandStandard.IEC)
            {
                if (value == PlcOperandType.Counter) return "C";
                if (value == PlcOperandType.DataBlock) return "DB";
                if (value == PlcOperandType.Flag) return "M";
                if (value == PlcOperandType.Input) return "I";
                if (value == PlcOperandType.Output) return "Q";
                if (value == PlcOperandType.PeripheryInput) return "PEI";
                if (value == PlcOperandType.PeripheryOutput) return "PEQ";
                if (value == PlcOperandType.Timer) return "T";
                if (value == PlcOperandType.UserDefinedType) return "UDT";
            }
            else if (standard == PlcOperandStandard.Siemens)
            {
                if (value == PlcOperandType.Counter) return "Z";
                if (value == PlcOperandType.DataBlock) return "DB";
                if (value == PlcOperandType.Flag) return "M";
                if (value == PlcOperandType.Input) return "E";
                if (value == PlcOperandType.Output) return "A";
                if (value == PlcOperandType.PeripheryInput) return "PE";
                if (value == PlcOperandType.PeripheryOutput) return "PA";
                if (value == PlcOperandType.Timer) return "T";
                if (value == PlcOperandType.UserDefinedType) return "UDT";
            }

            // Reached for an unknown type or standard value.
            throw new ArgumentException();
        }
    }
}
