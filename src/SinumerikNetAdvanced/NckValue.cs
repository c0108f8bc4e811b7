using System;
using System.Globalization;

namespace Sinumerik.Advanced
{
    /// <summary>
    /// An untyped value in the NC.
    /// </summary>
    /// <remarks>
    /// An untyped value is a value that does not coerce the value of an identity in a specific
    /// type. Rather, a value of the most appropriate type is determined per operation, rendering
    /// the value effectively untyped.
    /// </remarks>
    public class NckValue : NckValue<object>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NckValue"/> class.
        /// </summary>
        /// <param name="identity">
        /// The identity of the value in the NC.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="identity"/> is <see langword="null"/>.
        /// </exception>
        public NckValue(NckIdentity identity)
            : this(ResolveType(identity))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NckValue"/> class.
        /// </summary>
        /// <param name="identity">
        /// The identity of the value in the NC.
        /// </param>
        /// <param name="value">The value of the named entity.</param>
        /// <exception cref="ArgumentException">
        /// <paramref name="identity"/> is <see langword="null"/> -or-
        /// <paramref name="value"/> is not a valid value for the type.
        /// </exception>
        public NckValue(NckIdentity identity, object value)
            : this(ResolveType(identity), value)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NckValue"/> class.
        /// </summary>
        /// <param name="identity">
        /// The identity of the value in the NC.
        /// </param>
        /// <param name="name">
        /// The name of the entity. This can be an unqualified name, e.g. "R1", or a fully qualified
        /// name that includes the channel, e.g. "Channel 1/R1".
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="identity"/> is <see langword="null"/> -or-
        /// <paramref name="name"/> is <see langword="null"/>.
        /// </exception>
        public NckValue(NckIdentity identity, NckName name)
            : this(ResolveType(identity), name)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NckValue"/> class.
        /// </summary>
        /// <param name="identity">
        /// The identity of the value in the NC.
        /// </param>
        /// <param name="name">
        /// The name of the entity. This can be an unqualified name, e.g. "R1", or a fully qualified
        /// name that includes the channel, e.g. "Channel 1/R1".
        /// </param>
        /// <param name="value">The value of the named entity.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="identity"/> is <see langword="null"/> -or-
        /// <paramref name="name"/> is <see langword="null"/>.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// <paramref name="value"/> is not a valid value for the type.
        /// </exception>
        public NckValue(NckIdentity identity, NckName name, object value)
            : this(ResolveType(identity), name, value)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NckValue"/> class.
        /// </summary>
        /// <param name="type">The NC type of the value.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="type"/> is <see langword="null"/>.
        /// </exception>
        public NckValue(NckType type)
            : base(type)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NckValue"/> class.
        /// </summary>
        /// <param name="type">The NC type of the value.</param>
        /// <param name="value">The value of the value.</param>
        /// <exception cref="ArgumentException">
        /// <paramref name="type"/> is <see langword="null"/> -or-
        /// <paramref name="value"/> is not a valid value for the type.
        /// </exception>
        public NckValue(NckType type, object value)
            : base(type, value)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NckValue"/> class.
        /// </summary>
        /// <param name="type">The NC type of the value.</param>
        /// <param name="name">
        /// The name of the entity. This can be an unqualified name, e.g. "R1", or a fully qualified
        /// name that includes the channel, e.g. "Channel 1/R1".
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="name"/> is <see langword="null"/>.
        /// </exception>
        public NckValue(NckType type, NckName name)
            : base(type, name)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NckValue"/> class.
        /// </summary>
        /// <param name="type">The NC type of the value.</param>
        /// <param name="name">
        /// The name of the entity. This can be an unqualified name, e.g. "R1", or a fully qualified
        /// name that includes the channel, e.g. "Channel 1/R1".
        /// </param>
        /// <param name="value">The value of the value.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="name"/> is <see langword="null"/>.
        /// </exception>
        public NckValue(NckType type, NckName name, object value)
            : base(type, name, value)
        {
        }

        /// <summary>
        /// Converts the value to the specified type.
        /// </summary>
        /// <typeparam name="T">The type to convert the value to.</typeparam>
        /// <param name="defaultValue">The value returned if the conversion is not possible.</param>
        /// <returns>The converted value, or <paramref name="defaultValue"/>.</returns>
        public T As<T>(T defaultValue = default)
        {
            if (TryConvert(Value, out T result))
            {
                return result;
            }

            return defaultValue;
        }

        internal static NckType ResolveType(NckIdentity identity)
        {
            return ResolveType(identity, NckTypeCollection.Empty);
        }

        internal static NckType ResolveType(NckIdentity identity, NckTypeCollection types)
        {
            ArgumentGuard.NotNull(identity, "identity", false);
            ArgumentGuard.NotNull(types, "types", false);

            if (!types.TryGet(identity, out NckType type))
            {
                NskLink link = FindLink(identity);
                type = link?.CreateType();
            }

            type = type?.Rebind(identity);

            if (type == null)
            {
                throw new ArgumentException("The NC type could not be resolved.");
            }

            return type;
        }

        internal static NskLink FindLink(NckIdentity identity)
        {
            ArgumentGuard.NotNull(identity, "identity", false);

            NckName name = identity as NckName;

            if (name == null)
            {
                if (identity is NckVariableName variable)
                {
                    name = (NckName)variable.FullName;
                }
                else if (identity is NckVariableAddress address)
                {
                    name = (NckName)address.Name.FullName;
                }
            }

            if (name != null)
            {
                foreach (NskLink link in NskFile.Default.Links)
                {
                    if (StringExtensions.EqualsIgnoreCase(link.Name.Value, name.Value))
                    {
                        return link;
                    }
                }
            }

            return null;
        }

        private static bool TryConvert<T>(object value, out T result)
        {
            bool converted = false;
            result = default;

            if (value != null)
            {
                if (value is T typedValue)
                {
                    result = typedValue;
                    converted = true;
                }
                else
                {
                    Type targetType = typeof(T);

                    try
                    {
                        if (targetType.IsEnum)
                        {
                            result = (T)Enum.ToObject(targetType, value);
                            converted = true;
                        }
                        else if (value is IConvertible convertible)
                        {
                            result = (T)convertible.ToType(targetType, CultureInfo.InvariantCulture);
                            converted = true;
                        }
                    }
                    catch (Exception e) when (e is ArgumentException || e is InvalidCastException || e is FormatException || e is OverflowException)
                    {
                        converted = false;
                    }
                }
            }

            return converted;
        }
    }
}
