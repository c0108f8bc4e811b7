using System;
using System.Diagnostics;
using System.Net.Sockets;
using System.Runtime.ExceptionServices;
using System.Runtime.Serialization;

namespace Sinumerik.Advanced
{
    /// <summary>
    /// The exception that is thrown when an NCK operation fails.
    /// </summary>
    [Serializable]
    public class NckException : Exception
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly NckStatusCode code;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly int socketCode;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [NonSerialized]
        private readonly NckType type;

        /// <summary>
        /// Initializes a new instance of the <see cref="NckException"/> class with a status code.
        /// </summary>
        /// <param name="code">The status code of the failed operation.</param>
        public NckException(NckStatusCode code)
            : this(code, 0)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NckException"/> class with a status code
        /// and a socket error code.
        /// </summary>
        /// <param name="code">The status code of the failed operation.</param>
        /// <param name="socketCode">The socket error code.</param>
        public NckException(NckStatusCode code, int socketCode)
            : this(code, socketCode, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NckException"/> class with a status code,
        /// a socket error code and the exception that caused it.
        /// </summary>
        /// <param name="code">The status code of the failed operation.</param>
        /// <param name="socketCode">The socket error code.</param>
        /// <param name="inner">The exception that caused this one.</param>
        public NckException(NckStatusCode code, int socketCode, Exception inner)
            : this(code, socketCode, inner, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NckException"/> class with a status code,
        /// a socket error code, the exception that caused it and the NCK data type concerned.
        /// </summary>
        /// <param name="code">The status code of the failed operation.</param>
        /// <param name="socketCode">The socket error code.</param>
        /// <param name="inner">The exception that caused this one.</param>
        /// <param name="type">The NCK data type concerned.</param>
        public NckException(NckStatusCode code, int socketCode, Exception inner, NckType type)
            : base(NckStatus.GetText(code, socketCode, type), inner)
        {
            this.code = code;
            this.socketCode = socketCode;
            this.type = type;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NckException"/> class with serialized data.
        /// </summary>
        /// <param name="info">The serialized object data.</param>
        /// <param name="context">The contextual information about the source or destination.</param>
        protected NckException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            this.code = (NckStatusCode)info.GetInt32(nameof(Code));
            this.socketCode = info.GetInt32(nameof(SocketCode));
        }

        /// <summary>
        /// Gets the status code of the failed operation.
        /// </summary>
        public NckStatusCode Code => this.code;

        /// <summary>
        /// Gets the socket error code of the failed operation.
        /// </summary>
        public int SocketCode => this.socketCode;

        /// <summary>
        /// Gets the NCK data type concerned, if any.
        /// </summary>
        public NckType Type => this.type;

        /// <inheritdoc />
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue(nameof(Code), (int)this.code);
            info.AddValue(nameof(SocketCode), this.socketCode);
        }

        /// <summary>
        /// Throws the exception as an <see cref="NckException"/>: an <see cref="NckException"/> and
        /// errors of the caller (argument, state, disposed, licence) keep their own type and stack;
        /// any other exception is wrapped with the status code it stands for.
        /// </summary>
        /// <param name="exception">The exception to throw.</param>
        internal static void Rethrow(Exception exception)
        {
            if (exception == null)
            {
                return;
            }

            if (exception is NckException
                || exception is ArgumentException
                || exception is InvalidOperationException
                || exception is NotSupportedException
                || exception is System.ComponentModel.LicenseException)
            {
                ExceptionDispatchInfo.Capture(exception).Throw();
            }

            NckStatusCode code = NckStatusCode.General;
            int socketCode = 0;

            if (exception is TimeoutException)
            {
                code = NckStatusCode.Timeout;
            }
            else if (exception is SocketException socketException)
            {
                code = NckStatusCode.SocketError;
                socketCode = (int)socketException.SocketErrorCode;
            }
            else if (exception.InnerException is SocketException innerSocketException)
            {
                code = NckStatusCode.SocketError;
                socketCode = (int)innerSocketException.SocketErrorCode;
            }

            throw new NckException(code, socketCode, exception);
        }
    }
}
