/*
 * The PLC type for arrays of doubles. Each Of overload asks PlcType.Of for the Double type code
 * with a length, and with an identity and name where given, then casts the result to this class.
 */
namespace Simatic.Advanced
{
    using System;

    public class PlcDoubleArrayType : PlcArrayType
    {
        #region Internal constructors

        internal PlcDoubleArrayType(PlcTypeDefinition config)
            : base(config)
        {
            // Nothing to do
        }

        #endregion

        #region Public properties

        public override object DefaultValue
        {
            // Every read returns a new zero-filled array of Length elements, such as {0,0,0,0} for
            // length 4, so callers do not share it.
            get { return new double[Length]; }
        }

        #endregion

        #region Public methods

        public static PlcDoubleArrayType Of(int length)
        {
            return (PlcDoubleArrayType)PlcType.Of(PlcTypeCode.Double, typeof(double), length);
        }

        public static PlcDoubleArrayType Of(PlcIdentity identity, int length)
        {
            return (PlcDoubleArrayType)PlcType.Of(PlcTypeCode.Double, typeof(double), identity, length);
        }

        public static PlcDoubleArrayType Of(PlcIdentity identity, PlcName name, int length)
        {
            return (PlcDoubleArrayType)PlcType.Of(PlcTypeCode.Double, typeof(double), identity, name, length);
        }

        /// <summary>
        /// The new entity is built by the single-argument constructor, which passes an empty
        /// initial array.
        /// </summary>
        public override IPlcEntity CreateEntity()
        {
            return new PlcDoubleArray(this);
        }

        #endregion
    }
}
