/*
 * Describes a numbered area with a name, an optional short name, a sign character and a
 * description, and looks up the modules that belong to it. Identity rests only on the identifier
 * byte, so comparison, equality, the operators and the hash all ignore the other fields. Module
 * lookups search the Modules sequence, which is empty here and filled by derived areas, and
 * lookups by name also consult the NskFile.Default links. MatchesName is what NckAreas uses to
 * find an area by name.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Linq;

namespace Sinumerik.Advanced
{
    public class NckArea : IEquatable<NckArea>, IComparable<NckArea>
    {
        [DebuggerBrowsable (DebuggerBrowsableState.Never)]
        private readonly string description;

        [DebuggerBrowsable (DebuggerBrowsableState.Never)]
        private readonly byte identifier;

        [DebuggerBrowsable (DebuggerBrowsableState.Never)]
        private readonly string name;

        [DebuggerBrowsable (DebuggerBrowsableState.Never)]
        private readonly string shortName;

        [DebuggerBrowsable (DebuggerBrowsableState.Never)]
        private readonly char sign;

        /// <summary>
        /// The name is trimmed, or becomes empty for null. With this constructor the description
        /// stays null and the sign stays '\0'.
        /// </summary>
        public NckArea (byte identifier, string name)
        {
            this.identifier = identifier;
            this.name = NameComparer.TrimOrEmpty (name);
        }

        public NckArea (byte identifier, string name, char sign) : this (identifier, name)
        {
            this.sign = sign;
        }

        public NckArea (byte identifier, string name, char sign, string description) : this (identifier, name, sign)
        {
            this.description = NameComparer.TrimOrEmpty (description);
        }

        public NckArea (byte identifier, string name, char sign, string shortName, string description) : this (identifier, name, sign)
        {
            // The short name is trimmed or becomes null, unlike the name and description, which
            // become empty.
            this.shortName = NameComparer.TrimOrNull (shortName);
            this.description = NameComparer.TrimOrEmpty (description);
        }

        public string Description => this.description;

        /// <summary>
        /// Little-endian unless a derived area overrides it.
        /// </summary>
        public virtual NckTypeEndianness Endianess => NckTypeEndianness.LittleEndian;

        public byte Identifier => this.identifier;

        public string Name => this.name;

        public string ShortName => this.shortName;

        public char Sign => this.sign;

        /// <exception cref="ArgumentNullException">
        ///     <paramref name="left" /> is <see langword="null" />.
        /// </exception>
        [DebuggerStepThrough]
        public static bool operator < (NckArea left, NckArea right)
        {
            // Only the left operand is checked, and a null right operand sorts before any area.
            Guard.NotNull (left, StringTable.GetString(-305631697), false);
            return left.CompareTo (right) < 0;
        }

        /// <exception cref="ArgumentNullException">
        ///     <paramref name="left" /> is <see langword="null" />.
        /// </exception>
        [DebuggerStepThrough]
        public static bool operator <= (NckArea left, NckArea right)
        {
            Guard.NotNull (left, StringTable.GetString(-305631697), false);
            return left.CompareTo (right) <= 0;
        }

        [DebuggerStepThrough]
        public static bool operator != (NckArea left, NckArea right)
        {
            return !(left == right);
        }

        [DebuggerStepThrough]
        public static bool operator == (NckArea left, NckArea right)
        {
            if (left is null)
            {
                return right is null;
            }

            return left.Equals (right);
        }

        [DebuggerStepThrough]
        public static bool operator > (NckArea left, NckArea right)
        {
            return right < left;
        }

        [DebuggerStepThrough]
        public static bool operator >= (NckArea left, NckArea right)
        {
            return right <= left;
        }

        public int CompareTo (object other)
        {
            return this.CompareTo (other as NckArea);
        }

        /// <summary>
        /// Orders purely by identifier, so two areas with the same byte compare equal whatever
        /// their names. Example: identifiers 2 and 5 give -1, and 5 and 2 give 1.
        /// </summary>
        public int CompareTo (NckArea other)
        {
            if (other == null)
            {
                return 1;
            }

            byte identifier = Identifier;
            byte identifier2 = other.Identifier;
            if (identifier != identifier2)
            {
                if (identifier <= identifier2)
                {
                    return -1;
                }

                return 1;
            }

            return 0;
        }

        public override bool Equals (object other)
        {
            return this.Equals (other as NckArea);
        }

        public bool Equals (NckArea other)
        {
            return this.CompareTo (other) == 0;
        }

        public override int GetHashCode ()
        {
            // Uses only the identifier, so areas that compare equal also hash alike.
            return 3 ^ Identifier;
        }

        public NckModule Module(byte type)
        {
            // Casts the byte directly to NckModuleType.
            return Module ((NckModuleType)type);
        }

        public NckModule Module(NckModuleType type)
        {
            // Takes the first module of the requested type. When none exists, it creates a new
            // module for this area and type, so this overload never returns null.
            var array = Modules().Where(module => module.Type == type).ToArray();
            if (!(array.FirstOrDefault() is NckModule nckModule2))
            {
                return new NckModule(this, type);
            }

            return nckModule2;
        }

        public NckModule Module(string name)
        {
            Guard.NotNullOrEmpty (name, StringTable.GetString(-305634116));
            // First tries a case-insensitive match against the module names.
            NckModule found = Modules ().FirstOrDefault (module => NameComparer.EqualsIgnoreCase (module.Name, name));
            if (found == null)
            {
                // When the name is not a module type name, searches the default NSK links for one
                // whose token belongs to this area's identifier and whose module name matches.
                if (!NckModuleTypes.TryGetType (name, out NckModuleType? type))
                {
                    found = NskFile.Default.Links
                        .Select (link => new Couple<NskLink, NckToken> (link, link.Token))
                        .Where (pair => pair.GetSecond () != null
                                        && pair.GetSecond ().Area.Identifier == Identifier
                                        && NameComparer.EqualsIgnoreCase (pair.GetFirst ().ModuleName, name))
                        .Select (pair => pair.GetFirst ())
                        .FirstOrDefault ()?.Token?.Module;
                    // A linked module from another area is not returned. Only its type is kept for
                    // the type search below.
                    if (found != null && found.Area != this)
                    {
                        type = found.Type;
                        found = null;
                    }
                }

                if (found == null)
                {
                    // Falls back to the first of this area's own modules with the resolved type.
                    found = Modules ().FirstOrDefault (module => module.Type == type);
                }
            }

            if (found == null)
            {
                // If nothing matches by name, link or type, an ArgumentException is thrown.
                throw new ArgumentException ();
            }

            return found;
        }

        public virtual IEnumerable<NckModule> Modules ()
        {
            // The base area has no modules; derived areas supply them.
            yield break;
        }

        public override string ToString ()
        {
            // A space sign means the name is returned undecorated. Any other sign, including the
            // default '\0', is placed between two separator texts after the name.
            if (Sign == ' ')
            {
                return this.Name;
            }

            return this.Name + StringTable.GetString(-305636442) + Sign + StringTable.GetString(-305636419);
        }

        internal bool MatchesName (string value)
        {
            string name = Name;
            // Matches the name first and then the short name, both ignoring case. A null short
            // name never matches.
            bool flag = ((name != null) ? NameComparer.EqualsIgnoreCase (name, value) : false);
            bool result;
            if (flag)
            {
                result = true;
            }
            else
            {
                string shortName = this.ShortName;
                bool flag2 = ((shortName != null) ? NameComparer.EqualsIgnoreCase (shortName, value) : false);
                result = flag2;
            }

            return result;
        }
    }
}
