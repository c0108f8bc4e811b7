/*
 * Holds one char bound to a device variable, reads and writes it through NckDeviceConnection, and
 * keeps the last known value in Value. Constructors without a value start at '\0', and those that
 * take an identity build the type with NckCharType.Of.
 */
using System;

namespace Sinumerik.Advanced
{
    public class NckChar : NckValue<char>
    {
        public NckChar(NckIdentity identity) : this(identity, '\0')
        {
        }

        public NckChar(NckCharType type) : this(type, '\0')
        {
        }

        public NckChar(NckIdentity identity, char value) : this(NckCharType.Of(identity), value)
        {
        }

        public NckChar(NckCharType type, char value) : base(type, value)
        {
        }

        public NckChar(NckIdentity identity, NckName name) : this(identity, name, '\0')
        {
        }

        public NckChar(NckCharType type, NckName name) : this(type, name, '\0')
        {
        }

        public NckChar(NckIdentity identity, NckName name, char value) : this(NckCharType.Of(identity), name, value)
        {
        }

        public NckChar(NckCharType type, NckName name, char value) : base(type, name, value)
        {
        }

        protected override char GetValueCore(NckDeviceConnection connection)
        {
            // The value read from the device replaces the cached Value before it is returned.
            Value = connection.ReadChar((NckCharType) Type);
            return Value;
        }

        protected override void SetValueCore(NckDeviceConnection connection, char value)
        {
            // The device is written first and Value is updated only afterwards, so if WriteChar
            // throws, the cached value keeps its old content.
            connection.WriteChar((NckCharType) Type, value);
            Value = value;
        }
    }
}
