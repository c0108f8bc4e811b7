using System;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Simatic.Advanced
{
    /// <summary>
    /// Represents the identity of a PLC entity: an address, an operand or a symbolic name.
    /// </summary>
    [Serializable]
    public abstract class PlcIdentity : IComparable, ISerializable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PlcIdentity"/> class.
        /// </summary>
        [DebuggerStepThrough]
        protected PlcIdentity()
        {
        }

        /// <summary>
        /// Converts a string to the identity it describes: an address (for example <c>DB1.DBW2</c>),
        /// an operand (for example <c>DB1</c>) or otherwise a symbolic name.
        /// </summary>
        /// <param name="value">The text of the identity.</param>
        /// <returns>A <see cref="PlcAddress"/>, <see cref="PlcOperand"/> or <see cref="PlcName"/>.</returns>
        [DebuggerStepThrough]
        public static implicit operator PlcIdentity(string value)
        {
            return Parse(value);
        }

        /// <summary>
        /// Determines whether two identities are equal.
        /// </summary>
        [DebuggerStepThrough]
        public static bool operator ==(PlcIdentity left, PlcIdentity right)
        {
            if ((object)left == null)
            {
                return (object)right == null;
            }

            return left.Equals(right);
        }

        /// <summary>
        /// Determines whether two identities differ.
        /// </summary>
        [DebuggerStepThrough]
        public static bool operator !=(PlcIdentity left, PlcIdentity right)
        {
            return !(left == right);
        }

        /// <summary>
        /// Converts a string to the identity it describes: an address, an operand or otherwise a symbolic name.
        /// </summary>
        /// <param name="value">The text of the identity.</param>
        /// <returns>A <see cref="PlcAddress"/>, <see cref="PlcOperand"/> or <see cref="PlcName"/>.</returns>
        /// <exception cref="FormatException"><paramref name="value"/> is null or empty.</exception>
        public static PlcIdentity Parse(string value)
        {
            if (value != null)
            {
                string text = value.Trim();

                PlcAddress address;
                if (PlcAddress.TryParse(text, out address))
                {
                    return address;
                }

                PlcOperand operand;
                if (PlcOperand.TryParse(text, out operand))
                {
                    return operand;
                }
            }

            return PlcName.Parse(value);
        }

        /// <summary>
        /// Compares this identity with another object.
        /// </summary>
        /// <param name="other">The object to compare with.</param>
        /// <returns>A signed number indicating the relative order.</returns>
        public abstract int CompareTo(object other);

        /// <summary>
        /// Populates a <see cref="SerializationInfo"/> with the data needed to serialize this identity.
        /// </summary>
        /// <param name="info">The serialization information to populate.</param>
        /// <param name="context">The destination of the serialization.</param>
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public abstract void GetObjectData(SerializationInfo info, StreamingContext context);
    }
}
