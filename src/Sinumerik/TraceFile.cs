/*
 * Loads a text trace description into a TraceFile. Lines are read one at a time. A header line and
 * a version line are recognized by marker text, three other marker lines are skipped, and every
 * other line of the form key: value becomes a parameter. Loading from a path resolves it to a full
 * path, checks that it exists, parses the stream, and then replaces the parsed header with the
 * file name without extension. Parsing never fills the Messung list, and directory and access
 * levels are left for callers to set.
 */
#pragma warning disable CA1034

using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace Sinumerik.Advanced
{
    public class TraceFile
    {
        /// <summary>
        /// Private, so instances come only from Load.
        /// </summary>
        private TraceFile()
        {
            this.messung = new List<TraceItemMessung>();
            this.parameter = new Dictionary<string, string>();
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string header;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string version;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly List<TraceItemMessung> messung;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<string, string> parameter;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string directory;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private NckAccessLevel? readAccess;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private NckAccessLevel? writeAccess;

        public string Directory
        {
            get
            {
                return this.directory;
            }
            set
            {
                this.directory = value;
            }
        }

        public string Header
        {
            get
            {
                return this.header;
            }
        }

        public List<TraceItemMessung> Messung
        {
            get
            {
                return this.messung;
            }
        }

        public string Version
        {
            get
            {
                return this.version;
            }
        }

        public Dictionary<string, string> Parameter
        {
            get
            {
                return this.parameter;
            }
        }

        public NckAccessLevel? ReadAccess
        {
            get
            {
                return this.readAccess;
            }

            set
            {
                this.readAccess = value;
            }
        }

        /// <summary>
        /// Returns the same value as Directory.
        /// </summary>
        public string SystemPath
        {
            get
            {
                return this.Directory;
            }
        }

        public NckAccessLevel? WriteAccess
        {
            get
            {
                return this.writeAccess;
            }
            set
            {
                this.writeAccess = value;
            }
        }

        private static TraceFile Parse(TextReader reader)
        {
            var traceFile = new TraceFile();
            // Leading whitespace is trimmed from each line, and the loop ends when ReadLine
            // returns null at the end of input.
            for (string? text = reader.ReadLine()?.TrimStart(); text != null; text = reader.ReadLine()?.TrimStart())
            {
                // Uses Contains rather than equality, so the marker may appear anywhere in the
                // line. The header test runs before the version test.
                if (text.Contains(StringTable.GetString(-305497392)))
                {
                    // Keeps only the text between the first and second colon. A marker line with
                    // no colon throws IndexOutOfRangeException.
                    string[] array = text.Split(':');
                    traceFile.header = array[1].Trim();
                    continue;
                }

                if (text.Contains(StringTable.GetString(-305497297)))
                {
                    string[] array2 = text.Split(':');
                    traceFile.version = array2[1].Trim();
                    continue;
                }

                // Each skip marker must equal the whole trimmed line, ignoring case.
                if (!text.EqualsIgnoreCase(StringTable.GetString(-305497306)) && !text.EqualsIgnoreCase(StringTable.GetString(-305497289)) && !text.EqualsIgnoreCase(StringTable.GetString(-305497338)))
                {
                    var strArray = text.Split(':');
                    // Lines without a colon are ignored.
                    if (strArray.Length < 2)
                    {
                        continue;
                    }

                    // All whitespace is removed from the key, and only the first field after the
                    // colon is kept. For example, "Sample Rate : 10 : x" gives key "SampleRate"
                    // and value "10". A repeated key overwrites the earlier value.
                    var item = string.Concat(strArray[0].Where(c => !char.IsWhiteSpace(c)));
                    traceFile.Parameter[item] = strArray[1].Trim();
                }
            }

            return traceFile;
        }

        public static TraceFile Load(string filePath)
        {
            filePath.ThrowIfNull(StringTable.GetString(-305639982));
            filePath = Path.GetFullPath(filePath);

            if (!File.Exists(filePath))
            {
                throw new FileNotFoundException(StringTable.GetString(-305640925), filePath);
            }

            using (var fileStream = File.OpenRead(filePath))
            {
                var traceFile2 = TraceFile.Load(fileStream);
                // Replaces any header read from the file's content.
                traceFile2.header = Path.GetFileNameWithoutExtension(filePath);
                return traceFile2;
            }
        }

        public static TraceFile Load(Stream stream)
        {
            stream.ThrowIfNull(StringTable.GetString(-305640907), false);

            // Disposing the reader also disposes the caller's stream.
            using (StreamReader streamReader = new StreamReader(stream))
            {
                return TraceFile.Parse(streamReader);
            }
        }
    }
}
