/*
 * Stores six event-handling settings, passed once to the constructor, in readonly fields that keep
 * these values for the object's lifetime.
 */
using Sinumerik.Advanced;

internal sealed partial class EventConfiguration
{
    private readonly NcuEventActions ncuOverTemperature;
    private readonly NcuEventClearance ncuLogFileFull;
    private readonly SinamicsEventActions sinamicsOverTemperature;
    private readonly NcuEventStopModes ncuSystemMonitoring;
    private readonly SinamicsEventActions sinamicsCoolingFailure;
    private readonly SinamicsEventActions sinamicsAmbientTempHigh;

    /// <summary>
    /// Three parameters share the SinamicsEventActions type, so passing them in the wrong order
    /// still compiles. Callers must follow this parameter order, which differs from the field
    /// order, rather than rely on type checking.
    /// </summary>
    public EventConfiguration(
        NcuEventActions ncuOverTemperature,
        SinamicsEventActions sinamicsOverTemperature,
        SinamicsEventActions sinamicsCoolingFailure,
        SinamicsEventActions sinamicsAmbientTempHigh,
        NcuEventStopModes ncuSystemMonitoring,
        NcuEventClearance ncuLogFileFull)
    {
        this.ncuOverTemperature = ncuOverTemperature;
        this.sinamicsOverTemperature = sinamicsOverTemperature;
        this.sinamicsCoolingFailure = sinamicsCoolingFailure;
        this.sinamicsAmbientTempHigh = sinamicsAmbientTempHigh;
        this.ncuSystemMonitoring = ncuSystemMonitoring;
        this.ncuLogFileFull = ncuLogFileFull;
    }
}
