/*
 * Turns a PLC type plus a raw tag value into value objects that can be written together. Of picks
 * the raw and source types from the type code. Bool arrays are split so that each whole group of
 * eight flags starting at bit 0 becomes one byte, and the rest go out as single bits. Each value
 * keeps its type, its current tag and a Result code, where 0 means success.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Simatic;
using Simatic.Advanced;

internal abstract partial class PlcValueBase : IPS7WrMulti
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    #region 【Private】
    private PlcType Type;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private object Tag;

    #endregion

    /// <summary>
    /// Result starts at 0, so a new value reports success until something sets another code.
    /// </summary>
    protected PlcValueBase(PlcType Type, object Tag)
    {
        ArgumentGuard.IsNotNullable(Type, StringTable.GetString(-305632620), false);

        this.Type = Type;
        #region 【Operator】
        this.Result = 0;
        #endregion
        this.Tag = Tag;
    }

    /// <summary>
    /// A Length of -1 counts as one element; otherwise the type's own Length is used. DateTime
    /// ignores both and returns Size, so it is counted by its byte size rather than its element
    /// count.
    /// </summary>
    public int ElementCount()
    {
        var Length = Type.Length == -1 ? 1 : this.DataType().Length;
        if(Type.TypeCode == PlcTypeCode.DateTime)
        {
            Length = Type.Size;
        }
        return Length;
    }

    /// <summary>
    /// Casts the raw Result integer straight to PlcStatusCode with no range check, so codes outside
    /// the enum come back as unnamed values.
    /// </summary>
    public PlcStatusCode Status()
    {
        return (PlcStatusCode)Result;
    }

    public bool IsSuccess()
    {
        return Result == 0;
    }

    public PlcType DataType()
    {
        return Type;
    }

    /// <summary>
    /// Subclasses may override this; TypedPlcValue.GetTypedValue reads through it, so overrides
    /// also change the typed view.
    /// </summary>
    public virtual object GetValue()
    {
        return Tag;
    }

    public virtual void SetValue(object a)
    {
        Tag = a;
    }

    #region S7Plus
    /// <summary>
    /// A lazy iterator, so the null guard and the casts run only when enumeration starts, not when
    /// Of is called. Type codes without a case yield nothing. Every case except Bool yields exactly
    /// one value.
    /// </summary>
    public static IEnumerable<PlcValueBase> Of(PlcType Type, object Tag)
    {
        ArgumentGuard.IsNotNullable(Type, StringTable.GetString(-305632620), false);

        switch (Type.TypeCode)
        {
            // Only Bool can yield several values, because a bool array may be split into packed
            // bytes and single bits.
            case PlcTypeCode.Bool:
                if (Type.IsArray)
                {
                    foreach (var a in Bool(Type, Tag))
                    {
                        yield return a;
                    }
                }
                else
                {
                    foreach (var a in SingleBool(Type, Tag))
                    {
                        yield return a;
                    }
                }
                break;
            case PlcTypeCode.Byte:
                yield return Of<byte, byte>(Type, Tag);
                break;
            case PlcTypeCode.Char:
                yield return Of<char, char>(Type, Tag);
                break;
            case PlcTypeCode.Date:
                yield return Of<ushort, DateTime>(Type, Tag);
                break;
            case PlcTypeCode.DateTime:
                // DateTime and DateTimeLong use byte as the raw type, while Date uses ushort.
                yield return Of<byte, DateTime>(Type, Tag);
                break;
            case PlcTypeCode.DateTimeLong:
                yield return Of<byte, DateTime>(Type, Tag);
                break;
            case PlcTypeCode.Double:
                yield return Of<double, double>(Type, Tag);
                break;
            case PlcTypeCode.Int:
                yield return Of<short, short>(Type, Tag);
                break;
            case PlcTypeCode.DInt:
                yield return Of<int, int>(Type, Tag);
                break;
            case PlcTypeCode.LInt:
                yield return Of<long, long>(Type, Tag);
                break;
            case PlcTypeCode.Real:
                yield return Of<float, float>(Type, Tag);
                break;
            case PlcTypeCode.LReal:
                yield return Of<double, double>(Type, Tag);
                break;
            case PlcTypeCode.S5Time:
                yield return Of<ushort, TimeSpan>(Type, Tag);
                break;
            case PlcTypeCode.Time:
                yield return Of<int, TimeSpan>(Type, Tag);
                break;
            case PlcTypeCode.TimeOfDay:
                yield return Of<uint, TimeSpan>(Type, Tag);
                break;
            case PlcTypeCode.Word:
                yield return Of<ushort, ushort>(Type, Tag);
                break;
            case PlcTypeCode.DWord:
                yield return Of<uint, uint>(Type, Tag);
                break;
            case PlcTypeCode.LWord:
                yield return Of<ulong, ulong>(Type, Tag);
                break;
            case PlcTypeCode.String:
                // String skips the array/scalar split and always builds a single accessor, so a
                // string array Tag fails this cast.
                yield return new PlcValueAccessor<string, string>(Type, (string)Tag);
                break;
        }
    }

    /// <summary>
    /// The cast must match IsArray: an array type needs a TSource[] Tag, and a scalar needs a
    /// TSource. A mismatch throws InvalidCastException when the iterator reaches this case.
    /// </summary>
    private static PlcValueBase Of<TRaw, TSource>(PlcType Type, object Tag)
    {
        if (Type.IsArray)
        {
            return new PlcArrayValue<TRaw, TSource>(Type, (TSource[])Tag);
        }
        else
        {
            return new PlcArrayValue2<TRaw, TSource>(Type, (TSource)Tag);
        }
    }

    /// <summary>
    /// Walks the flags with a moving address. For example, with 10 flags starting at bit 0 and
    /// Tags[0] and Tags[2] true, the first eight become one byte value 5 (bits 0 and 2 set), and
    /// the last two go out as single booleans.
    /// </summary>
    private static IEnumerable<PlcValueBase> Bool(PlcType Type, object Tag)
    {
        var Address = Type.Address;
        var Tags = (bool[])Tag;
        var Index = 0;
        while (Index < Tags.Length)
        {
            // Packing happens only when the address sits on bit 0 and at least eight flags remain;
            // otherwise one flag goes out as a bit.
            if (Address.BitNumber == 0 && (Tags.Length - Index) / 8 > 0)
            {
                byte a = 0;
                for (int i = 0; i < 8; i++)
                {
                    if (Tags[Index + i])
                    {
                        a |= (byte)(1 << i);
                    }
                }
                yield return Of<byte, byte>(PlcByteType.Of(Address), a);
                Address = Address.Offset(0, 1);
                // This adds 7, and the shared Index++ below adds 1, so the index moves past all
                // eight packed flags.
                Index += 7;
            }
            else
            {
                yield return Of<byte, bool>(PlcBooleanType.Of(Address), Tags[Index]);
                Address = Address.Offset(0, 0, 1);
            }
            Index++;
        }
    }

    /// <summary>
    /// Wraps a scalar bool in an iterator so that both Bool branches in Of can be consumed by the
    /// same foreach.
    /// </summary>
    private static IEnumerable<PlcValueBase> SingleBool(PlcType Type, object Tag)
    {
        yield return Of<byte, bool>(Type, Tag);
    }
    #endregion
}

/// <summary>
/// Adds typed access on top of the object-based GetValue/SetValue. The cast throws if the stored
/// object is no longer a TSource.
/// </summary>
internal abstract class TypedPlcValue<TRaw, TSource> : PlcValueBase
{
    protected TypedPlcValue(PlcType Type, TSource Tag) : base(Type, Tag)
    {
    }

    public virtual TSource GetTypedValue()
    {
        return (TSource)GetValue();
    }

    public virtual void SetTypedValue(TSource a)
    {
        SetValue(a);
    }
}
