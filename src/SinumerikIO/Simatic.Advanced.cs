//-------------------------------------------------------------------------------------------------------
using System;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Security.Permissions;
//-------------------------------------------------------------------------------------------------------
namespace Simatic.Advanced
{
    /// <summary>
    /// A named value that holds an array of booleans and moves it to and from a device through a
    /// PlcDeviceConnection. The element type and length come from the PlcBooleanArrayType passed to
    /// or built by each constructor.
    /// </summary>
    public class PlcBooleanArray : PlcArray<bool, PlcBoolean>
    {
        /// <summary>
        /// Passes an empty array to the base together with the type. Any sizing of the held array
        /// to the type's length happens in the base, not here.
        /// </summary>
        public PlcBooleanArray(PlcBooleanArrayType type) : base(type, Array.Empty<bool>())
        {
            return;
        }

        /// <summary>
        /// Builds the array type from the identity and the requested length, so the entity is bound
        /// to that identity from the start.
        /// </summary>
        public PlcBooleanArray(PlcIdentity identity, int length) : this(PlcBooleanArrayType.Of(identity, length))
        {
            return;
        }

        /// <summary>
        /// The type's length is taken from values.Length, so type and data always agree. For
        /// example, three values give an array type of length 3.
        /// </summary>
        public PlcBooleanArray(PlcIdentity identity, params bool[] values) : this(PlcBooleanArrayType.Of(identity, values.Length), values)
        {
            return;
        }

        public PlcBooleanArray(PlcBooleanArrayType type, params bool[] values) : base(type, values)
        {
            return;
        }

        /// <summary>
        /// Unlike the overload without a name, this calls the base directly with an empty array
        /// instead of chaining through the type-only constructor.
        /// </summary>
        public PlcBooleanArray(PlcIdentity identity, PlcName name, int length) : base(PlcBooleanArrayType.Of(identity, length), name, Array.Empty<bool>())
        {
            return;
        }

        /// <summary>
        /// As with the unnamed overload, the length comes from the number of values given.
        /// </summary>
        public PlcBooleanArray(PlcIdentity identity, PlcName name, params bool[] values) : base(PlcBooleanArrayType.Of(identity, values.Length), name, values)
        {
            return;
        }

        public PlcBooleanArray(PlcBooleanArrayType type, PlcName name, params bool[] values) : base(type, name, values)
        {
            return;
        }

        /// <summary>
        /// Builds a stand-alone PlcBoolean for one slot. It pairs the element type the array type
        /// reports for that index with a name formatted from this array's name and the index. The
        /// element's value is read through this array's indexer, not from the device.
        /// </summary>
        protected override PlcBoolean GetElementCore(int index)
        {
            PlcBooleanType type = (PlcBooleanType)Type.GetElementType(index);
            string name = string.Format(StringTable.GetString(-305632227), Name, index);
            return new PlcBoolean(type, (PlcName)name, this[index]);
        }

        /// <summary>
        /// Reads the whole array from the device in one call, then copies it into the locally held
        /// array and returns that array.
        /// </summary>
        protected override bool[] GetValueCore(PlcDeviceConnection connection)
        {
            bool[] values = connection.ReadBoolean((PlcBooleanArrayType)Type);
            bool[] target = Value;
            // Copies only the overlapping length. For example, if the device returns 6 values and
            // the local array holds 4, only the first 4 are kept; if it returns 2, slots 2 and 3
            // keep their old values.
            Array.Copy(values, target, Math.Min(values.Length, target.Length));
            return Value;
        }

        /// <summary>
        /// Produces a copy bound to another address while keeping the name. The array is cloned so
        /// the two instances do not share one buffer, and writes to one do not show in the other.
        /// </summary>
        protected override IPlcValue RelocateCore(PlcAddress address)
        {
            return new PlcBooleanArray((PlcIdentity)address, Name, (bool[])Value.Clone());
        }

        /// <summary>
        /// Writes the given values to the device first and only then mirrors them into the local
        /// array. If the write throws, the local copy is left unchanged.
        /// </summary>
        protected override void SetValueCore(PlcDeviceConnection connection, bool[] value)
        {
            connection.WriteBoolean((PlcBooleanArrayType)Type, value);
            bool[] target = Value;
            // Same overlap rule as the read: for example, writing 5 values into a local array of
            // length 3 updates only slots 0 to 2 locally, while the device call received all 5.
            Array.Copy(value, target, Math.Min(value.Length, target.Length));
            return;
        }
    }
}
//-------------------------------------------------------------------------------------------------------
namespace Simatic.Advanced
{
    /// <summary>
    /// Describes a boolean array member by type and name only, with no initial data. It can be
    /// bound to an identity later through MakeAbsoluteMember.
    /// </summary>
    public class PlcBooleanArrayInfo : PlcArrayInfo<bool>
    {
        /// <summary>
        /// Uses the length-only type factory, which takes no identity, so this info starts out
        /// unbound.
        /// </summary>
        public PlcBooleanArrayInfo(PlcName name, int length) : this(PlcBooleanArrayType.Of(length), name)
        {
            return;
        }

        public PlcBooleanArrayInfo(PlcIdentity identity, PlcName name, int length) : this(PlcBooleanArrayType.Of(identity, length), name)
        {
            return;
        }

        public PlcBooleanArrayInfo(PlcBooleanArrayType type, PlcName name) : base(type, name)
        {
            return;
        }

        /// <summary>
        /// Binds a relative member to the given identity. The identity must not be null even when
        /// the type is already absolute and the identity would go unused.
        /// </summary>
        public override IPlcMemberInfo MakeAbsoluteMember(PlcIdentity identity)
        {
            ArgumentGuard.NotNull(identity, StringTable.GetString(-305632145), false);
            // An already absolute member is returned as the same instance. Otherwise a new info is
            // made with the absolute type and the same name, and this one is not changed.
            return Type.IsAbsolute ? this : new PlcBooleanArrayInfo((PlcBooleanArrayType)Type.MakeAbsoluteType(identity), Name);
        }

        /// <summary>
        /// Re-creates the info over another type while keeping the name. The cast requires the
        /// caller to pass a PlcBooleanArrayType.
        /// </summary>
        protected override PlcMemberInfo RelocateCore(PlcType type)
        {
            return new PlcBooleanArrayInfo((PlcBooleanArrayType)type, Name);
        }
    }
}
//-------------------------------------------------------------------------------------------------------
namespace Simatic.Advanced
{
    /// <summary>
    /// The type descriptor for boolean arrays. Instances come from the static Of factories, which
    /// ask PlcType.Of for the Bool type code with an array length.
    /// </summary>
    public class PlcBooleanArrayType : PlcArrayType
    {
        /// <summary>
        /// Internal, so outside code gets instances through the Of factories rather than direct
        /// construction.
        /// </summary>
        internal PlcBooleanArrayType(PlcTypeDefinition definition) : base(definition)
        {
            return;
        }

        /// <summary>
        /// Each read allocates a new array of Length elements, all false, so callers can change it
        /// without affecting later defaults.
        /// </summary>
        public override object DefaultValue
        {
            get
            {
                return new bool[Length];
            }
        }

        /// <summary>
        /// The cast expects PlcType.Of to return a PlcBooleanArrayType for the Bool code with a
        /// length. Any other result would throw InvalidCastException here.
        /// </summary>
        public static PlcBooleanArrayType Of(int length)
        {
            return (PlcBooleanArrayType)PlcType.Of(PlcTypeCode.Bool, typeof(bool), length);
        }

        public static PlcBooleanArrayType Of(PlcIdentity identity, int length)
        {
            return (PlcBooleanArrayType)PlcType.Of(PlcTypeCode.Bool, typeof(bool), identity, length);
        }

        /// <summary>
        /// Same as the identity overload but also gives the type a name.
        /// </summary>
        public static PlcBooleanArrayType Of(PlcIdentity identity, PlcName name, int length)
        {
            return (PlcBooleanArrayType)PlcType.Of(PlcTypeCode.Bool, typeof(bool), identity, name, length);
        }

        /// <summary>
        /// Factory used by the type: it returns a new PlcBooleanArray over this type, starting from
        /// the empty-array constructor.
        /// </summary>
        public override IPlcEntity CreateEntity()
        {
            return new PlcBooleanArray(this);
        }
    }
}
//-------------------------------------------------------------------------------------------------------
namespace Simatic.Advanced
{
    /// <summary>
    /// Describes a single boolean member by type, name and an initial value, which defaults to
    /// false when none is given.
    /// </summary>
    public class PlcBooleanInfo : PlcValueInfo<bool>
    {
        /// <summary>
        /// Chains to the initial-value overload with false, which in turn uses the shared relative
        /// type.
        /// </summary>
        public PlcBooleanInfo(PlcName name) : this(name, false)
        {
            return;
        }

        /// <summary>
        /// Without an identity the member uses PlcBooleanType.Relative, so every such info shares
        /// one cached type instance.
        /// </summary>
        public PlcBooleanInfo(PlcName name, bool initialValue) : this(PlcBooleanType.Relative, name, initialValue)
        {
            return;
        }

        /// <summary>
        /// With an identity but no value, the initial value ends up false through the type-and-name
        /// overload.
        /// </summary>
        public PlcBooleanInfo(PlcIdentity identity, PlcName name) : this(PlcBooleanType.Of(identity), name)
        {
            return;
        }

        public PlcBooleanInfo(PlcIdentity identity, PlcName name, bool initialValue) : this(PlcBooleanType.Of(identity), name, initialValue)
        {
            return;
        }

        public PlcBooleanInfo(PlcBooleanType type, PlcName name) : this(type, name, false)
        {
            return;
        }

        public PlcBooleanInfo(PlcBooleanType type, PlcName name, bool initialValue) : base(type, name, initialValue)
        {
            return;
        }

        /// <summary>
        /// Works like the array info version, but also carries InitialValue into the new absolute
        /// member so it is not lost when binding.
        /// </summary>
        public override IPlcMemberInfo MakeAbsoluteMember(PlcIdentity identity)
        {
            ArgumentGuard.NotNull(identity, StringTable.GetString(-305632145), false);
            return Type.IsAbsolute ? this : new PlcBooleanInfo((PlcBooleanType)Type.MakeAbsoluteType(identity), Name, InitialValue);
        }

        /// <summary>
        /// Keeps both name and initial value when moving to another type, which must be a
        /// PlcBooleanType.
        /// </summary>
        protected override PlcMemberInfo RelocateCore(PlcType type)
        {
            return new PlcBooleanInfo((PlcBooleanType)type, Name, InitialValue);
        }
    }
}
//-------------------------------------------------------------------------------------------------------
namespace Simatic.Advanced
{
    /// <summary>
    /// The type descriptor for a single boolean. It offers a lazily built, process-wide relative
    /// instance and factories for identity-bound instances.
    /// </summary>
    public class PlcBooleanType : PlcValueType
    {
        internal PlcBooleanType(PlcTypeDefinition definition) : base(definition)
        {
            return;
        }

        /// <summary>
        /// Static lock object that guards the one-time creation of the relative instance.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly object semaphore = new object();
        /// <summary>
        /// Holds the cached relative type once built; it stays null until Relative is first read.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static PlcBooleanType relative;
        /// <summary>
        /// Returns one shared relative boolean type. It is built on the first call and reused
        /// afterwards.
        /// </summary>
        public static PlcBooleanType Relative
        {
            get
            {
                // The lock makes sure that concurrent first callers create the instance once, and
                // that later callers see it.
                lock (semaphore)
                {
                    if (relative == null)
                    {
                        relative = (PlcBooleanType)PlcType.Of(PlcTypeCode.Bool, typeof(bool));
                    }
                }
                // Read after leaving the lock; by then the field has been set by this or an
                // earlier call.
                return relative;
            }
        }

        /// <summary>
        /// Boxed false, so the default value is typed bool.
        /// </summary>
        public override object DefaultValue
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Binds a boolean type to an identity; the cast expects PlcType.Of to return a
        /// PlcBooleanType for the Bool code.
        /// </summary>
        public static PlcBooleanType Of(PlcIdentity identity)
        {
            return (PlcBooleanType)PlcType.Of(PlcTypeCode.Bool, typeof(bool), identity);
        }

        public static PlcBooleanType Of(PlcIdentity identity, PlcName name)
        {
            return (PlcBooleanType)PlcType.Of(PlcTypeCode.Bool, typeof(bool), identity, name);
        }

        /// <summary>
        /// Creates a PlcBoolean over this type, with its initial value decided by that constructor.
        /// </summary>
        public override IPlcEntity CreateEntity()
        {
            return new PlcBoolean(this);
        }
    }
}
//-------------------------------------------------------------------------------------------------------
namespace Simatic.Advanced
{
    /// <summary>
    /// A single byte value that is read from or written to a device and cached in Value after each
    /// transfer.
    /// </summary>
    public class PlcByte : PlcValue<byte>
    {
        /// <summary>
        /// Value-less overloads start at zero, which matches PlcByteType.DefaultValue.
        /// </summary>
        public PlcByte(PlcIdentity identity) : this(identity, (byte)0)
        {
            return;
        }

        public PlcByte(PlcByteType type) : this(type, (byte)0)
        {
            return;
        }

        /// <summary>
        /// The identity is turned into a byte type via PlcByteType.Of before the base constructor
        /// runs.
        /// </summary>
        public PlcByte(PlcIdentity identity, byte value) : this(PlcByteType.Of(identity), value)
        {
            return;
        }

        public PlcByte(PlcByteType type, byte value) : base(type, value)
        {
            return;
        }

        /// <summary>
        /// Named overloads mirror the unnamed ones and also default to zero.
        /// </summary>
        public PlcByte(PlcIdentity identity, PlcName name) : this(identity, name, (byte)0)
        {
            return;
        }

        public PlcByte(PlcByteType type, PlcName name) : this(type, name, (byte)0)
        {
            return;
        }

        public PlcByte(PlcIdentity identity, PlcName name, byte value) : this(PlcByteType.Of(identity), name, value)
        {
            return;
        }

        public PlcByte(PlcByteType type, PlcName name, byte value) : base(type, name, value)
        {
            return;
        }

        /// <summary>
        /// Reads one byte from the device, stores it as the current value and returns it. A failed
        /// read throws before Value changes.
        /// </summary>
        protected override byte GetValueCore(PlcDeviceConnection connection)
        {
            Value = connection.ReadByte((PlcByteType)Type);
            return Value;
        }

        /// <summary>
        /// The relocated copy keeps the name and the current cached value but is bound to the new
        /// address.
        /// </summary>
        protected override IPlcValue RelocateCore(PlcAddress address)
        {
            return new PlcByte((PlcIdentity)address, Name, Value);
        }

        /// <summary>
        /// Writes to the device before updating Value, so a failed write leaves the cached value as
        /// it was.
        /// </summary>
        protected override void SetValueCore(PlcDeviceConnection connection, byte value)
        {
            connection.WriteByte((PlcByteType)Type, value);
            Value = value;
            return;
        }
    }
}
//-------------------------------------------------------------------------------------------------------
namespace Simatic.Advanced
{
    /// <summary>
    /// A byte-sized address whose raw type is fixed to Byte in every constructor. Ordering,
    /// equality and hashing all defer to the base PlcAddress comparison.
    /// </summary>
    [Serializable]
    public class PlcByteAddress : PlcAddress, IEquatable<PlcByteAddress>, IComparable<PlcByteAddress>
    {
        /// <summary>
        /// The three public constructors differ only in how the operand is given: as an object, as
        /// a type plus number, or as a type alone.
        /// </summary>
        [DebuggerStepThrough]
        public PlcByteAddress(PlcOperand operand, int byteNumber) : base(operand, PlcRawType.Byte, byteNumber)
        {
            return;
        }

        [DebuggerStepThrough]
        public PlcByteAddress(PlcOperandType operandType, int operandNumber, int byteNumber) : base(operandType, operandNumber, PlcRawType.Byte, byteNumber)
        {
            return;
        }

        [DebuggerStepThrough]
        public PlcByteAddress(PlcOperandType operandType, int byteNumber) : base(operandType, PlcRawType.Byte, byteNumber)
        {
            return;
        }

        /// <summary>
        /// Serialization constructor that restores the state through the base.
        /// </summary>
        protected PlcByteAddress(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            return;
        }

        /// <summary>
        /// The left operand must not be null; a null right operand is passed on to CompareTo as it
        /// is.
        /// </summary>
        [DebuggerStepThrough]
        public static bool operator <(PlcByteAddress left, PlcByteAddress right)
        {
            ArgumentGuard.NotNull(left, StringTable.GetString(-305631697), false);
            return left.CompareTo(right) < 0;
        }

        /// <summary>
        /// Same null rule as the less-than operator: only left is checked.
        /// </summary>
        [DebuggerStepThrough]
        public static bool operator <=(PlcByteAddress left, PlcByteAddress right)
        {
            ArgumentGuard.NotNull(left, StringTable.GetString(-305631697), false);
            return left.CompareTo(right) <= 0;
        }

        /// <summary>
        /// Defined through == so the two operators always give opposite results.
        /// </summary>
        [DebuggerStepThrough]
        public static bool operator !=(PlcByteAddress left, PlcByteAddress right)
        {
            return !(left == right);
        }

        /// <summary>
        /// Two nulls are equal, and null is never equal to an instance. Otherwise equality goes
        /// through Equals, which uses CompareTo.
        /// </summary>
        [DebuggerStepThrough]
        public static bool operator ==(PlcByteAddress left, PlcByteAddress right)
        {
            if (left is null)
            {
                return right is null;
            }
            else
            {
                return left.Equals(right);
            }
        }

        /// <summary>
        /// Implemented by swapping the operands, so a &gt; b means b &lt; a. The null check in &lt;
        /// then falls on the right operand of &gt;.
        /// </summary>
        [DebuggerStepThrough]
        public static bool operator >(PlcByteAddress left, PlcByteAddress right)
        {
            return right < left;
        }

        /// <summary>
        /// Also swaps the operands, so the null check applies to the right-hand side.
        /// </summary>
        [DebuggerStepThrough]
        public static bool operator >=(PlcByteAddress left, PlcByteAddress right)
        {
            return right <= left;
        }

        /// <summary>
        /// Lets a string be used where a byte address is expected. The text is parsed by the
        /// general address parser and then checked to be byte-sized.
        /// </summary>
        [DebuggerStepThrough]
        public static implicit operator PlcByteAddress(string value)
        {
            PlcAddress address = PlcAddress.Parse(value);
            // A valid address of another size, such as a bit or word address, is rejected with
            // FormatException rather than being cast.
            if (address.RawType != PlcRawType.Byte)
            {
                throw new FormatException(StringTable.GetString(-305632136));
            }
            // The cast expects Parse to produce a PlcByteAddress for any address whose raw type is
            // Byte.
            return (PlcByteAddress)address;
        }

        /// <summary>
        /// Derives a bit address inside this byte: same operand and byte number, plus the given
        /// bit.
        /// </summary>
        public PlcBitAddress Bit(int bitNumber)
        {
            return new PlcBitAddress(Operand, ByteNumber, bitNumber);
        }

        /// <summary>
        /// Any object that is not a PlcByteAddress reaches the typed overload as null, and the base
        /// decides how that compares.
        /// </summary>
        public override int CompareTo(object other)
        {
            return CompareTo(other as PlcByteAddress);
        }

        /// <summary>
        /// Delegates to the base comparison, so ordering is the same as for plain PlcAddress
        /// values.
        /// </summary>
        public int CompareTo(PlcByteAddress other)
        {
            return base.CompareTo((PlcAddress)other);
        }

        public override bool Equals(object other)
        {
            return Equals(other as PlcByteAddress);
        }

        /// <summary>
        /// Equality means "compares as zero", so Equals and the ordering operators cannot disagree.
        /// </summary>
        public bool Equals(PlcByteAddress other)
        {
            return CompareTo(other) == 0;
        }

        /// <summary>
        /// Overridden together with Equals; the hash is taken from the base unchanged.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

    }
}
//-------------------------------------------------------------------------------------------------------
namespace Simatic.Advanced
{
    /// <summary>
    /// Byte array value that reads and writes its whole contents in one device call and keeps a
    /// local copy. It is built the same way as the boolean and char arrays.
    /// </summary>
    public class PlcByteArray : PlcArray<byte, PlcByte>
    {
        public PlcByteArray(PlcByteArrayType type) : base(type, Array.Empty<byte>())
        {
            return;
        }

        public PlcByteArray(PlcIdentity identity, int length) : this(PlcByteArrayType.Of(identity, length))
        {
            return;
        }

        /// <summary>
        /// Array length is taken from the values given, for example four bytes give a type of
        /// length 4.
        /// </summary>
        public PlcByteArray(PlcIdentity identity, params byte[] values) : this(PlcByteArrayType.Of(identity, values.Length), values)
        {
            return;
        }

        public PlcByteArray(PlcByteArrayType type, params byte[] values) : base(type, values)
        {
            return;
        }

        /// <summary>
        /// Named variant that passes an empty array to the base along with the length-based type.
        /// </summary>
        public PlcByteArray(PlcIdentity identity, PlcName name, int length) : base(PlcByteArrayType.Of(identity, length), name, Array.Empty<byte>())
        {
            return;
        }

        public PlcByteArray(PlcIdentity identity, PlcName name, params byte[] values) : base(PlcByteArrayType.Of(identity, values.Length), name, values)
        {
            return;
        }

        public PlcByteArray(PlcByteArrayType type, PlcName name, params byte[] values) : base(type, name, values)
        {
            return;
        }

        /// <summary>
        /// Builds a PlcByte view of one element using the element type at that index and a
        /// formatted name. The value comes from the local copy, not the device.
        /// </summary>
        protected override PlcByte GetElementCore(int index)
        {
            PlcByteType type = (PlcByteType)Type.GetElementType(index);
            string name = string.Format(StringTable.GetString(-305632227), Name, index);
            return new PlcByte(type, (PlcName)name, this[index]);
        }

        /// <summary>
        /// One block read from the device is copied into the local buffer, and that buffer is
        /// returned.
        /// </summary>
        protected override byte[] GetValueCore(PlcDeviceConnection connection)
        {
            byte[] values = connection.ReadByte((PlcByteArrayType)Type);
            byte[] target = Value;
            // Only min(read length, local length) bytes are copied. For example, 10 bytes read
            // into a local buffer of 8 keeps the first 8, and any remaining local bytes keep their
            // old values.
            Array.Copy(values, target, Math.Min(values.Length, target.Length));
            return Value;
        }

        /// <summary>
        /// The buffer is cloned so that the relocated instance and this one never share storage.
        /// </summary>
        protected override IPlcValue RelocateCore(PlcAddress address)
        {
            return new PlcByteArray((PlcIdentity)address, Name, (byte[])Value.Clone());
        }

        /// <summary>
        /// Device write first, then local copy, so a failed write leaves the local buffer
        /// unchanged. Only the overlapping prefix is mirrored locally.
        /// </summary>
        protected override void SetValueCore(PlcDeviceConnection connection, byte[] value)
        {
            connection.WriteByte((PlcByteArrayType)Type, value);
            byte[] target = Value;
            Array.Copy(value, target, Math.Min(value.Length, target.Length));
            return;
        }
    }
}
//-------------------------------------------------------------------------------------------------------
namespace Simatic.Advanced
{
    /// <summary>
    /// Name-and-type description of a byte array member without initial data. It becomes bound to
    /// an address through MakeAbsoluteMember.
    /// </summary>
    public class PlcByteArrayInfo : PlcArrayInfo<byte>
    {
        public PlcByteArrayInfo(PlcName name, int length) : this(PlcByteArrayType.Of(length), name)
        {
            return;
        }

        public PlcByteArrayInfo(PlcIdentity identity, PlcName name, int length) : this(PlcByteArrayType.Of(identity, length), name)
        {
            return;
        }

        public PlcByteArrayInfo(PlcByteArrayType type, PlcName name) : base(type, name)
        {
            return;
        }

        /// <summary>
        /// Rejects a null identity. It returns this instance if the type is already absolute;
        /// otherwise it returns a new info with the absolute type.
        /// </summary>
        public override IPlcMemberInfo MakeAbsoluteMember(PlcIdentity identity)
        {
            ArgumentGuard.NotNull(identity, StringTable.GetString(-305632145), false);
            return Type.IsAbsolute ? this : new PlcByteArrayInfo((PlcByteArrayType)Type.MakeAbsoluteType(identity), Name);
        }

        /// <summary>
        /// Keeps the name; the given type must be a PlcByteArrayType or the cast throws.
        /// </summary>
        protected override PlcMemberInfo RelocateCore(PlcType type)
        {
            return new PlcByteArrayInfo((PlcByteArrayType)type, Name);
        }
    }
}
//-------------------------------------------------------------------------------------------------------
namespace Simatic.Advanced
{
    /// <summary>
    /// Type descriptor for byte arrays, obtained through the Of factories using the Byte type code.
    /// </summary>
    public class PlcByteArrayType : PlcArrayType
    {
        internal PlcByteArrayType(PlcTypeDefinition definition) : base(definition)
        {
            return;
        }

        /// <summary>
        /// A fresh zero-filled byte array of Length elements on every read.
        /// </summary>
        public override object DefaultValue
        {
            get
            {
                return new byte[Length];
            }
        }

        /// <summary>
        /// Length-only form with no identity, used by PlcByteArrayInfo to describe unbound members.
        /// </summary>
        public static PlcByteArrayType Of(int length)
        {
            return (PlcByteArrayType)PlcType.Of(PlcTypeCode.Byte, typeof(byte), length);
        }

        public static PlcByteArrayType Of(PlcIdentity identity, int length)
        {
            return (PlcByteArrayType)PlcType.Of(PlcTypeCode.Byte, typeof(byte), identity, length);
        }

        public static PlcByteArrayType Of(PlcIdentity identity, PlcName name, int length)
        {
            return (PlcByteArrayType)PlcType.Of(PlcTypeCode.Byte, typeof(byte), identity, name, length);
        }

        /// <summary>
        /// Creates an empty-initialised PlcByteArray bound to this type.
        /// </summary>
        public override IPlcEntity CreateEntity()
        {
            return new PlcByteArray(this);
        }
    }
}
//-------------------------------------------------------------------------------------------------------
namespace Simatic.Advanced
{
    /// <summary>
    /// Describes a single byte member with an initial value that defaults to zero.
    /// </summary>
    public class PlcByteInfo : PlcValueInfo<byte>
    {
        public PlcByteInfo(PlcName name) : this(name, (byte)0)
        {
            return;
        }

        /// <summary>
        /// The identity-free overloads use the shared PlcByteType.Relative instance.
        /// </summary>
        public PlcByteInfo(PlcName name, byte initialValue) : this(PlcByteType.Relative, name, initialValue)
        {
            return;
        }

        public PlcByteInfo(PlcIdentity identity, PlcName name) : this(PlcByteType.Of(identity), name)
        {
            return;
        }

        public PlcByteInfo(PlcIdentity identity, PlcName name, byte initialValue) : this(PlcByteType.Of(identity), name, initialValue)
        {
            return;
        }

        public PlcByteInfo(PlcByteType type, PlcName name) : this(type, name, (byte)0)
        {
            return;
        }

        public PlcByteInfo(PlcByteType type, PlcName name, byte initialValue) : base(type, name, initialValue)
        {
            return;
        }

        /// <summary>
        /// Bound copies keep the name and InitialValue; an already absolute member is returned as
        /// it is.
        /// </summary>
        public override IPlcMemberInfo MakeAbsoluteMember(PlcIdentity identity)
        {
            ArgumentGuard.NotNull(identity, StringTable.GetString(-305632145), false);
            return Type.IsAbsolute ? this : new PlcByteInfo((PlcByteType)Type.MakeAbsoluteType(identity), Name, InitialValue);
        }

        /// <summary>
        /// Moves the description to another byte type and keeps the name and initial value.
        /// </summary>
        protected override PlcMemberInfo RelocateCore(PlcType type)
        {
            return new PlcByteInfo((PlcByteType)type, Name, InitialValue);
        }
    }
}
//-------------------------------------------------------------------------------------------------------
namespace Simatic.Advanced
{
    /// <summary>
    /// Single-byte type descriptor, with a lazily created shared relative instance and
    /// identity-bound factories.
    /// </summary>
    public class PlcByteType : PlcValueType
    {
        internal PlcByteType(PlcTypeDefinition definition) : base(definition)
        {
            return;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly object semaphore = new object();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static PlcByteType relative;
        /// <summary>
        /// First access builds the relative type under the lock; each later access returns the same
        /// instance.
        /// </summary>
        public static PlcByteType Relative
        {
            get
            {
                lock (semaphore)
                {
                    if (relative == null)
                    {
                        relative = (PlcByteType)PlcType.Of(PlcTypeCode.Byte, typeof(byte));
                    }
                }
                return relative;
            }
        }

        /// <summary>
        /// The cast boxes the zero as a byte, not an int, so a caller can unbox the default
        /// straight to byte.
        /// </summary>
        public override object DefaultValue
        {
            get
            {
                return (byte)0;
            }
        }

        /// <summary>
        /// The returned type is bound to the identity; the cast expects PlcType.Of to return a
        /// PlcByteType for the Byte code.
        /// </summary>
        public static PlcByteType Of(PlcIdentity identity)
        {
            return (PlcByteType)PlcType.Of(PlcTypeCode.Byte, typeof(byte), identity);
        }

        public static PlcByteType Of(PlcIdentity identity, PlcName name)
        {
            return (PlcByteType)PlcType.Of(PlcTypeCode.Byte, typeof(byte), identity, name);
        }

        /// <summary>
        /// Creates a PlcByte over this type starting at zero.
        /// </summary>
        public override IPlcEntity CreateEntity()
        {
            return new PlcByte(this);
        }
    }
}
//-------------------------------------------------------------------------------------------------------
namespace Simatic.Advanced
{
    /// <summary>
    /// A single character value transferred to and from a device. It adds its own ToString that
    /// quotes the character.
    /// </summary>
    public class PlcChar : PlcValue<char>
    {
        /// <summary>
        /// Constructors without a value start at char 0, the same as PlcCharType.DefaultValue.
        /// </summary>
        public PlcChar(PlcIdentity identity) : this(identity, (char)0)
        {
            return;
        }

        public PlcChar(PlcCharType type) : this(type, (char)0)
        {
            return;
        }

        public PlcChar(PlcIdentity identity, char value) : this(PlcCharType.Of(identity), value)
        {
            return;
        }

        public PlcChar(PlcCharType type, char value) : base(type, value)
        {
            return;
        }

        public PlcChar(PlcIdentity identity, PlcName name) : this(identity, name, (char)0)
        {
            return;
        }

        public PlcChar(PlcCharType type, PlcName name) : this(type, name, (char)0)
        {
            return;
        }

        public PlcChar(PlcIdentity identity, PlcName name, char value) : this(PlcCharType.Of(identity), name, value)
        {
            return;
        }

        public PlcChar(PlcCharType type, PlcName name, char value) : base(type, name, value)
        {
            return;
        }

        /// <summary>
        /// Builds display text from the type, the name and the quoted value. It picks one of two
        /// formats depending on whether the type's name equals this value's name.
        /// </summary>
        public override string ToString()
        {
            string text = Value.ToString();
            
            // Wraps the character's text between two copies of the same StringTable string.
            text = text is null ? StringTable.GetString(-305632163) : StringTable.GetString(-305632086) + text + StringTable.GetString(-305632086);
            // When the type and value share a name, the type's Identity is shown. Otherwise the
            // whole Type.ToString() is used, so the type's own description appears.
            return Type.Name == Name ? string.Format(StringTable.GetString(-305632094), Type.Identity, Name, text) : string.Format(StringTable.GetString(-305632076), Type.ToString(), Name, text);
        }

        /// <summary>
        /// Reads one char from the device and caches it before returning it.
        /// </summary>
        protected override char GetValueCore(PlcDeviceConnection connection)
        {
            Value = connection.ReadChar((PlcCharType)Type);
            return Value;
        }

        /// <summary>
        /// Keeps the name and the current character but binds the copy to the new address.
        /// </summary>
        protected override IPlcValue RelocateCore(PlcAddress address)
        {
            return new PlcChar((PlcIdentity)address, Name, Value);
        }

        /// <summary>
        /// The write happens before the cache update, so the cached character changes only after a
        /// successful write.
        /// </summary>
        protected override void SetValueCore(PlcDeviceConnection connection, char value)
        {
            connection.WriteChar((PlcCharType)Type, value);
            Value = value;
            return;
        }
    }
}
//-------------------------------------------------------------------------------------------------------
namespace Simatic.Advanced
{
    /// <summary>
    /// Char array value with block reads and writes and a locally held buffer, built like the byte
    /// and boolean arrays.
    /// </summary>
    public class PlcCharArray : PlcArray<char, PlcChar>
    {
        public PlcCharArray(PlcCharArrayType type) : base(type, Array.Empty<char>())
        {
            return;
        }

        public PlcCharArray(PlcIdentity identity, int length) : this(PlcCharArrayType.Of(identity, length))
        {
            return;
        }

        /// <summary>
        /// The length comes from the chars given, so a five-char input gives a type of length 5.
        /// </summary>
        public PlcCharArray(PlcIdentity identity, params char[] values) : this(PlcCharArrayType.Of(identity, values.Length), values)
        {
            return;
        }

        public PlcCharArray(PlcCharArrayType type, params char[] values) : base(type, values)
        {
            return;
        }

        public PlcCharArray(PlcIdentity identity, PlcName name, int length) : base(PlcCharArrayType.Of(identity, length), name, Array.Empty<char>())
        {
            return;
        }

        public PlcCharArray(PlcIdentity identity, PlcName name, params char[] values) : base(PlcCharArrayType.Of(identity, values.Length), name, values)
        {
            return;
        }

        public PlcCharArray(PlcCharArrayType type, PlcName name, params char[] values) : base(type, name, values)
        {
            return;
        }

        /// <summary>
        /// Element view that combines the per-index element type, a name formatted from the array
        /// name and the index, and the locally held char.
        /// </summary>
        protected override PlcChar GetElementCore(int index)
        {
            PlcCharType type = (PlcCharType)Type.GetElementType(index);
            string name = string.Format(StringTable.GetString(-305632227), Name, index);
            return new PlcChar(type, (PlcName)name, this[index]);
        }

        /// <summary>
        /// Reads all chars in one call, then copies the overlapping prefix into the local buffer.
        /// </summary>
        protected override char[] GetValueCore(PlcDeviceConnection connection)
        {
            char[] values = connection.ReadChar((PlcCharArrayType)Type);
            char[] target = Value;
            // For example, a device result of 3 chars into a local buffer of 5 updates slots 0 to
            // 2 only.
            Array.Copy(values, target, Math.Min(values.Length, target.Length));
            return Value;
        }

        /// <summary>
        /// The clone keeps the relocated array independent of this instance's buffer.
        /// </summary>
        protected override IPlcValue RelocateCore(PlcAddress address)
        {
            return new PlcCharArray((PlcIdentity)address, Name, (char[])Value.Clone());
        }

        /// <summary>
        /// Writes every given char to the device, then mirrors at most the local length into the
        /// buffer.
        /// </summary>
        protected override void SetValueCore(PlcDeviceConnection connection, char[] value)
        {
            connection.WriteChar((PlcCharArrayType)Type, value);
            char[] target = Value;
            Array.Copy(value, target, Math.Min(value.Length, target.Length));
            return;
        }
    }
}
//-------------------------------------------------------------------------------------------------------
namespace Simatic.Advanced
{
    /// <summary>
    /// Type-and-name description of a char array member with no initial contents.
    /// </summary>
    public class PlcCharArrayInfo : PlcArrayInfo<char>
    {
        public PlcCharArrayInfo(PlcName name, int length) : this(PlcCharArrayType.Of(length), name)
        {
            return;
        }

        public PlcCharArrayInfo(PlcIdentity identity, PlcName name, int length) : this(PlcCharArrayType.Of(identity, length), name)
        {
            return;
        }

        public PlcCharArrayInfo(PlcCharArrayType type, PlcName name) : base(type, name)
        {
            return;
        }

        /// <summary>
        /// A null identity is rejected even when the member is already absolute, in which case it
        /// is returned unchanged.
        /// </summary>
        public override IPlcMemberInfo MakeAbsoluteMember(PlcIdentity identity)
        {
            ArgumentGuard.NotNull(identity, StringTable.GetString(-305632145), false);
            return Type.IsAbsolute ? this : new PlcCharArrayInfo((PlcCharArrayType)Type.MakeAbsoluteType(identity), Name);
        }

        protected override PlcMemberInfo RelocateCore(PlcType type)
        {
            return new PlcCharArrayInfo((PlcCharArrayType)type, Name);
        }
    }
}
//-------------------------------------------------------------------------------------------------------
namespace Simatic.Advanced
{
    /// <summary>
    /// Type descriptor for char arrays built with the Char type code.
    /// </summary>
    public class PlcCharArrayType : PlcArrayType
    {
        internal PlcCharArrayType(PlcTypeDefinition definition) : base(definition)
        {
            return;
        }

        /// <summary>
        /// New array of Length chars, each (char)0, on every access.
        /// </summary>
        public override object DefaultValue
        {
            get
            {
                return new char[Length];
            }
        }

        public static PlcCharArrayType Of(int length)
        {
            return (PlcCharArrayType)PlcType.Of(PlcTypeCode.Char, typeof(char), length);
        }

        public static PlcCharArrayType Of(PlcIdentity identity, int length)
        {
            return (PlcCharArrayType)PlcType.Of(PlcTypeCode.Char, typeof(char), identity, length);
        }

        public static PlcCharArrayType Of(PlcIdentity identity, PlcName name, int length)
        {
            return (PlcCharArrayType)PlcType.Of(PlcTypeCode.Char, typeof(char), identity, name, length);
        }

        /// <summary>
        /// Creates a PlcCharArray over this type through its empty-array constructor.
        /// </summary>
        public override IPlcEntity CreateEntity()
        {
            return new PlcCharArray(this);
        }
    }
}
//-------------------------------------------------------------------------------------------------------
namespace Simatic.Advanced
{
    /// <summary>
    /// Describes a single char member whose initial value defaults to char 0.
    /// </summary>
    public class PlcCharInfo : PlcValueInfo<char>
    {
        public PlcCharInfo(PlcName name) : this(name, (char)0)
        {
            return;
        }

        /// <summary>
        /// Uses PlcCharType.Relative, which is shared by all identity-free char infos.
        /// </summary>
        public PlcCharInfo(PlcName name, char initialValue) : this(PlcCharType.Relative, name, initialValue)
        {
            return;
        }

        public PlcCharInfo(PlcIdentity identity, PlcName name) : this(PlcCharType.Of(identity), name)
        {
            return;
        }

        public PlcCharInfo(PlcIdentity identity, PlcName name, char initialValue) : this(PlcCharType.Of(identity), name, initialValue)
        {
            return;
        }

        public PlcCharInfo(PlcCharType type, PlcName name) : this(type, name, (char)0)
        {
            return;
        }

        public PlcCharInfo(PlcCharType type, PlcName name, char initialValue) : base(type, name, initialValue)
        {
            return;
        }

        /// <summary>
        /// Binding carries the initial character into the new absolute member.
        /// </summary>
        public override IPlcMemberInfo MakeAbsoluteMember(PlcIdentity identity)
        {
            ArgumentGuard.NotNull(identity, StringTable.GetString(-305632145), false);
            return Type.IsAbsolute ? this : new PlcCharInfo((PlcCharType)Type.MakeAbsoluteType(identity), Name, InitialValue);
        }

        /// <summary>
        /// Same quoting and format choice as PlcChar.ToString, but it shows InitialValue instead of
        /// a value read from a device.
        /// </summary>
        public override string ToString()
        {
            string text = InitialValue.ToString();
            
            text = text is null ? StringTable.GetString(-305632163) : StringTable.GetString(-305632086) + text + StringTable.GetString(-305632086);
            return Type.Name == Name ? string.Format(StringTable.GetString(-305632094), Type.Identity, Name, text) : string.Format(StringTable.GetString(-305632076), Type.ToString(), Name, text);
        }

        /// <summary>
        /// Keeps the name and initial value; the target type must be a PlcCharType.
        /// </summary>
        protected override PlcMemberInfo RelocateCore(PlcType type)
        {
            return new PlcCharInfo((PlcCharType)type, Name, InitialValue);
        }
    }
}
//-------------------------------------------------------------------------------------------------------
namespace Simatic.Advanced
{
    /// <summary>
    /// Single-char type descriptor with a lazily created relative instance and identity-bound
    /// factories.
    /// </summary>
    public class PlcCharType : PlcValueType
    {
        internal PlcCharType(PlcTypeDefinition definition) : base(definition)
        {
            return;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly object semaphore = new object();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static PlcCharType relative;
        /// <summary>
        /// Created once under the lock on first access and shared afterwards.
        /// </summary>
        public static PlcCharType Relative
        {
            get
            {
                lock (semaphore)
                {
                    if (relative == null)
                    {
                        relative = (PlcCharType)PlcType.Of(PlcTypeCode.Char, typeof(char));
                    }
                }
                return relative;
            }
        }

        /// <summary>
        /// Boxes a char, not an int, so the default unboxes directly to char.
        /// </summary>
        public override object DefaultValue
        {
            get
            {
                return (char)0;
            }
        }

        public static PlcCharType Of(PlcIdentity identity)
        {
            return (PlcCharType)PlcType.Of(PlcTypeCode.Char, typeof(char), identity);
        }

        public static PlcCharType Of(PlcIdentity identity, PlcName name)
        {
            return (PlcCharType)PlcType.Of(PlcTypeCode.Char, typeof(char), identity, name);
        }

        /// <summary>
        /// Creates a PlcChar over this type starting at char 0.
        /// </summary>
        public override IPlcEntity CreateEntity()
        {
            return new PlcChar(this);
        }
    }
}
//-------------------------------------------------------------------------------------------------------
namespace Simatic.Advanced
{
    /// <summary>
    /// The counter operand kind. The constructor fixes the operand type to Counter, and comparison
    /// and equality reuse the base PlcOperand logic.
    /// </summary>
    [Serializable]
    public class PlcCounterOperand : PlcOperand, IEquatable<PlcCounterOperand>, IComparable<PlcCounterOperand>
    {
        /// <summary>
        /// Internal, so outside code gets instances by parsing strings or from other library code.
        /// </summary>
        [DebuggerStepThrough]
        internal PlcCounterOperand() : base(PlcOperandType.Counter)
        {
            return;
        }

        /// <summary>
        /// Serialization constructor; all state is restored by the base.
        /// </summary>
        [DebuggerStepThrough]
        protected PlcCounterOperand(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            return;
        }

        /// <summary>
        /// Only the left operand is null-checked; the right operand is passed to CompareTo as it
        /// is.
        /// </summary>
        [DebuggerStepThrough]
        public static bool operator <(PlcCounterOperand left, PlcCounterOperand right)
        {
            ArgumentGuard.NotNull(left, StringTable.GetString(-305631697), false);
            return left.CompareTo(right) < 0;
        }

        [DebuggerStepThrough]
        public static bool operator <=(PlcCounterOperand left, PlcCounterOperand right)
        {
            ArgumentGuard.NotNull(left, StringTable.GetString(-305631697), false);
            return left.CompareTo(right) <= 0;
        }

        /// <summary>
        /// Defined as the negation of == so the two always agree.
        /// </summary>
        [DebuggerStepThrough]
        public static bool operator !=(PlcCounterOperand left, PlcCounterOperand right)
        {
            return !(left == right);
        }

        /// <summary>
        /// Null-safe equality: two nulls are equal, and a null never equals an instance.
        /// </summary>
        [DebuggerStepThrough]
        public static bool operator ==(PlcCounterOperand left, PlcCounterOperand right)
        {
            if (left is null)
            {
                return right is null;
            }
            else
            {
                return left.Equals(right);
            }
        }

        /// <summary>
        /// Swaps the operands and reuses &lt;, so the null check lands on the right operand.
        /// </summary>
        [DebuggerStepThrough]
        public static bool operator >(PlcCounterOperand left, PlcCounterOperand right)
        {
            return right < left;
        }

        [DebuggerStepThrough]
        public static bool operator >=(PlcCounterOperand left, PlcCounterOperand right)
        {
            return right <= left;
        }

        /// <summary>
        /// Allows a string to stand for a counter operand. It is parsed by the general operand
        /// parser and must be of the Counter kind.
        /// </summary>
        [DebuggerStepThrough]
        public static implicit operator PlcCounterOperand(string value)
        {
            PlcOperand operand = PlcOperand.Parse(value);
            // Text for any other operand kind throws FormatException instead of failing the cast
            // below.
            if (operand.Type != PlcOperandType.Counter)
            {
                throw new FormatException(StringTable.GetString(-305632104));
            }
            return (PlcCounterOperand)operand;
        }

        /// <summary>
        /// A non-counter argument becomes null for the typed overload, and the base decides how
        /// that compares.
        /// </summary>
        public override int CompareTo(object other)
        {
            return CompareTo(other as PlcCounterOperand);
        }

        public int CompareTo(PlcCounterOperand other)
        {
            return base.CompareTo((PlcOperand)other);
        }

        public override bool Equals(object other)
        {
            return Equals(other as PlcCounterOperand);
        }

        /// <summary>
        /// Equal exactly when the base comparison returns zero, which keeps it consistent with the
        /// ordering operators.
        /// </summary>
        public bool Equals(PlcCounterOperand other)
        {
            return CompareTo(other) == 0;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Adds nothing of its own and serializes only the base state. The attribute requires the
        /// immediate caller to hold serialization-formatter permission.
        /// </summary>
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            return;
        }

        /// <summary>
        /// Derives a word address on this counter operand at the given byte number.
        /// </summary>
        public PlcWordAddress Word(int byteNumber)
        {
            return new PlcWordAddress((PlcOperand)this, byteNumber);
        }
    }
}
//-------------------------------------------------------------------------------------------------------
namespace Simatic.Advanced
{
    /// <summary>
    /// A double-word address whose raw type is fixed to DWord by every constructor. Comparison,
    /// equality and hashing defer to PlcAddress.
    /// </summary>
    [Serializable]
    public class PlcDWordAddress : PlcAddress, IEquatable<PlcDWordAddress>, IComparable<PlcDWordAddress>
    {
        /// <summary>
        /// The public constructors differ only in how the operand is given; each fixes the raw type
        /// to DWord.
        /// </summary>
        [DebuggerStepThrough]
        public PlcDWordAddress(PlcOperand operand, int byteNumber) : base(operand, PlcRawType.DWord, byteNumber)
        {
            return;
        }

        [DebuggerStepThrough]
        public PlcDWordAddress(PlcOperandType operandType, int operandNumber, int byteNumber) : base(operandType, operandNumber, PlcRawType.DWord, byteNumber)
        {
            return;
        }

        [DebuggerStepThrough]
        public PlcDWordAddress(PlcOperandType operandType, int byteNumber) : base(operandType, PlcRawType.DWord, byteNumber)
        {
            return;
        }

        protected PlcDWordAddress(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            return;
        }

        /// <summary>
        /// Null-checks only the left side before comparing.
        /// </summary>
        [DebuggerStepThrough]
        public static bool operator <(PlcDWordAddress left, PlcDWordAddress right)
        {
            ArgumentGuard.NotNull(left, StringTable.GetString(-305631697), false);
            return left.CompareTo(right) < 0;
        }

        [DebuggerStepThrough]
        public static bool operator <=(PlcDWordAddress left, PlcDWordAddress right)
        {
            ArgumentGuard.NotNull(left, StringTable.GetString(-305631697), false);
            return left.CompareTo(right) <= 0;
        }

        [DebuggerStepThrough]
        public static bool operator !=(PlcDWordAddress left, PlcDWordAddress right)
        {
            return !(left == right);
        }

        /// <summary>
        /// Two nulls are equal; otherwise the result comes from Equals and therefore from
        /// CompareTo.
        /// </summary>
        [DebuggerStepThrough]
        public static bool operator ==(PlcDWordAddress left, PlcDWordAddress right)
        {
            if (left is null)
            {
                return right is null;
            }
            else
            {
                return left.Equals(right);
            }
        }

        /// <summary>
        /// Defined as right &lt; left, so the null check applies to the right operand.
        /// </summary>
        [DebuggerStepThrough]
        public static bool operator >(PlcDWordAddress left, PlcDWordAddress right)
        {
            return right < left;
        }

        [DebuggerStepThrough]
        public static bool operator >=(PlcDWordAddress left, PlcDWordAddress right)
        {
            return right <= left;
        }

        /// <summary>
        /// Parses with the general address parser and accepts only double-word results.
        /// </summary>
        [DebuggerStepThrough]
        public static implicit operator PlcDWordAddress(string value)
        {
            PlcAddress address = PlcAddress.Parse(value);
            // A well-formed address of another size throws FormatException rather than being
            // silently converted.
            if (address.RawType != PlcRawType.DWord)
            {
                throw new FormatException(StringTable.GetString(-305632014));
            }
            return (PlcDWordAddress)address;
        }

        public override int CompareTo(object other)
        {
            return CompareTo(other as PlcDWordAddress);
        }

        public int CompareTo(PlcDWordAddress other)
        {
            return base.CompareTo((PlcAddress)other);
        }

        public override bool Equals(object other)
        {
            return Equals(other as PlcDWordAddress);
        }

        /// <summary>
        /// Equality is "compares as zero" under the base address ordering.
        /// </summary>
        public bool Equals(PlcDWordAddress other)
        {
            return CompareTo(other) == 0;
        }

        /// <summary>
        /// Kept in line with the overridden Equals by taking the base hash unchanged.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
