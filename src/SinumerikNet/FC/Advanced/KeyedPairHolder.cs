using SinumerikNet.Advanced;
internal class KeyedPairHolder<TRequest, TChannel, TKeyRecord, TKeyChannel> : RequestInvoker<DeviceSettings, TRequest, TChannel, StateSerializer<TKeyRecord, TKeyChannel>>
    where TRequest : BaseRecord, new()
    where TChannel : Channel2, new()
    where TKeyRecord : BaseRecord, new()
    where TKeyChannel : Channel2, new()
{

    public KeyedPairHolder()
        : base(MessageKind.Request)
    {
    }

    public KeyedPairHolder(ushort fieldLength)
        : base(MessageKind.Request, fieldLength)
    {
    }
}
