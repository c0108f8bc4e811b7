/*
 * Keeps a one-dimensional NC array as a T[] inside NckValue; when no values are given, the array
 * is sized by the array type. The indexer returns raw elements, while GetElement checks the index
 * and lets the derived class build an element object. Initialization is buffered: BeginInitCore
 * copies the live array into backup, GetInstanceValue serves backup during initialization, and
 * EndInitCore copies backup back into the same live array. It raises a change only if an element
 * differs. Reads copy device data into the held array; writes are refused.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

namespace Sinumerik.Advanced
{
    /// <summary>项目 NC 一维数组。</summary>
    /// <typeparam name="T">数组的公共语言运行时类型。</typeparam>
    /// <typeparam name="TElement">元素的类型。</typeparam>
    public abstract class NckArray<T, TElement> : NckValue<T[]>, INckArray<T, TElement>
        where TElement : INckValue<T>
    {
        /// <summary>由派生类实现，以返回表示当前数组指定元素的对象实例。</summary>
        protected abstract TElement GetElementCore(int index);

        /// <summary>用类型和长度初始化一个数组实例。</summary>
        /// <param name="type">数组的类型。</param>
        /// <param name="values">数组的值。</param>
        protected NckArray(NckArrayType type, params T[] values) : base(type, values)
        {
            if (values.Length == 0)
            {
                // With no values, the instance gets default elements for the type's length; a
                // length-4 bool array starts as four false values.
                base.Value = new T[type.Length];
            }
        }
        /// <summary>用类型、名称和长度初始化一个数组实例。</summary>
        /// <param name="type">数组的类型。</param>
        /// <param name="name">数组的名称。</param>
        /// <param name="values">数组的值。</param>
        protected NckArray(NckArrayType type, NckName name, params T[] values) : base(type, name, values)
        {
            if (values.Length == 0)
            {
                base.Value = new T[type.Length];
            }
        }

        /// <summary>获取一维数组的长度。</summary>
        public int Length => Type.Length;

        /// <summary>获取或设置数组的值。</summary>
        public override sealed T[] Value
        {
            get => base.Value;
            set
            {
                Guard.NotNull(value, nameof(value), false);
                // The length must equal Type.Length; for a length-3 type, a 2- or 4-element array
                // throws ArgumentException and the old array stays.
                if (value.Length != Length) throw new ArgumentException();
                base.Value = value;
            }
        }

        /// <summary>获取或设置指定索引处的元素。</summary>
        /// <param name="index">要获取或设置元素的从零开始的索引。</param>
        /// <returns>指定索引处的元素。</returns>
        public T this[int index]
        {
            get
            {
                Guard.Index(index, nameof(index), 0, Type.Length);
                return Value[index];
            }
        }
        object INckArray.this[int index] => this[index];

        INckValue INckArray.GetElement(int index) => GetElement(index);
        /// <summary>获取指定索引处的元素。</summary>
        /// <param name="index">要获取或设置元素的从零开始的索引。</param>
        /// <returns>指定索引处的元素。</returns>
        public TElement GetElement(int index)
        {
            // The index is checked here so GetElementCore overrides can use it directly.
            Guard.Index(index, nameof(index), 0, Type.Length - 1);
            return GetElementCore(index);
        }

        IEnumerator IEnumerable.GetEnumerator() => Value.GetEnumerator();
        /// <summary>返回一个循环访问集合的枚举器。</summary>
        /// <returns>可用于循环访问集合的枚举数。</returns>
        public IEnumerator<T> GetEnumerator() => ((IEnumerable<T>)Value).GetEnumerator();

        /// <summary>返回表示当前对象的字符串。</summary>
        /// <returns>表示当前对象的字符串。</returns>
        public override string ToString()
        {
            // If the type already carries the instance's name, the short form 'identity(name)' is
            // used; otherwise the full type text precedes the name.
            if (Type.Name == Name)
            {
                return $"{Type.Identity}({Name})";
            }
            else
            {
                return $"{Type.ToString()}({Name})";
            }
        }

        #region 初始化

        /// <summary>
        /// Snapshot buffer, allocated once with Length elements on the first BeginInitCore and
        /// reused later.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private T[] backup;

        /// <summary>获取实例的值。</summary>
        protected override T[] GetInstanceValue()
        {
            // During initialization, reads of the instance value return backup, so edits land in
            // the snapshot rather than the live array.
            if (IsInitializing)
            {
                return backup;
            }
            else
            {
                return base.GetInstanceValue();
            }
        }

        /// <summary>标志初始化过程的开始。</summary>
        protected override void BeginInitCore()
        {
            base.BeginInitCore();
            if (!IsInitializing)
            {
                int length = Length;
                if (backup == null)
                {
                    backup = new T[length];
                }
                Array.Copy(base.GetInstanceValue(), backup, length);
            }
        }

        /// <summary>标志初始化过程的结束。</summary>
        protected override void EndInitCore()
        {
            base.EndInitCore();
            // 如果数值改变就触发更改事件
            int length = Length;
            var hasChanged = false;
            var instanceValue = base.GetInstanceValue();
            for (int index = 0; index < length; index++)
            {
                if (!Equals(instanceValue[index], backup[index]))
                {
                    hasChanged = true;
                    break;
                }
            }
            if (hasChanged)
            {
                // 验证值
                var newValue = new T[length];
                // Validation works on a copy; if ValidateValue throws, the live array is untouched
                // because the copy-back has not run yet.
                Array.Copy(backup, newValue, length);
                ValidateValue(newValue);
                // 触发更改事件
                var oldValue = new T[length];
                // oldValue must be copied before the live array is overwritten in place; the
                // handler receives that copy, and the live array itself as the new value.
                Array.Copy(instanceValue, oldValue, length);
                Array.Copy(backup, instanceValue, length);
                RaiseChanged(oldValue, instanceValue);
            }
        }

        #endregion

        #region 通讯

        /// <summary>从连接读取实例的值。</summary>
        /// <param name="connection">项目 NC 的通信连接。</param>
        protected override T[] GetValueCore(NckDeviceConnection connection)
        {
            T[] values = connection.ReadValues<T>((NckIdentity)Type.Address, Type.Length);
            T[] arrayvalue = Value;
            // Copies as many elements as both arrays hold: with Length 5 and a 3-element reply,
            // elements 0 to 2 change and 3 and 4 keep their old values.
            Array.Copy(values, arrayvalue, Math.Min(values.Length, arrayvalue.Length));  // 读取下来的值赋给Value
            return Value;
        }

        /// <summary>将实例的值写入连接。</summary>
        /// <param name="connection">项目 NC 的通信连接。</param>
        /// <param name="value">要写入的值。</param>
        protected override void SetValueCore(NckDeviceConnection connection, T[] value)
        {
            // 组合数组地址不可写
            throw new NotSupportedException(StringTable.GetString(-305642389));
        }

        #endregion
    }
}
