using System;
using System.Text.RegularExpressions;

namespace Sinumerik.Advanced
{
    /// <summary>
    /// Matches a link line of an NSK file: <c>KEYWORD('name', protocolHandler, 'connection', timeout)</c> (single or double quotes),
    /// for example <c>NSKLINK('/Nck/State/aDbd', 200, '0 1 1 1 7F#* 5 0 1', 10)</c>.
    /// </summary>
    [Serializable]
    internal sealed class LinkPattern : Regex
    {
        /// <summary>The group of the variable name.</summary>
        public const string _name = "name";

        /// <summary>The group of the protocol handler number.</summary>
        public const string _protocolHandler = "protocolHandler";

        /// <summary>The group of the connection text (token <c>#</c> connect mode, data format, scale, type).</summary>
        public const string _connecttype = "connecttype";

        /// <summary>The group of the timeout.</summary>
        public const string _timeout = "timeout";

        private const string Pattern =
            @"^\s*[a-z_]\w*\s*\(\s*(?<q1>['""])(?<name>.*?)\k<q1>\s*,\s*(?<protocolHandler>[+-]?\d+)\s*,\s*" +
            @"(?<q2>['""])(?<connecttype>.*?)\k<q2>\s*,\s*(?<timeout>\d+)\s*\)\s*;?\s*$";

        /// <summary>Initializes a new instance of the <see cref="LinkPattern"/> class.</summary>
        public LinkPattern()
            : base(Pattern, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant)
        {
        }
    }
}
