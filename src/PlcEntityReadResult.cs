/*
 * A read result: the entity and status held by the base class, plus the data that was read, typed
 * as object.
 */
namespace Simatic.Advanced
{
    using System.Diagnostics;

    public class PlcEntityReadResult : PlcEntityResult
    {
        #region Private fields

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private object data;

        #endregion

        #region Public constructors

        public PlcEntityReadResult(IPlcEntity entity, PlcStatus status, object data)
            : base(entity, status)
        {
            // The data is stored as given, with no check, so it may be null.
            this.data = data;
        }

        #endregion

        #region Public properties

        public object Data
        {
            get { return data; }
        }

        #endregion
    }
}
