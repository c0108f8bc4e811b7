/*
 * Describes a single signed byte and converts between a boxed sbyte and a one-byte buffer. The Of
 * factories fix the type code and CLR type and default to little-endian, and CreateEntity wraps
 * the type in an NckByte.
 */
using System;
using System.Text.Json.Serialization;

namespace Sinumerik.Advanced
{
    public class NckByteType : NckValueType
    {
        internal NckByteType(NckTypeInfo info) : base(info)
        {
        }

        /// <summary>
        /// The value is boxed as sbyte, so it must be unboxed as sbyte; unboxing it as byte or int
        /// throws InvalidCastException.
        /// </summary>
        public sealed override object DefaultValue => (sbyte) 0;

        public sealed override int Size => 1;

        public static NckByteType Of(NckIdentity identity) =>
            (NckByteType) Of(NckTypeCode.Byte, NckTypeEndianness.LittleEndian, typeof(sbyte), identity);

        public static NckByteType Of(NckIdentity identity, NckName name) =>
            (NckByteType) Of(NckTypeCode.Byte, NckTypeEndianness.LittleEndian, typeof(sbyte), identity, name);

        public static NckByteType Of(NckIdentity identity, NckTypeEndianness endianness) =>
            (NckByteType) Of(NckTypeCode.Byte, endianness, typeof(sbyte), identity);

        public static NckByteType Of(NckIdentity identity, NckTypeEndianness endianness, NckName name) =>
            (NckByteType) Of(NckTypeCode.Byte, endianness, typeof(sbyte), identity, name);

        public override INckEntity CreateEntity() => new NckByte(this);

        public override byte[] GetData(object value)
        {
            // A non-empty array is reduced to its first element, and the other elements are
            // ignored. An empty array stays an array and fails the check below.
            if (value is Array arr && arr.Length > 0)
                value = arr.GetValue(0);
            // Only a boxed sbyte passes this check, so a boxed byte or int throws
            // ArgumentException even when its value would fit.
            if (!(value is sbyte sb))
                throw new ArgumentException(Strings.StringResource.ExceptionInvalidValueType_WithType);
            // The cast keeps the bit pattern: -1 becomes 0xFF. Endianness plays no part with a
            // single byte.
            return new[] {(byte) sb};
        }

        public override object GetValue(byte[] data) => GetValue<sbyte>(data);
    }
}
