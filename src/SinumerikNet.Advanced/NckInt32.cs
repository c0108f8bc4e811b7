using System;

namespace Sinumerik.Advanced
{
    /// <summary>Represents an NC value that is a signed 32-bit integer.</summary>
    public class NckInt32 : NckValue<int>
    {
        /// <summary>Initializes a new instance of the <see cref="NckInt32"/> class.</summary>
        public NckInt32(NckIdentity identity)
            : this(identity, default(int))
        { }

        /// <summary>Initializes a new instance of the <see cref="NckInt32"/> class.</summary>
        public NckInt32(NckInt32Type type)
            : this(type, default(int))
        { }

        /// <summary>Initializes a new instance of the <see cref="NckInt32"/> class.</summary>
        public NckInt32(NckIdentity identity, int value)
            : this(NckInt32Type.Of(identity), value)
        { }

        /// <summary>Initializes a new instance of the <see cref="NckInt32"/> class.</summary>
        public NckInt32(NckInt32Type type, int value)
            : base(type, value)
        { }

        /// <summary>Initializes a new instance of the <see cref="NckInt32"/> class.</summary>
        public NckInt32(NckIdentity identity, NckName name)
            : this(identity, name, default(int))
        { }

        /// <summary>Initializes a new instance of the <see cref="NckInt32"/> class.</summary>
        public NckInt32(NckInt32Type type, NckName name)
            : this(type, name, default(int))
        { }

        /// <summary>Initializes a new instance of the <see cref="NckInt32"/> class.</summary>
        public NckInt32(NckIdentity identity, NckName name, int value)
            : this(NckInt32Type.Of(identity), name, value)
        { }

        /// <summary>Initializes a new instance of the <see cref="NckInt32"/> class.</summary>
        public NckInt32(NckInt32Type type, NckName name, int value)
            : base(type, name, value)
        { }

        /// <inheritdoc/>
        protected override int GetValueCore(NckDeviceConnection connection) 
        {
            Value = connection.ReadInt32((NckInt32Type)Type);
            return Value;
        }

        /// <inheritdoc/>
        protected override void SetValueCore(NckDeviceConnection connection, int value)
        {
            connection.WriteInt32((NckInt32Type)Type, value);
            Value = value;
        }
    }
}
