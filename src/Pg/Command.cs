using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

/// <summary>
/// Sends request telegrams over a <see cref="MessageTransmitter" /> and pairs each reply with its
/// request by the reference of the S7 header.
/// </summary>
internal sealed class Command : IDisposable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly MessageTransmitter transmitter;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly object syncRoot = new object();

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly Dictionary<ushort, (Func<ArraySegment<byte>, bool> Accept, Action<Exception> Fail)> pending = new Dictionary<ushort, (Func<ArraySegment<byte>, bool>, Action<Exception>)>();

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ushort lastId;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly int timeout = 10000;

	/// <summary>
	/// Initializes a new instance of the <see cref="Command" /> class on the given transmitter.
	/// </summary>
	public Command(MessageTransmitter transmitter)
	{
		this.transmitter = transmitter ?? throw new ArgumentNullException(nameof(transmitter));
		this.transmitter.MessageReceived += this.OnMessageReceived;
		this.transmitter.Faulted += this.OnFaulted;
	}

	/// <summary>
	/// Sends the request and returns the task that ends with its reply.
	/// </summary>
	public Task<TResponse> SendAsync<TRequest, TResponse>(TRequest request, ConfigContext context, Action<Exception> exceptionHandler, CancellationToken cancellationToken)
		where TRequest : IExecutor<TResponse>, IOperation
		where TResponse : IResponse
	{
		if (request == null)
		{
			throw new ArgumentNullException(nameof(request));
		}
		context ??= request.CreateRequest();
		ushort id;
		lock (this.syncRoot)
		{
			do
			{
				this.lastId = (ushort)(this.lastId == ushort.MaxValue ? 1 : this.lastId + 1);
			}
			while (this.pending.ContainsKey(this.lastId));
			id = this.lastId;
		}
		if (request is ITelegram telegram)
		{
			telegram.GetHeader().SetIdentifier(id);
		}
		byte[] bytes;
		using (MemoryStream stream = new MemoryStream())
		{
			((IStreamSerializable)request).WriteTo(stream);
			bytes = stream.ToArray();
		}
		var operation = new CancellableOperation<TRequest, TResponse>(id, request, context, this.timeout, cancellationToken,
			() => this.Remove(id), exceptionHandler);
		lock (this.syncRoot)
		{
			this.pending[id] = (operation.Accept, operation.Fail);
		}
		if (!this.transmitter.IsReceiving())
		{
			this.transmitter.StartReceiving();
		}
		this.transmitter.Enqueue(bytes, error =>
		{
			if (error != null)
			{
				operation.Fail(error);
			}
		});
		return operation.GetTask();
	}

	/// <summary>
	/// Fails all requests still waiting and detaches from the transmitter.
	/// </summary>
	public void Dispose()
	{
		this.transmitter.MessageReceived -= this.OnMessageReceived;
		this.transmitter.Faulted -= this.OnFaulted;
		this.OnFaulted(new ObjectDisposedException(nameof(Command)));
	}

	private void Remove(ushort id)
	{
		lock (this.syncRoot)
		{
			this.pending.Remove(id);
		}
	}

	private void OnMessageReceived(byte[] message)
	{
		if (message == null || message.Length < 10 || message[0] != HeaderSection.ProtocolId)
		{
			return;
		}
		ushort id = BigEndianCodec.ReadUInt16(message, 4);
		(Func<ArraySegment<byte>, bool> Accept, Action<Exception> Fail) entry;
		lock (this.syncRoot)
		{
			if (!this.pending.TryGetValue(id, out entry))
			{
				return;
			}
		}
		entry.Accept(new ArraySegment<byte>(message));
	}

	private void OnFaulted(Exception error)
	{
		List<Action<Exception>> failures = new List<Action<Exception>>();
		lock (this.syncRoot)
		{
			foreach (var entry in this.pending.Values)
			{
				failures.Add(entry.Fail);
			}
			this.pending.Clear();
		}
		foreach (Action<Exception> fail in failures)
		{
			fail(error);
		}
	}
}
