using System;

namespace Simatic
{
    /// <summary>
    /// Represents a closed range of values, from <see cref="Start"/> to <see cref="End"/>, both included.
    /// </summary>
    /// <typeparam name="T">The type of the values.</typeparam>
    public readonly struct Range<T> where T : IComparable<T>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Range{T}"/> struct.
        /// </summary>
        /// <param name="start">The first value of the range.</param>
        /// <param name="end">The last value of the range.</param>
        public Range(T start, T end)
        {
            this.Start = start;
            this.End = end;
        }

        /// <summary>
        /// Gets the first value of the range.
        /// </summary>
        public T Start { get; }

        /// <summary>
        /// Gets the last value of the range.
        /// </summary>
        public T End { get; }

        /// <summary>
        /// Determines whether the value specified lies within the range.
        /// </summary>
        /// <param name="value">The value to check.</param>
        /// <returns><c>true</c> where <paramref name="value"/> lies within the range; otherwise <c>false</c>.</returns>
        public bool Contains(T value)
        {
            return value.CompareTo(this.Start) >= 0 && value.CompareTo(this.End) <= 0;
        }

        /// <summary>
        /// Determines whether the range specified lies wholly within this range.
        /// </summary>
        /// <param name="range">The range to check.</param>
        /// <returns><c>true</c> where <paramref name="range"/> lies within this range; otherwise <c>false</c>.</returns>
        public bool Contains(Range<T> range)
        {
            return this.Contains(range.Start) && this.Contains(range.End);
        }
    }
}
