using System;
using System.Text.RegularExpressions;

namespace Sinumerik.Advanced
{
    /// <summary>
    /// Matches the text of an <see cref="NckRange"/>: <c>[u1,c2,3]</c>, <c>[u1,3]</c>, <c>[U1.C2.3.5]</c> (lines 3 to 5),
    /// <c>[u1,c2,3,#5]</c> (5 lines from line 3), <c>[U1.C2.3.4.5]</c> (bit 4 of lines 3 to 5).
    /// </summary>
    [Serializable]
    internal sealed class LicenseRegex : Regex
    {
        /// <summary>The group of the unit number.</summary>
        public const string LeadingPart = "LeadingPart";

        /// <summary>The group of the column number.</summary>
        public const string FirstPart = "FirstPart";

        /// <summary>The group of the start line.</summary>
        public const string OpeningPart = "OpeningPart";

        /// <summary>The group of the bit number.</summary>
        public const string MiddlePart = "MiddlePart";

        /// <summary>The group of the end line.</summary>
        public const string ClosingPart = "ClosingPart";

        /// <summary>The group of the number of lines.</summary>
        public const string LastPart = "LastPart";

        private const string Pattern =
            @"^\s*\[?\s*" +
            @"(?:u\s*(?<LeadingPart>\d+)\s*(?:[,.]\s*|(?=\]|$)))?" +
            @"(?:c\s*(?<FirstPart>\d+)\s*(?:[,.]\s*|(?=\]|$)))?" +
            @"(?:(?<OpeningPart>\d+)" +
            @"(?:\s*\.\s*(?<MiddlePart>\d+)(?=\s*(?:[,:]|\.\.?)\s*\#?\s*\d))?" +
            @"(?:\s*(?:[,:]|\.\.?)\s*(?:\#\s*(?<LastPart>\d+)|(?<ClosingPart>\d+)))?)?" +
            @"\s*\]?\s*$";

        /// <summary>Initializes a new instance of the <see cref="LicenseRegex"/> class.</summary>
        public LicenseRegex()
            : base(Pattern, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant)
        {
        }
    }
}
