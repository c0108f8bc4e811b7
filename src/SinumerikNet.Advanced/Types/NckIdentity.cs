using System;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace Sinumerik.Advanced
{
    /// <summary>
    /// Represents the identity of an NC symbol: a name (<see cref="NckName"/>), a variable name
    /// (<see cref="NckVariableName"/>), an address (<see cref="NckAddress"/>, <see cref="NckVariableAddress"/>)
    /// or a token (<see cref="NckToken"/>).
    /// </summary>
    [Serializable]
    public abstract class NckIdentity : IComparable, ISerializable
    {
        /// <summary>Initializes a new instance of the <see cref="NckIdentity"/> class.</summary>
        protected NckIdentity()
        {
        }

        /// <summary>Compares the identity with another object.</summary>
        /// <param name="other">The object to compare with.</param>
        /// <returns>A negative number, zero or a positive number if the identity precedes, equals or follows the other object.</returns>
        public abstract int CompareTo(object other);

        /// <summary>Populates a serialization info with the data of the identity.</summary>
        /// <param name="info">The serialization info to populate.</param>
        /// <param name="context">The destination of the serialization.</param>
        public abstract void GetObjectData(SerializationInfo info, StreamingContext context);

        /// <summary>Indicates whether two identities are equal.</summary>
        [DebuggerStepThrough]
        public static bool operator ==(NckIdentity left, NckIdentity right)
        {
            if (left is null)
                return right is null;
            return left.Equals(right);
        }

        /// <summary>Indicates whether two identities are not equal.</summary>
        [DebuggerStepThrough]
        public static bool operator !=(NckIdentity left, NckIdentity right)
        {
            return !(left == right);
        }

        /// <summary>Converts a string to the identity it represents.</summary>
        /// <param name="value">A variable address (<c>/Channel/Parameter/R[u1,3]</c>), a variable name (<c>/Nck/State/aDbd</c>), a token, an alias or a plain name.</param>
        /// <exception cref="FormatException"><paramref name="value"/> is null or empty.</exception>
        public static implicit operator NckIdentity(string value)
        {
            return Parse(value);
        }

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            return ReferenceEquals(this, obj) || (obj is NckIdentity && CompareTo(obj) == 0);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            return ToString().ToUpperInvariant().GetHashCode();
        }

        /// <summary>Converts a string to the identity it represents.</summary>
        /// <param name="value">A variable address, a variable name, a token, an alias or a plain name.</param>
        /// <returns>The most specific identity <paramref name="value"/> represents.</returns>
        /// <exception cref="FormatException"><paramref name="value"/> is null or empty.</exception>
        public static NckIdentity Parse(string value)
        {
            if (!TryParse(value, out NckIdentity identity))
                throw new FormatException(StringTable.GetString(-305646183));
            return identity;
        }

        /// <summary>Tries to convert a string to the identity it represents.</summary>
        /// <param name="value">A variable address, a variable name, a token, an alias or a plain name.</param>
        /// <param name="identity">The identity, or null if <paramref name="value"/> is null or empty.</param>
        /// <returns>true if <paramref name="value"/> has been converted, otherwise false.</returns>
        public static bool TryParse(string value, out NckIdentity identity)
        {
            identity = null;
            value = value?.Trim();
            if (string.IsNullOrEmpty(value))
                return false;
            if (NckVariableAddress.TryParse(value, out NckVariableAddress address))
                identity = address;
            else if (NckVariableName.TryParse(value, out NckVariableName name))
                identity = name;
            else if (NckToken.TryParse(value, out NckToken token))
                identity = token;
            else if (value.IndexOf('[') != -1 && NckVariableAlias.TryParse(value, out NckVariableAlias alias))
                identity = alias;
            else if (NckName.TryParse(value, out NckName plain))
                identity = plain;
            return identity != null;
        }
    }
}
