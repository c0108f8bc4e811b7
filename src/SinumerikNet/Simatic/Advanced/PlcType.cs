using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Simatic.Advanced;

/// <summary>
/// Provides information on a PLC type.
/// </summary>
/// <threadsafety static="true" instance="false" />
public abstract class PlcType : IPlcSymbol, IPlcEntity, IPlcRelocatable<PlcType>, IPlcRelocatable
{
  /// <summary>
  /// The maximum length of a one-dimensional PLC array.
  /// </summary>
  public const int MaxLength = 65535;

  /// <summary>
  /// The minimum length of a one-dimensional PLC array.
  /// </summary>
  public const int MinLength = 0;

  /// <summary>
  /// Null when the identity gives no position, as with a name or a user-defined type operand; such
  /// types stay relative until MakeAbsoluteType.
  /// </summary>
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private PlcAddress address;

  /// <summary>
  /// Holds every constructed type, keyed by its definition. Nothing in this class removes entries,
  /// so instances live as long as the process.
  /// </summary>
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private static HybridDictionary cache = new HybridDictionary();

  /// <summary>
  /// Guards the cache, which all threads share; the instance fields have no such guard.
  /// </summary>
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private static object cacheSyncRoot = new object();

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private string description;

  /// <summary>
  /// For arrays, the start of the last element; for structures, the end of the last member;
  /// otherwise the same reference as address.
  /// </summary>
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private PlcAddress endAddress;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private PlcTypeDefinition info;

  /// <summary>
  /// Must match the raw type of any address passed to Relocate.
  /// </summary>
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private PlcRawType rawType;

  /// <summary>
  /// Set only by MakeAbsoluteType, on the type it returns; Relocate uses it to rebuild from the
  /// relative definition.
  /// </summary>
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private PlcType relativeType;

  /// <summary>
  /// Bytes; for Bool arrays, rounded up to whole groups of eight.
  /// </summary>
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private int size;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private int sizeInBits;

  /// <summary>
  /// Builds the type from a definition and registers it in the shared cache as the last step, so a
  /// constructor that throws part way leaves nothing cached. A structure's member types must
  /// already exist, because their sizes and addresses are read here. Every type code other than
  /// Object goes through GetSize, so Void always throws here.
  /// </summary>
  internal PlcType(PlcTypeDefinition info)
  {
    ArgumentGuard.NotNull(info, StringTable.GetString(-305636468), false);

    this.info = info;

    PlcAddress address = this.info.Identity as PlcAddress;
    PlcOperand operand = this.info.Identity as PlcOperand;

    // An address identity sets the raw type itself, so a Bool described at a byte address has the
    // Byte raw type. Relocate later compares against this value.
    if (address == null)
    {
      this.rawType = GetRawType(this.info.TypeCode);

      if (operand != null)
      {
        // A user-defined type operand gives no address, leaving the type relative until
        // MakeAbsoluteType.
        if (operand.Type != PlcOperandType.UserDefinedType)
        {
          // Other operands are addressed from their first byte, or from bit 0 of it for Bool.
          if (this.rawType == PlcRawType.Bit)
          {
            address = new PlcBitAddress(operand, 0, 0);
          }
          else if (this.rawType == PlcRawType.Byte)
          {
            address = new PlcByteAddress(operand, 0);
          }
          else if (this.rawType == PlcRawType.Word)
          {
            address = new PlcWordAddress(operand, 0);
          }
          else if (this.rawType == PlcRawType.DWord)
          {
            address = new PlcDWordAddress(operand, 0);
          }
        }
      }
    }
    else
    {
      this.rawType = address.RawType;
    }

    this.address = address;
    // Scalars keep this value; arrays and structures replace it below.
    this.endAddress = this.address;

    int itemBitSize;
    int itemSize = 0;
    itemBitSize = 0;

    if (this.info.TypeCode == PlcTypeCode.Object)
    {
      // Despite the names, itemSize holds the bit count and itemBitSize the byte count on both
      // branches. The scalar and array formulas below depend on this pairing. A structure's sizes
      // are the plain sums over its members; Layout does not enter them.
      itemSize = this.info.Members.Sum(member => member.Type.sizeInBits);
      itemBitSize = this.info.Members.Sum(member => member.Type.size);
    }
    else
    {
      PlcTypeCode itemTypeCode = this.info.TypeCode;

      // Bits first, bytes second, matching the pairing above; for LInt this gives itemSize 64 and
      // itemBitSize 8.
      itemSize = GetSize(itemTypeCode, false);
      itemBitSize = GetSize(itemTypeCode, true);
    }

    // Length -1 marks a scalar; 0 and above are array lengths.
    if (this.info.Length == -1)
    {
      this.size = itemBitSize;
      this.sizeInBits = itemSize;

      if (this.info.TypeCode == PlcTypeCode.Object)
      {
        IPlcMemberInfo[] members = this.info.Members;

        if (members.Length > 0)
        {
          // A structure spans from the start of its first member to the end of its last, taken by
          // array position. A member without an address leaves the operand-derived value in place,
          // and an empty member list keeps it entirely.
          this.address = members[0].Type.address ?? this.address;
          this.endAddress = members[members.Length - 1].Type.endAddress ?? this.endAddress;
        }
      }
    }
    else
    {
      if (this.info.TypeCode == PlcTypeCode.Bool)
      {
        // Bool arrays are sized in whole bytes of eight flags. Length 10 gives Ceiling(1.25) = 2
        // units of the per-item byte count, while SizeInBits stays exactly 10 times the per-item
        // bits.
        this.size = itemBitSize * (int)Math.Ceiling(this.info.Length / 8.0);
        this.sizeInBits = itemSize * this.info.Length;
      }
      else
      {
        // For an LInt array of Length 4 this gives 4 × 8 = 32 bytes and, below, 256 bits.
        this.size = itemBitSize * this.info.Length;

        if (this.info.TypeCode == PlcTypeCode.String)
        {
          // Strings carry two extra bytes beyond their characters. The same two are added to the
          // end address below, so both must change together.
          this.size += 2;
        }

        // SizeInBits is derived from bytes here, so for every non-Bool array it is a multiple of
        // eight.
        this.sizeInBits = this.size * 8;
      }
    }

    // Only arrays with a known start get a computed end. Scalars keep endAddress equal to address,
    // and structures keep the value set above.
    if (this.address != null && this.info.Length != -1)
    {
      // Despite its name, this starts as the index of the last element. Length 4 gives 3, and
      // Length 0 stays 0, so an empty array ends where it starts.
      int byteOffset = this.info.Length;

      if (byteOffset > 0)
      {
        byteOffset--;
      }

      if (this.info.TypeCode == PlcTypeCode.String)
      {
        byteOffset += 2;
      }

      if (this.rawType == PlcRawType.Bit)
      {
        // Bit-addressed arrays advance through the third Offset argument, the bit position. The
        // last of 10 flags lies 9 per-item bit counts past the start.
        this.endAddress = this.address.Offset(0, 0, byteOffset * itemSize);
      }
      else
      {
        // Other arrays advance in bytes. An LInt array of Length 4 at byte 0 ends at byte 3 × 8 =
        // 24, the start of its last element rather than its last byte. A string of Length 10 ends
        // 9 + 2 = 11 per-item bytes past the start.
        this.endAddress = this.address.Offset(0, byteOffset * itemBitSize);
      }
    }

    // HybridDictionary is not synchronized, so every access goes through cacheSyncRoot. Add throws
    // on a key already present, so a second instance with an equal definition cannot be
    // registered. Of avoids this by looking up and creating under one lock, which this lock
    // re-enters on the same thread.
    lock (PlcType.cacheSyncRoot)
    {
      PlcType.cache.Add(this.info, this);
    }
  }

  /// <summary>
  /// Gets the address that locates the entity described by this
  /// <see cref="PlcType" /> instance.
  /// </summary>
  /// <value>
  /// The address that locates the entity described by this
  /// <see cref="PlcType" /> instance.
  /// </value>
  public PlcAddress Address
  {
    get
    {
      return this.address;
    }
  }

  /// <summary>
  /// Gets a suitable default value for the base CLR type associated
  /// with this <see cref="PlcType" /> instance.
  /// </summary>
  /// <value>
  /// A suitable default value for the base CLR type associated with
  /// this <see cref="PlcType" /> instance.
  /// </value>
  [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification = "")]
  public virtual object DefaultValue
  {
    get
    {
      // Arrays are created with Length elements; other types need a public parameterless
      // constructor. Exceptions from Activator surface from this getter.
      if (this.IsArray)
      {
        return Activator.CreateInstance(this.FrameworkType, new object[] { this.Length });
      }
      else
      {
        return Activator.CreateInstance(this.FrameworkType);
      }
    }
  }

  /// <summary>
  /// Gets or sets an additional descriptive text.
  /// </summary>
  /// <value>
  /// An additional descriptive text.
  /// </value>
  public string Description
  {
    get
    {
      return this.description;
    }
    set
    {
      this.description = value;
    }
  }

  /// <summary>
  /// Gets the last address that the entity described by this
  /// <see cref="PlcType" /> instance is being mapped to.
  /// </summary>
  /// <value>
  /// The last address that the entity described by this
  /// <see cref="PlcType" /> instance is being mapped to.
  /// </value>
  public PlcAddress EndAddress
  {
    get
    {
      return this.endAddress;
    }
  }

  /// <summary>
  /// Gets the CLR type that corresponds to this <see cref="PlcType" />
  /// instance.
  /// </summary>
  /// <value>
  /// The CLR type that corresponds to this <see cref="PlcType" />
  /// instance.
  /// </value>
  public Type FrameworkType
  {
    get
    {
      return this.info.FrameworkType;
    }
  }

  /// <summary>
  /// Gets a value indicating whether this <see cref="PlcType" />
  /// instance has an underlying element type.
  /// </summary>
  public bool HasElementType
  {
    get
    {
      // A zero-length array has no element type, so GetElementType returns null for it.
      return this.IsArray && (this.info.Length > 0);
    }
  }

  /// <summary>
  /// Gets the identity of the entity described by this
  /// <see cref="PlcType" /> instance.
  /// </summary>
  /// <value>
  /// The identity of the entity described by this <see cref="PlcType" />
  /// instance.
  /// </value>
  public PlcIdentity Identity
  {
    get
    {
      return this.info.Identity;
    }
  }

  /// <summary>
  /// Gets a value indicating whether this <see cref="PlcType" />
  /// instance provides absolute addressing information.
  /// </summary>
  public bool IsAbsolute
  {
    get
    {
      bool isAnchored = false;

      if (this.address != null)
      {
        // An address anchors the type. Without one, only a data block operand does, since
        // CreateAddress can then start at its first byte.
        isAnchored = true;
      }
      else
      {
        PlcOperand operand = this.info.Identity as PlcOperand;

        if (operand != null)
        {
          isAnchored = (operand.Type == PlcOperandType.DataBlock);
        }
      }

      // Member types are checked recursively. An empty member list counts as instantiable, so
      // scalars and plain arrays depend on anchoring alone.
      bool isInstantiable = (from member in this.info.Members where !member.Type.IsAbsolute select member).Any() == false;

      // A structure needs no address of its own. It is absolute once all its members are,
      // including when it has none.
      if (this.TypeCode == PlcTypeCode.Object)
      {
        return isInstantiable;
      }

      return isAnchored && isInstantiable;
    }
  }

  /// <summary>
  /// Gets a value indicating whether this <see cref="PlcType" />
  /// instance describes an array.
  /// </summary>
  public bool IsArray
  {
    get
    {
      // Taken from the CLR type, not from Length.
      return this.info.FrameworkType.IsArray;
    }
  }

  /// <summary>
  /// Gets a value indicating whether this <see cref="PlcType" />
  /// instance describes a class, which include class types and delegate
  /// types.
  /// </summary>
  public bool IsClass
  {
    get
    {
      return this.info.FrameworkType.IsClass;
    }
  }

  /// <summary>
  /// Gets the memory layout of the entity described by this
  /// <see cref="PlcType" /> instance.
  /// </summary>
  /// <value>
  /// The memory layout of the entity described by this
  /// <see cref="PlcType" /> instance.
  /// </value>
  public PlcTypeLayout Layout
  {
    get
    {
      return this.info.Layout;
    }
  }

  /// <summary>
  /// Gets the length of the PLC array described by this
  /// <see cref="PlcType" /> instance.
  /// </summary>
  /// <value>
  /// The length of the PLC array described by this <see cref="PlcType" />
  /// instance. For scalar types, this is -1.
  /// </value>
  public int Length
  {
    get
    {
      return this.info.Length;
    }
  }

  /// <summary>
  /// Gets the members of the PLC structure described by this
  /// <see cref="PlcType" /> instance.
  /// </summary>
  /// <value>
  /// The members of the PLC structure described by this
  /// <see cref="PlcType" /> instance.
  /// </value>
  public IPlcMemberInfo[] Members
  {
    get
    {
      return this.info.Members;
    }
  }

  /// <summary>
  /// Gets the name of the entity described by this <see cref="PlcType" />
  /// instance.
  /// </summary>
  /// <value>
  /// The name of the entity described by this <see cref="PlcType" />
  /// instance.
  /// </value>
  public PlcName Name
  {
    get
    {
      return this.info.Name;
    }
  }

  /// <summary>
  /// Gets the relative PLC type from which this <see cref="PlcType" />
  /// instance is derived.
  /// </summary>
  /// <value>
  /// The relative PLC type from which this <see cref="PlcType" />
  /// instance is derived.
  /// </value>
  public PlcType RelativeType
  {
    get
    {
      return this.relativeType;
    }
  }

  /// <summary>
  /// Gets the size of the entity described by this <see cref="PlcType" />
  /// instance in bytes.
  /// </summary>
  /// <value>
  /// The size of the entity described by this <see cref="PlcType" />
  /// instance in bytes.
  /// </value>
  public int Size
  {
    get
    {
      return this.size;
    }
  }

  /// <summary>
  /// Gets the size of the entity described by this <see cref="PlcType" />
  /// instance in bits.
  /// </summary>
  /// <value>
  /// The size of the entity described by this <see cref="PlcType" />
  /// instance in bits.
  /// </value>
  public int SizeInBits
  {
    get
    {
      return this.sizeInBits;
    }
  }

  PlcType IPlcEntity.Type
  {
    get
    {
      return this;
    }
  }

  /// <summary>
  /// Gets the type code that corresponds to this <see cref="PlcType" />
  /// instance.
  /// </summary>
  /// <value>
  /// The type code that corresponds to this <see cref="PlcType" />
  /// instance.
  /// </value>
  public PlcTypeCode TypeCode
  {
    get
    {
      return this.info.TypeCode;
    }
  }

  /// <summary>
  /// Gets the raw PLC data type for the current PLC data type code.
  /// </summary>
  /// <param name="typeCode">
  /// A <see cref="PlcTypeCode" /> value.
  /// </param>
  /// <returns>
  /// The raw PLC data type for <paramref name="typeCode" />.
  /// </returns>
  /// <exception cref="ArgumentException">
  /// <paramref name="typeCode" /> is not valid.
  /// </exception>
  public static PlcRawType GetRawType(PlcTypeCode typeCode)
  {
    // The raw type is the addressing width, not the value size. DateTime, DateTimeLong, String and
    // Object are byte-addressed, and the 8-byte LInt, LWord, LReal and Double are
    // double-word-addressed. Void and any unlisted code throw.
    if (typeCode == PlcTypeCode.Bool)
    {
      return PlcRawType.Bit;
    }
    else if ((typeCode == PlcTypeCode.Byte) ||
             (typeCode == PlcTypeCode.Char) ||
             (typeCode == PlcTypeCode.DateTime) ||
             (typeCode == PlcTypeCode.DateTimeLong) ||
             (typeCode == PlcTypeCode.String) ||
             (typeCode == PlcTypeCode.Object))
    {
      return PlcRawType.Byte;
    }
    else if ((typeCode == PlcTypeCode.Int) ||
             (typeCode == PlcTypeCode.Word) ||
             (typeCode == PlcTypeCode.Date) ||
             (typeCode == PlcTypeCode.S5Time))
    {
      return PlcRawType.Word;
    }
    else if ((typeCode == PlcTypeCode.DInt) ||
             (typeCode == PlcTypeCode.DWord) ||
             (typeCode == PlcTypeCode.LInt) ||
             (typeCode == PlcTypeCode.LWord) ||
             (typeCode == PlcTypeCode.Real) ||
             (typeCode == PlcTypeCode.LReal) ||
             (typeCode == PlcTypeCode.Double) ||
             (typeCode == PlcTypeCode.Time) ||
             (typeCode == PlcTypeCode.TimeOfDay))
    {
      return PlcRawType.DWord;
    }
    else
    {
      throw new ArgumentException(LocalizedStrings.LocalizedText11);
    }
  }

  /// <summary>
  /// Gets the raw PLC data type that would best describe the specified
  /// CLR type.
  /// </summary>
  /// <param name="type">
  /// A <see cref="Type" /> instance.
  /// </param>
  /// <returns>
  /// The raw PLC data type for <paramref name="type" />.
  /// </returns>
  /// <exception cref="ArgumentException">
  /// <paramref name="type" /> does not describe a PLC data type.
  /// </exception>
  /// <exception cref="ArgumentNullException">
  /// <paramref name="type" /> is <see langword="null" />
  /// </exception>
  public static PlcRawType GetRawType(Type type)
  {
    ArgumentGuard.NotNull(type, StringTable.GetString(-305632620), false);

    // For an array CLR type this is the element's raw type.
    return GetRawType(PlcType.GetTypeCode(type));
  }

  /// <summary>
  /// Gets the size in bytes of the specified raw PLC data type.
  /// </summary>
  /// <param name="rawType">
  /// A <see cref="PlcRawType" /> value.
  /// </param>
  /// <returns>
  /// The size of <paramref name="rawType" /> in bytes.
  /// </returns>
  public static int GetSize(PlcRawType rawType)
  {
    return GetSize(rawType, true);
  }

  /// <summary>
  /// Gets the size in bytes or bits of the specified raw PLC data type.
  /// </summary>
  /// <param name="rawType">
  /// A <see cref="PlcRawType" /> value.
  /// </param>
  /// <param name="inBytes">
  /// <see langword="true" /> to denote the size in bytes;
  /// <see langword="false" /> to denote the size in bits.
  /// </param>
  /// <returns>
  /// The size of <paramref name="rawType" /> in bytes or bits.
  /// </returns>
  public static int GetSize(PlcRawType rawType, bool inBytes)
  {
    return PlcRawTypes.GetSize(rawType, inBytes);
  }

  /// <summary>
  /// Gets the size in bytes of the specified PLC data type code.
  /// </summary>
  /// <param name="typeCode">
  /// A <see cref="PlcTypeCode" /> value.
  /// </param>
  /// <returns>
  /// The size of <paramref name="typeCode" /> in bytes.
  /// </returns>
  public static int GetSize(PlcTypeCode typeCode)
  {
    return GetSize(typeCode, true);
  }

  /// <summary>
  /// Gets the size in bytes or bits of the specified PLC data type code.
  /// </summary>
  /// <param name="typeCode">
  /// A <see cref="PlcTypeCode" /> value.
  /// </param>
  /// <param name="inBytes">
  /// <see langword="true" /> to denote the size in bytes;
  /// <see langword="false" /> to denote the size in bits.
  /// </param>
  /// <returns>
  /// The size of <paramref name="typeCode" /> in bytes or bits.
  /// </returns>
  public static int GetSize(PlcTypeCode typeCode, bool inBytes)
  {
    // These codes map to raw types narrower than their values, so their sizes are given here.
    // DateTime is 8 bytes though byte-addressed, DateTimeLong is 12, and the 64-bit codes are 8
    // though double-word-addressed.
    if (typeCode == PlcTypeCode.DateTime)
    {
      if (inBytes)
      {
        return 8;
      }
      else
      {
        return 64;
      }
    }
    else if (typeCode == PlcTypeCode.DateTimeLong)
    {
      if (inBytes)
      {
        return 12;
      }
      else
      {
        return 96;
      }
    }
    else if (typeCode == PlcTypeCode.LInt || typeCode == PlcTypeCode.LWord || typeCode == PlcTypeCode.LReal || typeCode == PlcTypeCode.Double)
    {
      return inBytes ? 8 : 64;
    }
    else
    {
      // All other codes take the raw type's size. For Object that is the size of one
      // byte-addressed unit, not a structure's size, which is why the constructor sums members
      // instead.
      return GetSize(GetRawType(typeCode), inBytes);
    }
  }

  /// <summary>
  /// Gets the size in bytes of the specified CLR type.
  /// </summary>
  /// <param name="type">
  /// A <see cref="Type" /> instance.
  /// </param>
  /// <returns>
  /// The size of <paramref name="type" /> in bytes.
  /// </returns>
  /// <exception cref="ArgumentException">
  /// <paramref name="type" /> does not describe a PLC data type.
  /// </exception>
  /// <exception cref="ArgumentNullException">
  /// <paramref name="type" /> is <see langword="null" />.
  /// </exception>
  public static int GetSize(Type type)
  {
    return GetSize(type, true);
  }

  /// <summary>
  /// Gets the size in bytes or bits of the specified CLR type.
  /// </summary>
  /// <param name="type">
  /// A <see cref="Type" /> instance.
  /// </param>
  /// <param name="inBytes">
  /// <see langword="true" /> to denote the size in bytes;
  /// <see langword="false" /> to denote the size in bits.
  /// </param>
  /// <returns>
  /// The size of <paramref name="type" /> in bytes or bits.
  /// </returns>
  /// <exception cref="ArgumentException">
  /// <paramref name="type" /> does not describe a PLC data type.
  /// </exception>
  /// <exception cref="ArgumentNullException">
  /// <paramref name="type" /> is <see langword="null" />.
  /// </exception>
  public static int GetSize(Type type, bool inBytes)
  {
    ArgumentGuard.NotNull(type, StringTable.GetString(-305632620), false);

    // An array CLR type is reduced to its element code, so this returns the element's size, not
    // the array's.
    return GetSize(PlcType.GetTypeCode(type), inBytes);
  }

  /// <summary>
  /// Gets the raw PLC data types that can represent the specified PLC
  /// data type code.
  /// </summary>
  /// <param name="typeCode">
  /// A <see cref="PlcTypeCode" /> value.
  /// </param>
  /// <returns>
  /// The raw PLC data types that can represent <paramref name="typeCode" />.
  /// </returns>
  /// <exception cref="ArgumentException">
  /// <paramref name="typeCode" /> is not valid.
  /// </exception>
  public static PlcRawType[] GetSupportedRawTypes(PlcTypeCode typeCode)
  {
    int supportedRawTypeCount = 0;
    PlcRawType[] supportedRawTypes = new PlcRawType[0];

    // Void yields an empty array instead of throwing; any other code without a raw type throws
    // from GetSize.
    if (typeCode != PlcTypeCode.Void)
    {
      int itemBitSize = GetSize(typeCode, false);

      foreach (PlcRawType rawType in Enum.GetValues(typeof(PlcRawType)))
      {
        // A raw type fits when it is no wider than the code's bit size, the same test as
        // IsSupported.
        if (GetSize(rawType, false) <= itemBitSize)
        {
          supportedRawTypeCount++;
        }
      }

      if (supportedRawTypeCount > 0)
      {
        supportedRawTypes = new PlcRawType[supportedRawTypeCount];
        // This copies the first N values in declaration order rather than the N that passed the
        // test. It therefore relies on PlcRawType declaring its values from smallest to largest;
        // with that order, the count selects exactly the fitting prefix.
        Array.Copy(Enum.GetValues(typeof(PlcRawType)), supportedRawTypes, supportedRawTypes.Length);
      }
    }

    return supportedRawTypes;
  }

  /// <summary>
  /// Gets the raw PLC data types that can represent the specified CLR type.
  /// </summary>
  /// <param name="type">
  /// A <see cref="Type" /> instance.
  /// </param>
  /// <returns>
  /// The raw PLC data types that can represent <paramref name="type" />.
  /// </returns>
  /// <exception cref="ArgumentException">
  /// <paramref name="type" /> does not describe a PLC data type.
  /// </exception>
  /// <exception cref="ArgumentNullException">
  /// <paramref name="type" /> is <see langword="null" />.
  /// </exception>
  public static PlcRawType[] GetSupportedRawTypes(Type type)
  {
    ArgumentGuard.NotNull(type, StringTable.GetString(-305632620), false);

    // For an array CLR type this answers for the element code.
    return PlcType.GetSupportedRawTypes(GetTypeCode(type));
  }

  /// <summary>
  /// Gets the CLR type that corresponds to the specified PLC data type
  /// code.
  /// </summary>
  /// <param name="typeCode">
  /// A <see cref="PlcTypeCode" /> value.
  /// </param>
  /// <returns>
  /// The CLR type that corresponds to <paramref name="typeCode" />.
  /// </returns>
  /// <exception cref="ArgumentException">
  /// <paramref name="typeCode" /> is not valid.
  /// </exception>
  public static Type GetType(PlcTypeCode typeCode)
  {
    // Void maps to typeof(void) here, although GetRawType and GetSize reject it.
    if (typeCode == PlcTypeCode.Void)
    {
      return typeof(void);
    }
    else if (typeCode == PlcTypeCode.Bool)
    {
      return typeof(bool);
    }
    else if (typeCode == PlcTypeCode.Byte)
    {
      return typeof(byte);
    }
    else if (typeCode == PlcTypeCode.Char)
    {
      return typeof(char);
    }
    else if (typeCode == PlcTypeCode.Int)
    {
      return typeof(Int16);
    }
    else if (typeCode == PlcTypeCode.Word)
    {
      return typeof(UInt16);
    }
    else if (typeCode == PlcTypeCode.DInt)
    {
      return typeof(Int32);
    }
    else if (typeCode == PlcTypeCode.DWord)
    {
      return typeof(UInt32);
    }
    else if (typeCode == PlcTypeCode.LInt)
    {
      return typeof(Int64);
    }
    else if (typeCode == PlcTypeCode.LWord)
    {
      return typeof(UInt64);
    }
    else if (typeCode == PlcTypeCode.Real)
    {
      return typeof(Single);
    }
    else if (typeCode == PlcTypeCode.LReal || typeCode == PlcTypeCode.Double)
    {
      return typeof(Double);
    }
    else if (typeCode == PlcTypeCode.Time || typeCode == PlcTypeCode.TimeOfDay || typeCode == PlcTypeCode.S5Time)
    {
      return typeof(TimeSpan);
    }
    else if (typeCode == PlcTypeCode.Date || typeCode == PlcTypeCode.DateTime || typeCode == PlcTypeCode.DateTimeLong)
    {
      return typeof(DateTime);
    }
    else if (typeCode == PlcTypeCode.String)
    {
      return typeof(String);
    }
    else if (typeCode == PlcTypeCode.Object)
    {
      return typeof(PlcObject);
    }
    else
    {
      throw new ArgumentException(LocalizedStrings.LocalizedText11);
    }
  }

  /// <summary>
  /// Gets the PLC data type code that would best describe the specified
  /// CLR type.
  /// </summary>
  /// <param name="type">
  /// A <see cref="Type" /> instance.
  /// </param>
  /// <returns>
  /// The PLC data type code for <paramref name="type" />.
  /// </returns>
  /// <exception cref="ArgumentException">
  /// <paramref name="type" /> does not describe a PLC data type.
  /// </exception>
  /// <exception cref="ArgumentNullException">
  /// <paramref name="type" /> is <see langword="null" />
  /// </exception>
  public static PlcTypeCode GetTypeCode(Type type)
  {
    ArgumentGuard.NotNull(type, StringTable.GetString(-305632620), false);

    // An array CLR type maps to its element's code only for the primitive types listed here.
    // Arrays of TimeSpan, DateTime, string or structures fall through and throw.
    if (type == typeof(bool) || type == typeof(bool[]))
    {
      return PlcTypeCode.Bool;
    }
    else if (type == typeof(byte) || type == typeof(byte[]))
    {
      return PlcTypeCode.Byte;
    }
    else if (type == typeof(char) || type == typeof(char[]))
    {
      return PlcTypeCode.Char;
    }
    else if (type == typeof(Int16) || type == typeof(Int16[]))
    {
      return PlcTypeCode.Int;
    }
    else if (type == typeof(UInt16) || (type == typeof(UInt16[])))
    {
      return PlcTypeCode.Word;
    }
    else if (type == typeof(Int32) || type == typeof(Int32[]))
    {
      return PlcTypeCode.DInt;
    }
    else if (type == typeof(UInt32) || type == typeof(UInt32[]))
    {
      return PlcTypeCode.DWord;
    }
    else if (type == typeof(Int64) || type == typeof(Int64[]))
    {
      return PlcTypeCode.LInt;
    }
    else if (type == typeof(UInt64) || type == typeof(UInt64[]))
    {
      return PlcTypeCode.LWord;
    }
    else if (type == typeof(Single) || type == typeof(Single[]))
    {
      return PlcTypeCode.Real;
    }
    else if (type == typeof(Double) || type == typeof(Double[]))
    {
      // Double maps to the Double code, never to LReal, though both map back to Double in GetType.
      return PlcTypeCode.Double;
    }
    else if (type == typeof(TimeSpan))
    {
      // TimeSpan always maps to TimeOfDay and DateTime to DateTime. Time, S5Time, Date and
      // DateTimeLong are thus not reachable from a CLR type, and GetType followed by GetTypeCode
      // does not round-trip for them.
      return PlcTypeCode.TimeOfDay;
    }
    else if (type == typeof(DateTime))
    {
      return PlcTypeCode.DateTime;
    }
    else if (type == typeof(String))
    {
      return PlcTypeCode.String;
    }
    else if (type.IsClass && type.IsSubclassOf(typeof(PlcObject)))
    {
      return PlcTypeCode.Object;
    }
    else
    {
      throw new ArgumentException(LocalizedStrings.LocalizedText6);
    }
  }

  /// <summary>
  /// Determines whether the specified PLC data type code can be described
  /// in terms of the raw PLC data type.
  /// </summary>
  /// <param name="typeCode">
  /// A <see cref="PlcTypeCode" /> value.
  /// </param>
  /// <param name="rawType">
  /// A <see cref="PlcRawType" /> value.
  /// </param>
  /// <returns>
  /// <see langword="true" /> if <paramref name="typeCode" /> can be
  /// described with <paramref name="rawType" />; otherwise,
  /// <see langword="false" />.
  /// </returns>
  /// <exception cref="ArgumentException">
  /// <paramref name="typeCode" /> if not valid.
  /// </exception>
  public static bool IsSupported(PlcTypeCode typeCode, PlcRawType rawType)
  {
    // LInt is 64 bits wide, so every raw type up to 64 bits can describe it.
    int itemBitSize = GetSize(typeCode, false);
    return GetSize(rawType, false) <= itemBitSize;
  }

  /// <summary>
  /// Determines whether the specified PLC data type code is supported for
  /// a PLC array.
  /// </summary>
  /// <param name="typeCode">
  /// A <see cref="PlcTypeCode" /> value.
  /// </param>
  /// <returns>
  /// <see langword="true" /> if <paramref name="typeCode" /> can be
  /// described with a PLC array; otherwise, <see langword="false" />.
  /// </returns>
  /// <exception cref="ArgumentException">
  /// <paramref name="typeCode" /> if not valid.
  /// </exception>
  public static bool IsSupportedArrayType(PlcTypeCode typeCode)
  {
    // Date, time, string and structure codes are excluded, so MakeArrayType rejects them.
    return (typeCode == PlcTypeCode.Bool) ||
           (typeCode == PlcTypeCode.Byte) ||
           (typeCode == PlcTypeCode.Char) ||
           (typeCode == PlcTypeCode.Word) ||
           (typeCode == PlcTypeCode.DWord) ||
           (typeCode == PlcTypeCode.LWord) ||
           (typeCode == PlcTypeCode.Int) ||
           (typeCode == PlcTypeCode.DInt) ||
           (typeCode == PlcTypeCode.LInt) ||
           (typeCode == PlcTypeCode.Real) ||
           (typeCode == PlcTypeCode.LReal) ||
           (typeCode == PlcTypeCode.Double);
  }

  /// <summary>
  /// Creates a new <see cref="IPlcEntity" /> instance that is described by
  /// this <see cref="PlcType" /> instance.
  /// </summary>
  /// <returns>
  /// A <see cref="IPlcEntity" /> instance that is described by this
  /// <see cref="PlcType" /> instance.
  /// </returns>
  /// <exception cref="NotSupportedException">
  /// Creating new <see cref="IPlcEntity" /> instances is not supported.
  /// </exception>
  public virtual IPlcEntity CreateEntity()
  {
    // Derived types that can build entities override this.
    throw new NotSupportedException(StringTable.GetString(-305636451));
  }

  /// <summary>
  /// Creates a new <see cref="IPlcValue" /> instance that is described by
  /// this <see cref="PlcType" /> instance.
  /// </summary>
  /// <returns>
  /// A <see cref="IPlcValue" /> instance that is described by this
  /// <see cref="PlcType" /> instance.
  /// </returns>
  /// <exception cref="InvalidOperationException">
  /// Create a value type is not supported.
  /// </exception>
  public IPlcValue CreateValue()
  {
    // A NotSupportedException from CreateEntity passes through unchanged; only a non-value entity
    // leads to the exception below.
    IPlcValue value = this.CreateEntity() as IPlcValue;

    if (value != null)
    {
      return value;
    }
    else
    {
      throw new InvalidOperationException(StringTable.GetString(-305637367));
    }
  }

  /// <summary>
  /// Determines whether the specified <see cref="Object" /> is equal
  /// to this <see cref="PlcType" /> instance.
  /// </summary>
  /// <param name="other">
  /// The <see cref="Object" /> to compare with this
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <returns>
  /// <see langword="true" /> if <paramref name="other" /> refers to the
  /// same PLC type; otherwise, <see langword="false" />.
  /// </returns>
  public override bool Equals(Object other)
  {
    // Any object that is not a PlcType, including null, compares unequal.
    return this.Equals(other as PlcType);
  }

  /// <summary>
  /// Determines whether the specified <see cref="PlcType" /> is equal
  /// to this <see cref="PlcType" /> instance.
  /// </summary>
  /// <param name="other">
  /// The <see cref="PlcType" /> to compare with this
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <returns>
  /// <see langword="true" /> if <paramref name="other" /> refers to the
  /// same PLC type; otherwise, <see langword="false" />.
  /// </returns>
  public bool Equals(PlcType other)
  {
    if (other == null)
    {
      return false;
    }

    // Equality and the hash code both come from the definition, the same key the cache uses. Equal
    // types obtained through Of are therefore one instance.
    return this.info.Equals(other.info);
  }

  /// <summary>
  /// Gets a <see cref="PlcType" /> that describes the specified element
  /// in the PLC array described by this <see cref="PlcType" /> instance.
  /// </summary>
  /// <param name="index">
  /// The element index in the PLC array.
  /// </param>
  /// <returns>
  /// A <see cref="PlcType" /> that describes the element at the specified
  /// index in the PLC array described by this <see cref="PlcType" />
  /// instance.
  /// </returns>
  [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
  public PlcType GetElementType(int index)
  {
    // Stays null for scalars and for arrays of Length 0.
    PlcType elementType = null;

    if (this.HasElementType)
    {
      // HasElementType guarantees a Length of at least 1, so the range is never empty.
      ArgumentGuard.InRange<int>(index, StringTable.GetString(-305631242), 0, this.info.Length - 1);
      PlcAddress elementAddress = null;

      // Without an address, every element shares the array's identity, so all indices give the
      // same scalar type.
      if (this.address == null)
      {
        return PlcType.Of(this.info.TypeCode, this.info.Identity);
      }
      else if (this.rawType == PlcRawType.Bit)
      {
        int byteOffset = GetSize(this.info.TypeCode, false);
        // Bool elements step by bits through the third Offset argument; index 10 lies 10 per-item
        // bit counts past the start.
        elementAddress = this.address.Offset(0, 0, byteOffset * index);
      }
      else
      {
        int byteOffset = GetSize(this.info.TypeCode, true);
        // Index 2 of an LInt array lies 2 × 8 = 16 bytes past the start.
        elementAddress = this.address.Offset(0, byteOffset * index);
      }

      elementType = PlcType.Of(this.info.TypeCode, (PlcIdentity)elementAddress);
    }

    return elementType;
  }

  /// <summary>
  /// Gets a hash code for the current <see cref="PlcType" /> instance.
  /// </summary>
  /// <returns>A hash code for the current <see cref="PlcType" /> instance.</returns>
  public override int GetHashCode()
  {
    return this.info.GetHashCode();
  }

  /// <summary>
  /// Makes the memory addresses of the relative PLC type represented by
  /// this <see cref="PlcType" /> instance absolute.
  /// </summary>
  /// <param name="identity">
  /// The identity to use for referencing.
  /// </param>
  /// <returns>
  /// A new <see cref="PlcType"/> instance with absolute addressing
  /// information if this <see cref="PlcType" /> instance is relative;
  /// otherwise, the current <see cref="PlcType" /> instance if it is
  /// already absolute.
  /// </returns>
  /// <exception cref="ArgumentNullException">
  /// <paramref name="identity" /> is <see langword="null" />.
  /// </exception>
  [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults")]
  public PlcType MakeAbsoluteType(PlcIdentity identity)
  {
    ArgumentGuard.NotNull(identity, StringTable.GetString(-305632145), false);

    PlcType absoluteType;

    // An absolute type is returned unchanged, and its RelativeType stays as it was.
    if (this.IsAbsolute)
    {
      absoluteType = this;
    }
    else
    {
      // Throws ArgumentException when identity is neither an address nor a data block operand. For
      // Object the address is byte-addressed.
      PlcAddress address = CreateAddress(identity, this.info.TypeCode);
      IEnumerable<IPlcMemberInfo> members = GetAbsoluteMembers(address, this.info.Layout, this.info.Members);
      // A name used as this type's identity is kept as the new name; otherwise the declared name
      // is used.
      PlcName name = this.info.Identity as PlcName ?? this.info.Name;
      absoluteType = PlcType.Of(this.info.TypeCode, this.info.FrameworkType, address, name, this.info.Length, this.info.Layout, members);

      // Of returns null when Create has no class for the type code.
      if (absoluteType != null)
      {
        // Of may hand back a cached instance, so this assignment is visible to every holder of
        // that instance. A later call with an equal result overwrites it.
        absoluteType.relativeType = this;
      }
    }

    return absoluteType;
  }

  /// <summary>
  /// Makes this <see cref="PlcType" /> instance an array type.
  /// </summary>
  /// <returns>
  /// A new array <see cref="PlcType" /> instance for this
  /// <see cref="PlcType" /> instance.
  /// </returns>
  /// <exception cref="NotSupportedException">
  /// This <see cref="PlcType" /> instance is already an array type.
  /// -or-
  /// This <see cref="PlcType" /> instance is not supported in arrays.
  /// </exception>
  public PlcType MakeArrayType()
  {
    // MinLength is 0, so this makes an empty array type.
    return this.MakeArrayType(PlcType.MinLength);
  }

  /// <summary>
  /// Makes this <see cref="PlcType" /> instance an array type.
  /// </summary>
  /// <param name="length">
  /// The length of the array.
  /// </param>
  /// <returns>
  /// A new array <see cref="PlcType" /> instance for this
  /// <see cref="PlcType" /> instance.
  /// </returns>
  /// <exception cref="NotSupportedException">
  /// This <see cref="PlcType" /> instance is already an array type.
  /// -or-
  /// This <see cref="PlcType" /> instance is not supported in arrays.
  /// </exception>
  public PlcType MakeArrayType(int length)
  {
    // Arrays of arrays are not supported.
    if (this.IsArray)
    {
      throw new NotSupportedException(StringTable.GetString(-305637261));
    }

    if (!PlcType.IsSupportedArrayType(this.TypeCode))
    {
      throw new NotSupportedException(StringTable.GetString(-305637282));
    }

    // The identity is kept, so an array made from an addressed scalar starts at the same address.
    return PlcType.Of(this.TypeCode, this.Identity, length);
  }

  /// <summary>
  /// Makes the memory address of the PLC type represented by this
  /// <see cref="PlcType" /> instance relative.
  /// </summary>
  /// <param name="operandNumber">
  /// The operand number for referencing.
  /// </param>
  /// <returns>
  /// A new <see cref="PlcType" /> instance with relative addressing
  /// information if this <see cref="PlcType" /> instance is absolute;
  /// otherwise, the current <see cref="PlcType" /> instance if it is
  /// relative.
  /// </returns>
  [SuppressMessage("Microsoft.Performance", "CA1809:AvoidExcessiveLocals")]
  public PlcType Relocate(int operandNumber)
  {
    // The byte and bit numbers default to 0.
    return this.Relocate(operandNumber, 0);
  }

  [SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes", Justification = "")]
  IPlcRelocatable IPlcRelocatable.Relocate(int operandNumber)
  {
    return this.Relocate(operandNumber);
  }

  /// <summary>
  /// Makes the memory address of the PLC type represented by this
  /// <see cref="PlcType" /> instance relative.
  /// </summary>
  /// <param name="operandNumber">
  /// The operand number for referencing.
  /// </param>
  /// <param name="byteNumber">
  /// The byte number for referencing.
  /// </param>
  /// <returns>
  /// A new <see cref="PlcType" /> instance with relative addressing
  /// information if this <see cref="PlcType" /> instance is absolute;
  /// otherwise, the current <see cref="PlcType" /> instance if it is
  /// relative.
  /// </returns>
  public PlcType Relocate(int operandNumber, int byteNumber)
  {
    return this.Relocate(operandNumber, byteNumber, 0);
  }

  [SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes", Justification = "")]
  IPlcRelocatable IPlcRelocatable.Relocate(int operandNumber, int byteNumber)
  {
    return this.Relocate(operandNumber, byteNumber);
  }

  /// <summary>
  /// Makes the memory address of the PLC type represented by this
  /// <see cref="PlcType" /> instance relative.
  /// </summary>
  /// <param name="operandNumber">
  /// The operand number for referencing.
  /// </param>
  /// <param name="byteNumber">
  /// The byte number for referencing.
  /// </param>
  /// <param name="bitNumber">
  /// The bit number for referencing.
  /// </param>
  /// <returns>
  /// A new <see cref="PlcType" /> instance with relative addressing
  /// information if this <see cref="PlcType" /> instance is absolute;
  /// otherwise, the current <see cref="PlcType" /> instance if it is
  /// relative.
  /// </returns>
  public PlcType Relocate(int operandNumber, int byteNumber, int bitNumber)
  {
    // Only absolute types have a start address to offset from; relative ones throw
    // InvalidOperationException.
    if (!this.IsAbsolute)
    {
      throw new InvalidOperationException(LocalizedStrings.LocalizedText3);
    }

    // The three numbers go to Offset against the current address; the one- and two-argument
    // overloads pass zero for the rest.
    PlcAddress address = this.address.Offset(operandNumber, byteNumber, bitNumber);
    return this.Relocate(address);
  }

  [SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes", Justification = "")]
  IPlcRelocatable IPlcRelocatable.Relocate(int operandNumber, int byteNumber, int bitNumber)
  {
    return this.Relocate(operandNumber, byteNumber, bitNumber);
  }

  /// <summary>
  /// Makes the memory address of the PLC type represented by this
  /// <see cref="PlcType" /> instance relative.
  /// </summary>
  /// <param name="address">
  /// The address for referencing.
  /// </param>
  /// <returns>
  /// A new <see cref="PlcType" /> instance with relative addressing
  /// information if this <see cref="PlcType" /> instance is absolute;
  /// otherwise, the current <see cref="PlcType" /> instance if it is
  /// relative.
  /// </returns>
  /// <exception cref="ArgumentException">
  /// <paramref name="address" /> has an invalid raw PLC type.
  /// </exception>
  /// <exception cref="ArgumentNullException">
  /// <paramref name="address" /> is <see langword="null" />.
  /// </exception>
  public PlcType Relocate(PlcAddress address)
  {
    ArgumentGuard.NotNull(address, StringTable.GetString(-305630954), false);

    // The target must have the same raw type as this type; a word type cannot be moved onto a byte
    // address. CreateAddress can convert an address to the needed width first.
    if (this.rawType != address.RawType)
    {
      throw new ArgumentException(LocalizedStrings.LocalizedText1);
    }

    PlcTypeDefinition info = this.info;

    if (this.IsAbsolute)
    {
      // An absolute structure with no relative origin has only absolute member definitions to
      // rebuild from, so it throws. An absolute scalar or array reuses its own definition.
      if (this.relativeType == null)
      {
        if (this.info.TypeCode == PlcTypeCode.Object)
        {
          throw new InvalidOperationException(LocalizedStrings.LocalizedText2);
        }
      }
      else
      {
        // Types made by MakeAbsoluteType are rebuilt from their relative origin, so the member
        // definitions come from that origin rather than from the absolute copy.
        info = this.relativeType.info;
      }
    }

    PlcName name = info.Identity as PlcName ?? info.Name;
    // The address becomes the identity of the result. The name follows the same rule as in
    // MakeAbsoluteType.
    return PlcType.Of(info.TypeCode, info.FrameworkType, address, name, info.Length, info.Layout, info.Members);
  }

  [SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes", Justification = "")]
  IPlcRelocatable IPlcRelocatable.Relocate(PlcAddress address)
  {
    return this.Relocate(address);
  }

  /// <summary>
  /// Returns a string that represents the current object.
  /// </summary>
  /// <returns>
  /// A string that represents the current object.
  /// </returns>
  public override string ToString()
  {
    String dataTypeName = null;

    if (this.address != null)
    {
      // Scalars other than structures share one reference for address and end address, so they
      // take the single-address forms.
      if (this.address == this.endAddress)
      {
        if (this.info.Length == -1)
        {
          dataTypeName = String.Format(StringTable.GetString(-305631340), this.address, this.info.Name);
        }
        else
        {
          dataTypeName = String.Format(StringTable.GetString(-305637185), this.address, this.info.Name, this.info.Length);
        }
      }
      else
      {
        if (this.info.Length == -1)
        {
          dataTypeName = String.Format(StringTable.GetString(-305637246), this.address, this.endAddress, this.info.Name);
        }
        else
        {
          dataTypeName = String.Format(StringTable.GetString(-305637142), this.address, this.endAddress, this.info.Name, this.info.Length);
        }
      }
    }
    else
    {
      // A type whose identity is its own name prints the name alone, or with the length for
      // arrays.
      if (this.info.Identity == (PlcIdentity)this.info.Name)
      {
        if (this.info.Length == -1)
        {
          dataTypeName = this.info.Name.ToString();
        }
        else
        {
          dataTypeName = String.Format(StringTable.GetString(-305637131), this.info.Name, this.info.Length);
        }
      }
      else
      {
        if (this.info.Length == -1)
        {
          dataTypeName = String.Format(StringTable.GetString(-305631340), this.info.Identity, this.info.Name);
        }
        else
        {
          dataTypeName = String.Format(StringTable.GetString(-305637185), this.info.Identity, this.info.Name, this.info.Length);
        }
      }
    }

    return dataTypeName;
  }

  /// <summary>
  /// Turns an identity into an address whose raw type matches the type code. Throws for Void via
  /// GetRawType, and for identities that are neither an address nor a data block operand.
  /// </summary>
  internal static PlcAddress CreateAddress(PlcIdentity identity, PlcTypeCode typeCode)
  {
    PlcAddress address = identity as PlcAddress;
    PlcOperand operand = identity as PlcOperand;
    PlcRawType rawType = PlcType.GetRawType(typeCode);

    if (address != null)
    {
      // The result always keeps the operand of the given address; only the width and offset
      // change.
      operand = address.Operand;

      if (rawType == PlcRawType.Bit)
      {
        // A Bool target at a byte, word or double word address takes bit 0 of that address's first
        // byte.
        if (address.RawType != PlcRawType.Bit)
        {
          address = new PlcBitAddress(operand, address.ByteNumber, 0);
        }
      }
      else
      {
        // A value wider than a bit starts at the byte after a bit address. Bit 3 of byte 4 becomes
        // byte 5 before being rebuilt in the target width.
        if (address.RawType == PlcRawType.Bit)
        {
          address = address.Offset(0, 1);
        }

        if (rawType == PlcRawType.Byte)
        {
          address = new PlcByteAddress(operand, address.ByteNumber);
        }
        else if (rawType == PlcRawType.Word)
        {
          address = new PlcWordAddress(operand, address.ByteNumber);
        }
        else if (rawType == PlcRawType.DWord)
        {
          address = new PlcDWordAddress(operand, address.ByteNumber);
        }
      }
    }
    else if (operand != null && operand.Type == PlcOperandType.DataBlock)
    {
      if (rawType == PlcRawType.Bit)
      {
        address = new PlcBitAddress(operand, 0, 0);
      }
      else if (rawType == PlcRawType.Byte)
      {
        address = new PlcByteAddress(operand, 0);
      }
      else if (rawType == PlcRawType.Word)
      {
        address = new PlcWordAddress(operand, 0);
      }
      else if (rawType == PlcRawType.DWord)
      {
        address = new PlcDWordAddress(operand, 0);
      }
    }
    else
    {
      // Names and operands other than data blocks give no position to start from.
      throw new ArgumentException(StringTable.GetString(-305637178));
    }

    return address;
  }

  /// <summary>
  /// This is an iterator: CreateAddress and GetAddresses do not run, and cannot throw, until the
  /// sequence is first enumerated. Every enumeration repeats them.
  /// </summary>
  internal static IEnumerable<IPlcMemberInfo> GetAbsoluteMembers(PlcIdentity identity, PlcTypeLayout layout, IEnumerable<IPlcMemberInfo> members)
  {
    // Members are laid out from a byte address built from the identity; a bit address is moved to
    // the next byte first.
    PlcAddress baseAddress = PlcType.CreateAddress(identity, PlcTypeCode.Byte);
    IPlcMemberInfo[] targetMembers = members.ToArray();
    // Addresses are matched to members by position, so the layout must return one address per
    // member in the same order.
    PlcAddress[] memberAddresses = layout.GetAddresses(baseAddress, targetMembers);

    for (int itemIndex = 0; itemIndex < targetMembers.Length; itemIndex++)
    {
      IPlcMemberInfo member = targetMembers[itemIndex];

      // Members that are already absolute keep their own addresses; only relative ones take the
      // layout's address.
      if (member.Type.IsAbsolute == false)
      {
        PlcAddress memberAddress = memberAddresses[itemIndex];
        member = member.MakeAbsoluteMember(memberAddress);
      }

      yield return member;
    }
  }

  /// <summary>
  /// Creates a new <see cref="PlcType" /> instance that describes the CLR
  /// type <typeparamref name="T" />.
  /// </summary>
  /// <typeparam name="T">
  /// A CLR type that corresponds to a PLC type.
  /// </typeparam>
  /// <returns>
  /// A new <see cref="PlcType" /> instance that describes the CLR type
  /// <typeparamref name="T" />.
  /// </returns>
  public static PlcType Of<T>()
  {
    return PlcType.Of(typeof(T));
  }

  /// <summary>
  /// Creates a new <see cref="PlcType" /> instance that describes the CLR
  /// type <typeparamref name="T" />.
  /// </summary>
  /// <typeparam name="T">
  /// A CLR type that corresponds to a PLC type.
  /// </typeparam>
  /// <param name="identity">
  /// The identity of the PLC type represented by the newly created
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <returns>
  /// A new <see cref="PlcType" /> instance that describes the CLR type
  /// <typeparamref name="T" />.
  /// </returns>
  public static PlcType Of<T>(PlcIdentity identity)
  {
    return PlcType.Of(typeof(T), identity);
  }

  /// <summary>
  /// Creates a new <see cref="PlcType" /> instance that describes the CLR
  /// type <typeparamref name="T" />.
  /// </summary>
  /// <typeparam name="T">
  /// A CLR type that corresponds to a PLC type.
  /// </typeparam>
  /// <param name="identity">
  /// The identity of the PLC type represented by the newly created
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <param name="length">
  /// The length of the one-dimensional PLC array represented by the new
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <returns>
  /// A new <see cref="PlcType" /> instance that describes the CLR type
  /// <typeparamref name="T" />.
  /// </returns>
  public static PlcType Of<T>(PlcIdentity identity, int length)
  {
    return PlcType.Of(typeof(T), identity, length);
  }

  /// <summary>
  /// Creates a new <see cref="PlcType" /> instance that describes the CLR
  /// type <typeparamref name="T" />.
  /// </summary>
  /// <typeparam name="T">
  /// A CLR type that corresponds to a PLC type.
  /// </typeparam>
  /// <param name="layout">
  /// A <see cref="PlcTypeLayout" /> that represents the layout of the new
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <param name="members">
  /// One or more PLC entities represented by the new
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <returns>
  /// A new <see cref="PlcType" /> instance that describes the CLR type
  /// <typeparamref name="T" />.
  /// </returns>
  public static PlcType Of<T>(PlcTypeLayout layout, IEnumerable<IPlcMemberInfo> members)
  {
    return PlcType.Of(typeof(T), layout, members);
  }

  /// <summary>
  /// Creates a new <see cref="PlcType" /> instance that describes the CLR
  /// type <typeparamref name="T" />.
  /// </summary>
  /// <typeparam name="T">
  /// A CLR type that corresponds to a PLC type.
  /// </typeparam>
  /// <param name="layout">
  /// A <see cref="PlcTypeLayout" /> that represents the layout of the new
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <param name="members">
  /// An array of PLC entities represented by the new
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <returns>
  /// A new <see cref="PlcType" /> instance that describes the CLR type
  /// <typeparamref name="T" />.
  /// </returns>
  public static PlcType Of<T>(PlcTypeLayout layout, params IPlcMemberInfo[] members)
  {
    return PlcType.Of<T>(layout, (IEnumerable<IPlcMemberInfo>)members);
  }

  /// <summary>
  /// Creates a new <see cref="PlcType" /> instance that describes the CLR
  /// type <typeparamref name="T" />.
  /// </summary>
  /// <typeparam name="T">
  /// A CLR type that corresponds to a PLC type.
  /// </typeparam>
  /// <param name="identity">
  /// The identity of the PLC type represented by the newly created
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <param name="layout">
  /// A <see cref="PlcTypeLayout" /> that represents the layout of the new
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <param name="members">
  /// One or more PLC entities represented by the new
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <returns>
  /// A new <see cref="PlcType" /> instance that describes the CLR type
  /// <typeparamref name="T" />.
  /// </returns>
  public static PlcType Of<T>(PlcIdentity identity, PlcTypeLayout layout, IEnumerable<IPlcMemberInfo> members)
  {
    return PlcType.Of(typeof(T), identity, layout, members);
  }

  /// <summary>
  /// Creates a new <see cref="PlcType" /> instance that describes the CLR
  /// type <typeparamref name="T" />.
  /// </summary>
  /// <typeparam name="T">
  /// A CLR type that corresponds to a PLC type.
  /// </typeparam>
  /// <param name="identity">
  /// The identity of the PLC type represented by the newly created
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <param name="layout">
  /// A <see cref="PlcTypeLayout" /> that represents the layout of the new
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <param name="members">
  /// An array of PLC entities represented by the new
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <returns>
  /// A new <see cref="PlcType" /> instance that describes the CLR type
  /// <typeparamref name="T" />.
  /// </returns>
  public static PlcType Of<T>(PlcIdentity identity, PlcTypeLayout layout, params IPlcMemberInfo[] members)
  {
    return PlcType.Of<T>(identity, layout, (IEnumerable<IPlcMemberInfo>)members);
  }

  /// <summary>
  /// Creates a new <see cref="PlcType" /> instance that describes the CLR
  /// type <typeparamref name="T" />.
  /// </summary>
  /// <typeparam name="T">
  /// A CLR type that corresponds to a PLC type.
  /// </typeparam>
  /// <param name="identity">
  /// The identity of the PLC type represented by the newly created
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <param name="name">
  /// The name of the PLC type represented by the newly created
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <returns>
  /// A new <see cref="PlcType" /> instance that describes the CLR type
  /// <typeparamref name="T" />.
  /// </returns>
  public static PlcType Of<T>(PlcIdentity identity, PlcName name)
  {
    return PlcType.Of(typeof(T), identity, name);
  }

  /// <summary>
  /// Creates a new <see cref="PlcType" /> instance that describes the CLR
  /// type <typeparamref name="T" />.
  /// </summary>
  /// <typeparam name="T">
  /// A CLR type that corresponds to a PLC type.
  /// </typeparam>
  /// <param name="identity">
  /// The identity of the PLC type represented by the newly created
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <param name="name">
  /// The name of the PLC type represented by the newly created
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <param name="layout">
  /// A <see cref="PlcTypeLayout" /> that represents the layout of the new
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <param name="members">
  /// One or more PLC entities represented by the new
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <returns>
  /// A new <see cref="PlcType" /> instance that describes the CLR type
  /// <typeparamref name="T" />.
  /// </returns>
  public static PlcType Of<T>(PlcIdentity identity, PlcName name, PlcTypeLayout layout, IEnumerable<IPlcMemberInfo> members)
  {
    return PlcType.Of(typeof(T), identity, name, layout, members);
  }

  /// <summary>
  /// Creates a new <see cref="PlcType" /> instance that describes the CLR
  /// type <typeparamref name="T" />.
  /// </summary>
  /// <typeparam name="T">
  /// A CLR type that corresponds to a PLC type.
  /// </typeparam>
  /// <param name="identity">
  /// The identity of the PLC type represented by the newly created
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <param name="name">
  /// The name of the PLC type represented by the newly created
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <param name="layout">
  /// A <see cref="PlcTypeLayout" /> that represents the layout of the new
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <param name="members">
  /// An array of PLC entities represented by the new
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <returns>
  /// A new <see cref="PlcType" /> instance that describes the CLR type
  /// <typeparamref name="T" />.
  /// </returns>
  public static PlcType Of<T>(PlcIdentity identity, PlcName name, PlcTypeLayout layout, params IPlcMemberInfo[] members)
  {
    return PlcType.Of<T>(identity, name, layout, (IEnumerable<IPlcMemberInfo>)members);
  }

  /// <summary>
  /// Creates a new <see cref="PlcType" /> instance that describes the CLR
  /// type <typeparamref name="T" />.
  /// </summary>
  /// <typeparam name="T">
  /// A CLR type that corresponds to a PLC type.
  /// </typeparam>
  /// <param name="identity">
  /// The identity of the PLC type represented by the newly created
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <param name="name">
  /// The name of the PLC type represented by the newly created
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <param name="length">
  /// The length of the one-dimensional PLC array represented by the new
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <returns>
  /// A new <see cref="PlcType" /> instance that describes the CLR type
  /// <typeparamref name="T" />.
  /// </returns>
  public static PlcType Of<T>(PlcIdentity identity, PlcName name, int length)
  {
    return PlcType.Of(typeof(T), identity, name, length);
  }

  /// <summary>
  /// Creates a new <see cref="PlcType" /> instance that describes the
  /// specified CLR type.
  /// </summary>
  /// <param name="type">
  /// A CLR type that corresponds to a PLC type.
  /// </param>
  /// <returns>
  /// A new <see cref="PlcType" /> instance that describes
  /// <paramref name="type" />.
  /// </returns>
  /// <exception cref="ArgumentException">
  /// <paramref name="type" /> does not describe a PLC data type.
  /// </exception>
  /// <exception cref="ArgumentNullException">
  /// <paramref name="type" /> is <see langword="null" />.
  /// </exception>
  public static PlcType Of(Type type)
  {
    ArgumentGuard.NotNull(type, StringTable.GetString(-305632620), false);
    // GetTypeCode throws ArgumentException for CLR types with no PLC code. The given type, not the
    // one GetType would pick, becomes FrameworkType.
    return PlcType.Of(PlcType.GetTypeCode(type), type);
  }

  /// <summary>
  /// Creates a new <see cref="PlcType" /> instance that describes the
  /// specified CLR type.
  /// </summary>
  /// <param name="type">
  /// A CLR type that corresponds to a PLC type.
  /// </param>
  /// <param name="identity">
  /// The identity of the PLC type represented by the newly created
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <returns>
  /// A new <see cref="PlcType" /> instance that describes
  /// <paramref name="type" />.
  /// </returns>
  /// <exception cref="ArgumentException">
  /// <paramref name="type" /> does not describe a PLC data type.
  /// </exception>
  /// <exception cref="ArgumentNullException">
  /// <paramref name="type" /> is <see langword="null" />.
  /// </exception>
  public static PlcType Of(Type type, PlcIdentity identity)
  {
    ArgumentGuard.NotNull(type, StringTable.GetString(-305632620), false);
    return PlcType.Of(PlcType.GetTypeCode(type), type, identity);
  }

  /// <summary>
  /// Creates a new <see cref="PlcType" /> instance that describes the
  /// specified CLR type.
  /// </summary>
  /// <param name="type">
  /// A CLR type that corresponds to a PLC type.
  /// </param>
  /// <param name="identity">
  /// The identity of the PLC type represented by the newly created
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <param name="length">
  /// The length of the one-dimensional PLC array represented by the new
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <returns>
  /// A new <see cref="PlcType" /> instance that describes
  /// <paramref name="type" />.
  /// </returns>
  /// <exception cref="ArgumentException">
  /// <paramref name="type" /> does not describe a PLC data type.
  /// </exception>
  /// <exception cref="ArgumentNullException">
  /// <paramref name="type" /> is <see langword="null" />.
  /// </exception>
  public static PlcType Of(Type type, PlcIdentity identity, int length)
  {
    ArgumentGuard.NotNull(type, StringTable.GetString(-305632620), false);
    return PlcType.Of(PlcType.GetTypeCode(type), type, identity, length);
  }

  /// <summary>
  /// Creates a new <see cref="PlcType" /> instance that describes the
  /// specified CLR type.
  /// </summary>
  /// <param name="type">
  /// A CLR type that corresponds to a PLC type.
  /// </param>
  /// <param name="layout">
  /// A <see cref="PlcTypeLayout" /> that represents the layout of the new
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <param name="members">
  /// One or more PLC entities represented by the new
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <returns>
  /// A new <see cref="PlcType" /> instance that describes
  /// <paramref name="type" />.
  /// </returns>
  /// <exception cref="ArgumentException">
  /// <paramref name="type" /> does not describe a PLC data type.
  /// </exception>
  /// <exception cref="ArgumentNullException">
  /// <paramref name="type" /> is <see langword="null" />.
  /// </exception>
  public static PlcType Of(Type type, PlcTypeLayout layout, IEnumerable<IPlcMemberInfo> members)
  {
    ArgumentGuard.NotNull(type, StringTable.GetString(-305632620), false);
    return PlcType.Of(PlcType.GetTypeCode(type), type, layout, members);
  }

  /// <summary>
  /// Creates a new <see cref="PlcType" /> instance that describes the
  /// specified CLR type.
  /// </summary>
  /// <param name="type">
  /// A CLR type that corresponds to a PLC type.
  /// </param>
  /// <param name="layout">
  /// A <see cref="PlcTypeLayout" /> that represents the layout of the new
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <param name="members">
  /// An array of PLC entities represented by the new
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <returns>
  /// A new <see cref="PlcType" /> instance that describes
  /// <paramref name="type" />.
  /// </returns>
  public static PlcType Of(Type type, PlcTypeLayout layout, params IPlcMemberInfo[] members)
  {
    return PlcType.Of(type, layout, (IEnumerable<IPlcMemberInfo>)members);
  }

  /// <summary>
  /// Creates a new <see cref="PlcType" /> instance that describes the
  /// specified CLR type.
  /// </summary>
  /// <param name="type">
  /// A CLR type that corresponds to a PLC type.
  /// </param>
  /// <param name="identity">
  /// The identity of the PLC type represented by the newly created
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <param name="layout">
  /// A <see cref="PlcTypeLayout" /> that represents the layout of the new
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <param name="members">
  /// One or more PLC entities represented by the new
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <returns>
  /// A new <see cref="PlcType" /> instance that describes
  /// <paramref name="type" />.
  /// </returns>
  /// <exception cref="ArgumentException">
  /// <paramref name="type" /> does not describe a PLC data type.
  /// </exception>
  /// <exception cref="ArgumentNullException">
  /// <paramref name="type" /> is <see langword="null" />.
  /// </exception>
  public static PlcType Of(Type type, PlcIdentity identity, PlcTypeLayout layout, IEnumerable<IPlcMemberInfo> members)
  {
    ArgumentGuard.NotNull(type, StringTable.GetString(-305632620), false);
    return PlcType.Of(PlcType.GetTypeCode(type), type, identity, layout, members);
  }

  /// <summary>
  /// Creates a new <see cref="PlcType" /> instance that describes the
  /// specified CLR type.
  /// </summary>
  /// <param name="type">
  /// A CLR type that corresponds to a PLC type.
  /// </param>
  /// <param name="identity">
  /// The identity of the PLC type represented by the newly created
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <param name="layout">
  /// A <see cref="PlcTypeLayout" /> that represents the layout of the new
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <param name="members">
  /// An array of PLC entities represented by the new
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <returns>
  /// A new <see cref="PlcType" /> instance that describes
  /// <paramref name="type" />.
  /// </returns>
  public static PlcType Of(Type type, PlcIdentity identity, PlcTypeLayout layout, params IPlcMemberInfo[] members)
  {
    return PlcType.Of(type, identity, layout, (IEnumerable<IPlcMemberInfo>)members);
  }

  /// <summary>
  /// Creates a new <see cref="PlcType" /> instance that describes the
  /// specified CLR type.
  /// </summary>
  /// <param name="type">
  /// A CLR type that corresponds to a PLC type.
  /// </param>
  /// <param name="identity">
  /// The identity of the PLC type represented by the newly created
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <param name="name">
  /// The name of the PLC type represented by the newly created
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <returns>
  /// A new <see cref="PlcType" /> instance that describes
  /// <paramref name="type" />.
  /// </returns>
  /// <exception cref="ArgumentException">
  /// <paramref name="type" /> does not describe a PLC data type.
  /// </exception>
  /// <exception cref="ArgumentNullException">
  /// <paramref name="type" /> is <see langword="null" />.
  /// </exception>
  public static PlcType Of(Type type, PlcIdentity identity, PlcName name)
  {
    ArgumentGuard.NotNull(type, StringTable.GetString(-305632620), false);
    return PlcType.Of(PlcType.GetTypeCode(type), type, identity, name);
  }

  /// <summary>
  /// Creates a new <see cref="PlcType" /> instance that describes the
  /// specified CLR type.
  /// </summary>
  /// <param name="type">
  /// A CLR type that corresponds to a PLC type.
  /// </param>
  /// <param name="identity">
  /// The identity of the PLC type represented by the newly created
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <param name="name">
  /// The name of the PLC type represented by the newly created
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <param name="length">
  /// The length of the one-dimensional PLC array represented by the new
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <returns>
  /// A new <see cref="PlcType" /> instance that describes
  /// <paramref name="type" />.
  /// </returns>
  /// <exception cref="ArgumentException">
  /// <paramref name="type" /> does not describe a PLC data type.
  /// </exception>
  /// <exception cref="ArgumentNullException">
  /// <paramref name="type" /> is <see langword="null" />.
  /// </exception>
  public static PlcType Of(Type type, PlcIdentity identity, PlcName name, int length)
  {
    ArgumentGuard.NotNull(type, StringTable.GetString(-305632620), false);
    return PlcType.Of(PlcType.GetTypeCode(type), type, identity, name, length);
  }

  /// <summary>
  /// Creates a new <see cref="PlcType" /> instance that describes the
  /// specified CLR type.
  /// </summary>
  /// <param name="type">
  /// A CLR type that corresponds to a PLC type.
  /// </param>
  /// <param name="identity">
  /// The identity of the PLC type represented by the newly created
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <param name="name">
  /// The name of the PLC type represented by the newly created
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <param name="layout">
  /// A <see cref="PlcTypeLayout" /> that represents the layout of the new
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <param name="members">
  /// One or more PLC entities represented by the new
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <returns>
  /// A new <see cref="PlcType" /> instance that describes
  /// <paramref name="type" />.
  /// </returns>
  /// <exception cref="ArgumentException">
  /// <paramref name="type" /> does not describe a PLC data type.
  /// </exception>
  /// <exception cref="ArgumentNullException">
  /// <paramref name="type" /> is <see langword="null" />.
  /// </exception>
  public static PlcType Of(Type type, PlcIdentity identity, PlcName name, PlcTypeLayout layout, IEnumerable<IPlcMemberInfo> members)
  {
    ArgumentGuard.NotNull(type, StringTable.GetString(-305632620), false);
    return PlcType.Of(PlcType.GetTypeCode(type), type, identity, name, layout, members);
  }

  /// <summary>
  /// Creates a new <see cref="PlcType" /> instance that describes the
  /// specified CLR type.
  /// </summary>
  /// <param name="type">
  /// A CLR type that corresponds to a PLC type.
  /// </param>
  /// <param name="identity">
  /// The identity of the PLC type represented by the newly created
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <param name="name">
  /// The name of the PLC type represented by the newly created
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <param name="layout">
  /// A <see cref="PlcTypeLayout" /> that represents the layout of the new
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <param name="members">
  /// An array of PLC entities represented by the new
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <returns>
  /// A new <see cref="PlcType" /> instance that describes
  /// <paramref name="type" />.
  /// </returns>
  public static PlcType Of(Type type, PlcIdentity identity, PlcName name, PlcTypeLayout layout, params IPlcMemberInfo[] members)
  {
    return PlcType.Of(type, identity, name, layout, (IEnumerable<IPlcMemberInfo>)members);
  }

  /// <summary>
  /// Creates a new <see cref="PlcType" /> instance that describes the
  /// specified PLC type code.
  /// </summary>
  /// <param name="typeCode">
  /// A <see cref="PlcTypeCode" /> value.
  /// </param>
  /// <returns>
  /// A new <see cref="PlcType" /> instance that describes the specified
  /// <paramref name="typeCode" />.
  /// </returns>
  /// <exception cref="ArgumentException">
  /// <paramref name="typeCode" /> is not valid.
  /// </exception>
  public static PlcType Of(PlcTypeCode typeCode)
  {
    // GetType throws for codes it does not know; Void passes and reaches Create.
    Type frameworkType = PlcType.GetType(typeCode);
    return PlcType.Of(typeCode, frameworkType);
  }

  /// <summary>
  /// Creates a new <see cref="PlcType" /> instance that describes the
  /// specified PLC type code.
  /// </summary>
  /// <param name="typeCode">
  /// A <see cref="PlcTypeCode" /> value.
  /// </param>
  /// <param name="identity">
  /// The identity of the PLC type represented by the newly created
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <returns>
  /// A new <see cref="PlcType" /> instance that describes the specified
  /// <paramref name="typeCode" />.
  /// </returns>
  /// <exception cref="ArgumentException">
  /// <paramref name="typeCode" /> is not valid.
  /// </exception>
  public static PlcType Of(PlcTypeCode typeCode, PlcIdentity identity)
  {
    Type frameworkType = PlcType.GetType(typeCode);
    return PlcType.Of(typeCode, frameworkType, identity);
  }

  /// <summary>
  /// Creates a new <see cref="PlcType" /> instance that describes the
  /// specified PLC type code.
  /// </summary>
  /// <param name="typeCode">
  /// A <see cref="PlcTypeCode" /> value.
  /// </param>
  /// <param name="identity">
  /// The identity of the PLC type represented by the newly created
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <param name="length">
  /// The length of the one-dimensional PLC array represented by the new
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <returns>
  /// A new <see cref="PlcType" /> instance that describes the specified
  /// <paramref name="typeCode" />.
  /// </returns>
  /// <exception cref="ArgumentException">
  /// <paramref name="typeCode" /> is not valid.
  /// </exception>
  public static PlcType Of(PlcTypeCode typeCode, PlcIdentity identity, int length)
  {
    Type frameworkType = PlcType.GetType(typeCode);
    return PlcType.Of(typeCode, frameworkType, identity, length);
  }

  /// <summary>
  /// Creates a new <see cref="PlcType" /> instance that describes the
  /// specified PLC type code.
  /// </summary>
  /// <param name="typeCode">
  /// A <see cref="PlcTypeCode" /> value.
  /// </param>
  /// <param name="layout">
  /// A <see cref="PlcTypeLayout" /> that represents the layout of the new
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <param name="members">
  /// An array of PLC entities represented by the new
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <returns>
  /// A new <see cref="PlcType" /> instance that describes the specified
  /// <paramref name="typeCode" />.
  /// </returns>
  /// <exception cref="ArgumentException">
  /// <paramref name="typeCode" /> is not valid.
  /// </exception>
  public static PlcType Of(PlcTypeCode typeCode, PlcTypeLayout layout, IEnumerable<IPlcMemberInfo> members)
  {
    Type frameworkType = PlcType.GetType(typeCode);
    return PlcType.Of(typeCode, frameworkType, layout, members);
  }

  /// <summary>
  /// Creates a new <see cref="PlcType" /> instance that describes the
  /// specified PLC type code.
  /// </summary>
  /// <param name="typeCode">
  /// A <see cref="PlcTypeCode" /> value.
  /// </param>
  /// <param name="layout">
  /// A <see cref="PlcTypeLayout" /> that represents the layout of the new
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <param name="members">
  /// An array of PLC entities represented by the new
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <returns>
  /// A new <see cref="PlcType" /> instance that describes the specified
  /// <paramref name="typeCode" />.
  /// </returns>
  /// <exception cref="ArgumentException">
  /// <paramref name="typeCode" /> is not valid.
  /// </exception>
  public static PlcType Of(PlcTypeCode typeCode, PlcTypeLayout layout, params IPlcMemberInfo[] members)
  {
    return PlcType.Of(typeCode, layout, (IEnumerable<IPlcMemberInfo>)members);
  }

  /// <summary>
  /// Creates a new <see cref="PlcType" /> instance that describes the
  /// specified PLC type code.
  /// </summary>
  /// <param name="typeCode">
  /// A <see cref="PlcTypeCode" /> value.
  /// </param>
  /// <param name="identity">
  /// The identity of the PLC type represented by the newly created
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <param name="layout">
  /// A <see cref="PlcTypeLayout" /> that represents the layout of the new
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <param name="members">
  /// An array of PLC entities represented by the new
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <returns>
  /// A new <see cref="PlcType" /> instance that describes the specified
  /// <paramref name="typeCode" />.
  /// </returns>
  /// <exception cref="ArgumentException">
  /// <paramref name="typeCode" /> is not valid.
  /// </exception>
  public static PlcType Of(PlcTypeCode typeCode, PlcIdentity identity, PlcTypeLayout layout, IEnumerable<IPlcMemberInfo> members)
  {
    Type frameworkType = PlcType.GetType(typeCode);
    return PlcType.Of(typeCode, frameworkType, identity, layout, members);
  }

  /// <summary>
  /// Creates a new <see cref="PlcType" /> instance that describes the
  /// specified PLC type code.
  /// </summary>
  /// <param name="typeCode">
  /// A <see cref="PlcTypeCode" /> value.
  /// </param>
  /// <param name="identity">
  /// The identity of the PLC type represented by the newly created
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <param name="layout">
  /// A <see cref="PlcTypeLayout" /> that represents the layout of the new
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <param name="members">
  /// An array of PLC entities represented by the new
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <returns>
  /// A new <see cref="PlcType" /> instance that describes the specified
  /// <paramref name="typeCode" />.
  /// </returns>
  /// <exception cref="ArgumentException">
  /// <paramref name="typeCode" />
  /// </exception>
  public static PlcType Of(PlcTypeCode typeCode, PlcIdentity identity, PlcTypeLayout layout, params IPlcMemberInfo[] members)
  {
    return PlcType.Of(typeCode, identity, layout, (IEnumerable<IPlcMemberInfo>)members);
  }

  /// <summary>
  /// Creates a new <see cref="PlcType" /> instance that describes the
  /// specified PLC type code.
  /// </summary>
  /// <param name="typeCode">
  /// A <see cref="PlcTypeCode" /> value.
  /// </param>
  /// <param name="identity">
  /// The identity of the PLC type represented by the newly created
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <param name="name">
  /// The name of the PLC type represented by the newly created
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <returns>
  /// A new <see cref="PlcType" /> instance that describes the specified
  /// <paramref name="typeCode" />.
  /// </returns>
  /// <exception cref="ArgumentException">
  /// <paramref name="typeCode" /> is not valid.
  /// </exception>
  public static PlcType Of(PlcTypeCode typeCode, PlcIdentity identity, PlcName name)
  {
    Type frameworkType = PlcType.GetType(typeCode);
    return PlcType.Of(typeCode, frameworkType, identity, name);
  }

  /// <summary>
  /// Creates a new <see cref="PlcType" /> instance that describes the
  /// specified PLC type code.
  /// </summary>
  /// <param name="typeCode">
  /// A <see cref="PlcTypeCode" /> value.
  /// </param>
  /// <param name="identity">
  /// The identity of the PLC type represented by the newly created
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <param name="name">
  /// The name of the PLC type represented by the newly created
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <param name="length">
  /// The length of the one-dimensional PLC array represented by the new
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <returns>
  /// A new <see cref="PlcType" /> instance that describes the specified
  /// <paramref name="typeCode" />.
  /// </returns>
  /// <exception cref="ArgumentException">
  /// <paramref name="typeCode" />
  /// </exception>
  public static PlcType Of(PlcTypeCode typeCode, PlcIdentity identity, PlcName name, int length)
  {
    Type frameworkType = PlcType.GetType(typeCode);
    return PlcType.Of(typeCode, frameworkType, identity, name, length);
  }

  /// <summary>
  /// Creates a new <see cref="PlcType" /> instance that describes the
  /// specified PLC type code.
  /// </summary>
  /// <param name="typeCode">
  /// A <see cref="PlcTypeCode" /> value.
  /// </param>
  /// <param name="identity">
  /// The identity of the PLC type represented by the newly created
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <param name="name">
  /// The name of the PLC type represented by the newly created
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <param name="layout">
  /// A <see cref="PlcTypeLayout" /> that represents the layout of the new
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <param name="members">
  /// An array of PLC entities represented by the new
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <returns>
  /// A new <see cref="PlcType" /> instance that describes the specified
  /// <paramref name="typeCode" />.
  /// </returns>
  /// <exception cref="ArgumentException">
  /// <paramref name="typeCode" />
  /// </exception>
  public static PlcType Of(PlcTypeCode typeCode, PlcIdentity identity, PlcName name, PlcTypeLayout layout, IEnumerable<IPlcMemberInfo> members)
  {
    Type frameworkType = PlcType.GetType(typeCode);
    return PlcType.Of(typeCode, frameworkType, identity, name, layout, members);
  }

  /// <summary>
  /// Creates a new <see cref="PlcType" /> instance that describes the
  /// specified PLC type code.
  /// </summary>
  /// <param name="typeCode">
  /// A <see cref="PlcTypeCode" /> value.
  /// </param>
  /// <param name="identity">
  /// The identity of the PLC type represented by the newly created
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <param name="layout">
  /// A <see cref="PlcTypeLayout" /> that represents the layout of the new
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <param name="members">
  /// An array of PLC entities represented by the new
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <returns>
  /// A new <see cref="PlcType" /> instance that describes the specified
  /// <paramref name="typeCode" />.
  /// </returns>
  /// <exception cref="ArgumentException">
  /// <paramref name="typeCode" />
  /// </exception>
  public static PlcType Of(PlcTypeCode typeCode, PlcIdentity identity, PlcName name, PlcTypeLayout layout, params IPlcMemberInfo[] members)
  {
    return PlcType.Of(typeCode, identity, name, layout, (IEnumerable<IPlcMemberInfo>)members);
  }

  /// <summary>
  /// Creates a new <see cref="PlcType" /> instance that describes the
  /// specified PLC type code.
  /// </summary>
  /// <param name="typeCode">
  /// A <see cref="PlcTypeCode" /> value.
  /// </param>
  /// <param name="frameworkType">
  /// A CLR type that corresponds to a PLC type.
  /// </param>
  /// <returns>
  /// A new <see cref="PlcType" /> instance that describes the specified
  /// <paramref name="typeCode" />.
  /// </returns>
  /// <exception cref="ArgumentException">
  /// <paramref name="typeCode" />
  /// </exception>
  public static PlcType Of(PlcTypeCode typeCode, Type frameworkType)
  {
    // The identity defaults to the type code's name, with Length -1.
    return PlcType.Of(typeCode, frameworkType, (PlcIdentity)typeCode.ToString(), -1);
  }

  /// <summary>
  /// Creates a new <see cref="PlcType" /> instance that describes the
  /// specified PLC type code.
  /// </summary>
  /// <param name="typeCode">
  /// A <see cref="PlcTypeCode" /> value.
  /// </param>
  /// <param name="frameworkType">
  /// A CLR type that corresponds to a PLC type.
  /// </param>
  /// <param name="identity">
  /// The identity of the PLC type represented by the newly created
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <returns>
  /// A new <see cref="PlcType" /> instance that describes the specified
  /// <paramref name="typeCode" />.
  /// </returns>
  /// <exception cref="ArgumentException">
  /// <paramref name="typeCode" />
  /// </exception>
  public static PlcType Of(PlcTypeCode typeCode, Type frameworkType, PlcIdentity identity)
  {
    return PlcType.Of(typeCode, frameworkType, identity, -1);
  }

  /// <summary>
  /// Creates a new <see cref="PlcType" /> instance that describes the
  /// specified PLC type code.
  /// </summary>
  /// <param name="typeCode">
  /// A <see cref="PlcTypeCode" /> value.
  /// </param>
  /// <param name="frameworkType">
  /// A CLR type that corresponds to a PLC type.
  /// </param>
  /// <param name="identity">
  /// The identity of the PLC type represented by the newly created
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <param name="length">
  /// The length of the one-dimensional PLC array represented by the new
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <returns>
  /// A new <see cref="PlcType" /> instance that describes the specified
  /// <paramref name="typeCode" />.
  /// </returns>
  /// <exception cref="ArgumentException">
  /// <paramref name="typeCode" />
  /// </exception>
  public static PlcType Of(PlcTypeCode typeCode, Type frameworkType, PlcIdentity identity, int length)
  {
    // Scalars and plain arrays use the default layout and no members.
    return PlcType.Of(typeCode, frameworkType, identity, length, PlcTypeLayout.Default, Array.Empty<IPlcMemberInfo>());
  }

  /// <summary>
  /// Creates a new <see cref="PlcType" /> instance that describes the
  /// specified PLC type code.
  /// </summary>
  /// <param name="typeCode">
  /// A <see cref="PlcTypeCode" /> value.
  /// </param>
  /// <param name="frameworkType">
  /// A CLR type that corresponds to a PLC type.
  /// </param>
  /// <param name="layout">
  /// A <see cref="PlcTypeLayout" /> that represents the layout of the new
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <param name="members">
  /// One or more PLC entities represented by the new
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <returns>
  /// A new <see cref="PlcType" /> instance that describes the specified
  /// <paramref name="typeCode" />.
  /// </returns>
  /// <exception cref="ArgumentException">
  /// <paramref name="typeCode" />
  /// </exception>
  public static PlcType Of(PlcTypeCode typeCode, Type frameworkType, PlcTypeLayout layout, IEnumerable<IPlcMemberInfo> members)
  {
    return PlcType.Of(typeCode, frameworkType, -1, layout, members);
  }

  /// <summary>
  /// Creates a new <see cref="PlcType" /> instance that describes the
  /// specified PLC type code.
  /// </summary>
  /// <param name="typeCode">
  /// A <see cref="PlcTypeCode" /> value.
  /// </param>
  /// <param name="frameworkType">
  /// A CLR type that corresponds to a PLC type.
  /// </param>
  /// <param name="layout">
  /// A <see cref="PlcTypeLayout" /> that represents the layout of the new
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <param name="members">
  /// An array of PLC entities represented by the new
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <returns>
  /// A new <see cref="PlcType" /> instance that describes the specified
  /// <paramref name="typeCode" />.
  /// </returns>
  /// <exception cref="ArgumentException">
  /// <paramref name="typeCode" />
  /// </exception>
  public static PlcType Of(PlcTypeCode typeCode, Type frameworkType, PlcTypeLayout layout, params IPlcMemberInfo[] members)
  {
    return PlcType.Of(typeCode, frameworkType, -1, layout, (IEnumerable<IPlcMemberInfo>)members);
  }

  /// <summary>
  /// Creates a new <see cref="PlcType" /> instance that describes the
  /// specified PLC type code.
  /// </summary>
  /// <param name="typeCode">
  /// A <see cref="PlcTypeCode" /> value.
  /// </param>
  /// <param name="frameworkType">
  /// A CLR type that corresponds to a PLC type.
  /// </param>
  /// <param name="identity">
  /// The identity of the PLC type represented by the newly created
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <param name="layout">
  /// A <see cref="PlcTypeLayout" /> that represents the layout of the new
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <param name="members">
  /// An array of PLC entities represented by the new
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <returns>
  /// A new <see cref="PlcType" /> instance that describes the specified
  /// <paramref name="typeCode" />.
  /// </returns>
  /// <exception cref="ArgumentException">
  /// <paramref name="typeCode" />
  /// </exception>
  public static PlcType Of(PlcTypeCode typeCode, Type frameworkType, PlcIdentity identity, PlcTypeLayout layout, IEnumerable<IPlcMemberInfo> members)
  {
    return PlcType.Of(typeCode, frameworkType, identity, -1, layout, members);
  }

  /// <summary>
  /// Creates a new <see cref="PlcType" /> instance that describes the
  /// specified PLC type code.
  /// </summary>
  /// <param name="typeCode">
  /// A <see cref="PlcTypeCode" /> value.
  /// </param>
  /// <param name="frameworkType">
  /// A CLR type that corresponds to a PLC type.
  /// </param>
  /// <param name="identity">
  /// The identity of the PLC type represented by the newly created
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <param name="layout">
  /// A <see cref="PlcTypeLayout" /> that represents the layout of the new
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <param name="members">
  /// An array of PLC entities represented by the new
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <returns>
  /// A new <see cref="PlcType" /> instance that describes the specified
  /// <paramref name="typeCode" />.
  /// </returns>
  /// <exception cref="ArgumentException">
  /// <paramref name="typeCode" />
  /// </exception>
  public static PlcType Of(PlcTypeCode typeCode, Type frameworkType, PlcIdentity identity, PlcTypeLayout layout, params IPlcMemberInfo[] members)
  {
    return PlcType.Of(typeCode, frameworkType, identity, -1, layout, (IEnumerable<IPlcMemberInfo>)members);
  }

  /// <summary>
  /// Creates a new <see cref="PlcType" /> instance that describes the
  /// specified PLC type code.
  /// </summary>
  /// <param name="typeCode">
  /// A <see cref="PlcTypeCode" /> value.
  /// </param>
  /// <param name="frameworkType">
  /// A CLR type that corresponds to a PLC type.
  /// </param>
  /// <param name="length">
  /// The length of the one-dimensional PLC array represented by the new
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <returns>
  /// A new <see cref="PlcType" /> instance that describes the specified
  /// <paramref name="typeCode" />.
  /// </returns>
  /// <exception cref="ArgumentException">
  /// <paramref name="typeCode" />
  /// </exception>
  public static PlcType Of(PlcTypeCode typeCode, Type frameworkType, int length)
  {
    return PlcType.Of(typeCode, frameworkType, length, PlcTypeLayout.Default, Array.Empty<IPlcMemberInfo>());
  }

  /// <summary>
  /// Creates a new <see cref="PlcType" /> instance that describes the
  /// specified PLC type code.
  /// </summary>
  /// <param name="typeCode">
  /// A <see cref="PlcTypeCode" /> value.
  /// </param>
  /// <param name="frameworkType">
  /// A CLR type that corresponds to a PLC type.
  /// </param>
  /// <param name="length">
  /// The length of the one-dimensional PLC array represented by the new
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <param name="layout">
  /// A <see cref="PlcTypeLayout" /> that represents the layout of the new
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <param name="members">
  /// One or more PLC entities represented by the new
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <returns>
  /// A new <see cref="PlcType" /> instance that describes the specified
  /// <paramref name="typeCode" />.
  /// </returns>
  /// <exception cref="ArgumentException">
  /// <paramref name="typeCode" />
  /// </exception>
  public static PlcType Of(PlcTypeCode typeCode, Type frameworkType, int length, PlcTypeLayout layout, IEnumerable<IPlcMemberInfo> members)
  {
    return PlcType.Of(typeCode, frameworkType, (PlcIdentity)typeCode.ToString(), length, layout, members);
  }

  /// <summary>
  /// Creates a new <see cref="PlcType" /> instance that describes the
  /// specified PLC type code.
  /// </summary>
  /// <param name="typeCode">
  /// A <see cref="PlcTypeCode" /> value.
  /// </param>
  /// <param name="frameworkType">
  /// A CLR type that corresponds to a PLC type.
  /// </param>
  /// <param name="length">
  /// The length of the one-dimensional PLC array represented by the new
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <param name="layout">
  /// A <see cref="PlcTypeLayout" /> that represents the layout of the new
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <param name="members">
  /// An array of PLC entities represented by the new
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <returns>
  /// A new <see cref="PlcType" /> instance that describes the specified
  /// <paramref name="typeCode" />.
  /// </returns>
  /// <exception cref="ArgumentException">
  /// <paramref name="typeCode" />
  /// </exception>
  public static PlcType Of(PlcTypeCode typeCode, Type frameworkType, int length, PlcTypeLayout layout, params IPlcMemberInfo[] members)
  {
    return PlcType.Of(typeCode, frameworkType, length, layout, (IEnumerable<IPlcMemberInfo>)members);
  }

  /// <summary>
  /// Creates a new <see cref="PlcType" /> instance that describes the
  /// specified PLC type code.
  /// </summary>
  /// <param name="typeCode">
  /// A <see cref="PlcTypeCode" /> value.
  /// </param>
  /// <param name="frameworkType">
  /// A CLR type that corresponds to a PLC type.
  /// </param>
  /// <param name="identity">
  /// The identity of the PLC type represented by the newly created
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <param name="length">
  /// The length of the one-dimensional PLC array represented by the new
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <param name="layout">
  /// A <see cref="PlcTypeLayout" /> that represents the layout of the new
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <param name="members">
  /// One or more PLC entities represented by the new
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <returns>
  /// A new <see cref="PlcType" /> instance that describes the specified
  /// <paramref name="typeCode" />.
  /// </returns>
  /// <exception cref="ArgumentException">
  /// <paramref name="typeCode" />
  /// </exception>
  public static PlcType Of(PlcTypeCode typeCode, Type frameworkType, PlcIdentity identity, int length, PlcTypeLayout layout, IEnumerable<IPlcMemberInfo> members)
  {
    // The name defaults to the type code's name, for example "LInt" for LInt.
    return PlcType.Of(typeCode, frameworkType, identity, (PlcName)typeCode.ToString(), length, layout, members);
  }

  /// <summary>
  /// Creates a new <see cref="PlcType" /> instance that describes the
  /// specified PLC type code.
  /// </summary>
  /// <param name="typeCode">
  /// A <see cref="PlcTypeCode" /> value.
  /// </param>
  /// <param name="frameworkType">
  /// A CLR type that corresponds to a PLC type.
  /// </param>
  /// <param name="identity">
  /// The identity of the PLC type represented by the newly created
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <param name="length">
  /// The length of the one-dimensional PLC array represented by the new
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <param name="layout">
  /// A <see cref="PlcTypeLayout" /> that represents the layout of the new
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <param name="members">
  /// An array of PLC entities represented by the new
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <returns>
  /// A new <see cref="PlcType" /> instance that describes the specified
  /// <paramref name="typeCode" />.
  /// </returns>
  /// <exception cref="ArgumentException">
  /// <paramref name="typeCode" />
  /// </exception>
  public static PlcType Of(PlcTypeCode typeCode, Type frameworkType, PlcIdentity identity, int length, PlcTypeLayout layout, params IPlcMemberInfo[] members)
  {
    return PlcType.Of(typeCode, frameworkType, identity, length, layout, (IEnumerable<IPlcMemberInfo>)members);
  }

  /// <summary>
  /// Creates a new <see cref="PlcType" /> instance that describes the
  /// specified PLC type code.
  /// </summary>
  /// <param name="typeCode">
  /// A <see cref="PlcTypeCode" /> value.
  /// </param>
  /// <param name="frameworkType">
  /// A CLR type that corresponds to a PLC type.
  /// </param>
  /// <param name="identity">
  /// The identity of the PLC type represented by the newly created
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <param name="name">
  /// The name of the PLC type represented by the newly created
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <returns>
  /// A new <see cref="PlcType" /> instance that describes the specified
  /// <paramref name="typeCode" />.
  /// </returns>
  /// <exception cref="ArgumentException">
  /// <paramref name="typeCode" />
  /// </exception>
  public static PlcType Of(PlcTypeCode typeCode, Type frameworkType, PlcIdentity identity, PlcName name)
  {
    return PlcType.Of(typeCode, frameworkType, identity, name, -1);
  }

  /// <summary>
  /// Creates a new <see cref="PlcType" /> instance that describes the
  /// specified PLC type code.
  /// </summary>
  /// <param name="typeCode">
  /// A <see cref="PlcTypeCode" /> value.
  /// </param>
  /// <param name="frameworkType">
  /// A CLR type that corresponds to a PLC type.
  /// </param>
  /// <param name="identity">
  /// The identity of the PLC type represented by the newly created
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <param name="name">
  /// The name of the PLC type represented by the newly created
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <param name="length">
  /// The length of the one-dimensional PLC array represented by the new
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <returns>
  /// A new <see cref="PlcType" /> instance that describes the specified
  /// <paramref name="typeCode" />.
  /// </returns>
  /// <exception cref="ArgumentException">
  /// <paramref name="typeCode" />
  /// </exception>
  public static PlcType Of(PlcTypeCode typeCode, Type frameworkType, PlcIdentity identity, PlcName name, int length)
  {
    return PlcType.Of(typeCode, frameworkType, identity, name, length, PlcTypeLayout.Default, Array.Empty<IPlcMemberInfo>());
  }

  /// <summary>
  /// Creates a new <see cref="PlcType" /> instance that describes the
  /// specified PLC type code.
  /// </summary>
  /// <param name="typeCode">
  /// A <see cref="PlcTypeCode" /> value.
  /// </param>
  /// <param name="frameworkType">
  /// A CLR type that corresponds to a PLC type.
  /// </param>
  /// <param name="identity">
  /// The identity of the PLC type represented by the newly created
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <param name="name">
  /// The name of the PLC type represented by the newly created
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <param name="layout">
  /// A <see cref="PlcTypeLayout" /> that represents the layout of the new
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <param name="members">
  /// One or more PLC entities represented by the new
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <returns>
  /// A new <see cref="PlcType" /> instance that describes the specified
  /// <paramref name="typeCode" />.
  /// </returns>
  /// <exception cref="ArgumentException">
  /// <paramref name="typeCode" />
  /// </exception>
  public static PlcType Of(PlcTypeCode typeCode, Type frameworkType, PlcIdentity identity, PlcName name, PlcTypeLayout layout, IEnumerable<IPlcMemberInfo> members)
  {
    return PlcType.Of(typeCode, frameworkType, identity, name, -1, layout, members);
  }

  /// <summary>
  /// Creates a new <see cref="PlcType" /> instance that describes the
  /// specified PLC type code.
  /// </summary>
  /// <param name="typeCode">
  /// A <see cref="PlcTypeCode" /> value.
  /// </param>
  /// <param name="frameworkType">
  /// A CLR type that corresponds to a PLC type.
  /// </param>
  /// <param name="identity">
  /// The identity of the PLC type represented by the newly created
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <param name="name">
  /// The name of the PLC type represented by the newly created
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <param name="layout">
  /// A <see cref="PlcTypeLayout" /> that represents the layout of the new
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <param name="members">
  /// An array of PLC entities represented by the new
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <returns>
  /// A new <see cref="PlcType" /> instance that describes the specified
  /// <paramref name="typeCode" />.
  /// </returns>
  /// <exception cref="ArgumentException">
  /// <paramref name="typeCode" />
  /// </exception>
  public static PlcType Of(PlcTypeCode typeCode, Type frameworkType, PlcIdentity identity, PlcName name, PlcTypeLayout layout, params IPlcMemberInfo[] members)
  {
    return PlcType.Of(typeCode, frameworkType, identity, name, -1, layout, (IEnumerable<IPlcMemberInfo>)members);
  }

  /// <summary>
  /// Creates a new <see cref="PlcType" /> instance that describes the
  /// specified PLC type code.
  /// </summary>
  /// <param name="typeCode">
  /// A <see cref="PlcTypeCode" /> value.
  /// </param>
  /// <param name="frameworkType">
  /// A CLR type that corresponds to a PLC type.
  /// </param>
  /// <param name="identity">
  /// The identity of the PLC type represented by the newly created
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <param name="name">
  /// The name of the PLC type represented by the newly created
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <param name="length">
  /// The length of the one-dimensional PLC array represented by the new
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <param name="layout">
  /// A <see cref="PlcTypeLayout" /> that represents the layout of the new
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <param name="members">
  /// An array of PLC entities represented by the new
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <returns>
  /// A new <see cref="PlcType" /> instance that describes the specified
  /// <paramref name="typeCode" />.
  /// </returns>
  /// <exception cref="ArgumentException">
  /// <paramref name="typeCode" />
  /// </exception>
  public static PlcType Of(PlcTypeCode typeCode, Type frameworkType, PlcIdentity identity, PlcName name, int length, PlcTypeLayout layout, IEnumerable<IPlcMemberInfo> members)
  {
    // Every public Of overload ends here. A fresh definition is built on each call, and the cache
    // returns the existing instance whenever an equal definition was seen before, so equal
    // requests share one object.
    return PlcType.Of<PlcType>(new PlcTypeDefinition(typeCode, frameworkType, identity, name, length, layout, members));
  }

  /// <summary>
  /// Creates a new <see cref="PlcType" /> instance that describes the
  /// specified PLC type code.
  /// </summary>
  /// <param name="typeCode">
  /// A <see cref="PlcTypeCode" /> value.
  /// </param>
  /// <param name="frameworkType">
  /// A CLR type that corresponds to a PLC type.
  /// </param>
  /// <param name="identity">
  /// The identity of the PLC type represented by the newly created
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <param name="name">
  /// The name of the PLC type represented by the newly created
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <param name="length">
  /// The length of the one-dimensional PLC array represented by the new
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <param name="layout">
  /// A <see cref="PlcTypeLayout" /> that represents the layout of the new
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <param name="members">
  /// An array of PLC entities represented by the new
  /// <see cref="PlcType" /> instance.
  /// </param>
  /// <returns>
  /// A new <see cref="PlcType" /> instance that describes the specified
  /// <paramref name="typeCode" />.
  /// </returns>
  /// <exception cref="ArgumentException">
  /// <paramref name="typeCode" />
  /// </exception>
  public static PlcType Of(PlcTypeCode typeCode, Type frameworkType, PlcIdentity identity, PlcName name, int length, PlcTypeLayout layout, params IPlcMemberInfo[] members)
  {
    return PlcType.Of(typeCode, frameworkType, identity, name, length, layout, (IEnumerable<IPlcMemberInfo>)members);
  }

  private static T Of<T>(PlcTypeDefinition info) where T : PlcType
  {
    ArgumentGuard.NotNull(info, StringTable.GetString(-305636468), false);
    // Create<T> is the factory used when the cache has no entry.
    return Of<T>(info, PlcType.Create<T>);
  }

  private static T Of<T>(PlcTypeDefinition info, Func<PlcTypeDefinition, T> factory) where T : PlcType
  {
    ArgumentGuard.NotNull(info, StringTable.GetString(-305636468), false);
    ArgumentGuard.NotNull(factory, StringTable.GetString(-305637101), false);
    T type;
    type = default(T);

    // Lookup and creation stay under one lock. Otherwise two threads asking for the same
    // definition could both miss, and the second constructor's Add would fail on a duplicate key.
    // The constructor re-enters this same monitor, which C# lock permits on the owning thread.
    lock (PlcType.cacheSyncRoot)
    {
      // The HybridDictionary indexer returns null for a missing key, which triggers creation
      // below. The cast throws if a cached entry is not a T.
      type = (T)PlcType.cache[info];

      if (type == null)
      {
        type = factory(info);
      }
    }

    return type;
  }

  /// <summary>
  /// Picks the concrete class by type code and, for codes that have an array class, by whether
  /// Length is -1.
  /// </summary>
  private static T Create<T>(PlcTypeDefinition info) where T : PlcType
  {
    PlcTypeCode typeCode = info.TypeCode;
    // Any Length other than -1, including 0, selects the array class.
    bool isScalar = info.Length == -1;
    PlcType type = null;

    if (typeCode == PlcTypeCode.Bool)
    {
      type = isScalar ? (PlcType)new PlcBooleanType(info) : new PlcBooleanArrayType(info);
    }
    else if (typeCode == PlcTypeCode.Byte)
    {
      type = isScalar ? (PlcType)new PlcByteType(info) : new PlcByteArrayType(info);
    }
    else if (typeCode == PlcTypeCode.Char)
    {
      type = isScalar ? (PlcType)new PlcCharType(info) : new PlcCharArrayType(info);
    }
    else if (typeCode == PlcTypeCode.Date)
    {
      // Date, DateTime, DateTimeLong, S5Time, Time, TimeOfDay, String and Object each have one
      // class, used for any Length.
      type = new PlcDateType(info);
    }
    else if (typeCode == PlcTypeCode.DateTime)
    {
      type = new PlcDateTimeType(info);
    }
    else if (typeCode == PlcTypeCode.DateTimeLong)
    {
      type = new PlcDateTimeLongType(info);
    }
    else if (typeCode == PlcTypeCode.S5Time)
    {
      type = new PlcS5TimeType(info);
    }
    else if (typeCode == PlcTypeCode.Time)
    {
      type = new PlcTimeType(info);
    }
    else if (typeCode == PlcTypeCode.TimeOfDay)
    {
      type = new PlcTimeOfDayType(info);
    }
    else if (typeCode == PlcTypeCode.Int)
    {
      type = isScalar ? (PlcType)new PlcInt16Type(info) : new PlcInt16ArrayType(info);
    }
    else if (typeCode == PlcTypeCode.DInt)
    {
      type = isScalar ? (PlcType)new PlcInt32Type(info) : new PlcInt32ArrayType(info);
    }
    else if (typeCode == PlcTypeCode.LInt)
    {
      type = isScalar ? (PlcType)new PlcInt64Type(info) : new PlcInt64ArrayType(info);
    }
    else if (typeCode == PlcTypeCode.Real)
    {
      type = isScalar ? (PlcType)new PlcRealType(info) : new PlcRealArrayType(info);
    }
    else if (typeCode == PlcTypeCode.LReal)
    {
      type = isScalar ? (PlcType)new PlcLRealType(info) : new PlcLRealArrayType(info);
    }
    else if (typeCode == PlcTypeCode.Double)
    {
      type = isScalar ? (PlcType)new PlcDoubleType(info) : new PlcDoubleArrayType(info);
    }
    else if (typeCode == PlcTypeCode.Word)
    {
      type = isScalar ? (PlcType)new PlcUInt16Type(info) : new PlcUInt16ArrayType(info);
    }
    else if (typeCode == PlcTypeCode.DWord)
    {
      type = isScalar ? (PlcType)new PlcUInt32Type(info) : new PlcUInt32ArrayType(info);
    }
    else if (typeCode == PlcTypeCode.LWord)
    {
      type = isScalar ? (PlcType)new PlcUInt64Type(info) : new PlcUInt64ArrayType(info);
    }
    else if (typeCode == PlcTypeCode.String)
    {
      type = new PlcStringType(info);
    }
    else if (typeCode == PlcTypeCode.Object)
    {
      type = new PlcObjectType(info);
    }

    // Codes with no branch, such as Void, leave type null. The as cast also yields null when the
    // created class is not a T.
    return type as T;
  }
}
