using System;

namespace Sinumerik.Advanced
{
    /// <summary>Represents an NC value that is a signed 16-bit integer.</summary>
    public class NckInt16 : NckValue<short>
    {
        /// <summary>Initializes a new instance of the <see cref="NckInt16"/> class.</summary>
        public NckInt16(NckIdentity identity)
            : this(identity, default(short))
        { }

        /// <summary>Initializes a new instance of the <see cref="NckInt16"/> class.</summary>
        public NckInt16(NckInt16Type type)
            : this(type, default(short))
        { }

        /// <summary>Initializes a new instance of the <see cref="NckInt16"/> class.</summary>
        public NckInt16(NckIdentity identity, short value)
            : this(NckInt16Type.Of(identity), value)
        { }

        /// <summary>Initializes a new instance of the <see cref="NckInt16"/> class.</summary>
        public NckInt16(NckInt16Type type, short value)
            : base(type, value)
        { }

        /// <summary>Initializes a new instance of the <see cref="NckInt16"/> class.</summary>
        public NckInt16(NckIdentity identity, NckName name)
            : this(identity, name, default(short))
        { }

        /// <summary>Initializes a new instance of the <see cref="NckInt16"/> class.</summary>
        public NckInt16(NckInt16Type type, NckName name)
            : this(type, name, default(short))
        { }

        /// <summary>Initializes a new instance of the <see cref="NckInt16"/> class.</summary>
        public NckInt16(NckIdentity identity, NckName name, short value)
            : this(NckInt16Type.Of(identity), name, value)
        { }

        /// <summary>Initializes a new instance of the <see cref="NckInt16"/> class.</summary>
        public NckInt16(NckInt16Type type, NckName name, short value)
            : base(type, name, value)
        { }

        /// <inheritdoc/>
        protected override short GetValueCore(NckDeviceConnection connection) 
        {
            Value = connection.ReadInt16((NckInt16Type)Type);
            return Value;
        }

        /// <inheritdoc/>
        protected override void SetValueCore(NckDeviceConnection connection, short value)
        {
            connection.WriteInt16((NckInt16Type)Type, value);
            Value = value;
        }
    }
}
