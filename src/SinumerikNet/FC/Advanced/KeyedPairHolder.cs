/*
 * A generic request invoker bound to DeviceSettings and a StateSerializer over the key types,
 * whose constructors both fix the message kind to Request.
 */
using SinumerikNet.Advanced;
internal class KeyedPairHolder<TRequest, TChannel, TKeyRecord, TKeyChannel> : RequestInvoker<DeviceSettings, TRequest, TChannel, StateSerializer<TKeyRecord, TKeyChannel>>
    where TRequest : BaseRecord, new()
    where TChannel : DataSection, new()
    where TKeyRecord : BaseRecord, new()
    where TKeyChannel : DataSection, new()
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
