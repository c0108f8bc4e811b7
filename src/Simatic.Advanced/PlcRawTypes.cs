using System;

namespace Simatic.Advanced
{
    /// <summary>
    /// <para>
    /// Defines utility methods for PLC raw types and for those having underlying raw types.
    /// </para>
    /// </summary>
    public static class PlcRawTypes
    {
        /// <summary>
        /// <para>
        /// Represents the bit PLC raw type.
        /// </para>
        /// </summary>
        public const string Bit = "X";

        /// <summary>
        /// <para>
        /// Represents the byte PLC raw type.
        /// </para>
        /// </summary>
        public const string Byte = "B";

        /// <summary>
        /// <para>
        /// Represents the word PLC raw type.
        /// </para>
        /// </summary>
        public const string Word = "W";

        /// <summary>
        /// <para>
        /// Represents the double word PLC raw type.
        /// </para>
        /// </summary>
        public const string DWord = "D";

        /// <summary>
        /// <para>
        /// Returns the character that represents the raw type specified.
        /// </para>
        /// </summary>
        /// <param name="value">A raw type code.</param>
        /// <returns>The character that represents <paramref name="value"/>.</returns>
        /// <exception cref="ArgumentException"><paramref name="value" /> is not a valid raw type code.</exception>
        public static char GetChar(PlcRawType value)
        {
            // Each enum value maps to the first character of its matching constant. X is Bit, B is
            // Byte, W is Word and D is DWord.
            switch (value)
            {
                case PlcRawType.Bit:
                    // Each constant is a one-character string, and only index 0 is used. If a
                    // constant were made longer, its extra characters would be ignored.
                    return PlcRawTypes.Bit[0];
                case PlcRawType.Byte:
                    return PlcRawTypes.Byte[0];
                case PlcRawType.Word:
                    return PlcRawTypes.Word[0];
                case PlcRawType.DWord:
                    return PlcRawTypes.DWord[0];
            }
            // Any enum value not listed above, such as an integer cast to PlcRawType, throws here.
            throw new ArgumentException();
        }

        /// <summary>
        /// <para>
        /// Returns the raw type corresponding to the character specified.
        /// </para>
        /// </summary>
        /// <param name="value">A character that contains the raw type code.</param>
        /// <returns><see cref="PlcRawType"/> corresponding to the character specified.</returns>
        /// <exception cref="ArgumentException"><paramref name="value" /> is not a valid raw type code.</exception>
        public static PlcRawType GetRawType(char value)
        {
            // Upper-casing makes the code case-insensitive, so 'w' and 'W' both give Word.
            value = char.ToUpperInvariant(value);
            if (value == PlcRawTypes.Bit[0])
                return PlcRawType.Bit;
            if (value == PlcRawTypes.Byte[0])
                return PlcRawType.Byte;
            if (value == PlcRawTypes.Word[0])
                return PlcRawType.Word;
            if (value == PlcRawTypes.DWord[0])
                return PlcRawType.DWord;
            // Any other character, including digits and whitespace, throws here.
            throw new ArgumentException();
        }

        /// <summary>
        /// <para>
        /// Returns the raw type corresponding to the string specified.
        /// </para>
        /// </summary>
        /// <param name="value">A string that contains the raw type name or code.</param>
        /// <returns><see cref="PlcRawType"/> corresponding to the string specified.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="value"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentException"><paramref name="value" /> is not a valid raw type name or code.</exception>
        public static PlcRawType GetRawType(string value)
        {
            // A null string throws ArgumentNullException, while an empty string throws
            // ArgumentException. The empty check must come before value[0] is read.
            if (value == null) throw new ArgumentNullException(nameof(value));
            if (value.Length == 0) throw new ArgumentException();
            // The full name "Bit" is tested before the first-character rule. Without this test,
            // "bit" would start with 'B' and map to Byte.
            if (string.Equals(value, nameof(PlcRawType.Bit), StringComparison.OrdinalIgnoreCase))
                return PlcRawType.Bit;
            // Past this point only the first character counts. "W", "Word" and "Wxyz" all give
            // Word, "Byte" gives Byte, and "DWord" gives DWord.
            return GetRawType(value[0]);
        }

        /// <summary>
        /// <para>
        /// Returns the size, in bytes, of values of specified type.
        /// </para>
        /// </summary>
        /// <param name="value">A type code.</param>
        /// <returns>The size, in bytes, of values of this type.</returns>
        /// <exception cref="ArgumentException"><paramref name="value"/> is not a valid type code.</exception>
        public static int GetSize(PlcRawType value)
        {
            // With no unit given, the size is in bytes.
            return GetSize(value, true);
        }

        /// <summary>
        /// <para>
        /// Returns the size of values of the type specified.
        /// </para>
        /// </summary>
        /// <param name="value">A type code.</param>
        /// <param name="inBytes"><see langword="true"/> to have the size expressed in bytes;
        /// <see langword="false"/> to have the size in bits.</param>
        /// <returns>The size, in bytes or bits, of values of this type.</returns>
        /// <exception cref="ArgumentException"><paramref name="value"/> is not a valid type code.</exception>
        public static int GetSize(PlcRawType value, bool inBytes)
        {
            switch (value)
            {
                // Bit returns 1 whether inBytes is true or false.
                case PlcRawType.Bit:
                    return 1;
                case PlcRawType.Byte:
                    // The results are Byte 1 or 8, Word 2 or 16, and DWord 4 or 32, for bytes and
                    // bits respectively.
                    return inBytes ? sizeof(byte) : sizeof(byte) * 8;
                case PlcRawType.Word:
                    return inBytes ? sizeof(ushort) : sizeof(ushort) * 8;
                case PlcRawType.DWord:
                    return inBytes ? sizeof(uint) : sizeof(uint) * 8;
            }
            // Unknown enum values throw, as in GetChar.
            throw new ArgumentException();
        }

        /// <summary>
        /// <para>
        /// Returns the string representation of the raw type specified.
        /// </para>
        /// </summary>
        /// <param name="value">A type code.</param>
        /// <returns>A string contains the representation of the raw type specified.</returns>
        /// <exception cref="ArgumentException"><paramref name="value"/> is not a valid type code.</exception>
        public static string GetString(PlcRawType value)
        {
            // The result is always a single character, so it matches the constants Bit, Byte, Word
            // and DWord.
            return GetChar(value).ToString();
        }
    }
}
