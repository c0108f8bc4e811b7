using System;

namespace Sinumerik.Advanced
{
    /// <summary>
    /// Represents an unsigned 32-bit integer value in the NC.
    /// </summary>
    [CLSCompliant(false)]
    public class NckUInt32 : NckValue<uint>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NckUInt32"/> class.
        /// </summary>
        /// <param name="identity">
        /// The identity of the value in the NC.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="identity"/> is <see langword="null"/>.
        /// </exception>
        public NckUInt32(NckIdentity identity)
            : this(identity, 0)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NckUInt32"/> class.
        /// </summary>
        /// <param name="type">The NC type of the value.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="type"/> is <see langword="null"/>.
        /// </exception>
        public NckUInt32(NckUInt32Type type)
            : this(type, 0)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NckUInt32"/> class.
        /// </summary>
        /// <param name="identity">
        /// The identity of the value in the NC.
        /// </param>
        /// <param name="value">The unsigned 32-bit integer value.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="identity"/> is <see langword="null"/>.
        /// </exception>
        public NckUInt32(NckIdentity identity, uint value)
            : this(NckUInt32Type.Of(identity), value)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NckUInt32"/> class.
        /// </summary>
        /// <param name="type">The NC type of the value.</param>
        /// <param name="value">The unsigned 32-bit integer value.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="type"/> is <see langword="null"/>.
        /// </exception>
        public NckUInt32(NckUInt32Type type, uint value)
            : base(type, value)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NckUInt32"/> class.
        /// </summary>
        /// <param name="identity">
        /// The identity of the value in the NC.
        /// </param>
        /// <param name="name">
        /// The name of the value. This can be an unqualified name, e.g. "R1", or a fully qualified
        /// name that includes the channel, e.g. "Channel 1/R1".
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="identity"/> is <see langword="null"/> -or-
        /// <paramref name="name"/> is <see langword="null"/>.
        /// </exception>
        public NckUInt32(NckIdentity identity, NckName name)
            : this(identity, name, 0)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NckUInt32"/> class.
        /// </summary>
        /// <param name="type">The NC type of the value.</param>
        /// <param name="name">
        /// The name of the value. This can be an unqualified name, e.g. "R1", or a fully qualified
        /// name that includes the channel, e.g. "Channel 1/R1".
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="type"/> is <see langword="null"/> -or-
        /// <paramref name="name"/> is <see langword="null"/>.
        /// </exception>
        public NckUInt32(NckUInt32Type type, NckName name)
            : this(type, name, 0)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NckUInt32"/> class.
        /// </summary>
        /// <param name="identity">
        /// The identity of the value in the NC.
        /// </param>
        /// <param name="name">
        /// The name of the value. This can be an unqualified name, e.g. "R1", or a fully qualified
        /// name that includes the channel, e.g. "Channel 1/R1".
        /// </param>
        /// <param name="value">The unsigned 32-bit integer value.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="identity"/> is <see langword="null"/> -or-
        /// <paramref name="name"/> is <see langword="null"/>.
        /// </exception>
        public NckUInt32(NckIdentity identity, NckName name, uint value)
            : this(NckUInt32Type.Of(identity), name, value)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NckUInt32"/> class.
        /// </summary>
        /// <param name="type">The NC type of the value.</param>
        /// <param name="name">
        /// The name of the value. This can be an unqualified name, e.g. "R1", or a fully qualified
        /// name that includes the channel, e.g. "Channel 1/R1".
        /// </param>
        /// <param name="value">The unsigned 32-bit integer value.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="type"/> is <see langword="null"/> -or-
        /// <paramref name="name"/> is <see langword="null"/>.
        /// </exception>
        public NckUInt32(NckUInt32Type type, NckName name, uint value)
            : base(type, name, value)
        {
        }

        /// <inheritdoc/>
        protected override uint GetValueCore(NckDeviceConnection connection)
        {
            // Reads as uint using this instance's type rather than by address. Assigning through
            // Value raises Changed when the value read differs.
            this.Value = connection.ReadUInt32((NckUInt32Type)this.Type);
            // Returns through the getter, so an override of GetInstanceValue is honoured.
            return this.Value;
        }

        /// <inheritdoc/>
        protected override void SetValueCore(NckDeviceConnection connection, uint value)
        {
            // Writes using the uint type directly. The base ValidateValue step is not part of this
            // override.
            connection.WriteUInt32((NckUInt32Type)this.Type, value);
            // Set only after the write returns, so a failing write leaves the held value
            // unchanged. The assignment raises Changed when the value differs.
            this.Value = value;
        }
    }
}
