/*
 * Gives an NCK identity its module and makes all ordering, equality and hashing depend on that
 * module alone. Comparison and equality defer to the module, which orders by area first and then
 * by module type. Serialization saves the module as two bytes, the area identifier and the module
 * type, and the serialization constructor reads them back under the same keys. Subclasses supply
 * the text form and how to move to another module.
 */
using System;
using System.Diagnostics;
using System.Security.Permissions;
using System.Runtime.Serialization;

namespace Sinumerik.Advanced
{
    /// <summary>
    /// Represents an NCK module identity.
    /// </summary>
    [Serializable]
    public abstract class NckModuleIdentity : NckIdentity, IEquatable<NckModuleIdentity>, IComparable<NckModuleIdentity>, ISerializable
    {


        #region Methods (7) 

        // Public Methods (7) 
        protected NckModuleIdentity(NckModule module)
        {
            // A null module throws here, so every comparison can read Module without a null check.
            Guard.NotNull((object)module, StringTable.GetString(-305642472), false);
            this.module = module;
        }
        [DebuggerStepThrough]
        protected NckModuleIdentity(SerializationInfo info, StreamingContext context)
        {
            Guard.NotNull((object)info, StringTable.GetString(-305630833), false);
            NckArea area = NckAreas.Area(info.GetByte(StringTable.GetString(-305644188)));
            // The rebuilt module takes its name from the enum name of its type, so a custom name
            // given at construction is not restored.
            this.module = new NckModule(area, (NckModuleType)info.GetByte(StringTable.GetString(-305644175)));
        }
        [DebuggerStepThrough]
        public static bool operator <(NckModuleIdentity left, NckModuleIdentity right)
        {
            // Only left is guarded; a null right reaches CompareTo, which returns 1, so the result
            // is false.
            Guard.NotNull((object)left, StringTable.GetString(-305631697), false);
            return left.CompareTo(right) < 0;
        }

        [DebuggerStepThrough]
        public static bool operator <=(NckModuleIdentity left, NckModuleIdentity right)
        {
            Guard.NotNull((object)left, StringTable.GetString(-305631697), false);
            return left.CompareTo(right) <= 0;
        }

        [DebuggerStepThrough]
        public static bool operator !=(NckModuleIdentity left, NckModuleIdentity right)
        {
            return !(left == right);
        }

        [DebuggerStepThrough]
        public static bool operator ==(NckModuleIdentity left, NckModuleIdentity right)
        {
            // Two nulls are equal, and null against a non-null is unequal, without calling Equals.
            if ((object)left == null)
            {
                return (object)right == null;
            }
            return left.Equals(right);
        }

        [DebuggerStepThrough]
        public static bool operator >(NckModuleIdentity left, NckModuleIdentity right)
        {
            // The operands are swapped, so a null right meets the guard in < and throws.
            return right < left;
        }

        [DebuggerStepThrough]
        public static bool operator >=(NckModuleIdentity left, NckModuleIdentity right)
        {
            return right <= left;
        }
        public override int CompareTo(object other)
        {
            return CompareTo(other as NckModuleIdentity);
        }

        public int CompareTo(NckModuleIdentity other)
        {
            // A null or non-identity argument sorts before this one, so any identity is greater
            // than null.
            if (other == null)
            {
                return 1;
            }
            // The module name plays no part, so identities whose modules differ only by name
            // compare as equal.
            return Module.CompareTo(other.Module);
        }

        public override bool Equals(object other)
        {
            return Equals(other as NckModuleIdentity);
        }

        public bool Equals(NckModuleIdentity other)
        {
            return CompareTo(other) == 0;
        }

        public override int GetHashCode()
        {
            int num = 3;
            // Addition binds tighter than XOR, so 3 gives (3 << 5) + 3 = 99, which is then XORed
            // with the module hash.
            num = (num << 5) + num ^ Module.GetHashCode();
            return num;
        }

        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            Guard.NotNull((object)info, StringTable.GetString(-305630833), false);
            // These keys must match the ones the serialization constructor reads, or
            // deserialization fails.
            info.AddValue(StringTable.GetString(-305644188), Module.Area.Identifier);
            info.AddValue(StringTable.GetString(-305644175), (byte)Module.Type);
        }

        public abstract override string ToString();
        #endregion Methods 

        #region Properties (1) 

        public NckModule Module
        {
            get { return this.module; }
        }
        #endregion Properties 
        #region Internal Methods (2) 

        protected internal abstract NckIdentity Relocate(NckModule module);
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly NckModule module;

        internal virtual bool IsBound()
        {
            return this.bound;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly bool bound;
        #endregion Internal Methods
    }
}
