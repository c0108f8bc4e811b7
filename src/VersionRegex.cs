using System;
using System.Text.RegularExpressions;

namespace Sinumerik.Advanced
{
    /// <summary>
    /// Matches the text of an <see cref="NckToken"/>: area, unit, column, line and module type, separated by blanks
    /// (for example <c>0 1 2 1 7F</c>); the area and the module type are hexadecimal.
    /// </summary>
    [Serializable]
    internal sealed class VersionRegex : Regex
    {
        /// <summary>The group of the area identifier (hexadecimal).</summary>
        public const string FirstPart = "FirstPart";

        /// <summary>The group of the column number.</summary>
        public const string SecondPart = "SecondPart";

        /// <summary>The group of the line number.</summary>
        public const string ThirdPart = "ThirdPart";

        /// <summary>The group of the module type (hexadecimal).</summary>
        public const string FourthPart = "FourthPart";

        /// <summary>The group of the unit number.</summary>
        public const string FifthPart = "FifthPart";

        private const string Pattern =
            @"^\s*(?<FirstPart>[0-9a-f]{1,2})\s+(?<FifthPart>\d{1,2})\s+(?<SecondPart>\d{1,5})\s+(?<ThirdPart>\d{1,5})\s+(?<FourthPart>[0-9a-f]{1,2})\s*$";

        /// <summary>Initializes a new instance of the <see cref="VersionRegex"/> class.</summary>
        public VersionRegex()
            : base(Pattern, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant)
        {
        }
    }
}
