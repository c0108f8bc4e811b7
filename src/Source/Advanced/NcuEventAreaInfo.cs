using System;
using System.Diagnostics;
using System.Text;

namespace Sinumerik.Advanced
{
    /// <summary>
    /// Contains <see cref="NcuEventArea"/> information.
    /// </summary>
    public class NcuEventAreaInfo
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly NcuEventArea area;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Int64 maxEventId;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Int64 minEventId;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly String location;

        internal NcuEventAreaInfo(NcuEventArea area, Int64 minEventId, Int64 maxEventId)
        {
            this.area = area;
            this.minEventId = minEventId;
            this.maxEventId = maxEventId;
            // Location is derived from the enum member name. The area must be a defined member,
            // since Enum.GetName returns null otherwise and Split would throw.
            string[] names = Enum.GetName(typeof(NcuEventArea), area).Split('_');
            StringBuilder sb = new StringBuilder();

            for (Int32 i = 0; i < names.Length; i++)
            {
                String name = names[i];

                // Parts of three characters or fewer are upper-cased whole. They then hold no
                // lowercase letter, so no spaces are inserted into them.
                if (name.Length <= 3)
                {
                    name = name.ToUpperInvariant();
                }

                for (Int32 j = 0; j < name.Length; j++)
                {
                    Char current = name[j];

                    // A space goes only at a lower-to-upper boundary, e.g. "UserAlarms" gives
                    // "User Alarms". Runs of capitals stay together.
                    if ((j > 0) && Char.IsLower(name[j - 1]) && Char.IsUpper(current))
                    {
                        sb.Append(' ');
                    }

                    sb.Append(current);
                }

                // The separator goes only between parts, never after the last one.
                if ((i + 1) < names.Length)
                {
                    sb.Append(StringTable.GetString(-305558769));
                }
            }

            location = sb.ToString();
        }

        /// <summary>
        /// Gets the event area.
        /// </summary>
        public NcuEventArea Area => area;

        /// <summary>
        /// Gets the maximum event identifier defined for this event area (included).
        /// </summary>
        public Int64 MaxEventId => maxEventId;

        /// <summary>
        /// Gets the minimum event identifier defined for this event area (included).
        /// </summary>
        public Int64 MinEventId => minEventId;

        /// <summary>
        /// Gets a display string containing this event area information.
        /// </summary>
        public String Location => location;

        /// <summary>
        /// Returns a <see cref="String"/> that represents this <see cref="NcuEventAreaInfo"/>.
        /// </summary>
        /// <returns>A <see cref="String"/> that represents this 
        /// <see cref="NcuEventAreaInfo"/>.</returns>
        public override String ToString()
        {
            return Location;
        }
    }
}
