using System;

namespace Sinumerik.Advanced
{
    /// <summary>Represents an NC value that is a 32-bit floating-point number.</summary>
    public class NckFloat : NckValue<float>
    {
        /// <summary>Initializes a new instance of the <see cref="NckFloat"/> class.</summary>
        public NckFloat(NckIdentity identity)
            : this(identity, default(float))
        { }

        /// <summary>Initializes a new instance of the <see cref="NckFloat"/> class.</summary>
        public NckFloat(NckFloatType type)
            : this(type, default(float))
        { }

        /// <summary>Initializes a new instance of the <see cref="NckFloat"/> class.</summary>
        public NckFloat(NckIdentity identity, float value)
            : this(NckFloatType.Of(identity), value)
        { }

        /// <summary>Initializes a new instance of the <see cref="NckFloat"/> class.</summary>
        public NckFloat(NckFloatType type, float value)
            : base(type, value)
        { }

        /// <summary>Initializes a new instance of the <see cref="NckFloat"/> class.</summary>
        public NckFloat(NckIdentity identity, NckName name)
            : this(identity, name, default(float))
        { }

        /// <summary>Initializes a new instance of the <see cref="NckFloat"/> class.</summary>
        public NckFloat(NckFloatType type, NckName name)
            : this(type, name, default(float))
        { }

        /// <summary>Initializes a new instance of the <see cref="NckFloat"/> class.</summary>
        public NckFloat(NckIdentity identity, NckName name, float value)
            : this(NckFloatType.Of(identity), name, value)
        { }

        /// <summary>Initializes a new instance of the <see cref="NckFloat"/> class.</summary>
        public NckFloat(NckFloatType type, NckName name, float value)
            : base(type, name, value)
        { }

        /// <inheritdoc/>
        protected override float GetValueCore(NckDeviceConnection connection) 
        {
            Value = connection.ReadFloat((NckFloatType)Type);
            return Value;
        }

        /// <inheritdoc/>
        protected override void SetValueCore(NckDeviceConnection connection, float value)
        {
            connection.WriteFloat((NckFloatType)Type, value);
            Value = value;
        }
    }
}
