using System;
using Simatic.Advanced;

namespace Sinumerik.Advanced
{
    /// <summary>
    /// Gives typed views of the untyped values (<see cref="NckValue"/>, <see cref="PlcValue"/>)
    /// the <see cref="SinumerikClient"/> builds from a name or address.
    /// </summary>
    internal static class ValueViewExtensions
    {
        /// <summary>
        /// Gets a typed value of the NC type, name and current value of <paramref name="value"/>.
        /// </summary>
        public static INckValue<T> AsValue<T>(this NckValue value)
        {
            Guard.NotNull(value, nameof(value));
            T current = value.As<T>();
            return value.Name == null ? new TypedNckValue<T>(value.Type, current) : new TypedNckValue<T>(value.Type, value.Name, current);
        }

        /// <summary>
        /// Gets a typed value of the PLC type, name and current value of <paramref name="value"/>.
        /// </summary>
        public static IPlcValue<T> AsValue<T>(this PlcValue value)
        {
            Guard.NotNull(value, nameof(value));
            T current = value.Value is T typed ? typed : default;
            return new TypedPlcValue<T>(value.Type, value.Name, current);
        }

        private sealed class TypedNckValue<T> : NckValue<T>
        {
            public TypedNckValue(NckType type, T value)
                : base(type, value)
            {
            }

            public TypedNckValue(NckType type, NckName name, T value)
                : base(type, name, value)
            {
            }
        }

        private sealed class TypedPlcValue<T> : PlcValue<T>
        {
            public TypedPlcValue(PlcType type, PlcName name, T value)
                : base(type, name, value)
            {
            }

            protected override IPlcValue RelocateCore(PlcAddress address)
            {
                return new PlcValue((PlcIdentity)address, this.Name, this.Value).AsValue<T>();
            }
        }
    }
}
