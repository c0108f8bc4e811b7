using System;
using System.Diagnostics;

namespace Sinumerik.Advanced
{
    /// <summary>
    /// Represents a <see cref="NcuEvent.EventId"/>, containing its characteristics.
    /// </summary>
    [DebuggerDisplay("{Value} ({Category} > {Signal})")]
    public struct NcuEventId
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly NcuEventIdCategory category;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Byte channel;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly NcuSignal signal;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Int64 value;

        /// <summary>
		/// Initializes a new instance of the <see cref="NcuEventId"/> structure.
		/// </summary>
		/// <param name="value">The event identifier.</param>
        /// <exception cref="OverflowException">Overflow error occured in a signal group or signal number.</exception>
        /// <exception cref="FormatException">Invalid event identifier or format error occured in a signal group or signal number.</exception>
        public NcuEventId(Int64 value)
        {
            // Read as six digits: prefix (1–2), group (3–4), number (5–6). E.g. 20 becomes
            // "000020": prefix "00", group 0, number 20, category System.
            String sv = value.ToString().PadLeft(6, '0');
            Byte groupNumber, number;
            NcuSignalGroup group = NcuSignalGroup.System;
            String s = sv.Substring(0, 2);
            groupNumber = Byte.Parse(sv.Substring(2, 2));
            number = Byte.Parse(sv.Substring(4, 2));
            // The first digit picks the category. For channel identifiers the second digit is the
            // channel number.
            Char kind = s[0];

            // E.g. 511405: channel 1, group 14 becomes GeoAxis 4, number 5.
            if (kind == '5')
            {
                category = NcuEventIdCategory.Channel;
                channel = Byte.Parse(s[1].ToString());

                // Group numbers outside 0–3, 11–16 and 21–28 keep the System group and their raw
                // value.
                if (groupNumber >= 0 && groupNumber <= 3)
                {
                    group = NcuSignalGroup.Lock;
                }
                else if (groupNumber >= 11 && groupNumber <= 16)
                {
                    group = NcuSignalGroup.GeoAxis;
                    // Rebased so the first group in the range is 1, e.g. 11 becomes 1.
                    groupNumber -= 10;
                }
                else if (groupNumber >= 21 && groupNumber <= 28)
                {
                    group = NcuSignalGroup.AdditionalAxis;
                    groupNumber -= 20;
                }
            }
            else
            {
                // Non-channel identifiers always have channel 0 and the System signal group.
                channel = 0;

                if (kind == '6')
                {
                    category = NcuEventIdCategory.Axis;
                }
                else if (kind == '7')
                {
                    category = NcuEventIdCategory.User;
                }
                else if (kind == '8')
                {
                    category = NcuEventIdCategory.Graph;
                }
                else
                {
                    // Any other leading digit lands here, including the padding '0' of identifiers
                    // below 100000.
                    category = NcuEventIdCategory.System;
                }
            }

            signal = new NcuSignal(group, groupNumber, number);
            this.value = value;
        }

        /// <summary>
        /// Gets the signal category.
        /// </summary>
        public readonly NcuEventIdCategory Category => category;

        /// <summary>
        /// Gets the event channel.
        /// </summary>
        public readonly Byte Channel => channel;

        /// <summary>
        /// Gets the signal.
        /// </summary>
        public readonly NcuSignal Signal => signal;

        /// <summary>
        /// Gets the original event identifier value.
        /// </summary>
        public readonly Int64 Value => value;

        /// <summary>
        /// Performs an implicit conversion from <see cref="Int16"/> to <see cref="NcuEventId"/>.
        /// </summary>
        /// <param name="value">The event identifier.</param>
        /// <returns>The result of the conversion.</returns>
        [DebuggerStepThrough]
        public static implicit operator NcuEventId(Int16 value)
        {
            return new NcuEventId(value);
        }
        /// <summary>
        /// Performs an implicit conversion from <see cref="UInt16"/> to <see cref="NcuEventId"/>.
        /// </summary>
        /// <param name="value">The event identifier.</param>
        /// <returns>The result of the conversion.</returns>
        [CLSCompliant(false)]
        [DebuggerStepThrough]
        public static implicit operator NcuEventId(UInt16 value)
        {
            return new NcuEventId(value);
        }
        /// <summary>
        /// Performs an implicit conversion from <see cref="Int32"/> to <see cref="NcuEventId"/>.
        /// </summary>
        /// <param name="value">The event identifier.</param>
        /// <returns>The result of the conversion.</returns>
        [DebuggerStepThrough]
        public static implicit operator NcuEventId(Int32 value)
        {
            return new NcuEventId(value);
        }
        /// <summary>
        /// Performs an implicit conversion from <see cref="UInt32"/> to <see cref="NcuEventId"/>.
        /// </summary>
        /// <param name="value">The event identifier.</param>
        /// <returns>The result of the conversion.</returns>
        [CLSCompliant(false)]
        [DebuggerStepThrough]
        public static implicit operator NcuEventId(UInt32 value)
        {
            return new NcuEventId(value);
        }
        /// <summary>
        /// Performs an implicit conversion from <see cref="Int64"/> to <see cref="NcuEventId"/>.
        /// </summary>
        /// <param name="value">The event identifier.</param>
        /// <returns>The result of the conversion.</returns>
        [DebuggerStepThrough]
        public static implicit operator NcuEventId(Int64 value)
        {
            return new NcuEventId(value);
        }
    }
}
