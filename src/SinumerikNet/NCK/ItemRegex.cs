using System;
using System.Text.RegularExpressions;

namespace Sinumerik.Advanced
{
    /// <summary>
    /// Matches a variable definition line of a GUD definition file:
    /// <c>DEF NCK|CHAN [SYNR|SYNW|SYNRW] type[[length]] name[[dim1[,dim2]]] [= value] [; comment]</c>.
    /// </summary>
    [Serializable]
    internal sealed class ItemRegex : Regex
    {
        /// <summary>The group of the area (NCK or CHAN).</summary>
        public const string AreaGroup = "Area";

        /// <summary>The group of the pre-run stop (SYNR, SYNW, SYNRW).</summary>
        public const string PreRunStopGroup = "PreRunStop";

        /// <summary>The group of the type keyword.</summary>
        public const string TypeGroup = "Type";

        /// <summary>The group of the string length.</summary>
        public const string LengthGroup = "Length";

        /// <summary>The group of the variable name.</summary>
        public const string NameGroup = "Name";

        /// <summary>The group of the array dimensions, separated by commas.</summary>
        public const string DimensionsGroup = "Dimensions";

        private const string Pattern =
            @"^\s*DEF\s+(?<Area>[a-z]+)\s+(?:(?<PreRunStop>SYNRW|SYNR|SYNW)\s+)?" +
            @"(?<Type>[a-z]+)(?:\s*\[\s*(?<Length>\d+)\s*\])?\s+" +
            @"(?<Name>[a-z_][a-z0-9_]*)(?:\s*\[(?<Dimensions>[0-9,\s]*)\])?" +
            @"\s*(?:=[^;]*)?(?:;.*)?$";

        /// <summary>Initializes a new instance of the <see cref="ItemRegex"/> class.</summary>
        public ItemRegex()
            : base(Pattern, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant)
        {
        }
    }
}
