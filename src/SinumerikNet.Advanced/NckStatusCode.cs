namespace Sinumerik.Advanced
{
    /// <summary>
    /// Specifies the status codes of NCK operations. The values below 0x100 are the data item
    /// return codes and the header error classes of the S7 protocol.
    /// </summary>
    public enum NckStatusCode
    {
        /// <summary>The operation succeeded.</summary>
        NoError = 0x0000,

        /// <summary>A hardware fault occurred (data item return code 0x01).</summary>
        HardwareFault = 0x0001,

        /// <summary>The device denied the access (data item return code 0x03).</summary>
        AccessDenied = 0x0003,

        /// <summary>The address is out of range (data item return code 0x05).</summary>
        AddressOutOfRange = 0x0005,

        /// <summary>The data type is not supported (data item return code 0x06).</summary>
        DataTypeNotSupported = 0x0006,

        /// <summary>The data type is inconsistent (data item return code 0x07).</summary>
        DataTypeInconsistent = 0x0007,

        /// <summary>The object does not exist; no data (data item return code 0x0A).</summary>
        NoData = 0x000A,

        /// <summary>An application relationship error occurred (error class 0x81).</summary>
        ApplicationError = 0x0081,

        /// <summary>The request is not valid (object definition error, error class 0x82).</summary>
        BadRequest = 0x0082,

        /// <summary>The device has no resources left (error class 0x83).</summary>
        MissingResource = 0x0083,

        /// <summary>The service could not be processed (error class 0x84).</summary>
        OperationFailed = 0x0084,

        /// <summary>A system error occurred (error on supplies, error class 0x85).</summary>
        SystemError = 0x0085,

        /// <summary>A general error occurred.</summary>
        General = 0x0100,

        /// <summary>A socket error occurred.</summary>
        SocketError = 0x0101,

        /// <summary>The operation has timed out.</summary>
        Timeout = 0x0102
    }
}
