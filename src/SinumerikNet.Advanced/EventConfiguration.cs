using System;
using System.Collections.Generic;
using System.Diagnostics;
using Sinumerik.Advanced;

/// <summary>
/// Holds the reactions (actions, stop modes, clearance, drive reactions) of an NCU event, as the
/// message files state them (see <see cref="NcuEventMessageCatalog"/>).
/// </summary>
internal sealed partial class EventConfiguration
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Dictionary<long, EventConfiguration> registry = new Dictionary<long, EventConfiguration>();

    /// <summary>
    /// Finds the configuration registered for an event.
    /// </summary>
    /// <param name="eventId">The event identifier.</param>
    /// <returns>The configuration, or <see langword="null"/> if none is registered.</returns>
    public static EventConfiguration Find(long eventId)
    {
        lock (registry)
        {
            registry.TryGetValue(eventId, out EventConfiguration configuration);
            return configuration;
        }
    }

    /// <summary>
    /// Registers the configuration of an event, replacing one registered before.
    /// </summary>
    public static void Register(long eventId, EventConfiguration configuration)
    {
        Guard.NotNull(configuration, nameof(configuration));
        lock (registry)
        {
            registry[eventId] = configuration;
        }
    }

    /// <summary>
    /// Reads a configuration from its text: <c>key=Member,Member; key=...</c> with the keys
    /// <c>actions</c>, <c>infeed</c>, <c>servo</c>, <c>vector</c>, <c>stopmodes</c> and <c>clearance</c>.
    /// </summary>
    /// <exception cref="FormatException">A key or a member name is unknown.</exception>
    public static EventConfiguration Parse(string text)
    {
        NcuEventActions actions = NcuEventActions.None;
        SinamicsEventActions infeed = SinamicsEventActions.None;
        SinamicsEventActions servo = SinamicsEventActions.None;
        SinamicsEventActions vector = SinamicsEventActions.None;
        NcuEventStopModes stopModes = NcuEventStopModes.None;
        NcuEventClearance clearance = NcuEventClearance.None;

        foreach (string part in (text ?? string.Empty).Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
        {
            string[] pair = part.Split(new char[] { '=' }, 2);
            string key = pair[0].Trim().ToLowerInvariant();
            string value = pair.Length > 1 ? pair[1].Trim() : string.Empty;
            if (key.Length == 0)
            {
                continue;
            }

            switch (key)
            {
                case "actions":
                    actions = ParseFlags<NcuEventActions>(value);
                    break;
                case "infeed":
                    infeed = ParseFlags<SinamicsEventActions>(value);
                    break;
                case "servo":
                    servo = ParseFlags<SinamicsEventActions>(value);
                    break;
                case "vector":
                    vector = ParseFlags<SinamicsEventActions>(value);
                    break;
                case "stopmodes":
                    stopModes = ParseFlags<NcuEventStopModes>(value);
                    break;
                case "clearance":
                    clearance = ParseFlags<NcuEventClearance>(value);
                    break;
                default:
                    throw new FormatException($"Unknown event reaction '{key}'.");
            }
        }

        return new EventConfiguration(actions, infeed, servo, vector, stopModes, clearance);
    }

    /// <summary>Gets the NCU reactions of the event.</summary>
    public NcuEventActions GetActions() => this.ncuOverTemperature;

    /// <summary>Gets how the event is cleared.</summary>
    public NcuEventClearance GetClearance() => this.ncuLogFileFull;

    /// <summary>Gets the reactions of the infeed drives.</summary>
    public SinamicsEventActions GetInfeedActions() => this.sinamicsOverTemperature;

    /// <summary>Gets the reactions of the servo drives.</summary>
    public SinamicsEventActions GetServoActions() => this.sinamicsCoolingFailure;

    /// <summary>Gets the stop modes of the event.</summary>
    public NcuEventStopModes GetStopModes() => this.ncuSystemMonitoring;

    /// <summary>Gets the reactions of the vector drives.</summary>
    public SinamicsEventActions GetVectorActions() => this.sinamicsAmbientTempHigh;

    private static T ParseFlags<T>(string value) where T : struct, Enum
    {
        if (string.IsNullOrWhiteSpace(value))
        {
            return default;
        }

        string names = string.Join(",", value.Split(new char[] { ',', ' ', '|' }, StringSplitOptions.RemoveEmptyEntries));
        if (!Enum.TryParse(names, true, out T result))
        {
            throw new FormatException($"Unknown {typeof(T).Name} value '{value}'.");
        }

        return result;
    }
}
