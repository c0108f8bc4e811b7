/*
 * Holds build metadata for an assembly: a build date parsed from text, a build number and an
 * optional build identifier. All three are exposed as read-only properties.
 */
using System;
using System.Globalization;

namespace System.Reflection
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false, Inherited = false)]
    [Preserve]
    internal sealed class AssemblyBuildInfoAttribute : Attribute
    {
        [Preserve]
        public AssemblyBuildInfoAttribute(string buildDate, int buildNumber)
        {
            // Uses a fixed format with the invariant culture, so a date string that does not match
            // throws FormatException. RoundtripKind keeps any UTC or local marker in the result's
            // Kind.
            BuildDate = DateTime.ParseExact(buildDate, StringTable.GetString(-305497224), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            BuildNumber = buildNumber;
        }

        /// <summary>
        /// BuildId stays null when the two-argument constructor is used.
        /// </summary>
        [Preserve]
        public AssemblyBuildInfoAttribute(string buildDate, int buildNumber, string buildId)
            : this(buildDate, buildNumber)
        {
            BuildId = buildId;
        }

        [Preserve]
        public DateTime BuildDate { get; }

        [Preserve]
        public int BuildNumber { get; }

        [Preserve]
        public string BuildId { get; }
    }
}
