using System;

namespace Sinumerik.Advanced
{
    /// <summary>
    /// Represents an NCK 32-bit integer array.
    /// </summary>
    public class NckInt32Array : NckArray<int, NckInt32>
    {
        #region Constructors (7) 

        /// <summary>
        /// Initializes a new instance of the <see cref="NckInt32Array" /> class.
        /// </summary>
        /// <param name="type">
        /// The type.
        /// </param>
        public NckInt32Array(NckInt32ArrayType type)
            : base(type, Array.Empty<int>()) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="NckInt32Array" /> class 
        /// for the specified identity.
        /// </summary>
        /// <param name="identity">
        /// The identity.
        /// </param>
        /// <param name="length">
        /// The length.
        /// </param>
        public NckInt32Array(NckIdentity identity, int length)
            : this(NckInt32ArrayType.Of(identity, length)) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="NckInt32Array" /> class 
        /// for the specified identity fiiled with the specified values.
        /// </summary>
        /// <param name="identity">
        /// The identity.
        /// </param>
        /// <param name="values">
        /// The values.
        /// </param>
        public NckInt32Array(NckIdentity identity, params int[] values)
            : this(NckInt32ArrayType.Of(identity, values.Length), values) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="NckInt32Array" /> class 
        /// of the specified type filled with the specified values.
        /// </summary>
        /// <param name="type">
        /// The type.
        /// </param>
        /// <param name="values">
        /// The values.
        /// </param>
        public NckInt32Array(NckInt32ArrayType type, params int[] values)
            : base(type, values) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="NckInt32Array" /> class 
        /// for the specified identity and name.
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
        public NckInt32Array(NckIdentity identity, NckName name, int length)
            : base(NckInt32ArrayType.Of(identity, length), name, Array.Empty<int>()) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="NckInt32Array" /> class 
        /// for the specified identity and name filled with the specified values.
        /// </summary>
        /// <param name="identity">
        /// The identity.
        /// </param>
        /// <param name="name">
        /// The name.
        /// </param>
        /// <param name="values">
        /// The values.
        /// </param>
        public NckInt32Array(NckIdentity identity, NckName name, params int[] values)
            : base(NckInt32ArrayType.Of(identity, values.Length), name, values) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="NckInt32Array" /> class 
        /// of the specified type and name filled with the specified values.
        /// </summary>
        /// <param name="type">
        /// The type.
        /// </param>
        /// <param name="name">
        /// The name.
        /// </param>
        /// <param name="values">
        /// The values.
        /// </param>
        public NckInt32Array(NckInt32ArrayType type, NckName name, params int[] values)
            : base(type, name, values) { }

        #endregion Constructors 

        #region Methods (3) 

        // Protected Methods (3) 

        /// <summary>
        /// Gets the element at the specified index.
        /// </summary>
        /// <param name="index">
        /// Zero-based index of the element to get. 
        /// </param>
        /// <returns>
        /// The element at the specified index.
        /// </returns>
        protected override NckInt32 GetElementCore(int index)
        {
            // The element type is looked up per index from the array type, and the cast requires
            // it to be an NckInt32Type, or it throws InvalidCastException.
            var type = (NckInt32Type)this.Type.GetElementType(index);
            // The element name is formatted from the array name and the index, so each element
            // gets a distinct name within the array.
            var name = string.Format(StringTable.GetString(-305632227), this.Name, index);
            // The element holds the value at the index when this call runs; later changes to the
            // array do not reach it.
            return new NckInt32(type, (NckName)name, this[index]);
        }

        /// <summary>
        /// Gets the array value.
        /// </summary>
        /// <param name="connection">
        /// The connection used to communicate with the NCK.
        /// </param>
        /// <returns>
        /// The array value.
        /// </returns>
        protected override int[] GetValueCore(NckDeviceConnection connection)
        {
            // The device read happens first; if it throws, the held values are left as they were.
            int[] result = connection.ReadInt32((NckInt32ArrayType)this.Type);
            int[] value = this.Value;

            // Only the overlapping part is copied: with 5 held values and 3 read, the first 3 are
            // replaced and the last 2 keep their old values; values beyond the held length are
            // dropped.
            Array.Copy(result, value, Math.Min(result.Length, value.Length));

            // Returns Value rather than the raw read result, so the caller sees the held length,
            // not the device length.
            return this.Value;
        }

        /// <summary>
        /// Sets the array value.
        /// </summary>
        /// <param name="connection">
        /// The connection used to communicate with the NCK.
        /// </param>
        /// <param name="value">
        /// The new value.
        /// </param>
        protected override void SetValueCore(NckDeviceConnection connection, int[] value)
        {
            // The write comes before the copy below, so if WriteInt32 throws, the held values are
            // not updated.
            connection.WriteInt32((NckInt32ArrayType)this.Type, value);

            var values = this.Value;
            // Same overlap rule as on reading: with 2 values written and 4 held, only the first 2
            // held values change.
            Array.Copy(value, values, Math.Min(value.Length, values.Length));
        }

        #endregion Methods 
    }
}
