using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

/// <summary>
/// A request that was sent and waits for its reply (paired by the request id).
/// </summary>
internal class PendingRequest<TRequestBody, TResponseBody>
	where TRequestBody : IExecutor<TResponseBody>, IOperation
	where TResponseBody : IResponse
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly TRequestBody request;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly ConfigContext context;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly TaskCompletionSource<TResponseBody> completion;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly CancellationTokenSource cancellation;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly Action onCompleted;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly Action<Exception> onFailed;

	/// <summary>
	/// Initializes a new instance of the <see cref="PendingRequest{TRequestBody, TResponseBody}" /> class.
	/// </summary>
	/// <param name="requestId">The id that pairs the reply with the request.</param>
	/// <param name="request">The request sent.</param>
	/// <param name="context">The collector of the reply bytes.</param>
	/// <param name="timeout">The time to wait for the reply in milliseconds, or -1 to wait without end.</param>
	/// <param name="cancellationToken">Cancels the wait.</param>
	/// <param name="onCompleted">Called once the request ended (replied, failed or cancelled).</param>
	/// <param name="onFailed">Called when the request failed.</param>
	public PendingRequest(ushort requestId, TRequestBody request, ConfigContext context, int timeout, CancellationToken cancellationToken, Action onCompleted, Action<Exception> onFailed)
	{
		this.request = request;
		this.context = context;
		this.onCompleted = onCompleted;
		this.onFailed = onFailed;
		this.completion = new TaskCompletionSource<TResponseBody>(TaskCreationOptions.RunContinuationsAsynchronously);
		this.cancellation = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
		if (timeout >= 0)
		{
			this.cancellation.CancelAfter(timeout);
		}
		this.cancellation.Token.Register(() =>
		{
			if (cancellationToken.IsCancellationRequested)
			{
				this.Fail(new OperationCanceledException(cancellationToken));
			}
			else
			{
				this.Fail(new TimeoutException());
			}
		});
	}

	/// <summary>
	/// Gets the task that ends with the reply.
	/// </summary>
	public Task<TResponseBody> GetTask()
	{
		return this.completion.Task;
	}

	/// <summary>
	/// Takes one received part of the reply.
	/// </summary>
	/// <returns><see langword="true" /> if the reply is complete, otherwise <see langword="false" />.</returns>
	public bool Accept(ArraySegment<byte> segment)
	{
		if (this.completion.Task.IsCompleted)
		{
			return true;
		}
		try
		{
			if (this.context is MemorySegmentSink sink && !sink.WriteSegment(segment))
			{
				return false;
			}
			TResponseBody response = ((IExecutor<TResponseBody>)this.request).CreateTypedResponse(this.context);
			if (this.completion.TrySetResult(response))
			{
				this.cancellation.Dispose();
				this.onCompleted?.Invoke();
			}
		}
		catch (Exception ex)
		{
			this.Fail(ex);
		}
		return true;
	}

	/// <summary>
	/// Ends the request with an error.
	/// </summary>
	public void Fail(Exception error)
	{
		if (this.completion.TrySetException(error))
		{
			this.onFailed?.Invoke(error);
			this.onCompleted?.Invoke();
		}
	}
}
