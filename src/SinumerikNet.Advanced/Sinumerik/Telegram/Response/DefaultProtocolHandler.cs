/// <summary>
/// Request-Response
/// </summary>
internal sealed class DefaultProtocolHandler : ProtocolHandlerBase<InboundMessage, ItemListResponse> {

    /// <summary>
    /// Constructor
    /// </summary>
    public DefaultProtocolHandler() {
        // Configures the header obtained from the base to read a variable at an NCK address.
        var header = base.GetHeader();
        header.Level(BodySection.ReadVariable);
        header.Code(AddressKind.NckAddress);

        // The request starts with a Null data type and a declared length of zero.
        var request = base.GetRequest();
        request.SetKind(ResultCode.ObjectDoesNotExist);
        request.SetFlags(DataType.Null);
        request.SetLength((ushort)0);
    }
}
