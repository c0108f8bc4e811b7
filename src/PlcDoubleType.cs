/*
 * The PLC type for a single double. The Of overloads ask PlcType.Of for the Double type code and
 * cast the result, and Relative keeps one shared type with no identity. Its default value is 0d,
 * and the entity it creates is a PlcDouble.
 */
namespace Simatic.Advanced
{
    using System.Diagnostics;

    public class PlcDoubleType : PlcValueType
    {
        #region Private fields

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static PlcDoubleType relative;

        #endregion

        #region Internal constructors

        internal PlcDoubleType(PlcTypeDefinition config)
            : base(config)
        {
            // Nothing to do
        }

        #endregion

        #region Public properties

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static object relativeSyncRoot = new object();

        /// <summary>
        /// The shared instance is created on first access while holding relativeSyncRoot, so
        /// callers racing on that first access all get one instance. Once set, the field is never
        /// assigned again, which is why it can be returned outside the lock.
        /// </summary>
        public static PlcDoubleType Relative
        {
            get
            {
                lock (relativeSyncRoot)
                {
                    if (relative == null)
                    {
                        relative = (PlcDoubleType)PlcType.Of(PlcTypeCode.Double, typeof(double));
                    }
                }

                return relative;
            }
        }

        public override object DefaultValue
        {
            // Each read returns a boxed 0d.
            get { return 0d; }
        }

        #endregion

        #region Public methods

        public static PlcDoubleType Of(PlcIdentity identity)
        {
            return (PlcDoubleType)PlcType.Of(PlcTypeCode.Double, typeof(double), identity);
        }

        public static PlcDoubleType Of(PlcIdentity identity, PlcName name)
        {
            return (PlcDoubleType)PlcType.Of(PlcTypeCode.Double, typeof(double), identity, name);
        }

        public override IPlcEntity CreateEntity()
        {
            return new PlcDouble(this);
        }

        #endregion
    }
}
