using System;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace Simatic.Advanced
{
    /// <summary>
    /// The exception that is thrown when a PLC operation fails.
    /// </summary>
    [Serializable]
    public class PlcException : Exception
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly PlcStatusCode code;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly int socketCode;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [NonSerialized]
        private readonly PlcType type;

        /// <summary>Initializes a new instance with the specified status code.</summary>
        public PlcException(PlcStatusCode code)
            : this(code, 0)
        {
        }

        /// <summary>Initializes a new instance with the specified status code and socket error code.</summary>
        public PlcException(PlcStatusCode code, int socketCode)
            : this(code, socketCode, null)
        {
        }

        /// <summary>Initializes a new instance with the specified status code, socket error code and inner exception.</summary>
        public PlcException(PlcStatusCode code, int socketCode, Exception inner)
            : this(code, socketCode, inner, null)
        {
        }

        /// <summary>Initializes a new instance with the specified status code, socket error code, inner exception and type.</summary>
        public PlcException(PlcStatusCode code, int socketCode, Exception inner, PlcType type)
            : base(PlcStatus.GetText(code, socketCode, type), inner)
        {
            this.code = code;
            this.socketCode = socketCode;
            this.type = type;
        }

        /// <summary>Initializes a new instance from serialized data.</summary>
        protected PlcException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            this.code = (PlcStatusCode)info.GetInt32(nameof(Code));
            this.socketCode = info.GetInt32(nameof(SocketCode));
        }

        /// <summary>Gets the status code of the failure.</summary>
        public PlcStatusCode Code => this.code;

        /// <summary>Gets the socket error code of the failure, if any.</summary>
        public int SocketCode => this.socketCode;

        /// <summary>Gets the type (address) the failure relates to, if any.</summary>
        public PlcType Type => this.type;

        /// <inheritdoc/>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue(nameof(Code), (int)this.code);
            info.AddValue(nameof(SocketCode), this.socketCode);
        }
    }
}
