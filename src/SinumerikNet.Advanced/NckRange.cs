using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Text.RegularExpressions;

namespace Sinumerik.Advanced
{
    /// <summary>
    /// Specifies a range of NCK addresses.
    /// </summary>
    public readonly struct NckRange : System.IEquatable<NckRange>
    {
        #region Fields

        /// <summary>
        /// The maximum bit number.
        /// </summary>
        public const int MaxBit = 7;

        /// <summary>
        /// The maximum column number.
        /// </summary>
        public const int MaxColumn = 65535;

        /// <summary>
        /// The maximum line number.
        /// </summary>
        public const int MaxLine = 32767;

        /// <summary>
        /// The maximum NC module index.
        /// </summary>
        public const int MaxUnit = 31;

        /// <summary>
        /// The minimum bit number.
        /// </summary>
        public const int MinBit = 0;

        /// <summary>
        /// The minimum column number.
        /// </summary>
        public const int MinColumn = 0;

        /// <summary>
        /// The minimum line number.
        /// </summary>
        public const int MinLine = 1;

        /// <summary>
        /// The minimum NC module index.
        /// </summary>
        public const int MinUnit = 1;

        /// <summary>
        /// Every component uses -1 to mean "not specified", and the constructors skip range checks
        /// for -1. default(NckRange) holds 0 in every field instead, not -1.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly int bit;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly int column;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly int count;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly int line;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly int unit;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new range that sets the specified NC module index.
        /// </summary>
        /// <param name="unit">An NC module index, or -1.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// <paramref name="unit"/> is neither -1 nor between 1 and 31.
        /// </exception>
        public NckRange(int unit) : this(unit, -1)
        {
        }

        /// <summary>
        /// Initializes a new range that sets the specified NC module index and column number.
        /// </summary>
        /// <param name="unit">An NC module index, or -1.</param>
        /// <param name="column">A column number between 0 and 65535, or -1.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// <para><paramref name="unit"/> is neither -1 nor between 1 and 31.</para>
        /// <para>-or-</para>
        /// <para><paramref name="column"/> is neither -1 nor between 0 and 65535.</para>
        /// </exception>
        public NckRange(int unit, int column) : this(unit, column, -1)
        {
        }

        /// <summary>
        /// Initializes a new range that sets the specified NC module index, column number, and
        /// line number (or start line number if used with <see cref="Count"/>).
        /// </summary>
        /// <param name="unit">An NC module index, or -1.</param>
        /// <param name="column">A column number between 0 and 65535, or -1.</param>
        /// <param name="line">A line number, or array start index, between 1 and 32767, or -1.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// <para><paramref name="unit"/> is neither -1 nor between 1 and 31.</para>
        /// <para>-or-</para>
        /// <para><paramref name="column"/> is neither -1 nor between 0 and 65535.</para>
        /// <para>-or-</para>
        /// <para><paramref name="line"/> is neither -1 nor between 1 and 32767.</para>
        /// </exception>
        public NckRange(int unit, int column, int line) : this(unit, column, line, -1)
        {
        }

        /// <summary>
        /// Initializes a new range that sets the specified NC module index, column number, number
        /// of array elements, and start line number.
        /// </summary>
        /// <param name="unit">An NC module index, or -1.</param>
        /// <param name="column">A column number between 0 and 65535, or -1.</param>
        /// <param name="line">An array start index, or -1.</param>
        /// <param name="count">A number of array elements between 0 and 32767, or -1.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// <para><paramref name="unit"/> is neither -1 nor between 1 and 31.</para>
        /// <para>-or-</para>
        /// <para><paramref name="column"/> is neither -1 nor between 0 and 65535.</para>
        /// <para>-or-</para>
        /// <para><paramref name="line"/> is neither -1 nor between 1 and 32767.</para>
        /// </exception>
        public NckRange(int unit, int column, int line, int count) : this(unit, column, line, -1, count)
        {
        }

        /// <summary>
        /// Initializes a new range that sets the specified NC module index, column number, number
        /// of array elements, start line number, and bit number.
        /// </summary>
        /// <param name="unit">An NC module index, or -1.</param>
        /// <param name="column">A column number between 0 and 65535, or -1.</param>
        /// <param name="line">An array start index, or -1.</param>
        /// <param name="bit">A bit number between 0 and 7, or -1.</param>
        /// <param name="count">A number of array elements between 0 and 32767, or -1.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// <para><paramref name="unit"/> is neither -1 nor between 1 and 31.</para>
        /// <para>-or-</para>
        /// <para><paramref name="column"/> is neither -1 nor between 0 and 65535.</para>
        /// <para>-or-</para>
        /// <para><paramref name="line"/> is neither -1 nor between 1 and 32767.</para>
        /// <para>-or-</para>
        /// <para><paramref name="bit"/> is neither -1 nor between 0 and 7.</para>
        /// </exception>
        public NckRange(int unit, int column, int line, int bit, int count)
        {
            // Only -1 bypasses validation. Any other value outside its Min/Max constants throws,
            // so 0 is rejected for unit and line but accepted for column and bit.
            if (unit != -1)
            {
                Guard.Range(unit, nameof(unit), MinUnit, MaxUnit);
            }

            if (column != -1)
            {
                Guard.Range(column, nameof(column), MinColumn, MaxColumn);
            }

            if (line != -1)
            {
                Guard.Range(line, nameof(line), MinLine, MaxLine);
            }

            if (bit != -1)
            {
                Guard.Range(bit, nameof(bit), MinBit, MaxBit);
            }

            this.unit = unit;
            this.column = column;
            this.line = line;
            this.bit = bit;

            // Count has no upper bound here. Any negative value collapses to -1, so a count of -5
            // and a count of -1 give equal ranges.
            if (count < 0)
            {
                this.count = -1;
            }
            else
            {
                this.count = count;
            }
        }

        #endregion

        #region Members

        /// <summary>
        /// The default range. This is equivalent to U1.C1.1.
        /// </summary>
        public static readonly NckRange Default = new NckRange(1, 1, 1);

        /// <summary>
        /// An empty range. This range is unspecified.
        /// </summary>
        public static readonly NckRange Empty = default;

        /// <summary>
        /// Shared matcher for the text form. ParseGroups reads its groups through the LicenseRegex
        /// constants.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly LicenseRegex Pattern = new LicenseRegex();

        /// <summary>
        /// Gets the bit number of the range.
        /// </summary>
        public int Bit => bit;

        /// <summary>
        /// Gets the column number of the range.
        /// </summary>
        public int Column => column;

        /// <summary>
        /// Gets the number of array elements of the range.
        /// </summary>
        public int Count => count;

        /// <summary>
        /// Gets a range that defines a single element of the range located at its end, with the
        /// same column number as this range.
        /// </summary>
        public NckRange End => new NckRange(Unit, Column, EndIndex);

        /// <summary>
        /// Gets the ending array index of the range.
        /// </summary>
        public int EndIndex => (Count == -1) ? StartIndex : StartIndex + Count - 1;

        /// <summary>
        /// Gets the starting line number of the range.
        /// </summary>
        public int Line => line;

        /// <summary>
        /// Gets a range that defines the starting element of the range, with the same column
        /// number as this range.
        /// </summary>
        public NckRange Start => new NckRange(Unit, Column, StartIndex);

        /// <summary>
        /// Gets the starting array index of the range.
        /// </summary>
        public int StartIndex => Line;

        /// <summary>
        /// Gets the NC module index of the range.
        /// </summary>
        public int Unit => unit;

        /// <summary>
        /// Indicates whether the range objects are not equal.
        /// </summary>
        /// <returns>
        /// <see langword="true"/> if <paramref name="left"/> and <paramref name="right"/> are not
        /// equal; otherwise, <see langword="false"/>.
        /// </returns>
        public static bool operator !=(NckRange left, NckRange right) => !(left == right);

        /// <summary>
        /// Indicates whether the range objects are equal.
        /// </summary>
        /// <returns>
        /// <see langword="true"/> if <paramref name="left"/> and <paramref name="right"/> are
        /// equal; otherwise, <see langword="false"/>.
        /// </returns>
        public static bool operator ==(NckRange left, NckRange right) => left.Equals(right);

        /// <summary>
        /// Parses a string representation of a range and converts it to an equivalent
        /// <see cref="NckRange"/> value.
        /// </summary>
        /// <param name="value">The string representation of a range to parse.</param>
        /// <returns>
        /// An <see cref="NckRange"/> structure that is equivalent to the range that is represented
        /// by the specified string.
        /// </returns>
        /// <exception cref="System.FormatException">
        /// <para><paramref name="value"/> does not contain a valid string representation of a range.</para>
        /// <para>-or-</para>
        /// <para>One of the components of a range specified in <paramref name="value"/> is of a
        /// different value type.</para>
        /// <para>-or-</para>
        /// <para>One of the components of a range specified in <paramref name="value"/> is outside
        /// the range of the corresponding value type.</para>
        /// </exception>
        public static NckRange Parse(string value)
        {
            NckRange? range = default;
            GroupCollection groups = null;

            if (Pattern.IsMatch(value))
            {
                groups = Pattern.Match(value).Groups;
            }

            if (groups != null)
            {
                range = ParseGroups(groups);
            }

            // A text that does not match and a component that fails its check both end here as the
            // same FormatException.
            if (!range.HasValue)
            {
                throw new FormatException("A value type has an invalid format or is outside its range.");
            }

            return range.Value;
        }

        /// <summary>
        /// Tries to parse a string representation of a range, and converts it to an equivalent
        /// <see cref="NckRange"/> value.
        /// </summary>
        /// <param name="value">The string representation of a range to parse.</param>
        /// <param name="range">
        /// When this method returns, contains the <see cref="NckRange"/> value equivalent of the
        /// value contained in <paramref name="value"/> if the conversion succeeded, or
        /// <see cref="Empty"/> if the conversion failed. The conversion fails if the
        /// <paramref name="value"/> parameter is <see langword="null"/> or
        /// <see cref="string.Empty"/>, or has an invalid format, or if one of its component is of a
        /// different value type or outside the range of its corresponding value type. This
        /// parameter is passed uninitialized; any value originally supplied in result will be
        /// overwritten.
        /// </param>
        /// <returns>
        /// <see langword="true"/> if <paramref name="value"/> was converted successfully;
        /// otherwise, <see langword="false"/>.
        /// </returns>
        public static bool TryParse(string value, out NckRange range)
        {
            // range stays Empty whenever false is returned, because it is only assigned after
            // ParseGroups succeeds.
            range = default;
            bool result = true;
            // Lowercasing lets ParseGroups strip the prefixes with TrimStart('u') and
            // TrimStart('c'), so upper-case U and C prefixes are removed as well.
            value = value?.ToLowerInvariant();
            GroupCollection groups = null;

            // A null value is rejected here and never reaches the matcher.
            if (value != null && Pattern.IsMatch(value))
            {
                groups = Pattern.Match(value).Groups;
            }
            else
            {
                result = false;
            }

            if (groups != null)
            {
                NckRange? parsed = ParseGroups(groups);

                if (!parsed.HasValue)
                {
                    result = false;
                }
                else
                {
                    range = parsed.Value;
                }
            }

            return result;
        }

        /// <summary>
        /// Returns null instead of throwing for any bad component, so TryParse never throws for bad
        /// text. Each range is checked here before the constructor repeats its own checks, and an
        /// empty group leaves its component at -1.
        /// </summary>
        private static NckRange? ParseGroups(GroupCollection groups)
        {
            int line;
            int count;
            int unit = -1;

            // The prefix letter and surrounding whitespace are removed before the number is read.
            string unitString = groups[LicenseRegex.LeadingPart].Value.TrimStart('u').Trim();

            if (unitString.Length != 0)
            {
                if (!int.TryParse(unitString, out unit))
                {
                    return null;
                }

                if (unit < MinUnit || unit > MaxUnit)
                {
                    return null;
                }
            }

            int column = -1;
            string columnString = groups[LicenseRegex.FirstPart].Value.TrimStart('c').Trim();

            if (columnString.Length != 0)
            {
                if (!int.TryParse(columnString, out column))
                {
                    return null;
                }

                if (column < MinColumn || column > MaxColumn)
                {
                    return null;
                }
            }

            line = -1;
            string startString = groups[LicenseRegex.OpeningPart].Value;

            if (startString.Length != 0)
            {
                if (!int.TryParse(startString, out line))
                {
                    return null;
                }

                if (line < MinLine || line > MaxLine)
                {
                    return null;
                }
            }

            int bit = -1;
            string bitString = groups[LicenseRegex.MiddlePart].Value;

            if (bitString.Length != 0)
            {
                if (!int.TryParse(bitString, out bit))
                {
                    return null;
                }

                if (bit < MinBit || bit > MaxBit)
                {
                    return null;
                }
            }

            int end = -1;
            string endString = groups[LicenseRegex.ClosingPart].Value;

            // The end index is not range-checked here; it is only turned into a count below.
            if (endString.Length != 0 && !int.TryParse(endString, out end))
            {
                return null;
            }

            count = -1;

            // An end index takes precedence over the count group, and an end of 0 counts as
            // absent. Example: start 3, end 7 gives count 7 + 1 - 3 = 5. An end before the start
            // gives a negative count, which the constructor turns into -1. With no start line (-1)
            // the count becomes end + 2.
            if (end > 0)
            {
                count = end + 1 - line;
            }
            else
            {
                string countString = groups[LicenseRegex.LastPart].Value;

                if (countString.Length != 0)
                {
                    if (!int.TryParse(countString, out count))
                    {
                        return null;
                    }

                    // Count 0 is accepted and means a range with no elements.
                    if (count < 0 || count > MaxLine)
                    {
                        return null;
                    }
                }
            }

            return new NckRange(unit, column, line, bit, count);
        }

        /// <summary>
        /// Returns a range extending to the specified number of elements relative to the starting
        /// location of this range.
        /// </summary>
        /// <param name="count">The number of array elements.</param>
        /// <returns>
        /// A range extending to <paramref name="count"/> elements relative to the starting
        /// location of this range.
        /// </returns>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// <paramref name="count"/> is not between 0 and 32767.
        /// </exception>
        public NckRange EndAfter(int count)
        {
            // Count 0 is allowed and gives an EndIndex one below the start, e.g. start 5 gives
            // EndIndex 4. The bit is not carried over, because this constructor passes -1 for it.
            Guard.Range(count, nameof(count), 0, MaxLine);
            return new NckRange(Unit, Column, Line, count);
        }

        /// <summary>
        /// Returns a range ending at the specified array index, or a range without an ending
        /// location if the index lies before the start of this range.
        /// </summary>
        /// <param name="index">An array index.</param>
        /// <returns>
        /// A range ending with element at array index <paramref name="index"/>, or a range
        /// starting at <paramref name="index"/> without an ending location if
        /// <paramref name="index"/> lies before the start of this range.
        /// </returns>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// <paramref name="index"/> is not between 1 and 32767.
        /// </exception>
        public NckRange EndAt(int index)
        {
            Guard.Range(index, nameof(index), MinLine, MaxLine);
            int startIndex = StartIndex;

            // Example: start 4, index 9 gives count 9 - 4 + 1 = 6. When this range has no start
            // line (-1), every valid index takes the else branch with a start of -1. Both branches
            // drop the bit.
            if (index < startIndex)
            {
                return new NckRange(Unit, Column, index);
            }
            else
            {
                return new NckRange(Unit, Column, startIndex, index - startIndex + 1);
            }
        }

        /// <summary>
        /// Indicates whether this instance and a specified object are equal.
        /// </summary>
        /// <param name="other">The object to compare with this instance.</param>
        /// <returns>
        /// <see langword="true"/> if <paramref name="other"/> and this instance are the same type
        /// and represent the same value; otherwise, <see langword="false"/>.
        /// </returns>
        public override bool Equals(object other)
        {
            if (other is NckRange check)
            {
                return Equals(check);
            }

            // Reached only for objects that are not NckRange; ValueType.Equals returns false for
            // null and for other types.
            return base.Equals(other);
        }

        /// <summary>
        /// Indicates whether the current range object is equal to another range object.
        /// </summary>
        /// <param name="other">A range to compare with this instance.</param>
        /// <returns>
        /// <see langword="true"/> if the current instance and <paramref name="other"/> represent
        /// the same value; otherwise, <see langword="false"/>.
        /// </returns>
        public bool Equals(NckRange other)
        {
            // Must compare the same fields that GetHashCode mixes, so that equal ranges hash
            // alike.
            return Unit == other.Unit && Column == other.Column && Line == other.Line && Bit == other.Bit && Count == other.Count;
        }

        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        /// <returns>A 32-bit signed integer hash code.</returns>
        public override int GetHashCode()
        {
            // Each step is hash * 33 XOR field, because addition binds tighter than ^, and
            // overflow wraps under unchecked arithmetic. Example first step: 7 * 33 = 231, then
            // 231 ^ Unit.
            int hash = 7;
            hash = (hash << 5) + hash ^ Unit;
            hash = (hash << 5) + hash ^ Column;
            hash = (hash << 5) + hash ^ Line;
            hash = (hash << 5) + hash ^ Bit;
            hash = (hash << 5) + hash ^ Count;
            return hash;
        }

        /// <summary>
        /// Returns a range starting at the specified location, and extending to the previous count
        /// if any, or no ending location.
        /// </summary>
        /// <param name="column">A column number.</param>
        /// <param name="line">A line number, or array start index.</param>
        /// <returns>
        /// A range starting at column <paramref name="column"/> and line <paramref name="line"/>,
        /// and extending to the previous count if any.
        /// </returns>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// <para><paramref name="column"/> is not between 0 and 65535.</para>
        /// <para>-or-</para>
        /// <para><paramref name="line"/> is not between 1 and 32767.</para>
        /// </exception>
        public NckRange StartAt(int column, int line)
        {
            // The count is kept, so the new range covers the same number of elements from the new
            // start. The bit is dropped.
            Guard.Range(column, nameof(column), MinColumn, MaxColumn);
            Guard.Range(line, nameof(line), MinLine, MaxLine);
            return new NckRange(Unit, column, line, Count);
        }

        /// <summary>
        /// Returns a range starting at the specified column, and the current start line, and
        /// extending to the previous count if any, or no ending location.
        /// </summary>
        /// <param name="column">A column number.</param>
        /// <returns>
        /// A range starting at column <paramref name="column"/>, and the current start line, and
        /// extending to the previous count if any.
        /// </returns>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// <paramref name="column"/> is not between 0 and 65535.
        /// </exception>
        public NckRange StartAtColumn(int column)
        {
            // Line and count are kept and the bit is dropped.
            Guard.Range(column, nameof(column), MinColumn, MaxColumn);
            return new NckRange(Unit, column, Line, Count);
        }

        /// <summary>
        /// Returns a range starting at the specified line, and the current start column, and
        /// extending to the previous count if any, or no ending location.
        /// </summary>
        /// <param name="line">A line number, or array start index.</param>
        /// <returns>
        /// A range starting at line <paramref name="line"/>, and the current start column, and
        /// extending to the previous count if any.
        /// </returns>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// <paramref name="line"/> is not between 1 and 32767.
        /// </exception>
        public NckRange StartAtLine(int line)
        {
            // Column and count are kept and the bit is dropped.
            Guard.Range(line, nameof(line), MinLine, MaxLine);
            return new NckRange(Unit, Column, line, Count);
        }

        /// <summary>
        /// Returns the fully qualified type name and location elements of this instance.
        /// </summary>
        /// <returns>
        /// The fully qualified type name and location elements of this instance.
        /// </returns>
        public override string ToString()
        {
            // Example: unit 1, column 1, start 5, count 3 gives "[U1.C1.5.7]".
            StringBuilder result = new StringBuilder();
            result.Append('[');

            // Without this check, the all-zero default(NckRange) would print as "[U0.C0.0.0]";
            // here it prints "[]".
            if (this != Empty)
            {
                if (Unit != -1)
                {
                    result.Append($"U{Unit}");
                }

                if (Column != -1)
                {
                    if (result.Length > 1)
                    {
                        result.Append('.');
                    }

                    result.Append($"C{Column}");
                }

                if (StartIndex != -1)
                {
                    if (result.Length > 1)
                    {
                        result.Append('.');
                    }

                    result.Append(StartIndex);
                }

                // The bit always gets a leading dot, so a range holding only bit 3 prints "[.3]".
                if (Bit != -1)
                {
                    result.Append($".{Bit}");
                }

                // The end is printed only when it differs from the start. Count 0 prints an end
                // one below the start.
                if (EndIndex != -1 && EndIndex != StartIndex)
                {
                    if (result.Length > 1)
                    {
                        result.Append('.');
                    }

                    result.Append(EndIndex);
                }
            }

            result.Append(']');
            return result.ToString();
        }

        /// <summary>
        /// Fills in the unspecified parts with concrete values. The bit is always dropped.
        /// </summary>
        internal NckRange Normalize(NckModuleIndexing indexing)
        {
            int unit = Unit;

            // Both -1 and 0 become unit 1.
            if (unit < 1)
            {
                unit = 1;
            }
            else if (unit > MaxUnit)
            {
                unit = MaxUnit;
            }

            int column = Column;

            // An unspecified column becomes 1, not MinColumn 0.
            if (column < 0)
            {
                column = 1;
            }
            else if (column > MaxColumn)
            {
                column = MaxColumn;
            }

            int line = Line;

            // An unspecified line becomes 1 for every indexing mode. Only a line that was given is
            // moved up by one for TwoDimensional, and a line already at MaxLine then makes the
            // constructor throw.
            if (line == -1)
            {
                line = 1;
            }
            else if (indexing == NckModuleIndexing.TwoDimensional)
            {
                line++;
            }

            return new NckRange(unit, column, line, Count);
        }

        /// <summary>
        /// Components given in other (not -1) replace this range's, and -1 in other keeps the
        /// current value. Example: U1.C2.5 merged with a range holding only column 7 gives U1.C7.5.
        /// The zeros of default(NckRange) count as given, so merging with Empty passes unit 0 to
        /// the constructor, which throws.
        /// </summary>
        internal NckRange Merge(NckRange other)
        {
            int unit = Unit;

            if (unit != other.Unit && other.Unit != -1)
            {
                unit = other.Unit;
            }

            int column = Column;

            if (column != other.Column && other.Column != -1)
            {
                column = other.Column;
            }

            int line = Line;

            if (line != other.Line && other.Line != -1)
            {
                line = other.Line;
            }

            int bit = Bit;

            if (bit != other.Bit && other.Bit != -1)
            {
                bit = other.Bit;
            }

            int count = Count;

            if (count != other.Count && other.Count != -1)
            {
                count = other.Count;
            }

            return new NckRange(unit, column, line, bit, count);
        }

        /// <summary>
        /// Applies a single index to a one-dimensional array of length elements. No index returns
        /// this unchanged, and more than one index throws.
        /// </summary>
        internal NckRange ShiftLine(int length, IReadOnlyList<int> indexes)
        {
            if (indexes.Count == 0)
            {
                return this;
            }
            else if (indexes.Count > 1)
            {
                throw new System.ArgumentOutOfRangeException("Too many array indices or structure components.");
            }

            int unit = Unit;
            int i;
            int column = Column;
            int line = Line;
            int bit = Bit;
            int count = Count;
            i = indexes[0];

            // The index must be below the array length and must not move the line past MaxLine.
            if (i >= length)
            {
                throw new System.ArgumentOutOfRangeException("An array index or structure component is out of bounds.");
            }
            else if (line + i > MaxLine)
            {
                throw new System.ArgumentOutOfRangeException("An array index or structure component is out of bounds.");
            }

            return new NckRange(unit, column, line + i, bit, count);
        }

        /// <summary>
        /// Treats lengths as row-major dimensions. One index selects a row: the line moves by i
        /// and, for a two-dimensional array, count becomes the row width, so the range covers the
        /// whole row. Two indexes select a single element.
        /// </summary>
        internal NckRange ShiftByIndexes(IReadOnlyList<int> lengths, IReadOnlyList<int> indexes)
        {
            if (indexes.Count == 0)
            {
                return this;
            }
            else if (indexes.Count > lengths.Count)
            {
                throw new System.ArgumentOutOfRangeException("Too many array indices or structure components.");
            }

            int unit = Unit;
            int i, o, width;
            int column = Column;
            int line = Line;
            int bit = Bit;
            int count = Count;
            // lengths needs at least one element whenever indexes is non-empty.
            int length = lengths[0];
            i = indexes[0];

            if (i >= length)
            {
                throw new System.ArgumentOutOfRangeException("An array index or structure component is out of bounds.");
            }
            else if (line + i > MaxLine)
            {
                throw new System.ArgumentOutOfRangeException("An array index or structure component is out of bounds.");
            }

            if (indexes.Count == 1)
            {
                line += i;

                if (lengths.Count != 1)
                {
                    count = lengths[1];
                }
            }
            else if (indexes.Count == 2)
            {
                width = lengths[1];
                o = indexes[1];

                if (o >= width)
                {
                    throw new System.ArgumentOutOfRangeException("An array index or structure component is out of bounds.");
                }
                else if (line + i * width + o > MaxLine)
                {
                    throw new System.ArgumentOutOfRangeException("An array index or structure component is out of bounds.");
                }

                line += i * width + o;
            }

            return new NckRange(unit, column, line, bit, count);
        }

        #endregion
    }
}
