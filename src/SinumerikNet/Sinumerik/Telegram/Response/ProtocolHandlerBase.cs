/// <summary>
/// Request-Response base type
/// </summary>
/// <typeparam name="TRequest" >of <see cref="IStreamSerializable"/></typeparam>
/// <typeparam name="TResponse">of <see cref="IStreamSerializable"/></typeparam>
internal class ProtocolHandlerBase<TRequest, TResponse> :
    DeviceConfigurator<ConfiguredComponent, TRequest, TResponse>
    where TRequest : IStreamSerializable, new()
    where TResponse : IStreamSerializable, new()
{
    /// <summary>
    /// Constructor
    /// </summary>
    public ProtocolHandlerBase() { }

    /// <summary>
    /// Constructor
    /// </summary>
    public ProtocolHandlerBase(ushort dataExIdent) : base(dataExIdent) { }
}
