/*
 * Static trace facade: callers hand it messages at a level, and an entry is passed on only when
 * tracing is enabled and every bit of that level is also set in Level. Surviving entries go, under
 * a lock, to the WriteEntry delegate; with no delegate set they are dropped. Initially tracing is
 * off, Level is Error and formatting uses the invariant culture. The static constructor also
 * subscribes to DebugLog so its messages beginning with 'N' arrive here as Verbose entries.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;

namespace Sinumerik.Advanced;


public static class NckTrace {
  internal static readonly string traceSourceName;
  /// <summary>
  /// Volatile so a setting changed on one thread is seen by tracing calls on others without taking
  /// syncRoot.
  /// </summary>
  private static volatile CultureInfo culture;
  private static volatile bool isEnabled;
  private static volatile NckTraceLevel level;
  private static readonly object syncRoot;
  /// <summary>
  /// Not volatile; Write reads it only while holding syncRoot.
  /// </summary>
  private static NckTrace.WriteEntryDelegate writeEntry;

  static NckTrace() {
    traceSourceName = StringTable.GetString(-305645386);
    culture = CultureInfo.InvariantCulture;
    level = NckTraceLevel.Error;
    syncRoot = new object();
    DebugLog.AddLogged(OnDebugLogged);
  }

  /// Gets or sets the <see cref="T:System.Globalization.CultureInfo"></see> object that is being used by the  object traces.
  public static CultureInfo Culture {
    get => culture;
    // A null culture is replaced with the invariant culture, so the formatting methods never pass
    // null to string.Format.
    set {
      CultureInfo cultureInfo = value;
      if (value == null)
        cultureInfo = CultureInfo.InvariantCulture;
      culture = cultureInfo;
    }
  }

  /// Gets or sets a Boolean value indicating whether tracing is enabled.
  public static bool IsEnabled {
    get => isEnabled;
    set => isEnabled = value;
  }

  /// Gets or sets the tracing level.
  public static NckTraceLevel Level {
    get => level;
    set {
      level = value;
      // Turns DebugLog on whenever the new level includes the Verbose bit; because the current
      // DebugLog state is OR-ed in, a level without Verbose leaves DebugLog as it was and never
      // switches it off.
      DebugLog.IsEnabled(DebugLog.IsEnabled() | (level & NckTraceLevel.Verbose) == NckTraceLevel.Verbose);
    }
  }

  /// Gets or sets the delegate that is called when an entry is written.
  public static NckTrace.WriteEntryDelegate WriteEntry {
    get => writeEntry;
    set => writeEntry = value;
  }

  internal static void Error(string message) {
    NckTrace.Write(NckTraceLevel.Error, message);
  }

  internal static void ErrorFormat(string format, params object[] args) {
    // The level is checked before formatting so filtered calls skip string.Format; if Level holds
    // only the Warning flag, the Error bit is missing and the call returns at once.
    if (!isEnabled || (level & NckTraceLevel.Error) != NckTraceLevel.Error)
      return;
    NckTrace.Error(string.Format(culture, format, args));
  }

  internal static void Information(string message) {
    NckTrace.Write(NckTraceLevel.Information, message);
  }

  internal static void InformationFormat(string format, params object[] args) {
    if (!isEnabled || (level & NckTraceLevel.Information) != NckTraceLevel.Information)
      return;
    NckTrace.Information(string.Format(culture, format, args));
  }

  internal static void Verbose(string message) {
    NckTrace.Write(NckTraceLevel.Verbose, message);
  }

  internal static void VerboseFormat(string format, params object[] args) {
    if (!isEnabled || (level & NckTraceLevel.Verbose) != NckTraceLevel.Verbose)
      return;
    NckTrace.Verbose(string.Format(culture, format, args));
  }

  internal static void Warning(string message) {
    NckTrace.Write(NckTraceLevel.Warning, message);
  }

  /// <summary>
  /// Gates on the Warning bit and writes at Warning level.
  /// </summary>
  internal static void VerboseCallWithMessage(string format, params object[] args) {
    if (!isEnabled || (level & NckTraceLevel.Warning) != NckTraceLevel.Warning)
      return;
    NckTrace.Warning(string.Format(culture, format, args));
  }

  private static void OnDebugLogged(object sender, TextEventArgs e) {
    string str = e.GetValue();
    // Empty messages and those not starting with 'N' are ignored.
    if (str.Length <= 0 || str[0] != 'N')
      return;
    NckTrace.Verbose(str);
  }

  private static void Write(NckTraceLevel traceLevel, string message) {
    if (!isEnabled || (level & traceLevel) != traceLevel)
      return;
    // The handler is read and invoked inside the lock, so concurrent writers are serialized and
    // one handler call finishes before the next starts; a blocking handler holds up every other
    // trace call.
    lock (syncRoot) {
      NckTrace.WriteEntryDelegate handler = NckTrace.WriteEntry;
      if (handler == null)
        return;
      handler(traceLevel, message);
    }
  }

  internal static void VerboseCall<T>(params object[] args) {
    if (!isEnabled || (level & NckTraceLevel.Verbose) != NckTraceLevel.Verbose)
      return;
    // Without arguments only the type name is written between string-table texts; otherwise the
    // formatted arguments are inserted as well.
    if (args.Length == 0) {
      NckTrace.Verbose(StringTable.GetString(-305632086) + typeof(T).Name + StringTable.GetString(-305636619));
    } else {
      string str = NckTrace.FormatArguments(args);
      NckTrace.Verbose($"{StringTable.GetString(-305632086)}{typeof(T).Name}{StringTable.GetString(-305636668)}{str}{StringTable.GetString(-305636563)}");
    }
  }

  internal static void ReportError<T>(T exception) where T : Exception => NckTrace.WriteException<T>(NckTraceLevel.Error, exception);

  internal static void WriteException<T>(NckTraceLevel traceLevel, T exception) where T : Exception {
    if (exception == null || !isEnabled || (level & traceLevel) != traceLevel)
      return;
    NckTrace.Write(traceLevel, StringTable.GetString(-305636572) + exception.GetType().Name);
    NckTrace.Write(traceLevel, exception.Message);
    NckTrace.Write(traceLevel, StringTable.GetString(-305636598));
    NckTrace.Write(traceLevel, exception.StackTrace);
    // Inner exceptions are written at Error level whatever traceLevel was, so they are dropped
    // when Level lacks Error even if the outer one was written.
    if (exception.InnerException != null)
      NckTrace.ReportError<Exception>(exception.InnerException);
  }

  internal static void VerboseCallWithMessage<T>(string memberName, params object[] args) {
    if (!isEnabled || (level & NckTraceLevel.Verbose) != NckTraceLevel.Verbose)
      return;
    if (args.Length == 0) {
      NckTrace.Verbose($"{StringTable.GetString(-305632086)}{typeof(T).Name}{StringTable.GetString(-305630031)}{memberName}{StringTable.GetString(-305636584)}");
    } else {
      string str = NckTrace.FormatArguments(args);
      NckTrace.Verbose($"{StringTable.GetString(-305632086)}{typeof(T).Name}{StringTable.GetString(-305630031)}{memberName}{StringTable.GetString(-305636504)}{str}{StringTable.GetString(-305636563)}");
    }
  }

  internal static void VerboseMessage<T>(string message, string memberName) {
    NckTrace.LevelMessage<T>(NckTraceLevel.Verbose, message, memberName);
  }

  internal static void LevelMessage<T>(NckTraceLevel traceLevel, string message, string memberName) {
    if (!isEnabled || (level & traceLevel) != traceLevel)
      return;
    string text = $"{StringTable.GetString(-305632086)}{typeof(T).Name}{StringTable.GetString(-305630031)}{memberName}{StringTable.GetString(-305636494)}{message}{StringTable.GetString(-305630031)}";
    NckTrace.Write(traceLevel, text);
  }

  private static string FormatArgument(object argument) {
    if (argument == null)
      return StringTable.GetString(-305636536);
    // Strings are excluded because they are enumerable too; any other sequence has its elements
    // formatted recursively, so nested sequences produce nested wrappers.
    if (!(argument is string) && argument is IEnumerable enumerable)
      return StringTable.GetString(-305636517) + NckTrace.FormatArguments(enumerable.Cast<object>().ToArray()) + StringTable.GetString(-305628735);
    string text = argument.ToString();
    if (argument is Delegate handler) {
      string methodName = handler.Method.Name;
      // Method names starting with '<' are replaced by a fixed string-table text.
      if (methodName[0] == '<')
        methodName = StringTable.GetString(-305636525);
      text = methodName;
    }
    // Every non-null, non-sequence argument ends with its runtime type name, so a delegate shows
    // its method name followed by its delegate type.
    return text + StringTable.GetString(-305636442) + argument.GetType().Name + StringTable.GetString(-305636419);
  }

  /// <summary>
  /// Joins the formatted arguments with a string-table separator; an empty array yields an empty
  /// string.
  /// </summary>
  private static string FormatArguments(object[] args) => string.Join(StringTable.GetString(-305636427), args.Select(new Func<object, string>(NckTrace.FormatArgument)));

  public delegate void WriteEntryDelegate(NckTraceLevel type, string message);
}
