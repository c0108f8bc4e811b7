using System;

namespace Sinumerik.Advanced
{
    /// <summary>Représente le type d'une variable de type matrice de caractères Unicode UTF-16.</summary>
    public class NckCharMatrixType : NckMatrixType
    {
        internal NckCharMatrixType(NckTypeInfo a) : base(a)
        {
        }

        /// <summary>Obtient la valeur par défaut d'une variable du type.</summary>
        /// <returns>Valeur par défaut d'une variable du type.</returns>
        public sealed override object DefaultValue => Rank == 1 ? (object)new char[Length] : new char[GetUpperBound(0), GetUpperBound(1)];

        /// <summary>Obtient la taille en octets allouée pour une variable du type.</summary>
        /// <returns>Taille en octets allouée pour une variable du type.</returns>
        public override sealed int Size
        {
            get { return 2 * Length; }
        }

        #region Static members

        /// <summary>Construit une instance du type <see cref="NckCharMatrixType"/> des dimensions données.</summary>
        /// <param name="dimensions">Liste de dimensions de la matrice.</param>
        /// <returns>Instance du type <see cref="NckCharMatrixType"/>.</returns>
        /// <exception cref="ArgumentOutOfRangeException">Le tableau <paramref name="dimensions"/> est null ou vide.</exception>
        public static new NckCharMatrixType Of(params int[] dimensions)
        {
            return (NckCharMatrixType)NckType.Of(NckTypeCode.Char, NckTypeEndianness.LittleEndian, typeof(char), dimensions);
        }

        /// <summary>Construit une instance du type <see cref="NckCharMatrixType"/> de l’identification du service, de la ligne ainsi que du module SINUMERIK NCK et des dimensions données.</summary>
        /// <param name="identity">Référence immuable d'identification du service, de la ligne ainsi que du module SINUMERIK NCK de type <see cref="NckIdentity"/>.</param>
        /// <param name="dimensions">Liste de dimensions de la matrice.</param>
        /// <returns>Instance du type <see cref="NckCharMatrixType"/>.</returns>
        /// <exception cref="ArgumentOutOfRangeException">Le tableau <paramref name="dimensions"/> est null ou vide.</exception>
        /// <exception cref="ArgumentNullException">Le paramètre <paramref name="identity"/> est null.</exception>
        public static NckCharMatrixType Of(NckIdentity identity, params int[] dimensions)
        {
            return (NckCharMatrixType)NckType.Of(NckTypeCode.Char, NckTypeEndianness.LittleEndian, typeof(char), identity, dimensions);
        }

        /// <summary>Construit une instance du type <see cref="NckCharMatrixType"/> de l'identification du service, de la ligne ainsi que du module SINUMERIK NCK donnés.</summary>
        /// <param name="identity">Référence immuable d'identification du service, de la ligne ainsi que du module SINUMERIK NCK de type <see cref="NckIdentity"/>.</param>
        /// <param name="name">Nom bien formé de variable de type <see cref="NckName"/>.</param>
        /// <param name="dimensions">Liste de dimensions de la matrice.</param>
        /// <returns>Instance de <see cref="NckCharMatrixType"/>.</returns>
        /// <exception cref="ArgumentOutOfRangeException">Le tableau <paramref name="dimensions"/> est null ou vide.</exception>
        /// <exception cref="ArgumentNullException">Le paramètre <paramref name="identity"/> est null.</exception>
        /// <exception cref="ArgumentNullException">Le paramètre <paramref name="name"/> est null ou vide.</exception>
        /// <exception cref="ArgumentException">Le paramètre <paramref name="name"/> n’est pas bien formé.</exception>
        public static NckCharMatrixType Of(NckIdentity identity, NckName name, params int[] dimensions)
        {
            return (NckCharMatrixType)NckType.Of(NckTypeCode.Char, NckTypeEndianness.LittleEndian, typeof(char), identity, name, dimensions);
        }

        /// <summary>Construit une instance du type <see cref="NckCharMatrixType"/> de l’ordre des octets donné.</summary>
        /// <param name="endianness">Une des valeurs de l’énumération <see cref="NckTypeEndianness"/> qui spécifie l’ordre des octets.</param>
        /// <param name="dimensions">Liste de dimensions de la matrice.</param>
        /// <returns>Instance de <see cref="NckCharMatrixType"/>.</returns>
        /// <exception cref="ArgumentOutOfRangeException">Le tableau <paramref name="dimensions"/> est null ou vide.</exception>
        /// <exception cref="EnumException">Le paramètre <paramref name="endianness"/> n’est pas une valeur de la classe <see cref="NckTypeEndianness"/>.</exception>
        public static NckCharMatrixType Of(NckTypeEndianness endianness, params int[] dimensions)
        {
            return (NckCharMatrixType)NckType.Of(NckTypeCode.Char, endianness, typeof(char), dimensions);
        }

        /// <summary>Construit une instance du type <see cref="NckCharMatrixType"/> de l’ordre des octets donné, de l'identification du service, de la ligne ainsi que du module SINUMERIK NCK spécifiés.</summary>
        /// <param name="identity">Référence immuable d'identification du service, de la ligne ainsi que du module SINUMERIK NCK de type <see cref="NckIdentity"/>.</param>
        /// <param name="endianness">Une des valeurs de l’énumération <see cref="NckTypeEndianness"/> qui spécifie l’ordre des octets.</param>
        /// <param name="dimensions">Liste de dimensions de la matrice.</param>
        /// <returns>Instance de <see cref="NckCharMatrixType"/>.</returns>
        /// <exception cref="ArgumentOutOfRangeException">Le tableau <paramref name="dimensions"/> est null ou vide.</exception>
        /// <exception cref="EnumException">Le paramètre <paramref name="endianness"/> n’est pas une valeur de la classe 
        /// <see cref="NckTypeEndianness"/>ou bien le paramètre <paramref name="endianness"/> est <see cref="NckTypeEndianness.None"/>.</exception>
        /// <exception cref="ArgumentNullException">Le paramètre <paramref name="identity"/> est null.</exception>
        public static NckCharMatrixType Of(NckIdentity identity, NckTypeEndianness endianness, params int[] dimensions)
        {
            return (NckCharMatrixType)NckType.Of(NckTypeCode.Char, endianness, typeof(char), identity, dimensions);
        }

        /// <summary>Construit une instance du type <see cref="NckCharMatrixType"/> du nom donné, de l’ordre des octets donné et de l'identification du service, de la ligne ainsi que du module SINUMERIK NCK spécifiés.</summary>
        /// <param name="identity">Référence immuable d'identification du service, de la ligne ainsi que du module SINUMERIK NCK de type <see cref="NckIdentity"/>.</param>
        /// <param name="endianness">Une des valeurs de l’énumération <see cref="NckTypeEndianness"/> qui spécifie l’ordre des octets.</param>
        /// <param name="name">Nom bien formé de variable de type <see cref="NckName"/>.</param>
        /// <param name="dimensions">Liste de dimensions de la matrice.</param>
        /// <returns>Instance de <see cref="NckCharMatrixType"/>.</returns>
        /// <exception cref="ArgumentOutOfRangeException">Le tableau <paramref name="dimensions"/> est null ou vide.</exception>
        /// <exception cref="EnumException">Le paramètre <paramref name="endianness"/> n’est pas une valeur de la classe <see cref="NckTypeEndianness"/>ou bien le paramètre
        /// <paramref name="endianness"/> est <see cref="NckTypeEndianness.None"/>.</exception>
        /// <exception cref="ArgumentNullException">Le paramètre <paramref name="identity"/> est null.</exception>
        /// <exception cref="ArgumentNullException">Le paramètre <paramref name="name"/> est null ou vide.</exception>
        /// <exception cref="ArgumentException">Le paramètre <paramref name="name"/> n’est pas bien formé.</exception>
        public static NckCharMatrixType Of(NckIdentity identity, NckTypeEndianness endianness, NckName name, params int[] dimensions)
        {
            return (NckCharMatrixType)NckType.Of(NckTypeCode.Char, endianness, typeof(char), identity, name, dimensions);
        }

        #endregion

        /// <summary>Returns the current type: a matrix type is an entity of its own, not a value.</summary>
        /// <returns>The current type.</returns>
        public override INckEntity CreateEntity()
        {
            return this;
        }

        /// <inheritdoc/>
        public override byte[] GetData(object value)
        {
            return this.GetMatrixData<char>(value, sizeof(char));
        }

        /// <inheritdoc/>
        public override object GetValue(byte[] data)
        {
            return this.GetMatrixValue<char>(data, sizeof(char));
        }
    }
}
