/*
 * Models a PLC address as an operand (type, plus a number for data blocks), a raw type, a byte
 * number, and a bit number that is -1 when there is no bit part. Constructors reject invalid
 * combinations with ArgumentException. Parse and TryParse try the IEC pattern before the Siemens
 * one and pass the matched groups to Create, which builds a bit, byte, word or double word
 * subclass. CompareTo defines one ordering that equality, the operators, Min, Max and Distinct all
 * use. Offset adds with carry, and Exclusive uses it to step past this address.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Text.RegularExpressions;

namespace Simatic.Advanced;

/// <summary>
/// Represents an address.
/// </summary>
[Serializable]
public class PlcAddress : PlcIdentity, IEquatable<PlcAddress>, IComparable<PlcAddress>
{
    /// <summary>
    /// 按 IEC 操作数标准解析地址的表达式
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    static readonly OperandRegex regex1 = new(PlcOperandStandard.IEC);

    /// <summary>
    /// 按 Siemens 操作数标准解析地址的表达式
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    static readonly OperandRegex regex2 = new(PlcOperandStandard.Siemens);

    /// <summary>
    ///使用操作数、原始类型和字节编号来初始化PlcAddress
    /// </summary>
    [DebuggerStepThrough]
    public PlcAddress(PlcOperand operand, PlcRawType rawType, int byteNumber) : this()
    {
        // The operand must be non-null, and user-defined-type operands have no address.
        ArgumentGuard.NotNull(operand, "operand", false);

        if (operand.Type == PlcOperandType.UserDefinedType) throw new ArgumentException(PlcAddressMessages.UserDefinedTypeNotAddressable());
        // A Bit raw type needs a bit number, so bit addresses must use the overload that takes
        // one.
        if (rawType == PlcRawType.Bit) throw new ArgumentException(PlcAddressMessages.BitNumberRequired());
        // Byte numbers are limited to 0..65535 (MinByteNumber..MaxByteNumber).
        ArgumentGuard.InRange(byteNumber, "byteNumber", MinByteNumber, MaxByteNumber);

        // bitNumber is not set here, so it keeps the -1 from the private constructor, which marks
        // the address as having no bit part.
        this.operand = operand;
        this.rawType = rawType;
        this.byteNumber = byteNumber;
    }


    /// <summary>
    /// 使用操作数、原始类型、字节编号和位编号初始化PlcAddress
    /// </summary>
    [DebuggerStepThrough]
    public PlcAddress(PlcOperand operand, PlcRawType rawType, int byteNumber, int bitNumber) : this()
    {
        ArgumentGuard.NotNull(operand, "operand", false);

        PlcOperandType operandType = operand.Type;

        if (operandType == PlcOperandType.UserDefinedType) throw new ArgumentException(PlcAddressMessages.UserDefinedTypeNotAddressable());
        // Timers and counters are addressed only by number, so they cannot carry a bit.
        if (operandType == PlcOperandType.Counter || operandType == PlcOperandType.Timer) throw new ArgumentException(PlcAddressMessages.CounterOrTimerHasNoBit());
        // The reverse rule: only a Bit raw type may have a bit number.
        if (rawType != PlcRawType.Bit) throw new ArgumentException(PlcAddressMessages.OnlyBitHasBitNumber());
        ArgumentGuard.InRange(byteNumber, "byteNumber", MinByteNumber, MaxByteNumber);
        // Bit numbers are limited to 0..7.
        ArgumentGuard.InRange(bitNumber, "bitNumber", MinBitNumber, MaxBitNumber);

        this.operand = operand;
        this.rawType = rawType;
        this.byteNumber = byteNumber;
        this.bitNumber = bitNumber;
    }


    /// <summary>
    /// 使用操作数类型、操作数号、原始类型和字节数初始化PlcAddress。
    /// </summary>
    [DebuggerStepThrough]
    public PlcAddress(PlcOperandType operandType, int operandNumber, PlcRawType rawType, int byteNumber) : this()
    {
        if (operandType == PlcOperandType.UserDefinedType) throw new ArgumentException(PlcAddressMessages.UserDefinedTypeNotAddressable());
        // Only data blocks have an operand number, so every other operand type is rejected by this
        // overload.
        if (operandType != PlcOperandType.DataBlock) throw new ArgumentException(PlcAddressMessages.OnlyDataBlockHasNumber());
        // Data block numbers are limited to 0..65535.
        ArgumentGuard.InRange(operandNumber, "operandNumber", MinOperandNumber, MaxOperandNumber);
        if (rawType == PlcRawType.Bit) throw new ArgumentException(PlcAddressMessages.BitNumberRequired());
        ArgumentGuard.InRange(byteNumber, "byteNumber", MinByteNumber, MaxByteNumber);

        // A data block operand is built from its number, because the type alone does not identify
        // the block.
        operand = PlcOperand.DataBlock(operandNumber);
        this.rawType = rawType;
        this.byteNumber = byteNumber;
    }


    /// <summary>
    /// 用操作数类型，操作数编号，原始类型，
    /// 字节编号和位编号。
    /// </summary>
    [DebuggerStepThrough]
    public PlcAddress(PlcOperandType operandType, int operandNumber, PlcRawType rawType, int byteNumber, int bitNumber) : this()
    {
        if (operandType == PlcOperandType.UserDefinedType) throw new ArgumentException(PlcAddressMessages.UserDefinedTypeNotAddressable());
        // As in the byte-level overload, only a data block may be given a number.
        if (operandType != PlcOperandType.DataBlock) throw new ArgumentException(PlcAddressMessages.OnlyDataBlockHasNumber());
        ArgumentGuard.InRange(operandNumber, "operandNumber", MinOperandNumber, MaxOperandNumber);
        if (rawType != PlcRawType.Bit) throw new ArgumentException(PlcAddressMessages.OnlyBitHasBitNumber());
        ArgumentGuard.InRange(byteNumber, "byteNumber", MinByteNumber, MaxByteNumber);
        ArgumentGuard.InRange(bitNumber, "bitNumber", MinBitNumber, MaxBitNumber);

        // The operand is rebuilt from its number, exactly as in the byte-level data block
        // constructor.
        operand = PlcOperand.DataBlock(operandNumber);
        this.rawType = rawType;
        this.byteNumber = byteNumber;
        this.bitNumber = bitNumber;
    }


    /// <summary>
    /// Initializes a new instance of the <see cref="PlcAddress"/> class with
    /// <b>operandType</b>, <b>rawType</b> and <b>byteNumber</b>.
    /// </summary>
    [DebuggerStepThrough]
    public PlcAddress(PlcOperandType operandType, PlcRawType rawType, int byteNumber) : this()
    {
        if (operandType == PlcOperandType.UserDefinedType) throw new ArgumentException(PlcAddressMessages.UserDefinedTypeNotAddressable());
        // A data block cannot be addressed without its number, so callers must use the overloads
        // that take operandNumber.
        if (operandType == PlcOperandType.DataBlock) throw new ArgumentException(PlcAddressMessages.DataBlockNumberRequired());
        if (rawType == PlcRawType.Bit) throw new ArgumentException(PlcAddressMessages.BitNumberRequired());
        ArgumentGuard.InRange(byteNumber, "byteNumber", MinByteNumber, MaxByteNumber);

        // For operands other than data blocks, the type alone selects the operand.
        operand = PlcOperand.Of(operandType);
        this.rawType = rawType;
        this.byteNumber = byteNumber;
    }


    /// <summary>
    /// Initializes a new instance of the <see cref="PlcAddress"/> class with
    /// <b>operandType</b>, <b>rawType</b>, <b>byteNumber</b>, and
    /// <b>bitNumber</b>.
    /// </summary>
    [DebuggerStepThrough]
    public PlcAddress(PlcOperandType operandType, PlcRawType rawType, int byteNumber, int bitNumber) : this()
    {
        if (operandType == PlcOperandType.UserDefinedType) throw new ArgumentException(PlcAddressMessages.UserDefinedTypeNotAddressable());
        if (operandType == PlcOperandType.DataBlock) throw new ArgumentException(PlcAddressMessages.DataBlockNumberRequired());
        // Checked after the data block rule, so a data block gets the message about its missing
        // number first.
        if (operandType == PlcOperandType.Counter || operandType == PlcOperandType.Timer) throw new ArgumentException(PlcAddressMessages.CounterOrTimerHasNoBit());
        if (rawType != PlcRawType.Bit) throw new ArgumentException(PlcAddressMessages.OnlyBitHasBitNumber());
        ArgumentGuard.InRange(byteNumber, "byteNumber", MinByteNumber, MaxByteNumber);
        ArgumentGuard.InRange(bitNumber, "bitNumber", MinBitNumber, MaxBitNumber);

        operand = PlcOperand.Of(operandType);
        this.rawType = rawType;
        this.byteNumber = byteNumber;
        this.bitNumber = bitNumber;
    }


    /// <summary>
    /// 序列化构造函数
    /// </summary>
    protected PlcAddress(SerializationInfo info, StreamingContext context) : this()
    {
        // Reads the same five keys that GetObjectData writes. The values are not range-checked
        // here, and originalString and operandStandard keep their defaults.
        ArgumentGuard.NotNull(info, "info", false);

        bitNumber = info.GetInt32("bt");
        byteNumber = info.GetInt32("by");

        // The stored operand number is used only for data blocks; other operand types are rebuilt
        // from their type alone.
        int operandNumber = info.GetInt32("on");
        PlcOperandType operandType = (PlcOperandType)info.GetInt32("ot");
        if (operandType == PlcOperandType.DataBlock)
            operand = PlcOperand.DataBlock(operandNumber);
        else
            operand = PlcOperand.Of(operandType);

        rawType = (PlcRawType)info.GetInt32("rt");
    }

    /// <summary>
    /// 供 Offset 和 Create 方法使用的构造函数。
    /// </summary>
    [DebuggerStepThrough]
    PlcAddress()
    {
        // Sets the sentinel -1 (no bit part) and an empty original string. Offset and Create then
        // fill in the remaining fields directly, without the public constructors' checks.
        bitNumber = -1;
        originalString = string.Empty;
    }


    [DebuggerStepThrough]
    public static bool operator <(PlcAddress left, PlcAddress right)
    {
        // Only left must be non-null. A null right makes CompareTo return 1, so x < null is false.
        ArgumentGuard.NotNull(left, "left", false);

        return left.CompareTo(right) < 0;
    }


    [DebuggerStepThrough]
    public static bool operator <=(PlcAddress left, PlcAddress right)
    {
        ArgumentGuard.NotNull(left, "left", false);

        return left.CompareTo(right) <= 0;
    }


    /// <summary>
    /// Defined through ==, so it is null-safe in the same way.
    /// </summary>
    [DebuggerStepThrough]
    public static bool operator !=(PlcAddress left, PlcAddress right) => !(left == right);

    [DebuggerStepThrough]
    public static bool operator ==(PlcAddress left, PlcAddress right)
    {
        // Two nulls are equal, and null never equals an address. Otherwise equality means
        // CompareTo returns 0.
        if ((object)left == null) return (object)right == null;

        return left.Equals(right);
    }


    /// <summary>
    /// Swaps the operands into operator &lt;, so here it is right that must be non-null.
    /// </summary>
    [DebuggerStepThrough]
    public static bool operator >(PlcAddress left, PlcAddress right) => right < left;

    [DebuggerStepThrough]
    public static bool operator >=(PlcAddress left, PlcAddress right) => right <= left;


    /// <summary>
    /// Conversion from a string uses Parse, so an unreadable string throws FormatException.
    /// </summary>
    [DebuggerStepThrough]
    public static implicit operator PlcAddress(string value) => Parse(value);


    /// <summary>
    /// 返回包含指定地址的不同地址的列表。
    /// </summary>
    public static IEnumerable<PlcAddress> Distinct(IEnumerable<PlcAddress> addresses)
    {
        // Keeps the first of each group of equal addresses and preserves input order. Each item is
        // checked against all kept items, so the cost grows with the square of the count.
        ArgumentGuard.NotNull(addresses, "addresses", false);

        List<PlcAddress> result = new();
        foreach (PlcAddress item in addresses)
        {
            if (!result.Contains(item)) result.Add(item);
        }

        return result.ToArray();
    }


    /// <summary>
    /// 返回一个IDictionary实例，该实例将操作数和相应的地址进行分组。
    /// </summary>
    public static IDictionary<PlcOperand, IEnumerable<PlcAddress>> Group(IEnumerable<PlcAddress> addresses)
    {
        ArgumentGuard.NotNull(addresses, "addresses", false);

        // Buckets addresses by operand, keeping input order within each bucket. The values are
        // List instances, which is why the cast below is valid.
        Dictionary<PlcOperand, IEnumerable<PlcAddress>> result = new();
        foreach (PlcAddress item in addresses)
        {
            if (result.ContainsKey(item.operand))
                ((List<PlcAddress>)result[item.operand]).Add(item);
            else
                result.Add(item.operand, new List<PlcAddress>() { item });
        }

        return result;
    }


    /// <summary>
    /// 返回指定地址中的最大地址。
    /// </summary>
    public static PlcAddress Max(IEnumerable<PlcAddress> addresses)
    {
        ArgumentGuard.NotNull(addresses, "addresses", false);

        // Returns null for an empty sequence. Because the test uses a strict <, the first of
        // several equal maximums is kept.
        PlcAddress result = null;
        foreach (PlcAddress item in addresses)
        {
            if (result == null || result < item) result = item;
        }

        return result;
    }


    /// <summary>
    /// 返回指定地址中的最大地址。
    /// </summary>
    public static PlcAddress Max(params PlcAddress[] addresses)
    {
        return Max((IEnumerable<PlcAddress>)addresses);
    }


    /// <summary>
    /// 返回指定地址中的最小地址。
    /// </summary>
    public static PlcAddress Min(IEnumerable<PlcAddress> addresses)
    {
        ArgumentGuard.NotNull(addresses, "addresses", false);

        // Mirrors Max: null for an empty sequence, and a strict > keeps the first of several equal
        // minimums.
        PlcAddress result = null;
        foreach (PlcAddress item in addresses)
        {
            if (result == null || result > item) result = item;
        }

        return result;
    }


    /// <summary>
    /// 返回指定地址中的最小地址。
    /// </summary>
    public static PlcAddress Min(params PlcAddress[] addresses)
    {
        return Min((IEnumerable<PlcAddress>)addresses);
    }


    /// <summary>
    /// 把指定的字符串转换为相等的PlcAddress实例。
    /// </summary>
    [DebuggerStepThrough]
    public static PlcAddress Parse(string value)
    {
        // IEC is tried first, so a string that both patterns accept is read as IEC.
        PlcAddress result = null;
        GroupCollection groups = null;
        PlcOperandStandard standard = PlcOperandStandard.Siemens;

        if (regex1.IsMatch(value))
        {
            groups = regex1.Match(value).Groups;
            standard = PlcOperandStandard.IEC;
        }
        else if (regex2.IsMatch(value))
        {
            groups = regex2.Match(value).Groups;
            standard = PlcOperandStandard.Siemens;
        }

        if (groups != null) result = Create(groups, standard);
        // Throws both when no pattern matches and when Create rejects the matched numbers.
        if (result == null) throw new FormatException(StringTable.GetString(-305631692));

        // Only parsed addresses record their source text and standard, which OriginalString and
        // Standard then return.
        result.originalString = value;
        result.operandStandard = standard;
        return result;
    }


    /// <summary>
    /// 试着把指定的字符串转换为相等的PlcAddress实例。
    /// </summary>
    [DebuggerStepThrough]
    public static bool TryParse(string value, out PlcAddress address)
    {
        // Same steps as Parse without throwing. It returns false and leaves address null when no
        // pattern matches or Create rejects the groups.
        address = null;

        bool result = true;
        GroupCollection groups = null;
        PlcOperandStandard standard = PlcOperandStandard.Siemens;

        if (regex1.IsMatch(value))
        {
            groups = regex1.Match(value).Groups;
            standard = PlcOperandStandard.IEC;
        }
        else if (regex2.IsMatch(value))
        {
            groups = regex2.Match(value).Groups;
            standard = PlcOperandStandard.Siemens;
        }
        else
        {
            result = false;
        }

        if (groups != null)
        {
            address = Create(groups, standard);

            if (address != null)
            {
                address.originalString = value;
                address.operandStandard = standard;
            }
        }

        return result && address != null;
    }


    /// <inheritdoc/>
    public override int CompareTo(object other) => CompareTo(other as PlcAddress);

    /// <summary>
    /// 将此实例与指定的PlcAddress实例进行比较，
    /// 并指示此实例在排序顺序中的位置
    /// 相对于指定的PlcAddress实例。
    /// </summary>
    public int CompareTo(PlcAddress other)
    {
        // A null argument sorts before any address.
        if (other == null) return 1;

        // The sort order is operand type, then operand number, then byte, then bit, then raw type,
        // using the enums' underlying values where enums are compared.
        if (operand.Type != other.operand.Type)
        {
            if (operand.Type > other.operand.Type) return 1; else return -1;
        }

        if (operand.Number != other.operand.Number)
        {
            if (operand.Number > other.operand.Number) return 1; else return -1;
        }

        if (byteNumber != other.byteNumber)
        {
            if (byteNumber > other.byteNumber) return 1; else return -1;
        }

        // Non-bit addresses hold -1 here, so at the same byte they sort before any bit address.
        // For example, byte 4 (bit -1) comes before bit 4.0.
        if (bitNumber != other.bitNumber)
        {
            if (bitNumber > other.bitNumber) return 1; else return -1;
        }

        // Raw type decides last, so a byte and a word at the same start byte are different
        // addresses.
        if (rawType != other.rawType)
        {
            if (rawType > other.rawType) return 1; else return -1;
        }

        // 0 here is also what Equals and == test for.
        return 0;
    }


    /// <inheritdoc/>
    public override bool Equals(object other) => Equals(other as PlcAddress);


    /// <summary>
    /// 指示当前此对象是否等于另一个对象。
    /// </summary>
    public bool Equals(PlcAddress other) => CompareTo(other) == 0;


    /// <summary>
    /// 返回紧跟在此实例之后、使用相同原始类型的地址。
    /// </summary>
    public PlcAddress Exclusive() => Exclusive(rawType);


    /// <summary>
    /// 返回紧跟在此实例之后、使用指定
    /// <b>原始类型</b>
    /// 的地址。
    /// </summary>
    public PlcAddress Exclusive(PlcRawType rawType)
    {
        // Steps to the address just past this one and reshapes it into the requested raw type.
        PlcAddress source = null;
        PlcAddress result = null;

        // From a bit, the next bit is one bit on, and any wider type starts at the next byte. For
        // example, bit 3.7 stepping to a bit goes through Offset(0,0,1): bit 8 carries, giving
        // 4.0.
        if (this.rawType == PlcRawType.Bit)
        {
            if (rawType == PlcRawType.Bit)
                source = Offset(0, 0, 1);
            else
                source = Offset(0, 1);
        }
        else
        {
            // A non-bit address is advanced by the byte size that PlcRawTypes.GetSize reports for
            // its own raw type.
            source = Offset(0, PlcRawTypes.GetSize(this.rawType, true));
        }

        if (rawType == PlcRawType.Bit)
        {
            // When the source is not a bit address its bit number is -1, so a bit result starts at
            // bit 0 of that byte.
            int operandBit = source.bitNumber;
            if (operandBit == -1) operandBit = 0;
            result = new PlcBitAddress(source.operand, source.byteNumber, operandBit);
        }
        else if (rawType == PlcRawType.Byte)
        {
            result = new PlcByteAddress(source.operand, source.byteNumber);
        }
        else if (rawType == PlcRawType.Word)
        {
            result = new PlcWordAddress(source.operand, source.byteNumber);
        }
        else if (rawType == PlcRawType.DWord)
        {
            result = new PlcDWordAddress(source.operand, source.byteNumber);
        }

        // For raw types other than these four, the offset base instance is returned, and it keeps
        // this instance's raw type.
        return result ?? source;
    }


    /// <summary>
    /// 返回当前Simatic.Advanced.PlcAddress实例的哈希代码。
    /// </summary>
    public override int GetHashCode() => ToString(PlcOperandStandard.IEC).GetHashCode();


    /// <summary>
    /// 使用序列化此对象所需的数据填充System.Runtime.Serialization.SerializationInfo。
    /// </summary>
    [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        // Only these five integers are stored; the parsed text and standard are not.
        ArgumentGuard.NotNull(info, "info", false);
        info.AddValue("bt", bitNumber);
        info.AddValue("by", byteNumber);
        info.AddValue("on", operand.Number);
        info.AddValue("ot", (int)operand.Type);
        info.AddValue("rt", (int)rawType);
    }


    /// <summary>
    /// 返回将<b>operandNumber</b>加到此实例操作数编号后得到的偏移地址。
    /// </summary>
    public PlcAddress Offset(int operandNumber) => Offset(operandNumber, 0, 0);

    /// <summary>
    /// 返回将<b>operandNumber</b>和<b>byteNumber</b>
    /// 加到此实例相应编号后得到的偏移地址。
    /// </summary>
    public PlcAddress Offset(int operandNumber, int byteNumber) => Offset(operandNumber, byteNumber, 0);


    /// <summary>
    /// 返回一个偏移地址，如果<b>操作数编号</b>，
    /// <b>byteNumber</b>和<b>bitNumber</b>被添加到
    /// 相应的号码为本实例。
    /// </summary>
    public PlcAddress Offset(int operandNumber, int byteNumber, int bitNumber)
    {
        // A bitNumber of -1 is treated as 0 so that byte-level addresses can take bit offsets.
        int resultOperand = this.operand.Number + operandNumber;
        int resultByte = this.byteNumber + byteNumber;
        int resultBit = (this.bitNumber == -1 ? 0 : this.bitNumber) + bitNumber;

        // Each step of 8 past bit 7 moves one byte on. For example, bit 6 + 5 = 11 becomes bit 3
        // of the next byte. Negative results are not borrowed back.
        for (; resultBit > MaxBitNumber; resultBit -= 8) resultByte++;
        // Only data blocks carry byte overflow into the block number. For example, DB 1 byte 65534
        // + 4 = 65538 becomes DB 2 byte 2. Other operands fail the byte range check instead.
        for (; operand.Type == PlcOperandType.DataBlock && resultByte > MaxByteNumber; resultByte -= 65536) resultOperand++;

        // The operand number is checked only for data blocks, since other operands do not use it.
        if (operand.Type == PlcOperandType.DataBlock)
            ArgumentGuard.InRange(resultOperand, "operandNumber", MinOperandNumber, MaxOperandNumber);
        ArgumentGuard.InRange(resultByte, "byteNumber", MinByteNumber, MaxByteNumber);
        // The bit is checked only for bit addresses, because non-bit results discard it.
        if (rawType == PlcRawType.Bit)
            ArgumentGuard.InRange(resultBit, "bitNumber", MinBitNumber, MaxBitNumber);

        // The result is always a plain PlcAddress with an empty original string, not one of the
        // typed subclasses.
        PlcAddress result = new();

        // A data block gets a new operand for the possibly carried number; other operands are
        // reused as they are.
        if (operand.Type == PlcOperandType.DataBlock)
            result.operand = PlcOperand.DataBlock(resultOperand);
        else
            result.operand = operand;

        result.rawType = rawType;
        result.byteNumber = resultByte;

        // Non-bit results keep the -1 bit sentinel.
        if (rawType == PlcRawType.Bit)
            result.bitNumber = resultBit;

        return result;
    }


    /// <summary>
    /// Returns a <see cref="string"/> that represents this instance,
    /// using the Siemens operand standard and the fully qualified
    /// address format.
    /// </summary>
    public override string ToString() => ToString(PlcOperandStandard.Siemens, PlcAddressFormat.FullQualified);


    /// <summary>
    /// Returns a <see cref="string"/> that represents this instance using the
    /// specified operand standard to build operand number.
    /// </summary>
    public string ToString(PlcOperandStandard standard) => ToString(standard, PlcAddressFormat.FullQualified);


    /// <summary>
    /// Returns a <see cref="string"/> that represents this instance using the
    /// specified operand standard to build operand number and specified
    /// address format to build address.
    /// </summary>
    public string ToString(PlcOperandStandard standard, PlcAddressFormat format)
    {
        // The placeholders are {0} operand text, {1} operand number, {2} raw type text, {3} byte,
        // and {4} bit. Data block bit addresses repeat the operand text before X, inside the block
        // part.
        string format_ = null;
        if (rawType == PlcRawType.Bit)
        {
            if (operand.Type == PlcOperandType.DataBlock)
                format_ = "{0}{1}.{0}X{3}.{4}";
            else
                format_ = "{0}{3}.{4}";
        }
        else if (operand.Type == PlcOperandType.DataBlock)
        {
            format_ = "{0}{1}.{0}{2}{3}";
        }
        else if (operand.Type == PlcOperandType.Timer || operand.Type == PlcOperandType.Counter)
        {
            // Timers and counters print only the operand text and the byte number, with no raw
            // type.
            format_ = "{0}{3}";
        }
        else
        {
            format_ = "{0}{2}{3}";
        }
        // The short form removes the leading "{0}{1}." block prefix, leaving only the part inside
        // the data block.
        if (this.operand.Type == PlcOperandType.DataBlock && format == PlcAddressFormat.Short)
            format_ = format_.Substring("{0}{1}.".Length);

        // A missing operand number (-1) prints as 1, but only the data block formats contain {1}.
        int operandNumber = operand.Number == -1 ? 1 : operand.Number;
        // A missing bit prints as 0; only the bit formats use {4}.
        int bitNumber = this.bitNumber == -1 ? 0 : this.bitNumber;
        string operandString = PlcOperandTypes.GetString(operand.Type, standard);
        string rawTypeString = PlcRawTypes.GetString(rawType);

        return StringExtensions.FormatInvariant(format_, new object[] { operandString, operandNumber, rawTypeString, byteNumber, bitNumber });
    }


    #region Privates

    /// <summary>
    /// Creates an instance of <see cref="PlcAddress"/> class from the
    /// specified <see cref="GroupCollection"/>.
    /// </summary>
    [DebuggerStepThrough]
    static PlcAddress Create(GroupCollection groups, PlcOperandStandard standard)
    {
        PlcAddress result = new();

        //operand
        PlcOperandType operandType = PlcOperandTypes.GetType(groups[OperandRegex.SeparatorPattern].Value, standard);
        // The operand number is optional in the text and stays -1 when its group is empty.
        int operandNumber = -1;
        string operandNumberString = groups[OperandRegex.PrefixPattern].Value;
        if (!string.IsNullOrEmpty(operandNumberString))
            operandNumber = int.Parse(operandNumberString);
        // Returning null is how Create rejects a value; Parse turns it into FormatException and
        // TryParse into false.
        if (operandNumber > MaxOperandNumber) return null;

        if (operandType == PlcOperandType.DataBlock)
        {
            // A data block without a number cannot be addressed.
            if (operandNumber < 0) return null;
            result.operand = PlcOperand.DataBlock(operandNumber);
        }
        else
        {
            result.operand = PlcOperand.Of(operandType);
        }


        //rawType
        string rawTypeString = groups[OperandRegex.SuffixPattern].Value;
        // When no raw type is written, timers and counters default to Byte and every other operand
        // defaults to Bit.
        if (string.IsNullOrEmpty(rawTypeString))
        {
            if (operandType == PlcOperandType.Timer || operandType == PlcOperandType.Counter)
                result.rawType = PlcRawType.Byte;
            else
                result.rawType = PlcRawType.Bit;
        }
        else
        {
            result.rawType = PlcRawTypes.GetRawType(rawTypeString);
        }


        //byteNumber
        string byteNumberString = groups[OperandRegex.ArgumentPattern].Value;
        int byteNumber = -1;
        if (!string.IsNullOrEmpty(byteNumberString))
            byteNumber = int.Parse(byteNumberString);
        // Byte numbers above 65535 are rejected here instead of throwing.
        if (byteNumber > MaxByteNumber) return null;
        result.byteNumber = byteNumber;


        //bitNumber
        string bitNumberString = groups[OperandRegex.EndPattern].Value;
        int bitNumber = -1;
        if (!string.IsNullOrEmpty(bitNumberString))
            bitNumber = int.Parse(bitNumberString);
        // A written bit above 7 is rejected.
        if (bitNumber > MaxBitNumber) return null;
        // A Bit raw type, whether written or defaulted, needs an explicit bit number.
        if (result.rawType == PlcRawType.Bit && bitNumber < 0) return null;
        result.bitNumber = bitNumber;


        // Rebuilding through the subclass constructors runs their argument checks too. For any
        // other raw type, the base instance filled in above is returned.
        if (result.rawType == PlcRawType.Bit)
            result = new PlcBitAddress(result.operand, result.byteNumber, result.bitNumber);
        else if (result.rawType == PlcRawType.Byte)
            result = new PlcByteAddress(result.operand, result.byteNumber);
        else if (result.rawType == PlcRawType.Word)
            result = new PlcWordAddress(result.operand, result.byteNumber);
        else if (result.rawType == PlcRawType.DWord)
            result = new PlcDWordAddress(result.operand, result.byteNumber);

        return result;
    }

    #endregion


    /// <summary>
    /// 表示操作数编号的最小值
    /// </summary>
    public const int MinOperandNumber = 0;

    /// <summary>
    /// 表示操作数编号的最大值,65535.
    /// </summary>
    public const int MaxOperandNumber = 65535;

    /// <summary>
    /// 表示字节编号的最小值
    /// </summary>
    public const int MinByteNumber = 0;

    /// <summary>
    /// 表示字节编号的最大值
    /// </summary>
    public const int MaxByteNumber = 65535;

    /// <summary>
    /// 表示位编号的最小值
    /// </summary>
    public const int MinBitNumber = 0;

    /// <summary>
    /// 表示位编号的最大值
    /// </summary>
    public const int MaxBitNumber = 7;

    /// <summary>
    /// -1 when the address has no bit part; otherwise 0..7.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    int bitNumber;

    /// <summary>
    /// 0..65535 when set through the constructors or Offset.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    int byteNumber;

    /// <summary>
    /// For data blocks this carries the block number; for other operands it is selected by type
    /// alone.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    PlcOperand operand;

    /// <summary>
    /// Empty unless the address came from Parse or TryParse.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    string originalString;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    PlcRawType rawType;

    /// <summary>
    /// Set only by Parse and TryParse; otherwise it stays at the enum's default value.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    PlcOperandStandard operandStandard;


    /// <summary>
    /// 获取此地址的位编号。
    /// </summary>
    public int BitNumber => bitNumber;


    /// <summary>
    /// 获取此地址的字节编号。
    /// </summary>
    public int ByteNumber => byteNumber;


    /// <summary>
    /// Gets an <see cref="PlcOperand"/> instance associated with this address.
    /// </summary>
    public PlcOperand Operand => operand;


    /// <summary>
    /// Gets the operand number of this address.
    /// </summary>
    public int OperandNumber => operand.Number;


    /// <summary>
    /// Gets the operand type of this address.
    /// </summary>
    public PlcOperandType OperandType => operand.Type;


    /// <summary>
    /// Gets the original string that this address parsed from; otherwise an empty string.
    /// </summary>
    public string OriginalString => originalString;


    /// <summary>
    /// Gets the raw type of this address.
    /// </summary>
    public PlcRawType RawType => rawType;


    /// <summary>
    /// Gets the operand standard of this address.
    /// </summary>
    public PlcOperandStandard Standard => operandStandard;
}
