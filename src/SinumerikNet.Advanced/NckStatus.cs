/*
 * Tracks the status of a device connection or value: a status code, a socket error code, an inner
 * exception, an NCK type and the time of the last change. Each setter either applies its value at
 * once and raises Changed, or, between BeginInit and EndInit, stages the value in a pending field.
 * The outermost EndInit then commits all staged values with a single Changed notification. The
 * internal readers return staged values while any are pending, but the public properties return
 * only committed ones. Static helpers map protocol error classes, PLC errors and result codes to
 * status codes, and build the message texts.
 */
using System.Diagnostics;
using System.Net.Sockets;
using System.Threading;

namespace Sinumerik.Advanced
{
    /// <summary>
    /// Represents the status of an <see cref="NckDeviceConnection"/> or <see cref="NckValue{T}"/>
    /// instance.
    /// </summary>
    public class NckStatus : System.ComponentModel.ISupportInitialize
    {
        #region Fields

        /// <summary>
        /// Committed status code, returned by Code; it changes only through SetCode, EndInit or
        /// CopyFrom.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private NckStatusCode code;

        /// <summary>
        /// NckException built lazily by the Exception getter. RaiseChanged and EndInit reset it to
        /// null so that a later read rebuilds it from the new values.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private NckException cachedException;

        /// <summary>
        /// Becomes true once any setter runs during initialization. From then on the internal
        /// readers use the pending fields, and the outermost EndInit commits them and resets this
        /// flag.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool hasPendingChanges;

        /// <summary>
        /// Depth of nested BeginInit calls; only the EndInit that brings it back to zero commits
        /// the staged values.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int initializeCount;

        /// <summary>
        /// Set by BeginInit and cleared only by the outermost EndInit; while it is set, the setters
        /// stage values instead of raising Changed.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool isInitializing;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Exception innerException;

        /// <summary>
        /// The four pending fields are filled together by CapturePending before one of them is
        /// overwritten. Fields the caller does not set during initialization therefore keep their
        /// current values when EndInit copies all four back.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private NckStatusCode pendingCode;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Exception pendingInnerException;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int pendingSocketCode;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private NckType pendingType;

        /// <summary>
        /// Zero means no socket error code is known; the Exception getter and BuildException then
        /// take the code from a SocketException inner exception, if there is one.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int socketCode;

        /// <summary>
        /// Local time of the last committed change, set in RaiseChanged; it keeps its default value
        /// until the first change.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime timeStamp;

        /// <summary>
        /// May be null, in which case GetText leaves the type out of its messages and ToString
        /// omits the Type suffix.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private NckType type;

        /// <summary>
        /// Backing delegate of the Changed event, replaced atomically by the add and remove
        /// accessors.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.EventHandler changed;

        #endregion

        #region Constructors

        /// <summary>
        /// Internal, so only the library creates instances; every field starts at its default
        /// value.
        /// </summary>
        internal NckStatus()
        { }

        #endregion

        #region Members

        /// <summary>
        /// Occurs when <see cref="OnChanged(System.EventArgs)"/> is raised.
        /// </summary>
        public event System.EventHandler Changed
        {
            // Lock-free subscribe: combine the handler with the delegate read from the field, then
            // store the result only if the field still holds that delegate. If another thread
            // changed it in the meantime, CompareExchange returns the newer delegate and the loop
            // retries, so concurrent subscriptions are not lost.
            add
            {
                var eh = this.changed;
                System.EventHandler eho;

                do
                {
                    eho = eh;
                    var ehn = (System.EventHandler)System.Delegate.Combine(eho, value);
                    eh = System.Threading.Interlocked.CompareExchange(ref this.changed, ehn, eho);
                }
                while (!System.Object.ReferenceEquals(eh, eho));
            }

            // Same compare-and-retry loop as add, using Delegate.Remove; removing a handler that
            // was never added leaves the list unchanged.
            remove
            {
                var eh = this.changed;
                System.EventHandler eho;

                do
                {
                    eho = eh;
                    var ehn = (System.EventHandler)System.Delegate.Remove(eho, value);
                    eh = System.Threading.Interlocked.CompareExchange(ref this.changed, ehn, eho);
                }
                while (!System.Object.ReferenceEquals(eh, eho));
            }
        }

        /// <summary>
        /// Gets the status code of this instance.
        /// </summary>
        public NckStatusCode Code => this.code;

        /// <summary>
        /// Gets the <see cref="NckException"/> associated with this instance.
        /// </summary>
        public NckException Exception
        {
            // Built once from the committed fields and cached until the next change. If the inner
            // exception is a SocketException and no code is stored, its ErrorCode is used. If a
            // nonzero code is stored but the inner exception is something else, that exception is
            // replaced by a new SocketException for the code. For example, socketCode 42 with a
            // null inner exception yields an NckException that wraps SocketException(42).
            get
            {
                if (this.cachedException == null)
                {
                    int socketCode = this.socketCode;
                    System.Exception exception = this.innerException;

                    if (exception is SocketException socketException && socketCode == 0)
                    {
                        socketCode = socketException.ErrorCode;
                    }
                    else if (exception is not SocketException && socketCode != 0)
                    {
                        exception = new SocketException(socketCode);
                    }

                    this.cachedException = new NckException(this.code, socketCode, exception, this.type);
                }

                return this.cachedException;
            }
        }

        /// <summary>
        /// Gets the <see cref="System.Exception"/> causing this instance.
        /// </summary>
        public System.Exception InnerException => this.innerException;

        /// <summary>
        /// Gets the error code associated with this instance.
        /// </summary>
        public int SocketCode => this.socketCode;

        /// <summary>
        /// Gets a message that describes the status code of this instance.
        /// </summary>
        public string Text
        {
            // Uses only committed values and appends the inner exception's message after a space,
            // which BuildText does not do.
            get
            {
                string text = GetText(this.code, this.socketCode, this.type);
                if (this.innerException != null)
                {
                    text = text + " " + this.innerException.Message;
                }

                return text;
            }
        }

        /// <summary>
        /// Gets the time when the status code of this instance was set.
        /// </summary>
        public System.DateTime TimeStamp => this.timeStamp;

        /// <summary>
        /// Gets the NCK data type associated with this instance.
        /// </summary>
        public NckType Type => this.type;

        /// <summary>
        /// Lets code inside an initialization block read its own staged code before EndInit commits
        /// it.
        /// </summary>
        internal NckStatusCode ResolveCode()
        {
            if (this.hasPendingChanges)
            {
                return this.pendingCode;
            }

            return this.code;
        }

        /// <summary>
        /// During initialization the value is staged, and no event is raised yet. Outside
        /// initialization, Changed fires, and the timestamp moves, only when the code actually
        /// differs; setting an equal value does nothing.
        /// </summary>
        internal void SetCode(NckStatusCode code)
        {
            if (this.isInitializing)
            {
                this.CapturePending();
                this.pendingCode = code;
                this.hasPendingChanges = true;
                return;
            }

            if (this.code != code)
            {
                this.code = code;
                this.RaiseChanged();
            }
        }

        /// <summary>
        /// Same socket code and exception reconciliation as the Exception getter, but on the
        /// pending values while any are staged. It builds a new NckException on each call and never
        /// touches the cache.
        /// </summary>
        internal NckException BuildException()
        {
            int socketCode = this.socketCode;
            System.Exception exception = this.innerException;

            if (this.hasPendingChanges)
            {
                socketCode = this.pendingSocketCode;
                exception = this.pendingInnerException;
            }

            if (exception is SocketException socketException && socketCode == 0)
            {
                socketCode = socketException.ErrorCode;
            }
            else if (exception is not SocketException && socketCode != 0)
            {
                exception = new SocketException(socketCode);
            }

            NckStatusCode code = this.code;
            NckType type = this.type;

            if (this.hasPendingChanges)
            {
                code = this.pendingCode;
                type = this.pendingType;
            }

            return new NckException(code, socketCode, exception, type);
        }

        internal System.Exception GetInnerException()
        {
            if (this.hasPendingChanges)
            {
                return this.pendingInnerException;
            }

            return this.innerException;
        }

        /// <summary>
        /// Compares by reference, so assigning the same exception object again raises no Changed
        /// event.
        /// </summary>
        internal void SetInnerException(System.Exception exception)
        {
            if (this.isInitializing)
            {
                this.CapturePending();
                this.pendingInnerException = exception;
                this.hasPendingChanges = true;
                return;
            }

            if (this.innerException != exception)
            {
                this.innerException = exception;
                this.RaiseChanged();
            }
        }

        internal int GetSocketCode()
        {
            if (this.hasPendingChanges)
            {
                return this.pendingSocketCode;
            }

            return this.socketCode;
        }

        /// <summary>
        /// Staged during initialization; outside it, Changed is raised only when the code differs
        /// from the stored one.
        /// </summary>
        internal void SetSocketCode(int socketCode)
        {
            if (this.isInitializing)
            {
                this.CapturePending();
                this.pendingSocketCode = socketCode;
                this.hasPendingChanges = true;
                return;
            }

            if (this.socketCode != socketCode)
            {
                this.socketCode = socketCode;
                this.RaiseChanged();
            }
        }

        /// <summary>
        /// Pending-aware text built from code, socket code and type only; unlike the Text property,
        /// it leaves out the inner exception's message.
        /// </summary>
        internal string BuildText()
        {
            NckStatusCode code = this.code;
            int code2 = this.socketCode;
            NckType type = this.type;

            if (this.hasPendingChanges)
            {
                code = this.pendingCode;
                code2 = this.pendingSocketCode;
                type = this.pendingType;
            }

            return GetText(code, code2, type);
        }

        internal NckType ResolveType()
        {
            if (this.hasPendingChanges)
            {
                return this.pendingType;
            }

            return this.type;
        }

        /// <summary>
        /// The comparison is by reference, so a distinct but equal NckType instance still counts as
        /// a change and raises Changed.
        /// </summary>
        internal void SetType(NckType type)
        {
            if (this.isInitializing)
            {
                this.CapturePending();
                this.pendingType = type;
                this.hasPendingChanges = true;
                return;
            }

            if (!ReferenceEquals(this.type, type))
            {
                this.type = type;
                this.RaiseChanged();
            }
        }

        /// <summary>
        /// Gets a text that describes a status code.
        /// </summary>
        /// <param name="code">
        /// A <see cref="NckStatusCode"/> that describes whether an operation is successful and/or
        /// has succeeded.
        /// </param>
        /// <returns>A message that describes the specified status code.</returns>
        public static string GetText(NckStatusCode code)
        {
            // Same as passing socket code 0 and no type.
            return GetText(code, 0);
        }

        /// <summary>
        /// Gets a text that describes a status code and its associated socket error code.
        /// </summary>
        /// <param name="code">
        /// A <see cref="NckStatusCode"/> that describes whether an operation is successful and/or
        /// has succeeded.
        /// </param>
        /// <param name="socketCode">A socket error code.</param>
        /// <returns>A message that describes the specified status code.</returns>
        public static string GetText(NckStatusCode code, int socketCode)
        {
            return GetText(code, socketCode, null);
        }

        /// <summary>
        /// Gets a text that describes a status code and its associated socket error code, and
        /// specifies an NCK data type.
        /// </summary>
        /// <param name="code">
        /// A <see cref="NckStatusCode"/> that describes whether an operation is successful and/or
        /// has succeeded.
        /// </param>
        /// <param name="socketCode">A socket error code.</param>
        /// <param name="type">An NCK data type.</param>
        /// <returns>A message that describes the specified status code.</returns>
        public static string GetText(NckStatusCode code, int socketCode, NckType type)
        {
            // Codes with a named message get a type-specific wording when a type is given.
            // SocketError asks SocketException for a message for the code, even when the code is
            // 0. Any other code is printed as hex; because x4 only pads, a negative code such as
            // -1000 prints as "0xfffffc18".
            if (code == NckStatusCode.AccessDenied)
            {
                if (type == null)
                {
                    return "The PLC denied the access.";
                }
                else
                {
                    return $"The PLC denied the access to {type}.";
                }
            }
            else if (code == NckStatusCode.NoData)
            {
                if (type == null)
                {
                    return "The PLC could not provide data.";
                }
                else
                {
                    return $"The PLC could not provide {type}.";
                }
            }
            else if (code == NckStatusCode.HardwareFault)
            {
                if (type == null)
                {
                    return "A hardware fault occurred.";
                }
                else
                {
                    return $"A hardware fault occurred while accessing {type}.";
                }
            }
            else if (code == NckStatusCode.ApplicationError)
            {
                if (type == null)
                {
                    return "An implementation error occurred.";
                }
                else
                {
                    return $"An implementation error occurred while accessing {type}.";
                }
            }
            else if (code == NckStatusCode.SocketError)
            {
                return $"A socket error occurred (SocketError {socketCode}: {new SocketException(socketCode).Message})";
            }
            else if (code == NckStatusCode.Timeout)
            {
                return "The operation has timed out.";
            }
            else
            {
                return $"A structural error occurred (0x{(int)code:x4}).";
            }
        }

        /// <summary>
        /// Known error classes map to named codes and class 0 maps to NoError. Any other class c
        /// becomes -1000 * c, so a class of 133 yields status code -133000.
        /// </summary>
        internal static NckStatusCode FromErrorClass(ErrorClass errorClass)
        {
            if (errorClass == 0)
            {
                return NckStatusCode.NoError;
            }
            else if (errorClass == ErrorClass.Access)
            {
                return NckStatusCode.AccessDenied;
            }
            else if (errorClass == ErrorClass.Application)
            {
                return NckStatusCode.ApplicationError;
            }
            else if (errorClass == ErrorClass.Object)
            {
                return NckStatusCode.BadRequest;
            }
            else if (errorClass == ErrorClass.Processing)
            {
                return NckStatusCode.OperationFailed;
            }
            else if (errorClass == ErrorClass.Resource)
            {
                return NckStatusCode.MissingResource;
            }
            else if (errorClass == ErrorClass.Supplies)
            {
                return NckStatusCode.SystemError;
            }
            else
            {
                return (NckStatusCode)((int)errorClass * -1000);
            }
        }

        /// <summary>
        /// The class mapping takes precedence. The detail is used only when that mapping gives the
        /// zero status code, and then a nonzero detail d becomes -1000 * d.
        /// </summary>
        internal static NckStatusCode FromErrorClassAndCode(ErrorClass errorClass, ErrorDetail detail)
        {
            var result = NckStatus.FromErrorClass(errorClass);

            if (result != 0)
            {
                return result;
            }
            else if (detail == 0)
            {
                return NckStatusCode.NoError;
            }
            else
            {
                return (NckStatusCode)((int)detail * -1000);
            }
        }

        /// <summary>
        /// Specific PLC errors are checked before the error class, and any other nonzero error is
        /// cast directly to a status code. Only when the error is 0 does the class decide. Unlike
        /// FromErrorClass, an unknown nonzero class is cast directly here rather than multiplied by
        /// -1000.
        /// </summary>
        internal static NckStatusCode FromPlcError(ErrorClass errorClass, PlcError error)
        {
            if (error == PlcError.FunctionFailed)
            {
                return NckStatusCode.OperationFailed;
            }
            else if (error == PlcError.InvalidBlockTypeNumber)
            {
                return NckStatusCode.BadRequest;
            }
            else if (error == PlcError.InvalidParameter)
            {
                return NckStatusCode.BadRequest;
            }
            else if (error == PlcError.NotImplemented)
            {
                return NckStatusCode.OperationFailed;
            }
            else if (error == PlcError.PgResourceError)
            {
                return NckStatusCode.MissingResource;
            }
            else if (error == PlcError.PlcResourceError)
            {
                return NckStatusCode.MissingResource;
            }
            else if (error == PlcError.ProtocolError)
            {
                return NckStatusCode.BadRequest;
            }
            else if (error == PlcError.RequestError)
            {
                return NckStatusCode.BadRequest;
            }
            else if (error == PlcError.UserBufferTooShort)
            {
                return NckStatusCode.BadRequest;
            }
            else if (error == PlcError.VersionMismatch)
            {
                return NckStatusCode.BadRequest;
            }
            else if (error != 0)
            {
                return (NckStatusCode)error;
            }
            else if (errorClass == 0)
            {
                return NckStatusCode.NoError;
            }
            else if (errorClass == ErrorClass.Access)
            {
                return NckStatusCode.AccessDenied;
            }
            else if (errorClass == ErrorClass.Application)
            {
                return NckStatusCode.ApplicationError;
            }
            else if (errorClass == ErrorClass.Object)
            {
                return NckStatusCode.BadRequest;
            }
            else if (errorClass == ErrorClass.Processing)
            {
                return NckStatusCode.OperationFailed;
            }
            else if (errorClass == ErrorClass.Resource)
            {
                return NckStatusCode.MissingResource;
            }
            else if (errorClass == ErrorClass.Supplies)
            {
                return NckStatusCode.SystemError;
            }
            else if (errorClass != 0)
            {
                return (NckStatusCode)errorClass;
            }

            return NckStatusCode.NoError;
        }

        /// <summary>
        /// A missing result defers entirely to the class and detail. Known result codes map to
        /// named status codes. An unknown nonzero result is cast directly only when the class and
        /// detail give the zero status code; otherwise the class and detail mapping wins.
        /// </summary>
        internal static NckStatusCode FromResult(ErrorClass errorClass, ErrorDetail detail, ResultCode? result)
        {
            if (!result.HasValue)
            {
                return NckStatus.FromErrorClassAndCode(errorClass, detail);
            }
            else if (result.Value == ResultCode.Success)
            {
                return NckStatusCode.NoError;
            }
            else if (result.Value == ResultCode.ObjectDoesNotExist)
            {
                return NckStatusCode.NoData;
            }
            else if (result.Value == ResultCode.AccessDenied)
            {
                return NckStatusCode.AccessDenied;
            }
            else if (result.Value == ResultCode.AddressOutOfRange)
            {
                return NckStatusCode.AddressOutOfRange;
            }
            else if (result.Value == ResultCode.DataTypeInconsistent)
            {
                return NckStatusCode.DataTypeInconsistent;
            }
            else if (result.Value == ResultCode.DataTypeNotSupported)
            {
                return NckStatusCode.DataTypeNotSupported;
            }
            else if (result.Value == ResultCode.HardwareFault)
            {
                return NckStatusCode.HardwareFault;
            }
            else if (NckStatus.FromErrorClassAndCode(errorClass, detail) == 0 && result.Value != 0)
            {
                return (NckStatusCode)result.Value;
            }

            return NckStatus.FromErrorClassAndCode(errorClass, detail);
        }

        /// <summary>
        /// Mirrors FromResult, with FromPlcError standing in for the class and detail mapping.
        /// </summary>
        internal static NckStatusCode FromPlcResult(ErrorClass errorClass, PlcError error, ResultCode? result)
        {
            if (!result.HasValue)
            {
                return NckStatus.FromPlcError(errorClass, error);
            }
            else if (result.Value == ResultCode.Success)
            {
                return NckStatusCode.NoError;
            }
            else if (result.Value == ResultCode.ObjectDoesNotExist)
            {
                return NckStatusCode.NoData;
            }
            else if (result.Value == ResultCode.AccessDenied)
            {
                return NckStatusCode.AccessDenied;
            }
            else if (result.Value == ResultCode.AddressOutOfRange)
            {
                return NckStatusCode.AddressOutOfRange;
            }
            else if (result.Value == ResultCode.DataTypeInconsistent)
            {
                return NckStatusCode.DataTypeInconsistent;
            }
            else if (result.Value == ResultCode.DataTypeNotSupported)
            {
                return NckStatusCode.DataTypeNotSupported;
            }
            else if (result.Value == ResultCode.HardwareFault)
            {
                return NckStatusCode.HardwareFault;
            }
            else if (NckStatus.FromPlcError(errorClass, error) == 0 && result.Value != 0)
            {
                return (NckStatusCode)result.Value;
            }

            return NckStatus.FromPlcError(errorClass, error);
        }

        /// <summary>
        /// Explicit interface member, so callers must cast to ISupportInitialize. Each call must be
        /// matched by one EndInit before the staged values are committed.
        /// </summary>
        void System.ComponentModel.ISupportInitialize.BeginInit()
        {
            this.isInitializing = true;
            System.Threading.Interlocked.Increment(ref this.initializeCount);
        }

        /// <summary>
        /// Only the call that brings the count back to zero commits. All four pending values are
        /// copied back together and one Changed event is raised, even if they equal the old values;
        /// nothing is raised if no setter ran. The finally block leaves initialization mode even
        /// when a Changed handler throws.
        /// </summary>
        void System.ComponentModel.ISupportInitialize.EndInit()
        {
            if (System.Threading.Interlocked.Decrement(ref this.initializeCount) == 0)
            {
                try
                {
                    if (this.hasPendingChanges)
                    {
                        this.code = this.pendingCode;
                        this.innerException = this.pendingInnerException;
                        this.socketCode = this.pendingSocketCode;
                        this.type = this.pendingType;
                        this.cachedException = null;
                        this.RaiseChanged();
                    }
                }
                finally
                {
                    this.hasPendingChanges = false;
                    this.isInitializing = false;
                }
            }
        }

        /// <summary>
        /// Returns the fully qualified type name and text of this instance.
        /// </summary>
        /// <returns>The fully qualified type name and text of this instance.</returns>
        public override string ToString()
        {
            // Prints the code as hex followed by Text, which includes the inner exception's
            // message, and adds the type when one is set.
            if (this.type != null)
            {
                return $"0x{(int)this.code:x4}: {Text} Type={this.type}";
            }

            return $"0x{(int)this.code:x4}: {Text}";
        }

        /// <summary>
        /// Copies committed and pending state, sharing the exception and type references.
        /// Subscribers, the initialization flag and the nesting count are not copied, so the copy
        /// starts outside initialization mode and raises no events from this call.
        /// </summary>
        internal NckStatus Clone()
        {
            return new NckStatus
            {
                hasPendingChanges = this.hasPendingChanges,
                code = this.code,
                pendingCode = this.pendingCode,
                cachedException = this.cachedException,
                innerException = this.innerException,
                pendingInnerException = this.pendingInnerException,
                socketCode = this.socketCode,
                pendingSocketCode = this.pendingSocketCode,
                timeStamp = this.timeStamp,
                type = this.type,
                pendingType = this.pendingType
            };
        }

        /// <summary>
        /// Overwrites the same fields as Clone in place, without raising Changed and without
        /// changing this instance's initialization flag, nesting count or subscribers.
        /// </summary>
        internal void CopyFrom(NckStatus other)
        {
            Guard.Argument(other, nameof(other), false);
            this.hasPendingChanges = other.hasPendingChanges;
            this.code = other.code;
            this.pendingCode = other.pendingCode;
            this.cachedException = other.cachedException;
            this.innerException = other.innerException;
            this.pendingInnerException = other.pendingInnerException;
            this.socketCode = other.socketCode;
            this.pendingSocketCode = other.pendingSocketCode;
            this.timeStamp = other.timeStamp;
            this.type = other.type;
            this.pendingType = other.pendingType;
        }

        /// <summary>
        /// Raises the <see cref="Changed"/> event.
        /// </summary>
        /// <param name="e">
        /// An <see cref="System.EventArgs"/> that contains the event data.
        /// </param>
        protected virtual void OnChanged(System.EventArgs e)
        {
            // Handlers run synchronously on the thread that made the change. A derived class that
            // overrides this must call the base method to keep notifying subscribers.
            this.changed?.Invoke(this, e);
        }

        /// <summary>
        /// Snapshots the effective values into the pending fields. Once hasPendingChanges is true,
        /// the readers return the pending fields themselves, so repeated calls keep values staged
        /// earlier.
        /// </summary>
        private void CapturePending()
        {
            this.pendingCode = this.ResolveCode();
            this.pendingSocketCode = this.GetSocketCode();
            this.pendingType = this.ResolveType();
            this.pendingInnerException = this.GetInnerException();
        }

        /// <summary>
        /// The cache is cleared and the timestamp set before handlers run, so a handler that reads
        /// Exception or TimeStamp sees the new state.
        /// </summary>
        private void RaiseChanged()
        {
            this.cachedException = null;
            this.timeStamp = System.DateTime.Now;
            OnChanged(System.EventArgs.Empty);
        }

        #endregion
    }
}
