using System;
using System.Diagnostics;

namespace Simatic.Advanced
{
    /// <summary>
    /// <para>
    /// Represents a PLC S5 time type.
    /// </para>
    /// </summary>
    public class PlcS5TimeType : PlcValueType
    {
        /// <summary>
        /// The constructor is internal, so instances come through Relative and the Of methods.
        /// </summary>
        internal PlcS5TimeType(PlcTypeDefinition definition) : base(definition) { }

        /// <summary>
        /// <para>
        /// Represents max value for this type.
        /// </para>
        /// </summary>
        public static readonly TimeSpan MaxValue = new(0, 2, 46, 30, 0);

        /// <summary>
        /// <para>
        /// Represents min value for this type.
        /// </para>
        /// </summary>
        public static readonly TimeSpan MinValue = new(0, 0, 0, 0, 0);

        /// <summary>
        /// This field is null until the first Relative read creates it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static PlcS5TimeType relative = null;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static object syncRoot = new object();

        /// <summary>
        /// <para>
        /// Returns the first relative type.
        /// </para>
        /// </summary>
        public static PlcS5TimeType Relative
        {
            get
            {
                // Every read takes the lock, so the type is created by only one thread.
                lock (syncRoot)
                {
                    // The type is created once, and later calls return the same instance.
                    if (relative == null)
                        relative = (PlcS5TimeType)PlcType.Of(PlcTypeCode.S5Time, typeof(TimeSpan));
                }
                return relative;
            }
        }

        /// <summary>
        /// <para>
        /// Returns the default value of this entity.
        /// </para>
        /// </summary>
        public override object DefaultValue => MinValue;

        /// <summary>
        /// <para>
        /// Returns the type corresponding to its identity.
        /// </para>
        /// </summary>
        /// <param name="identity">An identity.</param>
        /// <returns>The type corresponding to its identity.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="identity"/> is <see langword="null"/>.</exception>
        public static new PlcS5TimeType Of(PlcIdentity identity)
        {
            // The cast expects the factory to return an S5 time type for code S5Time.
            return (PlcS5TimeType)PlcType.Of(PlcTypeCode.S5Time, typeof(TimeSpan), identity);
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
        public static new PlcS5TimeType Of(PlcIdentity identity, PlcName name)
        {
            // This is the same as the identity-only overload, with a name added.
            return (PlcS5TimeType)PlcType.Of(PlcTypeCode.S5Time, typeof(TimeSpan), identity, name);
        }

        /// <summary>
        /// <para>
        /// Creates a new entity of this type.
        /// </para>
        /// </summary>
        /// <returns>A new entity of the type.</returns>
        public override IPlcEntity CreateEntity()
        {
            // The new entity starts at MinValue, zero, with the origin TenMilliseconds.
            return new PlcS5Time(this);
        }
    }
}
