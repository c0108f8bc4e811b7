using System;
using System.Diagnostics;

namespace Simatic.Advanced
{
    /// <summary>
    /// <para>
    /// Defines utility values for <see cref="PlcS5TimeOrigin"/>.
    /// </para>
    /// </summary>
    public static class PlcS5TimeRanges
    {
        /// <summary>
        /// This range runs from 100 ms to 99.9 s, which is 999 units of 100 ms and the largest
        /// three-digit BCD count.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly Range<TimeSpan> oneHundredMilliseconds = new(new TimeSpan(0, 0, 0, 0, 100), new TimeSpan(0, 0, 1, 39, 900));

        /// <summary>
        /// This range runs from 1 s to 16:39, which is 999 s.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly Range<TimeSpan> oneSecond = new(new TimeSpan(0, 0, 0, 1, 0), new TimeSpan(0, 0, 16, 39, 0));

        /// <summary>
        /// This range runs from 10 ms to 9.99 s, which is 999 units of 10 ms.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly Range<TimeSpan> tenMilliseconds = new(new TimeSpan(0, 0, 0, 0, 10), new TimeSpan(0, 0, 0, 9, 990));

        /// <summary>
        /// This range runs from 10 s to 02:46:30, which is 999 units of 10 s, or 9990 s. It matches
        /// PlcS5TimeType.MaxValue.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly Range<TimeSpan> tenSeconds = new(new TimeSpan(0, 0, 0, 10, 0), new TimeSpan(0, 2, 46, 30, 0));

        /// <summary>
        /// <para>
        /// Represents the range corresponding to the time origin <see cref="PlcS5TimeOrigin.OneHundredMilliseconds"/>.
        /// </para>
        /// </summary>
        /// <value>A range of time from 00:00:00.100 to 00:01:39.900.</value>
        public static Range<TimeSpan> OneHundredMilliseconds => oneHundredMilliseconds;

        /// <summary>
        /// <para>
        /// Represents the range corresponding to the time origin <see cref="PlcS5TimeOrigin.OneSecond"/>.
        /// </para>
        /// </summary>
        /// <value>A range of time from 00:00:01 to 00:16:39.</value>
        public static Range<TimeSpan> OneSecond => oneSecond;

        /// <summary>
        /// <para>
        /// Represents the range corresponding to the time origin <see cref="PlcS5TimeOrigin.TenMilliseconds"/>.
        /// </para>
        /// </summary>
        /// <value>A range of time from 00:00:00.010 to 00:00:09.990.</value>
        public static Range<TimeSpan> TenMilliseconds => tenMilliseconds;

        /// <summary>
        /// <para>
        /// Represents the range corresponding to the time origin <see cref="PlcS5TimeOrigin.TenSeconds"/>.
        /// </para>
        /// </summary>
        /// <value>A range of time from 00:00:10 to 02:46:30.</value>
        public static Range<TimeSpan> TenSeconds => tenSeconds;
    }
}
