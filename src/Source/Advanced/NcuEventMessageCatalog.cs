using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace Sinumerik.Advanced
{
    /// <summary>
    /// Holds the texts of NCU events, read from a message file.
    /// </summary>
    /// <remarks>
    /// A message file is a UTF-8 text with one event a line: the event identifier, blanks, and the
    /// text (optionally in double quotes). Blank lines and lines starting with <c>#</c> or
    /// <c>;</c> are skipped. A text may carry the placeholders <c>%1</c>..<c>%4</c> (or
    /// <c>{0}</c>..<c>{3}</c>) for the event parameters, and <c>%K</c>, <c>%A</c>, <c>%N</c> for
    /// the channel, signal group and signal number of the event identifier. After the text, a line may state the event's reactions after a <c>|</c>:
    /// <c>actions=...; stopmodes=...; clearance=...; infeed=...; servo=...; vector=...</c>, each
    /// with the member names of <see cref="NcuEventActions"/>, <see cref="NcuEventStopModes"/>,
    /// <see cref="NcuEventClearance"/> and <see cref="SinamicsEventActions"/> (comma separated).
    /// </remarks>
    public sealed class NcuEventMessageCatalog : NcuEventMessageProvider
    {
        /// <summary>The name of the default message file, looked for beside the application.</summary>
        public const string DefaultFileName = "NcuEventMessages.txt";

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly object instanceLock = new object();

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static NcuEventMessageCatalog instance;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Dictionary<long, string> messages;

        /// <summary>
        /// Initializes a new instance of the <see cref="NcuEventMessageCatalog"/> class.
        /// </summary>
        /// <param name="culture">The culture of the texts.</param>
        /// <param name="messages">The texts by event identifier.</param>
        public NcuEventMessageCatalog(CultureInfo culture, IDictionary<long, string> messages)
            : base(culture)
        {
            this.messages = new Dictionary<long, string>(messages ?? new Dictionary<long, string>());
        }

        /// <summary>
        /// Gets the default catalog: the texts of <see cref="DefaultFileName"/> beside the
        /// application, if that file exists; otherwise an empty catalog.
        /// </summary>
        public static NcuEventMessageCatalog GetInstance()
        {
            lock (instanceLock)
            {
                if (instance == null)
                {
                    string path = Path.Combine(AppContext.BaseDirectory, DefaultFileName);
                    instance = File.Exists(path)
                        ? Parse(File.ReadAllLines(path, Encoding.UTF8), CultureInfo.InvariantCulture)
                        : new NcuEventMessageCatalog(CultureInfo.InvariantCulture, null);
                }

                return instance;
            }
        }

        /// <summary>
        /// Reads a catalog from the lines of a message file; reactions stated on the lines are
        /// registered with the event configurations.
        /// </summary>
        /// <param name="lines">The lines of the file.</param>
        /// <param name="culture">The culture of the texts.</param>
        public static NcuEventMessageCatalog Parse(IEnumerable<string> lines, CultureInfo culture)
        {
            Guard.NotNull(lines, nameof(lines));
            Dictionary<long, string> messages = new Dictionary<long, string>();
            int number = 0;
            foreach (string raw in lines)
            {
                number++;
                string line = raw.Trim();
                if (line.Length == 0 || line[0] == '#' || line[0] == ';')
                {
                    continue;
                }

                int end = 0;
                while (end < line.Length && !char.IsWhiteSpace(line[end]))
                {
                    end++;
                }

                if (!long.TryParse(line.Substring(0, end), NumberStyles.Integer, CultureInfo.InvariantCulture, out long eventId))
                {
                    throw new FormatException($"Line {number} of the message file starts with no event identifier.");
                }

                string rest = line.Substring(end).Trim();
                string reactions = null;
                string text;
                if (rest.StartsWith("\"", StringComparison.Ordinal))
                {
                    int close = rest.LastIndexOf('"');
                    if (close < 1)
                    {
                        throw new FormatException($"Line {number} of the message file has an open quote.");
                    }

                    text = rest.Substring(1, close - 1);
                    string tail = rest.Substring(close + 1).Trim();
                    if (tail.StartsWith("|", StringComparison.Ordinal))
                    {
                        reactions = tail.Substring(1);
                    }
                }
                else
                {
                    int bar = rest.IndexOf('|');
                    text = bar < 0 ? rest : rest.Substring(0, bar).TrimEnd();
                    reactions = bar < 0 ? null : rest.Substring(bar + 1);
                }

                messages[eventId] = text;
                if (!string.IsNullOrWhiteSpace(reactions))
                {
                    EventConfiguration.Register(eventId, EventConfiguration.Parse(reactions));
                }
            }

            return new NcuEventMessageCatalog(culture, messages);
        }

        /// <summary>
        /// Writes the texts to a message file (without reactions).
        /// </summary>
        /// <param name="filePath">The path of the file.</param>
        public override void Save(string filePath)
        {
            Guard.NotNullOrEmpty(filePath, nameof(filePath));
            File.WriteAllLines(
                filePath,
                this.messages.OrderBy(pair => pair.Key).Select(pair => pair.Key.ToString(CultureInfo.InvariantCulture) + " \"" + pair.Value + "\""),
                Encoding.UTF8);
        }

        /// <inheritdoc />
        protected override string GetMessageCore(NcuEventId eventId, params object[] arguments)
        {
            if (!this.messages.TryGetValue(eventId.Value, out string message))
            {
                return null;
            }

            return this.FormatMessage(eventId, message, arguments ?? Array.Empty<object>());
        }
    }
}
