using System;

namespace Sinumerik.Advanced
{
    /// <summary>Représente le type d'une variable de type caractère Unicode UTF-16.</summary>
    public class NckCharType : NckValueType
    {
        internal NckCharType(NckTypeInfo a) : base(a)
        {
        }

        /// <summary>Obtient la valeur par défaut d'une variable du type.</summary>
        /// <returns>Valeur par défaut d'une variable du type.</returns>
        public sealed override object DefaultValue => '\0';

        /// <summary>Obtient la taille en octets allouée pour une variable du type.</summary>
        /// <returns>Taille en octets allouée pour une variable du type.</returns>
        public override sealed int Size
        {
            // Two bytes are reserved, the width of one UTF-16 code unit.
            get { return 2; }
        }

        #region Static members

        /// <summary>Construit une instance du type <see cref="NckCharType"/> de l'identification du service, de la ligne ainsi que du module SINUMERIK NCK donnés.</summary>
        /// <param name="identity">Référence immuable d'identification du service, de la ligne ainsi que du module SINUMERIK NCK de type <see cref="NckIdentity"/>.</param>
        /// <returns>Instance de <see cref="NckCharType"/>.</returns>
        /// <exception cref="ArgumentNullException">Le paramètre <paramref name="identity"/> est null.</exception>
        public static new NckCharType Of(NckIdentity identity)
        {
            // Little-endian order is used when no endianness is given.
            return (NckCharType)NckType.Of(NckTypeCode.Char, NckTypeEndianness.LittleEndian, typeof(char), identity);
        }

        /// <summary>Construit une instance du type <see cref="NckCharType"/> du nom donné, de l'identification du service, de la ligne ainsi que du module SINUMERIK NCK spécifiés.</summary>
        /// <param name="identity">Référence immuable d'identification du service, de la ligne ainsi que du module SINUMERIK NCK de type <see cref="NckIdentity"/>.</param>
        /// <param name="name">Nom bien formé de variable de type <see cref="NckName"/>.</param>
        /// <returns>Instance de <see cref="NckCharType"/>.</returns>
        /// <exception cref="ArgumentNullException">Le paramètre <paramref name="identity"/> est null.</exception>
        /// <exception cref="ArgumentNullException">Le paramètre <paramref name="name"/> est null ou vide.</exception>
        /// <exception cref="ArgumentException">Le paramètre <paramref name="name"/> n’est pas bien formé.</exception>
        public static new NckCharType Of(NckIdentity identity, NckName name)
        {
            return (NckCharType)NckType.Of(NckTypeCode.Char, NckTypeEndianness.LittleEndian, typeof(char), identity, name);
        }

        /// <summary>Construit une instance du type <see cref="NckCharType"/> de l’ordre des octets donné et de l'identification du service, de la ligne ainsi que du module SINUMERIK NCK spécifiés.</summary>
        /// <param name="identity">Référence immuable d'identification du service, de la ligne ainsi que du module SINUMERIK NCK de type <see cref="NckIdentity"/>.</param>
        /// <param name="endianness">Une des valeurs de l’énumération <see cref="NckTypeEndianness"/> qui spécifie l’ordre des octets.</param>
        /// <returns>Instance de <see cref="NckCharType"/>.</returns>
        /// <exception cref="EnumException">Le paramètre <paramref name="endianness"/> n’est pas une valeur de la classe <see cref="NckTypeEndianness"/>.</exception>
        /// <exception cref="ArgumentNullException">Le paramètre <paramref name="identity"/> est null.</exception>
        public static NckCharType Of(NckIdentity identity, NckTypeEndianness endianness)
        {
            return (NckCharType)NckType.Of(NckTypeCode.Char, endianness, typeof(char), identity);
        }

        /// <summary>Construit une instance du type <see cref="NckCharType"/> de l'identification du service, de la ligne ainsi que du module SINUMERIK NCK donnés.</summary>
        /// <param name="identity">Référence immuable d'identification du service, de la ligne ainsi que du module SINUMERIK NCK de type <see cref="NckIdentity"/>.</param>
        /// <param name="endianness">Une des valeurs de l’énumération <see cref="NckTypeEndianness"/> qui spécifie l’ordre des octets.</param>
        /// <param name="name">Nom bien formé de variable de type <see cref="NckName"/>.</param>
        /// <returns>Instance de <see cref="NckCharType"/>.</returns>
        /// <exception cref="EnumException">Le paramètre <paramref name="endianness"/> n’est pas une valeur de la classe <see cref="NckTypeEndianness"/>.</exception>
        /// <exception cref="ArgumentNullException">Le paramètre <paramref name="identity"/> est null.</exception>
        /// <exception cref="ArgumentNullException">Le paramètre <paramref name="name"/> est null ou vide.</exception>
        /// <exception cref="ArgumentException">Le paramètre <paramref name="name"/> n’est pas bien formé.</exception>
        public static NckCharType Of(NckIdentity identity, NckTypeEndianness endianness, NckName name)
        {
            return (NckCharType)NckType.Of(NckTypeCode.Char, endianness, typeof(char), identity, name);
        }

        #endregion

        /// <summary>Crée une instance de la classe <see cref="INckEntity"/> associée au type.</summary>
        /// <returns>Instance d’une implémentation de l’interface <see cref="INckEntity"/>.</returns>
        public override INckEntity CreateEntity()
        {
            // Each call returns a new entity bound to this type instance.
            return new NckChar(this);
        }

        /// <summary>Retourne en tant que tableau d’octets la valeur passée en paramètre suivant la représentation du type.</summary>
        /// <param name="value">Valeur du type.</param>
        /// <returns>Tableau d’octets représentant la valeur.</returns>
        /// <exception cref="ArgumentException">La valeur passée en paramètre n’est pas une instance du type représentable par l’objet.</exception>
        public override byte[] GetData(object value)
        {
            // An array value is reduced to its first element, so a char[] holding "AB" is written
            // as 'A'.
            Array arr = value as Array;
            // An empty array is left unchanged, as is null. Both then fail the Char test below and
            // raise ArgumentException.
            if (arr != null && arr.Length > 0)
            {
                value = arr.GetValue(0);
            }
            char bVal;
            // Only a boxed char is accepted. Other values, such as an int holding a character
            // code, are rejected.
            if (value is Char)
                bVal = (char)value;
            else
                throw new ArgumentException(ExceptionResources.NoValueTypeValueGetData);

            // The result is a single byte holding the low 8 bits of the character, so 'A' gives
            // 0x41.
            return new byte[] { (byte)bVal };
        }

        /// <summary>Retourne la valeur du type <see cref="Char"> En provenance de données brutes.</summary>
        /// <param name="data">Données à analyser.</param>
        /// <returns>Valeur du type <see cref="Char">.</returns>
        /// <remarks>Les <paramref name="data"/> doivent être des réponses à une requête NETLINK <see cref="Basic.NetLink.NlCommand.NlCmdNckAccess"/>.</remarks>
        public override object GetValue(byte[] data)
        {
            // Only the first byte is read and any further bytes are ignored. An empty data array
            // throws IndexOutOfRangeException.
            return (char)data[0];
        }
    }
}
