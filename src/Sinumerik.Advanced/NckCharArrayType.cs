using System;
using System.Linq;

namespace Sinumerik.Advanced
{
    /// <summary>Représente le type d'une variable de type tableau de caractères Unicode UTF-16 d'une longueur fixe.</summary>
    public class NckCharArrayType : NckArrayType
    {
        internal NckCharArrayType(NckTypeInfo a) : base(a)
        {
        }

        /// <summary>Obtient la valeur par défaut d'une variable du type.</summary>
        /// <returns>Valeur par défaut d'une variable du type.</returns>
        public sealed override object DefaultValue => new char[Length];

        /// <summary>Obtient la taille en octets allouée pour une variable du type.</summary>
        /// <returns>Taille en octets allouée pour une variable du type.</returns>
        public override sealed int Size
        {
            // Two bytes are counted per UTF-16 character, so a length of 10 gives 20 bytes.
            get { return 2 * Length; }
        }

        #region Static members

        /// <summary>Construit une instance du type <see cref="NckCharArrayType"/> de la longueur donnée.</summary>
        /// <param name="length">Entier 32 bits positif non nul spécifiant la longueur de la chaîne.</param>
        /// <returns>Instance du type <see cref="NckCharArrayType"/>.</returns>
        /// <exception cref="ArgumentOutOfRangeException">Le paramètre <paramref name="length"/> n'est pas un entier 32 bits positif non nul.</exception>
        public static new NckCharArrayType Of(int length)
        {
            // Overloads without an endianness argument always use little-endian order. The cast
            // relies on NckType.Of returning this type for the Char code with a length.
            return (NckCharArrayType)NckType.Of(NckTypeCode.Char, NckTypeEndianness.LittleEndian, typeof(char), length);
        }

        /// <summary>Construit une instance du type <see cref="NckCharArrayType"/> de l'identification du service, de la ligne ainsi que du module SINUMERIK NCK donnés.</summary>
        /// <param name="identity">Référence immuable d'identification du service, de la ligne ainsi que du module SINUMERIK NCK de type <see cref="NckIdentity"/>.</param>
        /// <param name="length">Entier 32 bits positif non nul spécifiant la longueur de la chaîne.</param>
        /// <returns>Instance du type <see cref="NckCharArrayType"/>.</returns>
        /// <exception cref="ArgumentOutOfRangeException">Le paramètre <paramref name="length"/> n'est pas un entier 32 bits positif non nul.</exception>
        /// <exception cref="ArgumentNullException">Le paramètre <paramref name="identity"/> est null.</exception>
        public static NckCharArrayType Of(NckIdentity identity, int length)
        {
            return (NckCharArrayType)NckType.Of(NckTypeCode.Char, NckTypeEndianness.LittleEndian, typeof(char), identity, length);
        }

        /// <summary>Construit une instance du type <see cref="NckCharArrayType"/> du nom donné, de l'identification du service, de la ligne ainsi que du module SINUMERIK NCK spécifiés.</summary>
        /// <param name="identity">Référence immuable d'identification du service, de la ligne ainsi que du module SINUMERIK NCK de type <see cref="NckIdentity"/>.</param>
        /// <param name="name">Nom bien formé de variable de type <see cref="NckName"/>.</param>
        /// <param name="length">Entier 32 bits positif non nul qui spécifie la longueur de la chaîne.</param>
        /// <returns>Instance de <see cref="NckCharArrayType"/>.</returns>
        /// <exception cref="ArgumentOutOfRangeException">Le paramètre <paramref name="length"/> n'est pas un entier 32 bits positif non nul.</exception>
        /// <exception cref="ArgumentNullException">Le paramètre <paramref name="identity"/> est null.</exception>
        /// <exception cref="ArgumentNullException">Le paramètre <paramref name="name"/> est null ou vide.</exception>
        /// <exception cref="ArgumentException">Le paramètre <paramref name="name"/> n’est pas bien formé.</exception>
        public static NckCharArrayType Of(NckIdentity identity, NckName name, int length)
        {
            return (NckCharArrayType)NckType.Of(NckTypeCode.Char, NckTypeEndianness.LittleEndian, typeof(char), identity, name, length);
        }

        /// <summary>Construit une instance du type <see cref="NckCharArrayType"/> de l’ordre des octets donné.</summary>
        /// <param name="endianness">Une des valeurs de l’énumération <see cref="NckTypeEndianness"/> qui spécifie l’ordre des octets.</param>
        /// <param name="length">Entier 32 bits positif non nul spécifiant la longueur de la chaîne.</param>
        /// <returns>Instance de <see cref="NckCharArrayType"/>.</returns>
        /// <exception cref="EnumException">Le paramètre <paramref name="endianness"/> n’est pas une valeur de la classe <see cref="NckTypeEndianness"/>.</exception>
        /// <exception cref="ArgumentOutOfRangeException">Le paramètre <paramref name="length"/> n'est pas un entier 32 bits positif non nul.</exception>
        public static NckCharArrayType Of(NckTypeEndianness endianness, int length)
        {
            return (NckCharArrayType)NckType.Of(NckTypeCode.Char, endianness, typeof(char), length);
        }

        /// <summary>Construit une instance du type <see cref="NckCharArrayType"/> de l’ordre des octets donné, de l'identification du service, de la ligne ainsi que du module SINUMERIK NCK spécifiés.</summary>
        /// <param name="identity">Référence immuable d'identification du service, de la ligne ainsi que du module SINUMERIK NCK de type <see cref="NckIdentity"/>.</param>
        /// <param name="endianness">Une des valeurs de l’énumération <see cref="NckTypeEndianness"/> qui spécifie l’ordre des octets.</param>
        /// <param name="length">Entier 32 bits positif non nul spécifiant la longueur de la chaîne.</param>
        /// <returns>Instance de <see cref="NckCharArrayType"/>.</returns>
        /// <exception cref="EnumException">Le paramètre <paramref name="endianness"/> n’est pas une valeur de la classe <see cref="NckTypeEndianness"/>.</exception>
        /// <exception cref="ArgumentOutOfRangeException">Le paramètre <paramref name="length"/> n'est pas un entier 32 bits positif non nul.</exception>
        /// <exception cref="ArgumentNullException">Le paramètre <paramref name="identity"/> est null.</exception>
        public static NckCharArrayType Of(NckIdentity identity, NckTypeEndianness endianness, int length)
        {
            return (NckCharArrayType)NckType.Of(NckTypeCode.Char, endianness, typeof(char), identity, length);
        }

        /// <summary>Construit une instance du type <see cref="NckCharArrayType"/> du nom donné, de l’ordre des octets donné et de l'identification du service, de la ligne ainsi que du module SINUMERIK NCK spécifiés.</summary>
        /// <param name="identity">Référence immuable d'identification du service, de la ligne ainsi que du module SINUMERIK NCK de type <see cref="NckIdentity"/>.</param>
        /// <param name="endianness">Une des valeurs de l’énumération <see cref="NckTypeEndianness"/> qui spécifie l’ordre des octets.</param>
        /// <param name="name">Nom bien formé de variable de type <see cref="NckName"/>.</param>
        /// <param name="length">Entier 32 bits positif non nul spécifiant la longueur de la chaîne.</param>
        /// <returns>Instance de <see cref="NckCharArrayType"/>.</returns>
        /// <exception cref="EnumException">Le paramètre <paramref name="endianness"/> n’est pas une valeur de la classe <see cref="NckTypeEndianness"/>.</exception>
        /// <exception cref="ArgumentOutOfRangeException">Le paramètre <paramref name="length"/> n'est pas un entier 32 bits positif non nul.</exception>
        /// <exception cref="ArgumentNullException">Le paramètre <paramref name="identity"/> est null.</exception>
        /// <exception cref="ArgumentNullException">Le paramètre <paramref name="name"/> est null ou vide.</exception>
        /// <exception cref="ArgumentException">Le paramètre <paramref name="name"/> n’est pas bien formé.</exception>
        public static NckCharArrayType Of(NckIdentity identity, NckTypeEndianness endianness, NckName name, int length)
        {
            return (NckCharArrayType)NckType.Of(NckTypeCode.Char, endianness, typeof(char), identity, name, length);
        }

        #endregion

        /// <summary>Crée une instance de la classe <see cref="INckEntity"/> associée au type.</summary>
        /// <returns>Instance d’une implémentation de l’interface <see cref="INckEntity"/>.</returns>
        public override INckEntity CreateEntity()
        {
            // Each call returns a new entity bound to this type instance.
            return new NckCharArray(this);
        }

        /// <summary>Retourne en tant que tableau d’octets la valeur passée en paramètre suivant la représentation du type.</summary>
        /// <param name="value">Valeur du type.</param>
        /// <returns>Tableau d’octets représentant la valeur.</returns>
        /// <exception cref="ArgumentException">La valeur passée en paramètre n’est pas une instance du type représentable par l’objet.</exception>
        public override byte[] GetData(object value)
        {
            // Only a char[] passes. A string or an array of another element type gives null here
            // and is rejected below.
            char[] chVal = value as char[];
            if (chVal == null)
            {
                throw new ArgumentException(ExceptionResources.NoArrayTypeValueGetData);
            }
            // One byte is produced per character of the value, not per declared Length. A value
            // shorter or longer than Length yields exactly its own count of bytes.
            byte[] data = new byte[chVal.Length];
            for (int i = 0; i < chVal.Length; i++)
            {
                data[i] = (byte)chVal[i];
            }
            return data;
        }

        /// <summary>Retourne la valeur du type <see cref="Char"> En provenance de données brutes.</summary>
        /// <param name="data">Données à analyser.</param>
        /// <returns>Valeur du type <see cref="Char">.</returns>
        /// <remarks>Les <paramref name="data"/> doivent être des réponses à une requête NETLINK <see cref="Basic.NetLink.NlCommand.NlCmdNckAccess"/>.</remarks>
        public override object GetValue(byte[] data)
        {
            // The result always holds Length characters, whatever the size of data.
            char[] chVal = new char[Length];
            // Copying stops at the shorter of the two. With Length 8 and 5 data bytes, the last 3
            // characters stay '\0'. Bytes past Length are ignored.
            for (int i = 0; i < Math.Min(chVal.Length, data.Length); i++)
            {
                // Each byte becomes the character with the same code, in the range 0 to 255.
                chVal[i] = (char)data[i];
            }
            return chVal;
        }
    }
}
