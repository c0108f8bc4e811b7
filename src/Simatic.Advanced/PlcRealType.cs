using System;
using System.Diagnostics;

namespace Simatic.Advanced
{
    /// <summary>
    /// <para>
    /// Represents a PLC real type.
    /// </para>
    /// </summary>
    public class PlcRealType : PlcValueType
    {
        /// <summary>
        /// The constructor is internal, so instances come through Relative and the Of methods.
        /// </summary>
        internal PlcRealType(PlcTypeDefinition definition) : base(definition) { }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static PlcRealType relative = null;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static object syncRoot = new object();

        /// <summary>
        /// <para>
        /// Returns the first relative type.
        /// </para>
        /// </summary>
        public static PlcRealType Relative
        {
            get
            {
                // Every read takes the lock, so only one thread can run the first creation.
                lock (syncRoot)
                {
                    // The type is created once. Every later call returns the same instance.
                    if (relative == null)
                        relative = (PlcRealType)PlcType.Of(PlcTypeCode.Real, typeof(float));
                }
                // Reading a reference is atomic, so returning outside the lock still yields the
                // assigned instance.
                return relative;
            }
        }

        /// <summary>
        /// <para>
        /// Returns the default value of this entity.
        /// </para>
        /// </summary>
        public override object DefaultValue => 0.0f;

        /// <summary>
        /// <para>
        /// Returns the type corresponding to its identity.
        /// </para>
        /// </summary>
        /// <param name="identity">An identity.</param>
        /// <returns>The type corresponding to its identity.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="identity"/> is <see langword="null"/>.</exception>
        public static new PlcRealType Of(PlcIdentity identity)
        {
            // The cast expects the factory to return a real type for code Real.
            return (PlcRealType)PlcType.Of(PlcTypeCode.Real, typeof(float), identity);
        }

        /// <summary>
        /// <para>
        /// Returns the type corresponding to its identity and name.
        /// </para>
        /// </summary>
        /// <param name="identity">An identity.</param>
        /// <param name="name">A name.</param>
        /// <returns>The type corresponding to its identity and name.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="identity"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="name"/> is <see langword="null"/>.</exception>
        public static new PlcRealType Of(PlcIdentity identity, PlcName name)
        {
            // This is the same as the identity-only overload, with a name added.
            return (PlcRealType)PlcType.Of(PlcTypeCode.Real, typeof(float), identity, name);
        }

        /// <summary>
        /// <para>
        /// Creates a new entity of this type.
        /// </para>
        /// </summary>
        /// <returns>A new entity of the type.</returns>
        public override IPlcEntity CreateEntity()
        {
            // The new entity starts with the value 0.
            return new PlcReal(this);
        }
    }
}
