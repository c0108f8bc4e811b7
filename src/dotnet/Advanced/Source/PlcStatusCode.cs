namespace Simatic.Advanced
{
    /// <summary>
    /// Specifies the result codes of PLC operations. The driver (<c>Simatic.IPS7</c>) returns these values as integers:
    /// zero is success, negative values are errors (multi-item operations return a positive item count on success).
    /// </summary>
    public enum PlcStatusCode
    {
        /// <summary>The operation succeeded.</summary>
        NoError = 0,

        /// <summary>The operation succeeded (same as <see cref="NoError"/>).</summary>
        Good = NoError,

        /// <summary>The operation succeeded (same as <see cref="NoError"/>).</summary>
        Success = NoError,

        /// <summary>The device did not answer in time.</summary>
        Timeout = -1,

        /// <summary>No more resources (connections, buffers) are available.</summary>
        NoResource = -2,

        /// <summary>The access mode is not valid for the operation.</summary>
        AccessMode = -3,

        /// <summary>The connection is already open.</summary>
        AlreadyOpened = -4,

        /// <summary>The connection reference is not open.</summary>
        ReferenceNotOpen = -5,

        /// <summary>A socket error occurred (see the socket code).</summary>
        SocketError = -6,

        /// <summary>The CPU was not found.</summary>
        CpuNotFound = -7,

        /// <summary>The memory of the device could not be accessed.</summary>
        MemoryError = -8,

        /// <summary>The data type is not valid for the address.</summary>
        BadDataType = -9,

        /// <summary>The number of data items is not valid.</summary>
        BadDataCount = -10,

        /// <summary>The address is out of range.</summary>
        RangeError = -11,

        /// <summary>There is no data at the address.</summary>
        NoData = -12,

        /// <summary>The request has not been processed yet.</summary>
        NotYetProcessed = -13,

        /// <summary>The data type is not supported.</summary>
        TypeNotSupported = -14,

        /// <summary>Arrays of bits are not supported.</summary>
        NoBitArraySupport = -15,

        /// <summary>The reference is not valid.</summary>
        BadReference = -16,

        /// <summary>The PC buffer is too small for the requested data.</summary>
        PcBufferSize = -20,

        /// <summary>The PC data type does not fit the S7 data type.</summary>
        PcS7DataTypeBadRelation = -21,

        /// <summary>The demo time is over.</summary>
        DemoOver = -30,

        /// <summary>The block (DB) does not exist on the device.</summary>
        BlockNotFound = -34,

        /// <summary>A general error occurred.</summary>
        General = -99
    }
}
