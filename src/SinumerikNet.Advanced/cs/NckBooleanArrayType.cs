/*
 * Describes a bool array type and converts its values to and from raw bytes at one byte per
 * element. Instances are built through the static Of overloads, which forward to NckType.Of with
 * the Boolean code and cast the result; overloads without an endianness use little-endian.
 * CreateEntity pairs the type with a new NckBooleanArray. GetData encodes true as 1, and GetValue
 * decodes by testing for exactly 1.
 */
using System;
using System.Text;

namespace Sinumerik.Advanced
{
    /// <summary>表示 NC 布尔数组类型。</summary>
    public class NckBooleanArrayType : NckArrayType
    {
        internal NckBooleanArrayType(NckTypeInfo internalUse) : base(internalUse) { }

        /// <summary>获取作为此类型实例的默认值的对象。</summary>
        public sealed override object DefaultValue => new bool[Length];

        /// <summary>获取类型占用的字节数。</summary>
        public sealed override int Size => Length;

        /// <summary>新建一个所有元素都是<see cref="bool"/>的<see cref="NckBooleanArrayType"/>。</summary>
        /// <param name="length">数组的长度。</param>
        public static new NckBooleanArrayType Of(int length)
        {
            // The cast expects NckType.Of to yield this subclass for the Boolean code with a
            // length.
            return (NckBooleanArrayType)NckType.Of(NckTypeCode.Boolean,
                NckTypeEndianness.LittleEndian, typeof(bool), length);
        }
        /// <summary>新建一个所有元素都是<see cref="bool"/>的<see cref="NckBooleanArrayType"/>。</summary>
        /// <param name="identity">标识。</param>
        /// <param name="length">数组的长度。</param>
        public static new NckBooleanArrayType Of(NckIdentity identity, int length)
        {
            return (NckBooleanArrayType)NckType.Of(NckTypeCode.Boolean,
                NckTypeEndianness.LittleEndian, typeof(bool), identity, length);
        }
        /// <summary>新建一个所有元素都是<see cref="bool"/>的<see cref="NckBooleanArrayType"/>。</summary>
        /// <param name="identity">标识。</param>
        /// <param name="name">符号名。</param>
        /// <param name="length">数组的长度。</param>
        public static new NckBooleanArrayType Of(NckIdentity identity, NckName name, int length)
        {
            return (NckBooleanArrayType)NckType.Of(NckTypeCode.Boolean,
                NckTypeEndianness.LittleEndian, typeof(bool), identity, name, length);
        }
        /// <summary>新建一个所有元素都是<see cref="bool"/>的<see cref="NckBooleanArrayType"/>。</summary>
        /// <param name="endianness">字节序。</param>
        /// <param name="length">数组的长度。</param>
        public new static NckBooleanArrayType Of(NckTypeEndianness endianness, int length)
        {
            return (NckBooleanArrayType)NckType.Of(NckTypeCode.Boolean,
                endianness, typeof(bool), length);
        }
        /// <summary>新建一个所有元素都是<see cref="bool"/>的<see cref="NckBooleanArrayType"/>。</summary>
        /// <param name="identity">标识。</param>
        /// <param name="endianness">字节序。</param>
        /// <param name="length">数组的长度。</param>
        public static new NckBooleanArrayType Of(NckIdentity identity, NckTypeEndianness endianness, int length)
        {
            return (NckBooleanArrayType)NckType.Of(NckTypeCode.Boolean,
                endianness, typeof(bool), identity, length);
        }
        /// <summary>新建一个所有元素都是<see cref="bool"/>的<see cref="NckBooleanArrayType"/>。</summary>
        /// <param name="identity">标识。</param>
        /// <param name="endianness">字节序。</param>
        /// <param name="name">符号名。</param>
        /// <param name="length">数组的长度。</param>
        public static new NckBooleanArrayType Of(NckIdentity identity, NckTypeEndianness endianness, NckName name, int length)
        {
            return (NckBooleanArrayType)NckType.Of(NckTypeCode.Boolean,
                endianness, typeof(bool), identity, name, length);
        }

        /// <summary>创建此类型的一个实例。</summary>
        public override INckEntity CreateEntity()
        {
            // The new array starts from this type with Length false elements.
            return new NckBooleanArray(this);
        }

        /// <summary>获取对象的字节数据。</summary>
        /// <param name="value">数据的值。</param>
        public override byte[] GetData(object value)
        {
            // Anything other than a bool[], including null, is rejected with ArgumentException.
            bool[] booleans = value as bool[];
            if(booleans == null)
            {
                throw new ArgumentException(StringTable.GetString(-305642067));
            }
            // The output is as long as the input array, even if that differs from Length.
            byte[] data = new byte[booleans.Length];
            for (int i = 0; i < booleans.Length; i++)
            {
                // Example: {true, false, true} becomes {0x01, 0x00, 0x01}.
                data[i] = (byte)(booleans[i] ? 0x01 : 0x00);
            }
            return data;
        }

        /// <summary>从字节数组创建布尔值。</summary>
        /// <param name="data">表示布尔值的字节数组。</param>
        public override object GetValue(byte[] data)
        {
            // The result length follows the data, not Length, and only a byte equal to 0x01 reads
            // as true: {0x01, 0x02, 0x00} gives {true, false, false}.
            bool[] booleans = new bool[data.Length];
            for (int i = 0; i < data.Length; i++)
            {
                booleans[i] = (data[i] == 0x01);
            }
            return booleans;
        }
    }
}
