using System;
using System.Diagnostics;

namespace Simatic.Advanced
{
    /// <summary>
    /// Represents a 64-bit signed integer.
    /// </summary>
    public class PlcInt64Type : PlcValueType
    {
        /// <summary>
        /// The relative instance is created on first use and shared by every caller.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static PlcInt64Type relative;

        internal PlcInt64Type(PlcTypeDefinition definition) : base(definition)
        {
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static Object syncRoot = new Object();

        /// <summary>
        /// Gets a shared relative <see cref="PlcInt64Type"/> object that describes a 64-bit signed integer address,
        /// without any actual location reference assigned.
        /// </summary>
        /// <value>A shared relative <see cref="PlcInt64Type"/> object that describes a 64-bit signed integer
        /// address.</value>
        /// <remarks>This property is thread safe. A same instance of <see cref="PlcInt64Type"/> class will be returned
        /// for each invocation.</remarks>
        public static PlcInt64Type Relative
        {
            get
            {
                // The check and the creation both happen under the lock, so concurrent first calls
                // cannot each create their own instance.
                lock (syncRoot)
                {
                    if (relative == null)
                    {
                        relative = (PlcInt64Type)PlcType.Of(PlcTypeCode.LInt, typeof(long));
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
                // Boxed as long rather than int, so an unboxing cast to long succeeds. A boxed int
                // 0 would throw InvalidCastException on that cast.
                return 0L;
            }
        }

        /// <summary>
        /// Returns the absolute <see cref="PlcInt64Type"/> object for the specified identity.
        /// </summary>
        /// <param name="identity">Absolute address that this type describes.</param>
        /// <returns>An absolute <see cref="PlcInt64Type"/> object.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="identity"/> is <c>null</c>.</exception>
        public static PlcInt64Type Of(PlcIdentity identity)
        {
            // The cast expects the factory to return a PlcInt64Type for LInt with an identity.
            return (PlcInt64Type)PlcType.Of(PlcTypeCode.LInt, typeof(long), identity);
        }

        /// <summary>
        /// Returns the absolute <see cref="PlcInt64Type"/> object for the specified identity and name.
        /// </summary>
        /// <param name="identity">Absolute address that this type describes.</param>
        /// <param name="name">Symbolic name that refers to the address.</param>
        /// <returns>An absolute <see cref="PlcInt64Type"/> object.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="identity"/> is <c>null</c>.</exception>
        public static PlcInt64Type Of(PlcIdentity identity, PlcName name)
        {
            return (PlcInt64Type)PlcType.Of(PlcTypeCode.LInt, typeof(long), identity, name);
        }

        /// <summary>
        /// Creates a new <see cref="PlcInt64"/> object for this type with the default value.
        /// </summary>
        /// <returns>A <see cref="PlcInt64"/> object for this <see cref="PlcInt64Type"/> object.</returns>
        public override IPlcEntity CreateEntity()
        {
            // Starts with the default value defined by this type.
            return new PlcInt64(this);
        }
    }
}
