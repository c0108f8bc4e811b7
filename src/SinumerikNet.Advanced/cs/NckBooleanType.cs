/*
 * Describes a single NC boolean and its one-byte encoding. Of overloads forward to NckType.Of with
 * the Boolean code. CreateEntity wraps the type in a new NckBoolean that starts as false.
 */
using System;

namespace Sinumerik.Advanced
{
    /// <summary>表示 NC 布尔类型。</summary>
    public class NckBooleanType : NckValueType
    {
        internal NckBooleanType(NckTypeInfo internalUse) : base(internalUse) { }

        /// <summary>获取作为此类型实例的默认值的对象。</summary>
        public sealed override object DefaultValue => false;

        /// <summary>获取类型占用的字节数。</summary>
        public sealed override int Size => 1;

        /// <summary>新建一个<see cref="bool"/>类型的<see cref="NckBooleanType"/>。</summary>
        /// <param name="identity">标识。</param>
        public static new NckBooleanType Of(NckIdentity identity)
        {
            // Little-endian is the default when no endianness is given; the cast expects
            // NckType.Of to return this subclass for the Boolean code without a length.
            return (NckBooleanType)NckType.Of(
                NckTypeCode.Boolean, NckTypeEndianness.LittleEndian, typeof(bool), identity);
        }
        /// <summary>新建一个<see cref="bool"/>类型的<see cref="NckBooleanType"/>。</summary>
        /// <param name="identity">标识。</param>
        /// <param name="name">符号名。</param>
        public static new NckBooleanType Of(NckIdentity identity, NckName name)
        {
            return (NckBooleanType)NckType.Of(
                NckTypeCode.Boolean, NckTypeEndianness.LittleEndian, typeof(bool), identity, name);
        }
        /// <summary>新建一个<see cref="bool"/>类型的<see cref="NckBooleanType"/>。</summary>
        /// <param name="identity">标识。</param>
        /// <param name="endianness">字节序。</param>
        public static new NckBooleanType Of(NckIdentity identity, NckTypeEndianness endianness)
        {
            return (NckBooleanType)NckType.Of(NckTypeCode.Boolean,
                endianness, typeof(bool), identity);
        }
        /// <summary>新建一个<see cref="bool"/>类型的<see cref="NckBooleanType"/>。</summary>
        /// <param name="identity">标识。</param>
        /// <param name="endianness">字节序。</param>
        /// <param name="name">符号名。</param>
        public static new NckBooleanType Of(NckIdentity identity, NckTypeEndianness endianness, NckName name)
        {
            return (NckBooleanType)NckType.Of(NckTypeCode.Boolean,
                endianness, typeof(bool), identity, name);
        }

        /// <summary>创建此类型的一个实例。</summary>
        public override INckEntity CreateEntity()
        {
            return new NckBoolean(this);
        }

        /// <summary>获取对象的字节数据。</summary>
        /// <param name="value">数据的值。</param>
        public override byte[] GetData(object value)
        {
            // A non-empty array is reduced to its first element, so {true, false} encodes as
            // {0x01}; an empty array stays an array and fails the bool test below.
            System.Array array = value as System.Array;
            if (array != null && array.Length > 0)
            {
                value = array.GetValue(0);
            }
            // Null and any non-bool value throw ArgumentException.
            if (value is bool)
            {
                return new byte[] { (byte)(((bool)value) ? 0x01 : 0x00) };
            }
            else
            {
                throw new ArgumentException(StringTable.GetString(-305642102));
            }
        }

        /// <summary>从字节数组创建布尔值。</summary>
        /// <param name="data">表示布尔值的字节数组。</param>
        public override object GetValue(byte[] data)
        {
            // Only the first byte is read and only 0x01 means true; an empty array makes the
            // indexer throw IndexOutOfRangeException.
            return (data[0] == 0x01);
        }
    }
}
