/// <summary>
/// Closes ProtocolHandlerBase over TState and RecordSerializer.EmptyStreamHandler, adding no
/// members.
/// </summary>
internal sealed class DefaultFactory<TState> : ProtocolHandlerBase<TState, RecordSerializer.EmptyStreamHandler>
    where TState : IStreamSerializable, new()
{
}
