using System;

namespace Sinumerik.Advanced
{
    /// <summary>
    /// Specifies the drive reactions of a SINAMICS <see cref="NcuEvent"/>.
    /// </summary>
    [Flags]
    public enum SinamicsEventActions
    {
        /// <summary>No reaction.</summary>
        None = 0,

        /// <summary>OFF1: braking along the ramp-function generator down ramp.</summary>
        Off1 = 0x01,

        /// <summary>OFF2: internal pulse disable, coasting down.</summary>
        Off2 = 0x02,

        /// <summary>OFF3: braking along the OFF3 down ramp.</summary>
        Off3 = 0x04,

        /// <summary>STOP1: safety stop 1.</summary>
        Stop1 = 0x08,

        /// <summary>STOP2: safety stop 2.</summary>
        Stop2 = 0x10,

        /// <summary>IASC/DCBRK: armature short-circuit or DC braking.</summary>
        IascDcBrake = 0x20,

        /// <summary>ENCODER: encoder fault reaction.</summary>
        Encoder = 0x40
    }
}
