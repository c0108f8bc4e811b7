using System;
using System.Globalization;
using System.IO;


namespace Sinumerik.Advanced;

public class NckTraceSetup {
    private int triggerLevel;
    private SinumerikTrace? trace;
    private SinumerikAxis? axis;
    private SinumerikSignal? signal;
    private int duration;
    private SinumerikTrigger trigger;

    /// <summary>
    /// Leaves Trace, Axis and Signal null, Duration and TriggerLevel at 0, and Trigger at its
    /// default.
    /// </summary>
    public NckTraceSetup() {
    }


    public NckTraceSetup(string? filePath) {
      // Null is rejected before the path is resolved. A relative path is resolved against the
      // current directory.
      Guard.NotNull(filePath, StringTable.GetString(-305639982));
      filePath = Path.GetFullPath(filePath);
      if (!File.Exists(filePath))
        throw new FileNotFoundException(StringTable.GetString(-305640925), filePath);
      // The setup file is a trace file ("Name: value" lines): Trace, Axis, Signal, Duration, Trigger, TriggerLevel.
      var parameter = TraceFile.Load(filePath).Parameter;
      // A Trace value that does not parse is skipped and leaves Trace null. Missing keys keep
      // their defaults.
      if (parameter.TryGetValue("Trace", out string text) && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int number))
        trace = new SinumerikTrace(number);
      if (parameter.TryGetValue("Axis", out text))
        axis = new SinumerikAxis(text);
      if (parameter.TryGetValue("Signal", out text))
        signal = new SinumerikSignal(text);
      if (parameter.TryGetValue("Duration", out text))
        duration = int.Parse(text, NumberStyles.Integer, CultureInfo.InvariantCulture);
      if (parameter.TryGetValue("Trigger", out text))
        trigger = Enum.Parse<SinumerikTrigger>(text, true);
      if (parameter.TryGetValue("TriggerLevel", out text))
        triggerLevel = int.Parse(text, NumberStyles.Integer, CultureInfo.InvariantCulture);
    }

    public SinumerikTrace? Trace {
      get => trace;
      set => trace = value;
    }

    #region public data

    /// <summary>
    /// NC Band- Achse (NC-Achse); kann erst und nur im Zustand INFO gelesen
    /// werden.
    /// </summary>
    public SinumerikAxis Axis {
      // Returns null when no Axis was set or read from the file, despite the non-nullable type.
      get => axis!;
      set => axis = value;
    }

    /// <summary>
    /// NC-Variable, deren Kurvenverlauf ausgewertet werden soll; kann erst und
    /// nur im Zustand INFO gelesen werden.
    /// </summary>
    public SinumerikSignal Signal {
      // Returns null when no Signal was set or read from the file, despite the non-nullable type.
      get => signal!;
      set => signal = value;
    }

    /// <summary>
    /// Dauer der Abtastung. (Intervall * Schritte)
    /// </summary>
    public int Duration {
      get => duration;
      set => duration = value;
    }

    /// <summary>
    /// Triggerart (keine, Bedingter oder Starttrigger)
    /// </summary>
    public SinumerikTrigger Trigger {
      get => trigger;
      set => trigger = value;
    }

    /// <summary>
    /// Triggerwert in Hundertvierundzwanzigstel des maximalen Messwertes [0 -
    /// 127]. Der aktuell größte Messwert wird 100%/1 gesetzt, ist aber
    /// kleiner.
    /// </summary>
    public int TriggerLevel {
      get => triggerLevel;
      set => this.triggerLevel = value;
    }

    #endregion

    /// <summary>
    /// Creates a Nck trace setup for an existing setup file.
    /// </summary>
    /// <param name="filePath">path to the setup file</param>
    public static NckTraceSetup CreateFromFile(string filePath) => new NckTraceSetup(filePath);
}
