using System;
using System.IO;
using Simatic.Advanced;

namespace Simatic
{
    /// <summary>
    /// A received S7 telegram split into header fields, parameter and data.
    /// </summary>
    internal sealed class S7Reply
    {
        private S7Reply()
        {
        }

        /// <summary>Gets the reference of the telegram.</summary>
        public ushort Reference { get; private set; }

        /// <summary>Gets the error class of an acknowledgement.</summary>
        public ErrorClass ErrorClass { get; private set; }

        /// <summary>Gets the error code of an acknowledgement.</summary>
        public ErrorDetail ErrorCode { get; private set; }

        /// <summary>Gets the parameter part.</summary>
        public byte[] Parameter { get; private set; }

        /// <summary>Gets the data part.</summary>
        public byte[] Data { get; private set; }

        /// <summary>
        /// Gets the status the header error stands for (0 when there is none).
        /// </summary>
        public int Status
        {
            get
            {
                switch (this.ErrorClass)
                {
                    case ErrorClass.None: return (int)PlcStatusCode.NoError;
                    case ErrorClass.Access: return (int)PlcStatusCode.AccessMode;
                    case ErrorClass.Resource: return (int)PlcStatusCode.NoResource;
                    case ErrorClass.Supplies: return (int)PlcStatusCode.BadDataCount;
                    case ErrorClass.Object: return (int)PlcStatusCode.RangeError;
                    default: return (int)PlcStatusCode.General;
                }
            }
        }

        /// <summary>
        /// Splits a received telegram; returns <see langword="null" /> when it is no S7 telegram.
        /// </summary>
        public static S7Reply Parse(byte[] message)
        {
            using (MemoryStream stream = new MemoryStream(message))
            {
                HeaderSection header;
                if (message.Length > 1 && (message[1] == (byte)MessageKind.AckData || message[1] == (byte)MessageKind.Ack))
                {
                    header = new MessageHeader();
                }
                else
                {
                    header = new DeviceSettings();
                }
                if (!header.TryReadFrom(stream))
                {
                    return null;
                }
                if (!StreamExtensions2.TryReadExactBytes(stream, header.GetParameterLength(), out byte[] parameter)
                    || !StreamExtensions2.TryReadExactBytes(stream, header.GetDataLength(), out byte[] data))
                {
                    return null;
                }
                S7Reply reply = new S7Reply
                {
                    Reference = header.GetIdentifier(),
                    Parameter = parameter,
                    Data = data,
                };
                if (header is MessageHeader ack)
                {
                    reply.ErrorClass = ack.GetVersion();
                    reply.ErrorCode = ack.GetFlags();
                }
                return reply;
            }
        }
    }
}
