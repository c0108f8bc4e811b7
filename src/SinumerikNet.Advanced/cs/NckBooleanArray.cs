/*
 * Binds the generic NC array to bool values and NckBoolean elements. Constructors either build an
 * NckBooleanArrayType from an identity and a length or the values' count, or take a ready type;
 * with no values the base fills a false array. Reads and writes use the connection's boolean array
 * calls and copy results into the array already held.
 */
using System;

namespace Sinumerik.Advanced
{
    /// <summary>项目 NC 一维布尔变量数组。</summary>
    public class NckBooleanArray : NckArray<bool, NckBoolean>
    {
        /// <summary>用类型初始化一个数组实例。</summary>
        /// <param name="type">数组的类型。</param>
        public NckBooleanArray(NckBooleanArrayType type) : base(type, Array.Empty<bool>())
        {
        }
        /// <summary>用名称和长度初始化一个数组实例。</summary>
        /// <param name="identity">标识。</param>
        /// <param name="length">数组的长度。</param>
        public NckBooleanArray(NckIdentity identity, int length) : 
            this(NckBooleanArrayType.Of(identity, length)) { }
        /// <summary>用名称和长度初始化一个数组实例。</summary>
        /// <param name="identity">标识。</param>
        /// <param name="values">数组的值。</param>
        public NckBooleanArray(NckIdentity identity, params bool[] values) : 
            this(NckBooleanArrayType.Of(identity, values.Length), values) { }
        /// <summary>用类型和值初始化一个数组实例。</summary>
        /// <param name="type">数组的类型。</param>
        /// <param name="values">数组的值。</param>
        public NckBooleanArray(NckBooleanArrayType type, params bool[] values) :
            base(type, values)
        {
        }
        /// <summary>用地址和长度初始化一个数组实例。</summary>
        /// <param name="identity">标识。</param>
        /// <param name="name">符号名。</param>
        /// <param name="length">数组的长度。</param>
        public NckBooleanArray(NckIdentity identity, NckName name, int length) : 
            base(NckBooleanArrayType.Of(identity, length), name, Array.Empty<bool>()) { }
        /// <summary>用地址和长度初始化一个数组实例。</summary>
        /// <param name="identity">标识。</param>
        /// <param name="name">符号名。</param>
        /// <param name="values">数组的值。</param>
        public NckBooleanArray(NckIdentity identity, NckName name, params bool[] values) : 
            base(NckBooleanArrayType.Of(identity, values.Length), name, values) { }
        /// <summary>用类型、地址和值初始化一个数组实例。</summary>
        /// <param name="type">数组的类型。</param>
        /// <param name="name">数组的名称。</param>
        /// <param name="values">数组的值。</param>
        public NckBooleanArray(NckBooleanArrayType type, NckName name, params bool[] values) : 
            base(type, name, values) { }

        /// <summary>由派生类实现，以返回表示当前数组指定元素的对象实例。</summary>
        protected override NckBoolean GetElementCore(int index)
        {
            // Each call builds a new NckBoolean from the element's own type, a name such as
            // 'Flags[2]', and a snapshot of the current value.
            NckBooleanType type = (NckBooleanType)Type.GetElementType(index);
            string name = $"{Name}[{index}]";
            return new NckBoolean(type, name, this[index]);
        }

        /// <summary>从连接读取实例的值。</summary>
        /// <param name="connection">项目 NC 的通信连接。</param>
        protected override bool[] GetValueCore(NckDeviceConnection connection)
        {
            bool[] values = connection.ReadBoolean((NckBooleanArrayType)Type);
            bool[] arrayvalue = Value;
            // Copies as many elements as both arrays hold, so a shorter reply leaves the tail of
            // Value unchanged.
            Array.Copy(values, arrayvalue, Math.Min(values.Length, arrayvalue.Length));
            return Value;
        }

        /// <summary>将实例的值写入连接。</summary>
        /// <param name="connection">项目 NC 的通信连接。</param>
        /// <param name="value">要写入的值。</param>
        protected override void SetValueCore(NckDeviceConnection connection, bool[] value)
        {
            // The device write comes first; the held array is updated only after it returns, so an
            // exception leaves the local copy as it was.
            connection.WriteBoolean((NckBooleanArrayType)Type, value);
            bool[] arrayvalue = Value;
            // Updates the existing array in place rather than replacing it; input elements beyond
            // Length are ignored.
            Array.Copy(value, arrayvalue, Math.Min(value.Length, arrayvalue.Length));
        }
    }
}
