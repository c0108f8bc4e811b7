using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.Text;
using System.Text.RegularExpressions;

namespace Sinumerik.Advanced;

/// <summary>
/// Value address in SINUMERIK systems.
/// </summary>
[Serializable]
public class NckToken : NckAddress, IEquatable<NckToken>, IComparable<NckToken>
{
    #region 字段
    /// <summary>
    /// Empty when built from parts. Parse and TryParse set it to the input text, and ToString
    /// returns it verbatim whenever it is not empty.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string originalString;

    /// <summary>
    /// Shared by all parses. FromGroups reads its named groups.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly VersionRegex writeInfo = new();
    #endregion

    #region 构造函数
    /// <summary>
    /// Initialize new <see cref="NckToken" /> instance with value specified.
    /// </summary>
    /// <param name="area">
    /// SINUMERIK area contains current module.
    /// </param>
    /// <param name="unit">
    /// The unit.
    /// </param>
    /// <param name="column">
    /// The column in specified <paramref name="unit" />.
    /// </param>
    /// <param name="line">
    /// The line in specified <paramref name="unit" />.
    /// </param>
    /// <param name="moduleType">
    /// Type of module which owns to current instance.
    /// </param>
    /// <exception cref="ArgumentNullException">
    /// <paramref name="area" /> is <c>null</c>.
    /// </exception>
    public NckToken(NckArea area, int unit, int column, int line, NckModuleType moduleType)
        : this(area?.Module(moduleType), new NckRange(unit, column, line))
    {
    }

    /// <summary>
    /// Initialize new <see cref="NckToken" /> instance with value specified.
    /// </summary>
    /// <param name="info">
    /// The <see cref="SerializationInfo" /> that holds the serialized
    /// object data about the exception being thrown.
    /// </param>
    /// <param name="context">
    /// The <see cref="StreamingContext" /> that contains contextual information
    /// about the source or destination.
    /// </param>
    /// <exception cref="ArgumentNullException">
    /// <paramref name="info" /> is <c>null</c>.
    /// </exception>
    protected NckToken(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    private NckToken(NckModule module, NckRange range)
        : base(module, range)
    {
        // Starts empty, so ToString composes the text from Area, Unit, Column, Line and module
        // type until a parse overwrites it.
        this.originalString = string.Empty;
    }
    #endregion

    #region 属性
    /// <summary>
    /// Get the area this module belongs to.
    /// </summary>
    public NckArea Area => Module.Area;

    /// <summary>
    /// Get the column number.
    /// </summary>
    public int Column => Range.Column;

    /// <summary>
    /// Get the line number.
    /// </summary>
    public int Line => Range.Line;

    /// <summary>
    /// Get the original string for current instance.
    /// </summary>
    public string OriginalString => originalString;

    /// <summary>
    /// Get the unit number.
    /// </summary>
    public int Unit => Range.Unit;
    #endregion

    #region 运算符
    /// <summary>
    /// Returns a value indicating whether <paramref name="left" /> is
    /// earlier than <paramref name="right" />.
    /// </summary> 
    public static bool operator <(NckToken? left, NckToken? right)
    {
        // Only left is checked. Right is passed to CompareTo as it is.
        Guard.NotNull(left, StringTable.GetString(-305631697), false);
        return left!.CompareTo(right) < 0;
    }

    /// <summary>
    /// Returns a value indicating whether <paramref name="left" /> is
    /// earlier than or equals to <paramref name="right" />.
    /// </summary> 
    public static bool operator <=(NckToken? left, NckToken? right)
    {
        Guard.NotNull(left, StringTable.GetString(-305631697), false);
        return left!.CompareTo(right) <= 0;
    }

    /// <summary>
    /// Returns a value indicating whether <paramref name="left" /> and <paramref name="right" />
    /// do not equal.
    /// </summary>
    public static bool operator !=(NckToken? left, NckToken? right)
        => !(left == right);

    /// <summary>
    /// Returns a value indicating whether <paramref name="left" /> and <paramref name="right" />
    /// are equal.
    /// </summary>
    public static bool operator ==(NckToken? left, NckToken? right)
    {
        // Two nulls are equal, and null never equals a non-null token. Otherwise equality goes
        // through CompareTo, not through the original text.
        if (left is null)
        {
            return right is null;
        }

        return left.Equals(right);
    }


    /// <summary>
    /// Returns a value indicating whether <paramref name="left" /> is
    /// later than <paramref name="right" />.
    /// </summary> 
    public static bool operator >(NckToken? left, NckToken? right)
        => right < left;

    /// <summary>
    /// Returns a value indicating whether <paramref name="left" /> is
    /// later than or equals to <paramref name="right" />.
    /// </summary> 
    public static bool operator >=(NckToken? left, NckToken? right)
        => right <= left;

    /// <summary>
    /// Define an implicit conversion from <see cref="string" /> to <see cref="NckToken" />.
    /// </summary>
    /// <exception cref="FormatException">
    /// <paramref name="value" /> is not a valid NCK address.
    /// </exception>
    public static implicit operator NckToken?(string? value) => Parse(value);

    /// <summary>
    /// Convert specified <see cref="string" /> to an <see cref="NckToken" /> instance.
    /// </summary>
    /// <param name="value">
    /// A <see cref="string" /> contains address information.
    /// </param>
    /// <exception cref="FormatException">
    /// <paramref name="value" /> is not a valid NCK address.
    /// </exception>
    public static NckToken? Parse(string? value)
    {
        NckToken? token = default!;
        GroupCollection? groups = default;
        // Groups stay null when the text does not match, which ends in the FormatException below.
        if (writeInfo.IsMatch(value))
        {
            groups = writeInfo.Match(value).Groups;
        }

        if (groups is not null)
        {
            token = FromGroups(groups);
        }

        // Uses the overloaded ==, which is true here only when token is null. This includes
        // FromGroups rejecting an out-of-range field.
        if (token == default)
        {

            throw new FormatException(StringTable.GetString(-305646183));
        }

        // Keeps the caller's spelling for ToString.
        token.originalString = value;
        return token;
    }

    /// <summary>
    /// Try to convert specified <see cref="string" /> to an <see cref="NckAddress" />
    /// instance.
    /// </summary>
    /// <param name="value">
    /// A <see cref="string" /> contains address information.
    /// </param>
    /// <param name="token">
    /// If <paramref name="value" /> is valid, storage the instance of current class.
    /// Otherwise <c>null</c> will be assigned to this parameter.
    /// </param>
    public static bool TryParse(string value, out NckToken? token)
    {
        // Never throws for a non-matching or out-of-range input. It returns false and token stays
        // null.
        token = null;
        var result = true;
        GroupCollection? groups = default;
        if (writeInfo.IsMatch(value))
        {
            groups = writeInfo.Match(value).Groups;
        }
        else
        {
            result = false;
        }

        if (groups is not null)
        {
            token = FromGroups(groups);
            // The original text is recorded only for a token that was actually built.
            if (token != default)
            {
                token.originalString = value;
            }
        }

        return result && token != default;
    }

    /// <summary>
    /// Returns null instead of throwing on any bad field, so Parse and TryParse decide how to
    /// report the failure.
    /// </summary>
    private static NckToken? FromGroups(GroupCollection groups)
    {
        NckArea? area = default;
        var areaAddress = groups[VersionRegex.FirstPart].Value;
        if (!string.IsNullOrEmpty(areaAddress))
        {
            // The area is optional and written as a hex byte without a prefix. For example, "1F"
            // becomes 31, and anything above "FF" fails. When the group is empty, area stays null.
            if (!byte.TryParse(areaAddress, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out var areaIdentifier))
            {
                return null;
            }
            area = NckAreas.Area(areaIdentifier);
        }

        var moduleAddress = -1;
        var moduleNumAddress = groups[VersionRegex.FifthPart].Value;
        if (!string.IsNullOrEmpty(moduleNumAddress))
        {
            // The module number is optional and defaults to -1. When present, it must be 1 to 31,
            // so "0" and "32" are rejected.
            if (!int.TryParse(moduleNumAddress, out moduleAddress))
            {
                return null;
            }

            if (moduleAddress is < 1 or > 31)
            {
                return null;
            }
        }

        var unit = -1;
        if (!int.TryParse(groups[VersionRegex.SecondPart].Value, out unit))
        {
            return null;
        }

        // The unit must be 0 to 65535, which is the range of an unsigned 16-bit value.
        if (unit is < 0 or > 65535)
        {
            return null;
        }

        var column = -1;
        if (!int.TryParse(groups[VersionRegex.ThirdPart].Value, out column))
        {
            return null;
        }

        // The column must be 1 to 32767, which is the positive range of a signed 16-bit value.
        if (column is < 1 or > 32767)
        {
            return null;
        }

        // The module type is a hex byte and is cast without checking that NckModuleType defines
        // it.
        if (!byte.TryParse(groups[VersionRegex.FourthPart].Value, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out var moduleType))
        {
            return null;
        }

        // Arguments shift by position. The module number becomes Unit, the SecondPart value
        // becomes Column, and the ThirdPart value becomes Line.
        return new NckToken(area, moduleAddress, unit, column, (NckModuleType)moduleType);
    }
    #endregion

    #region 接口实现
    /// <summary>
    /// This member overrides <see cref="NckAddress.CompareTo" />.
    /// </summary>
    public override int CompareTo(object? other)
        => CompareTo(other as NckToken);

    /// <summary>
    /// Compares with another instance of the same type, and returns an integer that
    /// indicates whether the current instance precedes, follows, or occurs in the same
    /// position in the sort order as the other object.
    /// </summary>
    /// <param name="other">
    /// An <see cref="NckToken" /> instance.
    /// </param>
    public int CompareTo(NckToken? other)
        => base.CompareTo(other);
    #endregion

    /// <summary>
    /// This member overrides <see cref="NckAddress.Equals(object?)" />.
    /// </summary>
    public override bool Equals(object? other)
        => Equals(other as NckToken);

    /// <summary>
    /// Indicates whether the current <see cref="NckToken" /> is equal to
    /// another <see cref="NckToken" /> instance.
    /// </summary> 
    public bool Equals(NckToken? other)
        => CompareTo(other) == 0;

    /// <summary>
    /// This member overrides <see cref="NckAddress.GetHashCode" />.
    /// </summary>
    public override int GetHashCode() => ToString().ToUpperInvariant().GetHashCode();

    /// <summary>
    /// This member overrides <see cref="NckAddress.Relocate(NckModule)" />.
    /// </summary>
    /// <exception cref="ArgumentNullException">
    /// <paramref name="module" /> is <c>null</c>.
    /// </exception>
    protected internal override NckIdentity Relocate(NckModule? module)
    {
        // Unit, Column and Line are kept, while area and type come from module. The original text
        // is not copied, so the result's ToString is composed.
        Guard.NotNull(module, StringTable.GetString(-305642472), false);
        return new NckToken(module!.Area, Unit, Column, Line, module.Type);
    }

    /// <summary>
    /// This member overrides <see cref="NckAddress.Relocate(NckModule, NckRange)" />.
    /// </summary>
    /// <exception cref="ArgumentNullException">
    /// <paramref name="module" /> is <c>null</c>.
    /// </exception>
    protected internal override NckIdentity Relocate(NckModule module, NckRange range)
    {
        Guard.NotNull(module, StringTable.GetString(-305642472), false);
        return new NckToken(module!, Range.Merge(range));
    }

    /// <summary>
    /// This member overrides <see cref="Object.ToString" />.
    /// </summary>
    public override string ToString()
        => string.IsNullOrEmpty(this.originalString) ? $"{Area.Identifier}{StringTable.GetString(-305630113)}{Unit}{StringTable.GetString(-305630113)}{Column}{StringTable.GetString(-305630113)}{Line}{StringTable.GetString(-305630113)}{((byte)Module.Type).ToString(StringTable.GetString(-305645377), CultureInfo.CurrentCulture)}" : this.originalString;
}
