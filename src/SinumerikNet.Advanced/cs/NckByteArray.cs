/*
 * Binds the generic NC array to sbyte values and NckByte elements. Constructors either derive an
 * NckByteArrayType from an identity and an explicit length or the count of given values, or use a
 * ready type; without values the base supplies a zero-filled array. Device reads and writes go
 * through the connection's byte array calls and copy results into the array already held.
 */
using System;

namespace Sinumerik.Advanced
{
    /// <summary>项目 NC 的一维单字节数组。</summary>
    [CLSCompliant(false)]
    public class NckByteArray : NckArray<SByte, NckByte>
    {
        /// <summary>用类型初始化一个数组实例。</summary>
        /// <param name="type">数组的类型。</param>
        public NckByteArray(NckByteArrayType type) : base(type, Array.Empty<sbyte>())
        {
        }
        /// <summary>用名称和长度初始化一个数组实例。</summary>
        /// <param name="identity">标识。</param>
        /// <param name="length">数组的长度。</param>
        public NckByteArray(NckIdentity identity, int length) :
            this(NckByteArrayType.Of(identity, length)) { }
        /// <summary>用名称和长度初始化一个数组实例。</summary>
        /// <param name="identity">标识。</param>
        /// <param name="values">数组的值。</param>
        public NckByteArray(NckIdentity identity, params sbyte[] values) :
            this(NckByteArrayType.Of(identity, values.Length), values)
        { }
        /// <summary>用类型和值初始化一个数组实例。</summary>
        /// <param name="type">数组的类型。</param>
        /// <param name="values">数组的值。</param>
        public NckByteArray(NckByteArrayType type, params sbyte[] values) : 
            base(type, values)
        {
        }
        /// <summary>用地址和长度初始化一个数组实例。</summary>
        /// <param name="identity">标识。</param>
        /// <param name="name">符号名。</param>
        /// <param name="length">数组的长度。</param>
        public NckByteArray(NckIdentity identity, NckName name, int length) : 
            base(NckByteArrayType.Of(identity, length), name, Array.Empty<sbyte>()) { }
        /// <summary>用地址和长度初始化一个数组实例。</summary>
        /// <param name="identity">标识。</param>
        /// <param name="name">符号名。</param>
        /// <param name="values">数组的值。</param>
        public NckByteArray(NckIdentity identity, NckName name, params sbyte[] values) : 
            base(NckByteArrayType.Of(identity, values.Length), name, values) { }
        /// <summary>用类型、地址和值初始化一个数组实例。</summary>
        /// <param name="type">数组的类型。</param>
        /// <param name="name">数组的名称。</param>
        /// <param name="values">数组的值。</param>
        public NckByteArray(NckByteArrayType type, NckName name, params sbyte[] values) : 
            base(type, name, values) { }

        /// <summary>由派生类实现，以返回表示当前数组指定元素的对象实例。</summary>
        protected override NckByte GetElementCore(int index)
        {
            // Builds a new NckByte with the element's own type, an indexed name such as 'Buf[0]',
            // and a snapshot of the current value.
            NckByteType type = (NckByteType)Type.GetElementType(index);
            string name = $"{Name}[{index}]";
            return new NckByte(type, name, this[index]);
        }

        /// <summary>从连接读取实例的值。</summary>
        /// <param name="connection">项目 NC 的通信连接。</param>
        protected override sbyte[] GetValueCore(NckDeviceConnection connection)
        {
            sbyte[] values = connection.ReadByte((NckByteArrayType)Type);
            sbyte[] arrayvalue = Value;
            // Copies only as many elements as both arrays hold: with Length 4 and a 6-element
            // reply, the last two read values are dropped.
            Array.Copy(values, arrayvalue, Math.Min(values.Length, arrayvalue.Length));
            return Value;
        }

        /// <summary>将实例的值写入连接。</summary>
        /// <param name="connection">项目 NC 的通信连接。</param>
        /// <param name="value">要写入的值。</param>
        protected override void SetValueCore(NckDeviceConnection connection, sbyte[] value)
        {
            // Writes to the device before touching the held array, so a failing write leaves Value
            // unchanged.
            connection.WriteByte((NckByteArrayType)Type, value);
            sbyte[] arrayvalue = Value;
            // Copies into the existing array instead of replacing it, so its length stays at
            // Length.
            Array.Copy(value, arrayvalue, Math.Min(value.Length, arrayvalue.Length));
        }
    }
}
