using System;

namespace Sinumerik.Advanced
{
    /// <summary>
    /// Specifies the reactions of the NCU on an <see cref="NcuEvent"/>.
    /// </summary>
    [Flags]
    public enum NcuEventActions
    {
        /// <summary>No reaction.</summary>
        None = 0,

        /// <summary>The alarm is shown.</summary>
        AlarmDisplay = 0x0001,

        /// <summary>The interface signals are set.</summary>
        InterfaceSignals = 0x0002,

        /// <summary>NC start is disabled.</summary>
        NcStartDisable = 0x0004,

        /// <summary>The interpreter stops.</summary>
        InterpreterStop = 0x0008,

        /// <summary>The feed stops.</summary>
        FeedStop = 0x0010,

        /// <summary>The channel is not ready.</summary>
        ChannelNotReady = 0x0020,

        /// <summary>The mode group is not ready.</summary>
        ModeGroupNotReady = 0x0040,

        /// <summary>The NC is not ready.</summary>
        NcNotReady = 0x0080,

        /// <summary>The reaction is local to the part program.</summary>
        LocalReaction = 0x0100,

        /// <summary>The NC stops at the end of the block.</summary>
        NcStopAtBlockEnd = 0x0200
    }
}
