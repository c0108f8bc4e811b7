using System;

namespace Sinumerik.Advanced
{
    /// <summary>
    /// Represents an NCK 32-bit integer matrix type.
    /// </summary>
    public class NckInt32MatrixType : NckMatrixType
    {
        #region Constructors (1) 

        /// <summary>
        /// Initializes a new instance of the <see cref="NckInt32MatrixType" /> class.
        /// </summary>
        /// <param name="info">
        /// The <see cref="NckTypeInfo" /> of the type.
        /// </param>
        internal NckInt32MatrixType(NckTypeInfo info)
            : base(info) { }

        #endregion Constructors 

        #region Properties (2) 

        /// <summary>
        /// Gets the default value of the type.
        /// </summary>
        public sealed override object DefaultValue
        {
            get
            {
                // Rank 1 gives a flat array of Length elements; any other rank gives a
                // two-dimensional array sized from the first two upper bounds.
                if (this.Rank == 1)
                    return new int[this.Length];
                return new int[this.GetUpperBound(0), this.GetUpperBound(1)];
            }
        }

        /// <summary>
        /// Gets the size in bytes.
        /// </summary>
        public sealed override int Size
        {
            // Four bytes per element: Length 12 gives 48 bytes.
            get { return sizeof(int) * this.Length; }
        }

        #endregion Properties 

        #region Methods (9) 

        // Public Methods (9) 

        /// <summary>
        /// Creates an NCK 32-bit integer matrix type.
        /// </summary>
        /// <param name="dimensions">
        /// The dimensions.
        /// </param>
        /// <returns>
        /// An <see cref="NckInt32MatrixType" /> object.
        /// </returns>
        public static NckInt32MatrixType Of(params int[] dimensions)
        {
            // Little endian unless an endianness overload is used; the cast throws if NckType.Of
            // returns another type.
            return (NckInt32MatrixType)NckType.Of(NckTypeCode.DInt, NckTypeEndianness.LittleEndian, typeof(int), dimensions);
        }

        /// <summary>
        /// Creates an NCK 32-bit integer matrix type with the specified identity.
        /// </summary>
        /// <param name="identity">
        /// The identity.
        /// </param>
        /// <param name="dimensions">
        /// The dimensions.
        /// </param>
        /// <returns>
        /// An <see cref="NckInt32MatrixType" /> object with the specified identity.
        /// </returns>
        public static NckInt32MatrixType Of(NckIdentity identity, params int[] dimensions)
        {
            // Same as the dimensions-only overload, with the identity also passed on.
            return (NckInt32MatrixType)NckType.Of(NckTypeCode.DInt, NckTypeEndianness.LittleEndian, typeof(int), identity, dimensions);
        }

        /// <summary>
        /// Creates an NCK 32-bit integer matrix type with the specified 
        /// identity and name.
        /// </summary>
        /// <param name="identity">
        /// The identity.
        /// </param>
        /// <param name="name">
        /// The name.
        /// </param>
        /// <param name="dimensions">
        /// The dimensions.
        /// </param>
        /// <returns>
        /// An <see cref="NckInt32MatrixType" /> object with the specified identity 
        /// and name.
        /// </returns>
        public static NckInt32MatrixType Of(NckIdentity identity, NckName name, params int[] dimensions)
        {
            return (NckInt32MatrixType)NckType.Of(NckTypeCode.DInt, NckTypeEndianness.LittleEndian, typeof(int), identity, name, dimensions);
        }

        /// <summary>
        /// Creates an NCK 32-bit integer matrix type with the specified endianness.
        /// </summary>
        /// <param name="endianness">
        /// The endianness.
        /// </param>
        /// <param name="dimensions">
        /// The dimensions.
        /// </param>
        /// <returns>
        /// An <see cref="NckInt32MatrixType" /> object with the specified endianness.
        /// </returns>
        public static NckInt32MatrixType Of(NckTypeEndianness endianness, params int[] dimensions)
        {
            // The caller picks the byte order; the code and the cast are the same as in the other
            // overloads.
            return (NckInt32MatrixType)NckType.Of(NckTypeCode.DInt, endianness, typeof(int), dimensions);
        }

        /// <summary>
        /// Creates an NCK 32-bit integer matrix type with the specified identity 
        /// and endianness.
        /// </summary>
        /// <param name="identity">
        /// The identity.
        /// </param>
        /// <param name="endianness">
        /// The endianness.
        /// </param>
        /// <param name="dimensions">
        /// The dimensions.
        /// </param>
        /// <returns>
        /// An <see cref="NckInt32MatrixType" /> object with the specified identity 
        /// and endianness.
        /// </returns>
        public static NckInt32MatrixType Of(NckIdentity identity, NckTypeEndianness endianness, params int[] dimensions)
        {
            return (NckInt32MatrixType)NckType.Of(NckTypeCode.DInt, endianness, typeof(int), identity, dimensions);
        }

        /// <summary>
        /// Creates an NCK 32-bit integer matrix type with the specified identity, 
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
        /// <param name="dimensions">
        /// The dimensions.
        /// </param>
        /// <returns>
        /// An <see cref="NckInt32MatrixType" /> object with the specified identity, 
        /// endianness and name.
        /// </returns>
        public static NckInt32MatrixType Of(NckIdentity identity, NckTypeEndianness endianness, NckName name, params int[] dimensions)
        {
            return (NckInt32MatrixType)NckType.Of(NckTypeCode.DInt, endianness, typeof(int), identity, name, dimensions);
        }

        /// <summary>
        /// Creates an entity of the current type.
        /// </summary>
        /// <returns>
        /// The created entity.
        /// </returns>
        public override INckEntity CreateEntity()
        {
            // Returns this type object itself, not a new entity, so every call yields the same
            // instance, unlike the array and scalar types.
            return this;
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
        /// <exception cref="System.NotImplementedException">
        /// NCK 32-bit integer matrix type is not implemented yet.
        /// </exception>
        public override byte[] GetData(object value)
        {
            // 4 is the element width in bytes; it must agree with Size and with GetValue.
            return this.GetMatrixData<int>(value, sizeof(int));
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
        /// <exception cref="System.NotImplementedException">
        /// NCK 32-bit integer matrix type is not implemented yet.
        /// </exception>
        public override object GetValue(byte[] data)
        {
            // The data is decoded with the same 4-byte element width GetData uses.
            return this.GetMatrixValue<int>(data, sizeof(int));
        }

        #endregion Methods 
    }

    /// <summary>
    /// Represents an NCK 32-bit integer type.
    /// </summary>
    public class NckInt32Type : NckValueType
    {
        #region Constructors (1) 

        /// <summary>
        /// Initializes a new instance of the <see cref="NckInt32Type" /> class.
        /// </summary>
        /// <param name="info">
        /// The <see cref="NckTypeInfo" /> of the type.
        /// </param>
        internal NckInt32Type(NckTypeInfo info)
            : base(info) { }

        #endregion Constructors 

        #region Properties (2) 

        /// <summary>
        /// Gets the default value of the type.
        /// </summary>
        public sealed override object DefaultValue
        {
            // The default is a boxed int 0.
            get { return 0; }
        }

        /// <summary>
        /// Gets the size in bytes.
        /// </summary>
        public sealed override int Size
        {
            get { return sizeof(int); }
        }

        #endregion Properties 

        #region Methods (7) 

        // Public Methods (7) 

        /// <summary>
        /// Creates an NCK 32-bit integer type with the specified identity.
        /// </summary>
        /// <param name="identity">
        /// The identity.
        /// </param>
        /// <returns>
        /// An <see cref="NckInt32Type" /> object with the specified identity.
        /// </returns>
        public static NckInt32Type Of(NckIdentity identity)
        {
            // Little endian unless an endianness overload is used; the cast throws if NckType.Of
            // returns another type.
            return (NckInt32Type)NckType.Of(NckTypeCode.DInt, NckTypeEndianness.LittleEndian, typeof(int), identity);
        }

        /// <summary>
        /// Creates an NCK 32-bit integer type with the specified identity and name.
        /// </summary>
        /// <param name="identity">
        /// The identity.
        /// </param>
        /// <param name="name">
        /// The name.
        /// </param>
        /// <returns>
        /// An <see cref="NckInt32Type" /> object with the specified identity and name.
        /// </returns>
        public static NckInt32Type Of(NckIdentity identity, NckName name)
        {
            return (NckInt32Type)NckType.Of(NckTypeCode.DInt, NckTypeEndianness.LittleEndian, typeof(int), identity, name);
        }

        /// <summary>
        /// Creates an NCK 32-bit integer type with the specified identity 
        /// and endianness.
        /// </summary>
        /// <param name="identity">
        /// The identity.
        /// </param>
        /// <param name="endianness">
        /// The endianness.
        /// </param>
        /// <returns>
        /// An <see cref="NckInt32Type" /> object with the specified identity 
        /// and endianness.
        /// </returns>
        public static NckInt32Type Of(NckIdentity identity, NckTypeEndianness endianness)
        {
            // The caller picks the byte order; the code and the cast are the same as in the other
            // overloads.
            return (NckInt32Type)NckType.Of(NckTypeCode.DInt, endianness, typeof(int), identity);
        }

        /// <summary>
        /// Creates an NCK 32-bit integer type with the specified identity, 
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
        /// <returns>
        /// An <see cref="NckInt32Type" /> object with the specified identity, 
        /// endianness and name.
        /// </returns>
        public static NckInt32Type Of(NckIdentity identity, NckTypeEndianness endianness, NckName name)
        {
            return (NckInt32Type)NckType.Of(NckTypeCode.DInt, endianness, typeof(int), identity, name);
        }

        /// <summary>
        /// Creates an entity of the current type.
        /// </summary>
        /// <returns>
        /// The created entity.
        /// </returns>
        public override INckEntity CreateEntity()
        {
            // A new entity on every call.
            return new NckInt32(this);
        }

        /// <summary>
        /// Gets the byte representation of the specified value.
        /// </summary>
        /// <param name="value">
        /// The value. If it is a non-empty array, its first element is used.
        /// </param>
        /// <returns>
        /// The byte representation of the specified value.
        /// </returns>
        /// <exception cref="System.ArgumentException">
        /// <paramref name="value" /> is an unexpected type.
        /// </exception>
        public override byte[] GetData(object value)
        {
            var values = value as Array;
            // Any non-empty array is reduced to its first element: {7, 8} writes 7. An empty array
            // is left as it is and fails the int check below.
            if (values != null && values.Length > 0)
                value = values.GetValue(0);

            // Only a boxed int passes; null, long, short and other numeric types throw, with no
            // conversion.
            if (!(value is int))
                throw new ArgumentException(StringTable.GetString(-305644413));

            return this.GetData<int>((int)value);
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
            // The data is decoded as a single 32-bit integer, the same width GetData writes.
            return base.GetValue<int>(data);
        }

        #endregion Methods 
    }
}
