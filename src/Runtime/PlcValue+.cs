/*
 * Wraps a PLC value of object type, built from an explicit type or from an identity whose type is
 * resolved first, and reads it back as any requested type. A name is resolved through a type
 * collection and an address through its raw width. A relocated copy is built from the new address,
 * so its type follows that address while its name and value are kept.
 */
namespace Simatic.Advanced;

using System;
using System.Globalization;
using static ArgumentGuard;

public class PlcValue : PlcValue<object>
{
    public PlcValue(PlcIdentity identity) : this(ResolveType(identity)) { /* no-op. */ }

    public PlcValue(PlcIdentity identity, object value) : this(ResolveType(identity), value) { /* no-op. */ }

    public PlcValue(PlcIdentity identity, PlcName name) : this(ResolveType(identity), name, null!) { /* no-op. */ }

    public PlcValue(PlcIdentity identity, PlcName name, object value) : this(ResolveType(identity), name, value) { /* no-op. */ }

    public PlcValue(PlcType type) : base(type) { /* no-op. */ }

    public PlcValue(PlcType type, object value) : base(type, value) { /* no-op. */ }

    public PlcValue(PlcType type, PlcName name) : base(type, name, null!) { /* no-op. */ }

    public PlcValue(PlcType type, PlcName name, object value) : base(type, name, value) { /* no-op. */ }

    internal static PlcType ResolveType(PlcIdentity identity) => ResolveType(identity, PlcTypeCollection.Empty);

    /// <summary>
    /// Names are looked up in types. Addresses map Bit, Byte, Word and DWord to boolean, byte,
    /// 16-bit and 32-bit integer types built from that address. Any other identity kind or raw type
    /// leaves type null.
    /// </summary>
    internal static PlcType ResolveType(PlcIdentity identity, PlcTypeCollection types)
    {
        ThrowIfNull(identity, nameof(identity), false);
        ThrowIfNull(types, nameof(types), false);

        PlcType? type = null;

        if (identity is PlcName n)
        {
            types.TryGet(n, out type); // don't care
        }
        else if (identity is PlcAddress addr)
        {
            switch (addr.RawType)
            {
                case PlcRawType.Bit:
                    type = PlcBooleanType.Of(addr);
                    break;

                case PlcRawType.Byte:
                    type = PlcByteType.Of(addr);
                    break;

                case PlcRawType.Word:
                    type = PlcInt16Type.Of(addr);
                    break;

                case PlcRawType.DWord:
                    type = PlcInt32Type.Of(addr);
                    break;
            }
        }

        // Reached when a name isn't in the collection or the address's raw type has no case above.
        if (type is null)
        {
            throw new ArgumentException(StringTable.GetString(-305637836));
        }

        return type;
    }

    /// <summary>
    /// Tries a direct match first, then enum conversion of the raw value, then IConvertible with
    /// invariant culture. Null input, a value that isn't IConvertible and the caught conversion
    /// failures return false with result left at default. For example, boxed int 5 with T as long
    /// goes through ToType and yields 5L.
    /// </summary>
    static bool TryConvert<T>(object? value, out T result)
    {
        var success = false;
        result = default!;

        if (value is not null)
        {
            if (value is T variant)
            {
                result = variant;
                success = true;
            }
            else
            {
                var desired = typeof(T);

                try
                {
                    if (desired.IsEnum)
                    {
                        result = (T)Enum.ToObject(desired, value);
                        success = true;
                    }
                    else if (value is IConvertible convertible)
                    {
                        result = (T)convertible.ToType(desired, CultureInfo.InvariantCulture);
                        success = true;
                    }
                }
                catch (Exception e) when (e is ArgumentException || e is InvalidCastException || e is FormatException || e is OverflowException)
                {
                    success = false;
                }
            }
        }

        return success;
    }

    /// <summary>
    /// Doesn't throw for the conversion failures TryConvert catches and returns defaultValue
    /// instead.
    /// </summary>
    public T As<T>(T defaultValue = default!)
    {
        if (TryConvert(Value, out T converted))
        {
            return converted;
        }

        return defaultValue;
    }

    protected override IPlcValue RelocateCore(PlcAddress address) => new PlcValue((PlcIdentity)address, Name, Value);
}
