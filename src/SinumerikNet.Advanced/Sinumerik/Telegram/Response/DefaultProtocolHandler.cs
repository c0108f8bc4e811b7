/// <summary>
/// Request-Response
/// </summary>
internal sealed class DefaultProtocolHandler : ProtocolHandlerBase<InboundMessage, ItemListResponse> {

    /// <summary>
    /// Constructor
    /// </summary>
    public DefaultProtocolHandler() {
        var header = base.d();
        header.a(BodySection.ReadVariable);
        header.a(AddressKind.NckAddress);

        var request = base.g();
        request.a(ResultCode.ObjectDoesNotExist);
        request.a(DataType.Null);
        request.a((ushort)0);
    }
}
