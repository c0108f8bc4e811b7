/*
 * Routes diagnostic text to a single caller-supplied WriteEntry handler, filtered by an on/off
 * switch and a flags Level. Nothing is written unless IsEnabled is true, the entry's level bits
 * are set and a handler is assigned. The format, parameter, message, location and exception
 * helpers build their text only after the same check, then pass it to the private Write, which
 * calls the handler under a lock. A static constructor subscribes to DebugLog so that some of its
 * messages arrive as verbose entries, and setting Level can switch DebugLog on. The settings live
 * in static volatile fields shared by all threads.
 */
using System;
using System.Globalization;
using System.Linq;

namespace Simatic.Advanced
{
    public static class PlcTrace
    {
        /// <summary>
        /// nameof gives "PlcTrace", which prefixes every generated message.
        /// </summary>
        internal static readonly string sourceName = nameof(PlcTrace);

        private static volatile CultureInfo s_culture = CultureInfo.InvariantCulture;
        private static volatile bool        s_enabled;
        private static volatile PlcTraceLevel s_level = PlcTraceLevel.Error;
        private static readonly object      s_sync    = new object();
        private static WriteEntryDelegate? s_writeEntry;

        static PlcTrace()
        {
            DebugLog.AddLogged(new EventHandler<TextEventArgs>(OnDebugLogged));
        }
            
        public delegate void WriteEntryDelegate(PlcTraceLevel type, string message);

        public static CultureInfo Culture
        {
            get
            {
                return s_culture;
            }
            set
            {
                s_culture = value ?? CultureInfo.InvariantCulture;
            }
        }

        public static bool IsEnabled
        {
            get
            {
                return s_enabled;
            }
            set
            {
                s_enabled = value;
            }
        }

        public static PlcTraceLevel Level
        {
            get
            {
                return s_level;
            }
            set
            {
                s_level = value;
                // This never switches DebugLog off: it stays on if it is already on, and it is
                // turned on when Level includes Verbose.
                DebugLog.IsEnabled(DebugLog.IsEnabled() || (s_level & PlcTraceLevel.Verbose) == PlcTraceLevel.Verbose);
            }
        }

        public static WriteEntryDelegate? WriteEntry
        {
            get
            {
                return s_writeEntry;
            }
            set
            {
                s_writeEntry = value;
            }
        }
        
        private static void OnDebugLogged(object? sender, TextEventArgs e)
        {
            string text = e.GetValue();

            // Only non-empty texts that start with 'N' are forwarded; all others are dropped. The
            // length test keeps empty text from failing the index.
            if (text.Length > 0 && text[0] == 'N')
            {
                WriteVerbose(text);
            }
        }

        internal static void WriteError(string text)
        {
            Write(PlcTraceLevel.Error, text);
        }

        internal static void WriteErrorFormat(string format, params object?[] args)
        {
            // Checking before string.Format skips the formatting cost when the entry would be
            // filtered anyway; Write checks again.
            if (s_enabled && (s_level & PlcTraceLevel.Error) == PlcTraceLevel.Error)
            {
                WriteError(string.Format(s_culture, format, args));
            }
        }

        internal static void WriteInformation(string text)
        {
            Write(PlcTraceLevel.Information, text);
        }

        internal static void WriteInformationFormat(string format, params object?[] args)
        {
            if (s_enabled && (s_level & PlcTraceLevel.Information) == PlcTraceLevel.Information)
            {
                WriteInformation(string.Format(s_culture, format, args));
            }
        }

        internal static void WriteVerbose(string text)
        {
            Write(PlcTraceLevel.Verbose, text);
        }

        internal static void WriteVerboseFormat(string format, params object?[] args)
        {
            if (s_enabled && (s_level & PlcTraceLevel.Verbose) == PlcTraceLevel.Verbose)
            {
                WriteVerbose(string.Format(s_culture, format, args));
            }
        }

        internal static void WriteWarning(string text)
        {
            Write(PlcTraceLevel.Warning, text);
        }

        internal static void WriteWarningFormat(string format, params object?[] args)
        {
            if (s_enabled && (s_level & PlcTraceLevel.Warning) == PlcTraceLevel.Warning)
            {
                WriteWarning(string.Format(s_culture, format, args));
            }
        }

        private static void Write(PlcTraceLevel type, string? text)
        {
            // Level is a flag set, so an entry passes only when all of its bits are in s_level.
            // For example, with Error|Warning set, Information entries are dropped.
            if (s_enabled && (s_level & type) == type)
            {
                lock (s_sync)
                {
                    // The handler is read and called inside the lock, so entries from different
                    // threads reach it one at a time. With no handler assigned, nothing is
                    // written.
                    WriteEntryDelegate? dlg = WriteEntry;

                    // text may be null, for instance a missing stack trace, and the handler
                    // receives it as is.
                    dlg?.Invoke(type, text!);
                }
            }
        }

        internal static void WriteParams<T>(params object?[] args)
        {
            if (s_enabled && (s_level & PlcTraceLevel.Verbose) == PlcTraceLevel.Verbose)
            {
                // For a T named Foo, no args gives "PlcTrace.Foo()", and a single arg 3 gives
                // "PlcTrace.Foo(3 ((Int32)))".
                if (args.Length == 0)
                {
                    WriteVerbose(sourceName + "." + typeof(T).Name + "()");
                }
                else
                {
                    string list = FormattedList(args);

                    WriteVerbose($"{sourceName}.{typeof(T).Name}({list})");
                }
            }
        }

        internal static void WriteErrorException<T>(T exception)
            where T : Exception
        {
            WriteException(PlcTraceLevel.Error, exception);
        }

        internal static void WriteException<T>(PlcTraceLevel level, T exception)
            where T : Exception
        {
            if (exception != null && s_enabled && (s_level & level) == level)
            {
                Write(level, sourceName + "." + exception.GetType().Name);
                Write(level, exception.Message);
                Write(level, "Stack trace:");
                Write(level, exception.StackTrace);

                // Each inner exception in the chain is written through WriteErrorException, that
                // is, at Error level whatever level was passed in.
                for (Exception inner = exception.InnerException!; inner != null; inner = inner.InnerException!)
                {
                    WriteErrorException(inner);
                }
            }
        }

        internal static void WriteVerboseMessage<T>(string format, params object?[] args)
        {
            if (s_enabled && (s_level & PlcTraceLevel.Verbose) == PlcTraceLevel.Verbose)
            {
                if (args.Length == 0)
                {
                    WriteVerbose(sourceName + "." + typeof(T).Name + " " + format + StringTable.GetString(-305636584));
                }
                else
                {
                    string list = FormattedList(args);

                    WriteVerbose($"{sourceName}.{typeof(T).Name} {format} {list})");
                }
            }
        }

        internal static void WriteVerboseLocation<T>(string format, string result)
        {
            WriteLocation<T>(PlcTraceLevel.Verbose, format, result);
        }

        internal static void WriteLocation<T>(PlcTraceLevel level, string format, string result)
        {
            if (s_enabled && (s_level & level) == level)
            {
                PlcTraceLevel l = level;

                // The result comes before the format: for T named Foo, format "x" and result "ok",
                // this writes "PlcTrace.Foo ok x ".
                Write(l, $"{sourceName}.{typeof(T).Name} {result} {format} ");
            }
        }

        private static string FormattedList(object? arg)
        {
            if (arg == null)
            {
                return "(null)";
            }

            // Strings are excluded because they are enumerable; without this test a string would
            // be printed character by character.
            if (!(arg is string))
            {
                if (arg is System.Collections.IEnumerable e)
                {
                    // A collection becomes a parenthesised list of its items, so {1, 2} gives "(1
                    // ((Int32)), 2 ((Int32)))".
                    return "(" + FormattedList(e.Cast<object>().ToArray()) + ")";
                }
            }

            string name;
            Type type = arg.GetType();
            string val = arg.ToString()!;

            if (arg is Delegate del)
            {
                // Delegates show their method name instead of ToString, and a name starting with
                // '<' is replaced by "(?)".
                if ((name = del.Method.Name)![0] == '<')
                {
                    name = "(?)";
                }
                val = name;
            }

            // For example, 42 gives "42 ((Int32))" and "ab" gives "ab ((String))".
            return val + " ((" + type.Name + "))";
        }

        private static string FormattedList(object?[] args)
        {
            // Each argument is formatted by the single-object overload, and the results are joined
            // with ", ".
            return string.Join(", ", args.Select(FormattedList));
        }
    }
}
