using System;

namespace Sinumerik.Advanced
{
    /// <summary>
    /// Represents an NCK 32-bit integer array type.
    /// </summary>
    public class NckInt32ArrayType : NckArrayType
    {
        #region Constructors (1) 

        /// <summary>
        /// Initializes a new instance of the <see cref="NckInt32ArrayType" /> class.
        /// </summary>
        /// <param name="info">
        /// The <see cref="NckTypeInfo" /> of the type.
        /// </param>
        internal NckInt32ArrayType(NckTypeInfo info)
            : base(info) { }

        #endregion Constructors 

        #region Properties (2) 

        /// <summary>
        /// Gets the default value of the type.
        /// </summary>
        public sealed override object DefaultValue
        {
            // A new zero-filled array on every call, so callers may change it freely; Length 3
            // gives {0, 0, 0}.
            get { return new int[this.Length]; }
        }

        /// <summary>
        /// Gets the size in bytes.
        /// </summary>
        public sealed override int Size
        {
            // Four bytes per element: Length 10 gives 40 bytes.
            get { return sizeof(int) * this.Length; }
        }

        #endregion Properties 

        #region Methods (9) 

        // Public Methods (9) 

        /// <summary>
        /// Creates an NCK 32-bit integer array type.
        /// </summary>
        /// <param name="length">
        /// The length.
        /// </param>
        /// <returns>
        /// An <see cref="NckInt32ArrayType" /> object.
        /// </returns>
        public static NckInt32ArrayType Of(int length)
        {
            // Little endian unless an endianness overload is used. The cast requires NckType.Of to
            // return an NckInt32ArrayType for DInt with a length, or it throws
            // InvalidCastException.
            return (NckInt32ArrayType)NckType.Of(NckTypeCode.DInt, NckTypeEndianness.LittleEndian, typeof(int), length);
        }

        /// <summary>
        /// Creates an NCK 32-bit integer array type with the specified identity.
        /// </summary>
        /// <param name="identity">
        /// The identity.
        /// </param>
        /// <param name="length">
        /// The length.
        /// </param>
        /// <returns>
        /// An <see cref="NckInt32ArrayType" /> object with the specified identity.
        /// </returns>
        public static NckInt32ArrayType Of(NckIdentity identity, int length)
        {
            // Same as the length-only overload, with the identity also passed on.
            return (NckInt32ArrayType)NckType.Of(NckTypeCode.DInt, NckTypeEndianness.LittleEndian, typeof(int), identity, length);
        }

        /// <summary>
        /// Creates an NCK 32-bit integer array type with the specified 
        /// identity and name.
        /// </summary>
        /// <param name="identity">
        /// The identity.
        /// </param>
        /// <param name="name">
        /// The name.
        /// </param>
        /// <param name="length">
        /// The length.
        /// </param>
        /// <returns>
        /// An <see cref="NckInt32ArrayType" /> object with the specified identity 
        /// and name.
        /// </returns>
        public static NckInt32ArrayType Of(NckIdentity identity, NckName name, int length)
        {
            // Same as the identity overload, with the name also passed on.
            return (NckInt32ArrayType)NckType.Of(NckTypeCode.DInt, NckTypeEndianness.LittleEndian, typeof(int), identity, name, length);
        }

        /// <summary>
        /// Creates an NCK 32-bit integer array type with the specified endianness.
        /// </summary>
        /// <param name="endianness">
        /// The endianness.
        /// </param>
        /// <param name="length">
        /// The length.
        /// </param>
        /// <returns>
        /// An <see cref="NckInt32ArrayType" /> object with the specified endianness.
        /// </returns>
        public static NckInt32ArrayType Of(NckTypeEndianness endianness, int length)
        {
            // The caller picks the byte order; the code, CLR type and cast are the same as in the
            // other overloads.
            return (NckInt32ArrayType)NckType.Of(NckTypeCode.DInt, endianness, typeof(int), length);
        }

        /// <summary>
        /// Creates an NCK 32-bit integer array type with the specified identity 
        /// and endianness.
        /// </summary>
        /// <param name="identity">
        /// The identity.
        /// </param>
        /// <param name="endianness">
        /// The endianness.
        /// </param>
        /// <param name="length">
        /// The length.
        /// </param>
        /// <returns>
        /// An <see cref="NckInt32ArrayType" /> object with the specified identity 
        /// and endianness.
        /// </returns>
        public static NckInt32ArrayType Of(NckIdentity identity, NckTypeEndianness endianness, int length)
        {
            // Caller-chosen byte order combined with an identity.
            return (NckInt32ArrayType)NckType.Of(NckTypeCode.DInt, endianness, typeof(int), identity, length);
        }

        /// <summary>
        /// Creates an NCK 32-bit integer array type with the specified identity, 
        /// endianness and name.
        /// </summary>
        /// <param name="identity">
        /// The identity.
        /// </param>
        /// <param name="endianness">
        /// The endianness.
        /// </param>
        /// <param name="name">
        /// The name.
        /// </param>
        /// <param name="length">
        /// The length.
        /// </param>
        /// <returns>
        /// An <see cref="NckInt32ArrayType" /> object with the specified identity, 
        /// endianness and name.
        /// </returns>
        public static NckInt32ArrayType Of(NckIdentity identity, NckTypeEndianness endianness, NckName name, int length)
        {
            // Caller-chosen byte order combined with an identity and a name.
            return (NckInt32ArrayType)NckType.Of(NckTypeCode.DInt, endianness, typeof(int), identity, name, length);
        }

        /// <summary>
        /// Creates an entity of the current type.
        /// </summary>
        /// <returns>
        /// The created entity.
        /// </returns>
        public override INckEntity CreateEntity()
        {
            // A new entity on every call, built through the constructor that passes an empty value
            // array.
            return new NckInt32Array(this);
        }

        /// <summary>
        /// Gets the byte representation of the specified value.
        /// </summary>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <returns>
        /// The byte representation of the specified value.
        /// </returns>
        /// <exception cref="System.ArgumentException">
        /// <paramref name="value" /> is an unexpected type.
        /// </exception>
        public override byte[] GetData(object value)
        {
            // Only an int[] is accepted; null, boxed scalars, lists and other array types all
            // throw below.
            var values = value as int[];
            if (values == null)
                throw new ArgumentException(StringTable.GetString(-305644377));

            // 4 is the width in bytes of one element; it must agree with Size and with GetValue.
            return GetData(values, 4);
        }

        /// <summary>
        /// Gets the actual value used to store in an NCK entity.
        /// </summary>
        /// <param name="data">
        /// The data obtained from an NCK device.
        /// </param>
        /// <returns>
        /// The actual value.
        /// </returns>
        public override object GetValue(byte[] data)
        {
            // The data is decoded as 4-byte integers, the same width GetData writes.
            return base.GetValue<int>(data, 4);
        }

        #endregion Methods 
    }
}
