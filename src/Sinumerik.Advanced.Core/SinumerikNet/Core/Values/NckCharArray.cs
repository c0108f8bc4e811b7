/*
 * Holds a char array bound to a device variable and gives access to single elements as NckChar
 * objects. Reads and writes go through NckDeviceConnection and are mirrored into the array that
 * Value returns, copying only as many chars as the shorter of the two arrays holds.
 */
using System;
using System.Linq;

namespace Sinumerik.Advanced
{
    public class NckCharArray : NckArray<char, NckChar>
    {
        public NckCharArray(NckCharArrayType type) : base(type, Array.Empty<char>())
        {
        }

        public NckCharArray(NckIdentity identity, int length) : this(NckCharArrayType.Of(identity, length))
        {
        }

        /// <summary>
        /// The array type's length comes from values.Length, so explicitly passing null throws
        /// NullReferenceException before any base constructor runs.
        /// </summary>
        public NckCharArray(NckIdentity identity, params char[] values) : this(
            NckCharArrayType.Of(identity, values.Length), values)
        {
        }

        public NckCharArray(NckCharArrayType type, params char[] values) : base(type, values)
        {
        }

        public NckCharArray(NckIdentity identity, NckName name, int length) : base(NckCharArrayType.Of(identity, length),
            name, Array.Empty<char>())
        {
        }

        public NckCharArray(NckIdentity identity, NckName name, params char[] values) : base(
            NckCharArrayType.Of(identity, values.Length), name, values)
        {
        }

        public NckCharArray(NckCharArrayType type, NckName name, params char[] values) : base(type, name, values)
        {
        }

        /// <summary>
        /// Each call builds a new NckChar from that index's element type, a name formatted from
        /// this array's Name and the index, and the char currently stored at that index.
        /// </summary>
        protected override NckChar GetElementCore(int index)
        {
            var type = (NckCharType) Type.GetElementType(index);
            var name = string.Format(Strings.StringResource.NckValueArrayElementName_WithNameAndNumber, Name, index);
            return new NckChar(type, (NckName) name, this[index]);
        }

        protected override char[] GetValueCore(NckDeviceConnection connection)
        {
            var src = connection.ReadChar((NckCharArrayType) Type);
            var dst = Value;
            // Copies min(src.Length, dst.Length) chars. With 5 chars read into an 8-char dst,
            // indices 0–4 are replaced and 5–7 keep their old chars; with 10 read, the last 2 are
            // dropped.
            Array.Copy(src, dst, Math.Min(src.Length, dst.Length));
            return Value;
        }

        protected override void SetValueCore(NckDeviceConnection connection, char[] value)
        {
            // The whole value is sent to the device, but only as many chars as the array from
            // Value holds are kept locally.
            connection.WriteChar((NckCharArrayType) Type, value);
            var arr = Value;
            Array.Copy(value, arr, Math.Min(value.Length, arr.Length));
        }
    }
}
