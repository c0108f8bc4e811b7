/*
 * A write result, which adds nothing to the entity and status held by its base class.
 */
namespace Simatic.Advanced
{
    public class PlcEntityWriteResult : PlcEntityResult
    {
        #region Public constructors

        public PlcEntityWriteResult(IPlcEntity entity, PlcStatus status)
            : base(entity, status)
        {
            // Nothing to do
        }

        #endregion
    }
}
