/*
 * Describes an array-typed PLC value. Only array types are accepted, and the initial value is an
 * array of the type's length.
 */
using System;

namespace Simatic.Advanced;

public abstract class PlcArrayInfo<T> : PlcValueInfo<T[]>, IPlcArrayInfo
{
    /// <summary>
    /// 使用指定的类型和名称初始化PlcArrayInfo{T}类的新实例。
    /// </summary>
    /// <param name="type">type.</param>
    /// <param name="name">name.</param>
    protected PlcArrayInfo(PlcType type, PlcName name)
        : base(type, name)
    {
        // A non-array type has no Length to size the value.
        if (!type.IsArray) throw new ArgumentException();
        InitialValue = new T[type.Length];
    }


    /// <summary>
    /// Gets the number of elements.
    /// </summary>
    public int Length => Type.Length;

    /// <inheritdoc/>
    public override string ToString()
    {
        // Uses the shorter form when the type and the value share a name.
        if (Type.Name == Name) return string.Format(StringTable.GetString(-305631340), Type.Identity, Name);
        return string.Format(StringTable.GetString(-305631260), Type.ToString(), Name);
    }
}
