using System;

namespace Sinumerik.Advanced
{
    /// <summary>
    /// Specifies the (safety) stop modes of an <see cref="NcuEvent"/>.
    /// </summary>
    [Flags]
    public enum NcuEventStopModes
    {
        /// <summary>No stop.</summary>
        None = 0,

        /// <summary>STOP A: the pulses are cancelled at once.</summary>
        StopA = 0x01,

        /// <summary>STOP B: braking along the current limit, then STOP A.</summary>
        StopB = 0x02,

        /// <summary>STOP C: braking along the current limit, then standstill monitoring.</summary>
        StopC = 0x04,

        /// <summary>STOP D: braking along the path, then standstill monitoring.</summary>
        StopD = 0x08,

        /// <summary>STOP E: extended stop and retract, then standstill monitoring.</summary>
        StopE = 0x10,

        /// <summary>STOP F: a crosswise data comparison failed.</summary>
        StopF = 0x20
    }
}
