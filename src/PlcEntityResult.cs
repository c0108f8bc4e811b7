/*
 * Base for per-entity results. It pairs the entity with its status, both set in the constructor
 * and read-only afterward.
 */
namespace Simatic.Advanced
{
    using System.Diagnostics;

    public abstract class PlcEntityResult
    {
        #region Private fields

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IPlcEntity entity;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PlcStatus status;

        #endregion

        #region Protected constructors

        protected PlcEntityResult(IPlcEntity entity, PlcStatus status)
        {
            // Both arguments go through ArgumentGuard.NotNull before either is stored.
            ArgumentGuard.NotNull(entity, nameof(entity), false);
            ArgumentGuard.NotNull(status, nameof(status), false);

            this.entity = entity;
            this.status = status;
        }

        #endregion

        #region Public properties

        public IPlcEntity Entity
        {
            get { return entity; }
        }

        public PlcStatus Status
        {
            get { return status; }
        }

        #endregion
    }
}
