/*
 * Wraps one unsigned 16-bit NC value. Constructors taking an identity resolve it to a type through
 * NckUInt16Type.Of and pass that to the typed constructors, which hand it to the base class, with
 * zero as the value when none is given. Reads and writes go through the connection using the
 * stored type.
 */
using System;

namespace Sinumerik.Advanced
{
    [CLSCompliant(false)]
    public class NckUInt16 : NckValue<ushort>
    {
        public NckUInt16(NckIdentity identity)
            : this(identity, default(ushort))
        { }

        public NckUInt16(NckUInt16Type type)
            : this(type, default(ushort))
        { }

        public NckUInt16(NckIdentity identity, ushort value)
            : this(NckUInt16Type.Of(identity), value)
        { }

        public NckUInt16(NckUInt16Type type, ushort value)
            : base(type, value)
        { }

        public NckUInt16(NckIdentity identity, NckName name)
            : this(identity, name, default(ushort))
        { }

        public NckUInt16(NckUInt16Type type, NckName name)
            : this(type, name, default(ushort))
        { }

        public NckUInt16(NckIdentity identity, NckName name, ushort value)
            : this(NckUInt16Type.Of(identity), name, value)
        { }

        public NckUInt16(NckUInt16Type type, NckName name, ushort value)
            : base(type, name, value)
        { }

        protected override ushort GetValueCore(NckDeviceConnection connection) 
        {
            // The value read is stored in Value before it is returned, so later reads of Value
            // match the device.
            Value = connection.ReadUInt16((NckUInt16Type)Type);
            return Value;
        }

        protected override void SetValueCore(NckDeviceConnection connection, ushort value)
        {
            connection.WriteUInt16((NckUInt16Type)Type, value);
            // Value is updated only after WriteUInt16 returns, so if the write throws, Value keeps
            // its previous content.
            Value = value;
        }
    }
}
