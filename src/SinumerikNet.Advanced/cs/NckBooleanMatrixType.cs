using System;

namespace Sinumerik.Advanced
{
    /// <summary>表示 NC 布尔矩阵类型。</summary>
    public class NckBooleanMatrixType : NckMatrixType
    {
        /// <summary>
        /// Only code in this assembly can create instances, and callers use the Of methods.
        /// </summary>
        internal NckBooleanMatrixType(NckTypeInfo internalUse) : base(internalUse) { }

        /// <summary>获取作为此类型实例的默认值的对象。</summary>
        public sealed override object DefaultValue
        {
            get
            {
                // A rank 1 matrix defaults to a flat array of Length elements.
                if (Rank == 1)
                {
                    return new bool[this.Length];
                }
                // Any other rank yields a two-dimensional array sized by GetUpperBound(0) and
                // GetUpperBound(1). Only the first two dimensions take part.
                return new bool[this.GetUpperBound(0), this.GetUpperBound(1)];
            }
        }

        /// <summary>获取类型占用的字节数。</summary>
        public sealed override int Size => Length;

        /// <summary>新建一个所有元素都是<see cref="bool"/>的<see cref="NckBooleanMatrixType"/>。</summary>
        /// <param name="dimensions">数组的维度。</param>
        public static new NckBooleanMatrixType Of(params int[] dimensions)
        {
            // Dimensions are passed through unchanged. The cast requires NckType.Of to return a
            // boolean matrix type for this argument list.
            return (NckBooleanMatrixType)NckType.Of(NckTypeCode.Boolean,
                NckTypeEndianness.LittleEndian, typeof(bool), dimensions);
        }
        /// <summary>新建一个所有元素都是<see cref="bool"/>的<see cref=" NckBooleanMatrixType"/>。</summary>
        /// <param name="identity">标识。</param>
        /// <param name="dimensions">数组的维度。</param>
        public static new NckBooleanMatrixType Of(NckIdentity identity, params int[] dimensions)
        {
            return (NckBooleanMatrixType)NckType.Of(NckTypeCode.Boolean,
                NckTypeEndianness.LittleEndian, typeof(bool), identity, dimensions);
        }
        /// <summary>新建一个所有元素都是<see cref="bool"/>的<see cref=" NckBooleanMatrixType"/>。</summary>
        /// <param name="identity">标识。</param>
        /// <param name="name">符号名。</param>
        /// <param name="dimensions">数组的维度。</param>
        public static new NckBooleanMatrixType Of(NckIdentity identity, NckName name, params int[] dimensions)
        {
            return (NckBooleanMatrixType)NckType.Of(NckTypeCode.Boolean,
                NckTypeEndianness.LittleEndian, typeof(bool), identity, name, dimensions);
        }
        /// <summary>新建一个所有元素都是<see cref="bool"/>的<see cref=" NckBooleanMatrixType"/>。</summary>
        /// <param name="endianness">字节序。</param>
        /// <param name="dimensions">数组的维度。</param>
        public new static NckBooleanMatrixType Of(NckTypeEndianness endianness, params int[] dimensions)
        {
            return (NckBooleanMatrixType)NckType.Of(NckTypeCode.Boolean,
                endianness, typeof(bool), dimensions);
        }
        /// <summary>新建一个所有元素都是<see cref="bool"/>的<see cref=" NckBooleanMatrixType"/>。</summary>
        /// <param name="identity">标识。</param>
        /// <param name="endianness">字节序。</param>
        /// <param name="dimensions">数组的维度。</param>
        public static new NckBooleanMatrixType Of(NckIdentity identity, NckTypeEndianness endianness, params int[] dimensions)
        {
            return (NckBooleanMatrixType)NckType.Of(NckTypeCode.Boolean,
                endianness, typeof(bool), identity, dimensions);
        }
        /// <summary>新建一个所有元素都是<see cref="bool"/>的<see cref=" NckBooleanMatrixType"/>。</summary>
        /// <param name="identity">标识。</param>
        /// <param name="endianness">字节序。</param>
        /// <param name="name">符号名。</param>
        /// <param name="dimensions">数组的维度。</param>
        public static new NckBooleanMatrixType Of(NckIdentity identity, NckTypeEndianness endianness, NckName name, params int[] dimensions)
        {
            return (NckBooleanMatrixType)NckType.Of(NckTypeCode.Boolean,
                endianness, typeof(bool), identity, name, dimensions);
        }

        /// <summary>Returns the current type: a matrix type is an entity of its own, not a value.</summary>
        /// <returns>The current type.</returns>
        public override INckEntity CreateEntity()
        {
            return this;
        }

        /// <inheritdoc/>
        public override byte[] GetData(object value)
        {
            // sizeof(bool) is 1 in C#, so each element maps to one byte, which matches Size =
            // Length.
            return this.GetMatrixData<bool>(value, sizeof(bool));
        }

        /// <inheritdoc/>
        public override object GetValue(byte[] data)
        {
            // Decoding uses the same one-byte element size as GetData, so encoding and decoding
            // stay symmetric.
            return this.GetMatrixValue<bool>(data, sizeof(bool));
        }
    }
}
