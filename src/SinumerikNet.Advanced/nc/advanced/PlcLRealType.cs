using System;
using System.Diagnostics;

namespace Simatic.Advanced
{
    /// <summary>
    /// Represents a 64-bit floating-point value.
    /// </summary>
    public class PlcLRealType : PlcValueType
    {
        /// <summary>
        /// The relative instance is created on first use and shared by every caller.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static PlcLRealType relative;

        internal PlcLRealType(PlcTypeDefinition definition) : base(definition)
        {
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static Object syncRoot = new object();

        /// <summary>
        /// Gets a shared relative <see cref="PlcLRealType"/> object that describes a 64-bit floating-point value
        /// address, without any actual location reference assigned.
        /// </summary>
        /// <value>A shared relative <see cref="PlcLRealType"/> object that describes a 64-bit floating-point value
        /// address.</value>
        /// <remarks>This property is thread safe. A same instance of <see cref="PlcLRealType"/> class will be
        /// returned for each invocation.</remarks>
        public static PlcLRealType Relative
        {
            get
            {
                // The check and the creation both happen under the lock, so concurrent first calls
                // cannot each create their own instance.
                lock (syncRoot)
                {
                    if (relative == null)
                    {
                        relative = (PlcLRealType)PlcType.Of(PlcTypeCode.LReal, typeof(double));
                    }
                }
                // Read after the lock is released. Once set, the field is never reassigned, so
                // every call returns the same object.
                return relative;
            }
        }

        /// <summary>
        /// Gets the default value.
        /// </summary>
        /// <value>0</value>
        public override Object DefaultValue
        {
            get
            {
                // Boxed as double, so an unboxing cast to double succeeds. A boxed int 0 would
                // throw InvalidCastException on that cast.
                return 0d;
            }
        }

        /// <summary>
        /// Returns the absolute <see cref="PlcLRealType"/> object for the specified identity.
        /// </summary>
        /// <param name="identity">Absolute address that this type describes.</param>
        /// <returns>An absolute <see cref="PlcLRealType"/> object.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="identity"/> is <c>null</c>.</exception>
        public static PlcLRealType Of(PlcIdentity identity)
        {
            // The cast expects the factory to return a PlcLRealType for LReal with an identity.
            return (PlcLRealType)PlcType.Of(PlcTypeCode.LReal, typeof(double), identity);
        }

        /// <summary>
        /// Returns the absolute <see cref="PlcLRealType"/> object for the specified identity and name.
        /// </summary>
        /// <param name="identity">Absolute address that this type describes.</param>
        /// <param name="name">Symbolic name that refers to the address.</param>
        /// <returns>An absolute <see cref="PlcLRealType"/> object.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="identity"/> is <c>null</c>.</exception>
        public static PlcLRealType Of(PlcIdentity identity, PlcName name)
        {
            return (PlcLRealType)PlcType.Of(PlcTypeCode.LReal, typeof(double), identity, name);
        }

        /// <summary>
        /// Creates a new <see cref="PlcLReal"/> object for this type with the default value.
        /// </summary>
        /// <returns>A <see cref="PlcLReal"/> object for this <see cref="PlcLRealType"/> object.</returns>
        public override IPlcEntity CreateEntity()
        {
            return new PlcLReal(this);
        }
    }
}
