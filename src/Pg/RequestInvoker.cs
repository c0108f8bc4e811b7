/*
 * Binds a sectioned serializer to a response type, so that a message can be run through a Command
 * and yield a typed response. ExecuteAsync and the explicit synchronous IOperation.Execute both
 * lead to ExecuteAsyncWithRequest. That method passes this instance, an optional context, an
 * exception handler and a cancellation token to Command.SendAsync. CreateTypedResponse builds a
 * fresh TResponse and fills it from a ConfigContext.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

internal class RequestInvoker<TSettings, TRecord, TChannel, TResponse> : SectionedSerializer<TSettings, TRecord, TChannel>, IOperation, ITelegram, IStreamSerializable, IExecutor<TResponse>
    where TSettings : DeviceSettings, new()
    where TRecord : BaseRecord, new()
    where TChannel : DataSection, new()
    where TResponse : IResponse, new()
{
    public RequestInvoker()
    {
    }

    public RequestInvoker(MessageKind kind)
        : base(kind)
    {
    }

    public RequestInvoker(MessageKind kind, ushort identifier)
        : base(kind, identifier)
    {
    }

    public virtual ConfigContext CreateRequest()
    {
        // Returns a new MemorySegmentSink on each call; overrides can supply another context.
        return new MemorySegmentSink();
    }

    IResponse IOperation.CreateTypedResponse(ConfigContext context)
    {
        return CreateTypedResponse(context);
    }

    public virtual TResponse CreateTypedResponse(ConfigContext context)
    {
        TResponse response = new TResponse();
        // The new() constraint allows a blank response to be created before ReadResponse fills it
        // from the context.
        response.ReadResponse(context);
        return response;
    }

    IResponse IOperation.Execute(Command command)
    {
        // Blocks the calling thread until the send finishes, with no exception handler and no
        // cancellation. GetResult rethrows a failure directly rather than wrapped in an
        // AggregateException.
        return ExecuteAsync(command, null, default(CancellationToken)).GetAwaiter().GetResult();
    }

    public Task<TResponse> ExecuteAsync(Command command, Action<Exception> exceptionHandler = null, CancellationToken cancellationToken = default)
    {
        // Runs with a null request context.
        return ExecuteAsyncWithRequest(command, null, exceptionHandler, cancellationToken);
    }

    public Task<TResponse> ExecuteAsyncWithRequest(Command command, ConfigContext context, Action<Exception> exceptionHandler = null, CancellationToken cancellationToken = default)
    {
        return command.SendAsync<RequestInvoker<TSettings, TRecord, TChannel, TResponse>, TResponse>(this, context, exceptionHandler, cancellationToken);
    }
}
