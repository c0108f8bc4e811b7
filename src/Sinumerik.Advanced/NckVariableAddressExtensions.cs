using System;
using System.CodeDom;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using Simatic.Advanced;

namespace Sinumerik.Advanced
{
    /// <summary>
    /// Provides in addtion to the <see cref="NckVariableAddress"/> class insignificant but useful extension methods.
    /// </summary>
    public static class NckVariableAddressExtensions
    {

        /// <summary>
        /// Determines whether the address is an NCK address. This is equivalent to the opposite
        /// of <see cref="IsPlcAddress(NckVariableAddress)"/>.
        /// </summary>
        /// <returns><c>true</c> if the address is an NCK address; otherwise, <c>false</c>.</returns>
        public static bool IsNckAddress(this NckVariableAddress address)
        {
            // A null address is not a PLC address, so this returns true for null.
            return !address.IsPlcAddress();
        }

        /// <summary>
        /// Determines whether the address is a PLC address.
        /// </summary>
        /// <returns><c>true</c> if the address is a PLC address; otherwise, <c>false</c>.</returns>
        public static bool IsPlcAddress(this NckVariableAddress address)
        {
            if (address == null)
                return false;

            var module = address.Module;

            // Only the data block, input and output modules of the PLC area count. Any other PLC
            // module yields false.
            return module.Area == NckAreas.Plc &&
                    (module == NckAreas.Plc.DataBlock ||
                     module == NckAreas.Plc.Input ||
                     module == NckAreas.Plc.Output);
        }

        /// <summary>
        /// Converts the current instance of <see cref="NckVariableAddress"/> to an equivalent <see cref="PlcAddress"/>
        /// instance.
        /// </summary>
        /// <returns>A new instance of <see cref="PlcAddress"/> equivalent to the current address
        /// or nullity if the address is not a PLC address.</returns>
        public static PlcAddress ToPlcAddress(this NckVariableAddress address)
        {
            if (address == null)
                return null;

            if (!address.IsPlcAddress())
                return null;

            // Address informations.
            var rawtype = default(PlcRawType);
            // For data blocks, the range column selects the block number. In every area the range
            // line is the byte offset and the range bit is the bit number.
            var module = address.Module;
            // The variable value must be a PlcRawType member name in any letter case, otherwise
            // null is returned. Enum.TryParse also accepts numeric text here.
            var range = address.Range;

            // Convert string to raw type instance.
            if (!Enum.TryParse<PlcRawType>(address.Name.Value, true, out rawtype))
                return null;

            // Map the NCK address to a PLC address.
            if (module == NckAreas.Plc.DataBlock)
            {
                // Data block.
                var operand = PlcOperand.DataBlock(range.Column);

                // Relies on the enum order: every raw type below Word is treated as a byte
                // address. Bit additionally selects the bit within that byte.
                if (rawtype < PlcRawType.Word)
                {
                    // Byte or bit.
                    var byteAddress = operand.Byte(range.Line);

                    if (rawtype == PlcRawType.Bit)
                        return byteAddress.Bit(range.Bit);

                    return byteAddress;
                }
                else if (rawtype == PlcRawType.Word)
                {
                    // Word.
                    return operand.Word(range.Line);
                }
                else if (rawtype == PlcRawType.DWord)
                {
                    // Double word.
                    return operand.DWord(range.Line);
                }
            }
            else if (module == NckAreas.Plc.Input)
            {
                // Input.
                var operand = PlcOperand.Input;

                // Same mapping as for data blocks, without a block number.
                if (rawtype < PlcRawType.Word)
                {
                    // Byte or bit.
                    var byteAddress = operand.Byte(range.Line);

                    if (rawtype == PlcRawType.Bit)
                        return byteAddress.Bit(range.Bit);

                    return byteAddress;
                }
                else if (rawtype == PlcRawType.Word)
                {
                    // Word.
                    return operand.Word(range.Line);
                }
                else if (rawtype == PlcRawType.DWord)
                {
                    // Double word.
                    return operand.DWord(range.Line);
                }
            }
            else if (module == NckAreas.Plc.Output)
            {
                // Output.
                var operand = PlcOperand.Output;

                // Same mapping as for data blocks, without a block number.
                if (rawtype < PlcRawType.Word)
                {
                    // Byte or bit.
                    var byteAddress = operand.Byte(range.Line);

                    if (rawtype == PlcRawType.Bit)
                        return byteAddress.Bit(range.Bit);

                    return byteAddress;
                }
                else if (rawtype == PlcRawType.Word)
                {
                    // Word.
                    return operand.Word(range.Line);
                }
                else if (rawtype == PlcRawType.DWord)
                {
                    // Double word.
                    return operand.DWord(range.Line);
                }
            }

            // Reached for raw types that are neither below Word, nor Word, nor DWord.
            return null;
        }

    }
}
