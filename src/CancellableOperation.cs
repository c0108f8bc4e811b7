using System.Threading;

internal sealed class CancellableOperation<TRequestBody, TResponseBody> : PendingRequest<TRequestBody, TResponseBody> where TRequestBody : IExecutor<TResponseBody>, IOperation where TResponseBody : IResponse
{
	public CancellableOperation(ushort requestId, TRequestBody request, ConfigContext context, int timeout, CancellationToken cancellationToken, System.Action onCompleted, System.Action<System.Exception> onFailed)
		: base(requestId, request, context, timeout, cancellationToken, onCompleted, onFailed)
	{
	}
}
