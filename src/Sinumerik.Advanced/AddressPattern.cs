using System;
using System.Text.RegularExpressions;

namespace Sinumerik.Advanced
{
    /// <summary>
    /// Matches the connection part of an NSK link after the token: <c>connectMode dataFormat scale type</c>,
    /// for example <c>* 5 0 1</c>; the connect mode is <c>*</c> (default) or a hexadecimal number.
    /// </summary>
    [Serializable]
    internal sealed class AddressPattern : Regex
    {
        /// <summary>The group of the connect mode.</summary>
        public const string _connectMode = "connectMode";

        /// <summary>The group of the data format number (negative: string of that length).</summary>
        public const string _dataFormat = "dataFormat";

        /// <summary>The group of the communication scale (0 to 2).</summary>
        public const string _communicationScale = "communicationScale";

        /// <summary>The group of the communication type.</summary>
        public const string _communicationType = "communicationType";

        private const string Pattern =
            @"^\s*(?<connectMode>[0-9a-z*]+)\s+(?<dataFormat>-?\d+)\s+(?<communicationScale>\d+)\s+(?<communicationType>\d+)\s*$";

        /// <summary>Initializes a new instance of the <see cref="AddressPattern"/> class.</summary>
        public AddressPattern()
            : base(Pattern, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant)
        {
        }
    }
}
