using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

namespace Simatic.Advanced;

/// <summary>
/// 表示在PLC数组实例。
/// </summary>
/// <seealso cref="Simatic.Advanced.PlcValue{T}"/>
/// <seealso cref="Simatic.Advanced.IPlcArray{T,TElement}"/>
public abstract class PlcArray<T, TElement> : PlcValue<T[]>, IPlcArray<T, TElement>
    where TElement : IPlcValue<T>
{
    /// <summary>
    /// Holds the edits made between BeginInit and EndInit. GetInstanceValue returns it while
    /// initializing.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private T[] cachedValue;


    /// <summary>
    /// 初始化PlcArray{T,TElement}类的实例。
    /// </summary>
    /// <param name="type">阵列类型</param>
    /// <param name="values">要初始化的元素。</param>
    protected PlcArray(PlcArrayType type, params T[] values)
        : base(type, values)
    {
        // An empty argument list gives a default-filled array of the type's length.
        if (values.Length == 0)
        {
            base.Value = new T[type.Length];
        }
    }


    /// <summary>
    /// 初始化PlcArray{T,TElement}类的实例。
    /// </summary>
    /// <param name="type">阵列类型</param>
    /// <param name="name">阵列名称</param>
    /// <param name="values">要初始化的元素。</param>
    protected PlcArray(PlcArrayType type, PlcName name, params T[] values)
        : base(type, name, values)
    {
        if (values.Length == 0)
        {
            base.Value = new T[type.Length];
        }
    }


    /// <summary>
    /// Gets the number of elements.
    /// </summary>
    public int Length => Type.Length;


    /// <summary>
    /// Gets or sets the value of this array.
    /// </summary>
    public sealed override T[] Value
    {
        get => base.Value;
        set
        {
            ArgumentGuard.NotNull(value, "value", false);
            // The array length is fixed by the type, so a value of any other length is rejected.
            if (value.Length != Length) throw new ArgumentException();
            base.Value = value;
        }
    }


    /// <summary>
    /// Gets the element at the specified index.
    /// </summary>
    public T this[int index]
    {
        get
        {
            // Valid indexes run from 0 to Length - 1.
            ArgumentGuard.InRange(index, "index", 0, Type.Length - 1);
            return Value[index];
        }
    }


    /// <summary>
    /// Gets the element at the specified index.
    /// </summary>
    object IPlcArray.this[int index]
    {
        get => this[index];
    }


    /// <summary>
    /// Gets the specified element.
    /// </summary>
    IPlcValue IPlcArray.GetElement(int index) => GetElement(index);

    /// <summary>
    /// Returns the element of the array.
    /// PlcArray GetElement(int).
    /// </summary>
    public TElement GetElement(int index)
    {
        ArgumentGuard.InRange(index, "index", 0, Type.Length - 1);
        return GetElementCore(index);
    }


    /// <summary>
    /// Returns an enumerator that iterates through the array.
    /// </summary>
    IEnumerator IEnumerable.GetEnumerator() => Value.GetEnumerator();

    /// <summary>
    /// Returns an enumerator that iterates through the array.
    /// </summary>
    public IEnumerator<T> GetEnumerator() => ((IEnumerable<T>)Value).GetEnumerator();

    /// <inheritdoc/>
    public override string ToString()
    {
        if (Type.Name == Name) return string.Format(StringTable.GetString(-305631340), Type.Identity, Name);
        return string.Format(StringTable.GetString(-305631260), Type.ToString(), Name);
    }


    /// <summary>
    /// Called in BeginInit()
    /// </summary>
    protected override void BeginInitCore()
    {
        base.BeginInitCore();

        // base.GetInstanceValue bypasses the override, so it copies the live values into the
        // snapshot.
        if (!IsInitializing)
        {
            int length = Length;

            if (cachedValue == null)
                cachedValue = new T[length];

            Array.Copy(base.GetInstanceValue(), cachedValue, length);
        }
    }


    /// <summary>
    /// Called in EndInit()
    /// </summary>
    protected override void EndInitCore()
    {
        base.EndInitCore();

        int length = Length;
        bool changed = false;
        T[] currentValue = base.GetInstanceValue();
        // Nothing is validated or raised unless at least one element differs under object.Equals.
        for (int idx = 0; idx < length; idx++)
        {
            if (!object.Equals(currentValue[idx], cachedValue[idx]))
            {
                changed = true;
                break;
            }
        }

        if (changed)
        {
            T[] newValue = new T[length];
            Array.Copy(cachedValue, newValue, length);
            // ValidateValue receives a copy, so the live array is untouched until it returns.
            ValidateValue(newValue);

            // The old values are copied before the live array is overwritten, so the event still
            // sees them.
            T[] oldValue = new T[length];
            Array.Copy(currentValue, oldValue, length);
            // The live array is updated in place, so its reference does not change.
            Array.Copy(cachedValue, currentValue, length);

            RaiseChanged(oldValue, currentValue);
        }
    }


    /// <summary>
    /// Gets the value of this array specified with the specified connection.
    /// </summary>
    protected override T[] GetInstanceValue()
    {
        if (IsInitializing) return cachedValue;
        return base.GetInstanceValue();
    }


    /// <summary>
    /// 获取类型的值，使用指定的连接。
    /// </summary>
    protected override T[] GetValueCore(PlcDeviceConnection connection)
    {
        var actualValue = connection.ReadValues<T>(Type.Address, Type.Length);
        var value = Value;
        // Copies into the existing array. Elements beyond the count read keep their previous
        // values.
        Array.Copy(actualValue, value, Math.Min(actualValue.Length, value.Length));
        return Value;
    }


    /// <summary>
    /// Sets the value of this type, using the specified connection.
    /// </summary>
    protected override void SetValueCore(PlcDeviceConnection connection, T[] value)
    {
        connection.WriteValues(Type.Address, value);
        var cachedValue = Value;
        // Mirrors the written values into the local array only after WriteValues returns.
        Array.Copy(value, cachedValue, Math.Min(value.Length, cachedValue.Length));
    }


    protected abstract TElement GetElementCore(int index);
}
