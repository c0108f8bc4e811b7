/*
 * Describes an sbyte array type and its raw encoding of one byte per element. Instances are built
 * through the static Of overloads, which pass the Byte code to NckType.Of and cast the result,
 * with little-endian as the default. GetData reinterprets each sbyte as a byte. GetValue turns
 * bytes back into an array of exactly Length elements.
 */
using System;

namespace Sinumerik.Advanced
{
    /// <summary>表示 NC 字节数组类型。</summary>
    public class NckByteArrayType : NckArrayType
    {
        internal NckByteArrayType(NckTypeInfo internalUse) : base(internalUse) { }

        /// <summary>获取作为此类型实例的默认值的对象。</summary>
        public sealed override object DefaultValue => new sbyte[Length];

        /// <summary>获取类型占用的字节数。</summary>
        public sealed override int Size => Length;

        /// <summary>新建一个所有元素都是<see cref="sbyte"/>的<see cref="NckByteArrayType"/>。</summary>
        /// <param name="length">数组的长度。</param>
        public static new NckByteArrayType Of(int length)
        {
            // The cast expects NckType.Of to return this subclass for the Byte code with a length.
            return (NckByteArrayType)NckType.Of(NckTypeCode.Byte,
                NckTypeEndianness.LittleEndian, typeof(sbyte), length);
        }
        /// <summary>新建一个所有元素都是<see cref="sbyte"/>的<see cref="NckByteArrayType"/>。</summary>
        /// <param name="identity">标识。</param>
        /// <param name="length">数组的长度。</param>
        public static new NckByteArrayType Of(NckIdentity identity, int length)
        {
            return (NckByteArrayType)NckType.Of(NckTypeCode.Byte,
                NckTypeEndianness.LittleEndian, typeof(sbyte), identity, length);
        }
        /// <summary>新建一个所有元素都是<see cref="sbyte"/>的<see cref="NckByteArrayType"/>。</summary>
        /// <param name="identity">标识。</param>
        /// <param name="name">符号名。</param>
        /// <param name="length">数组的长度。</param>
        public static new NckByteArrayType Of(NckIdentity identity, NckName name, int length)
        {
            return (NckByteArrayType)NckType.Of(NckTypeCode.Byte,
                NckTypeEndianness.LittleEndian, typeof(sbyte), identity, name, length);
        }
        /// <summary>新建一个所有元素都是<see cref="sbyte"/>的<see cref="NckByteArrayType"/>。</summary>
        /// <param name="endianness">字节序。</param>
        /// <param name="length">数组的长度。</param>
        public new static NckByteArrayType Of(NckTypeEndianness endianness, int length)
        {
            return (NckByteArrayType)NckType.Of(NckTypeCode.Byte,
                endianness, typeof(sbyte), length);
        }
        /// <summary>新建一个所有元素都是<see cref="sbyte"/>的<see cref="NckByteArrayType"/>。</summary>
        /// <param name="identity">标识。</param>
        /// <param name="endianness">字节序。</param>
        /// <param name="length">数组的长度。</param>
        public static new NckByteArrayType Of(NckIdentity identity, NckTypeEndianness endianness, int length)
        {
            return (NckByteArrayType)NckType.Of(NckTypeCode.Byte,
                endianness, typeof(sbyte), identity, length);
        }
        /// <summary>新建一个所有元素都是<see cref="sbyte"/>的<see cref="NckByteArrayType"/>。</summary>
        /// <param name="identity">标识。</param>
        /// <param name="endianness">字节序。</param>
        /// <param name="name">符号名。</param>
        /// <param name="length">数组的长度。</param>
        public static new NckByteArrayType Of(NckIdentity identity, NckTypeEndianness endianness, NckName name, int length)
        {
            return (NckByteArrayType)NckType.Of(NckTypeCode.Byte,
                endianness, typeof(sbyte), identity, name, length);
        }

        /// <summary>创建此类型的一个实例。</summary>
        public override INckEntity CreateEntity()
        {
            // The new array starts with Length zero elements.
            return new NckByteArray(this);
        }

        /// <summary>获取对象的字节数据。</summary>
        /// <param name="value">数据的值。</param>
        public override byte[] GetData(object value)
        {
            // Only an sbyte[] is accepted; null or any other type throws ArgumentException.
            sbyte[] bytes = value as sbyte[];
            if(bytes == null)
            {
                throw new ArgumentException(StringTable.GetString(-305642089));
            }
            // The output length follows the input array, which may differ from Length.
            byte[] data = new byte[bytes.Length];
            for (int i = 0; i < bytes.Length; i++)
            {
                // In an unchecked context the cast keeps the bit pattern: -1 becomes 0xFF and 5
                // stays 0x05.
                data[i] = (byte)bytes[i];
            }
            return data;
        }

        /// <summary>从字节数组创建字节值。</summary>
        /// <param name="data">表示字节值的字节数组。</param>
        public override object GetValue(byte[] data)
        {
            // Unlike the boolean array type, the result has Length elements, not the data length:
            // with Length 4 and data {0xFF, 0x05}, the result is {-1, 5, 0, 0}. Bytes beyond
            // Length are ignored.
            sbyte[] bytes = new sbyte[Length];
            for (int i = 0; i < Math.Min(bytes.Length, data.Length); i++)
            {
                bytes[i] = (sbyte)data[i];
            }
            return bytes;
        }
    }
}
