using System;
using System.Buffers;
using System.Diagnostics;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;

/// <summary>
/// Sends and receives whole messages over an ISO-on-TCP connection (a <see cref="FrameStreamBase" />).
/// Subclasses make the connection (<see cref="TcpConnector" /> as client, <see cref="TcpHandshakeSession" /> as server).
/// </summary>
internal abstract class MessageTransmitter : IAsyncDisposable, IDisposable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly SemaphoreSlim writeGate = new SemaphoreSlim(1, 1);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private FrameStreamBase stream;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private CancellationTokenSource receiveCancellation;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Task receiveLoop;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int timeout = -1;

	/// <summary>
	/// Occurs when a whole message was received (while the receive loop runs).
	/// </summary>
	public event Action<byte[]> MessageReceived;

	/// <summary>
	/// Occurs when the connection failed or was closed by the other side.
	/// </summary>
	public event Action<Exception> Faulted;

	/// <summary>
	/// Sets the time in milliseconds that one send or receive may take (-1: no end).
	/// </summary>
	public void SetTimeout(int value)
	{
		if (value < -1)
		{
			throw new ArgumentOutOfRangeException(nameof(value));
		}
		this.timeout = value;
	}

	/// <summary>
	/// Gets a value indicating whether a connection is open.
	/// </summary>
	public bool IsOpen()
	{
		return this.stream != null;
	}

	/// <summary>
	/// Gets a value indicating whether the receive loop runs.
	/// </summary>
	public bool IsReceiving()
	{
		return this.receiveLoop != null;
	}

	/// <summary>
	/// Makes the connection (TCP and ISO connect).
	/// </summary>
	public async Task OpenAsync(CancellationToken cancellationToken)
	{
		if (this.stream != null)
		{
			throw new InvalidOperationException();
		}
		this.OnStart();
		using (CancellationTokenSource cts = this.CreateTimeoutSource(cancellationToken))
		{
			FrameStreamBase framed;
			try
			{
				framed = await this.ConnectAsync(cts.Token).ConfigureAwait(false);
			}
			catch (Exception ex)
			{
				await this.OnErrorAsync(ex).ConfigureAwait(false);
				throw;
			}
			if (framed == null)
			{
				throw new IOException();
			}
			this.stream = framed;
		}
	}

	/// <summary>
	/// Starts a loop that raises <see cref="MessageReceived" /> for each message received.
	/// </summary>
	public void StartReceiving()
	{
		if (this.stream == null || this.receiveLoop != null)
		{
			throw new InvalidOperationException();
		}
		this.receiveCancellation = new CancellationTokenSource();
		CancellationToken token = this.receiveCancellation.Token;
		this.receiveLoop = Task.Run(async () =>
		{
			try
			{
				while (!token.IsCancellationRequested)
				{
					byte[] message = await this.ReceiveCoreAsync(token).ConfigureAwait(false);
					if (message == null)
					{
						this.Faulted?.Invoke(new EndOfStreamException());
						return;
					}
					this.MessageReceived?.Invoke(message);
				}
			}
			catch (Exception ex) when (!token.IsCancellationRequested)
			{
				this.Faulted?.Invoke(ex);
			}
			catch (OperationCanceledException)
			{
			}
		});
	}

	/// <summary>
	/// Sends one message; it is split into frames as the negotiated TPDU size needs.
	/// </summary>
	public async Task SendAsync(ReadOnlyMemory<byte> message, CancellationToken cancellationToken)
	{
		FrameStreamBase framed = this.stream ?? throw new InvalidOperationException();
		using (CancellationTokenSource cts = this.CreateTimeoutSource(cancellationToken))
		{
			await this.writeGate.WaitAsync(cts.Token).ConfigureAwait(false);
			try
			{
				await framed.WriteFrame(message, true, cts.Token).ConfigureAwait(false);
			}
			finally
			{
				this.writeGate.Release();
			}
		}
	}

	/// <summary>
	/// Queues one message for sending; <paramref name="onCompleted" /> gets <see langword="null" /> or the error.
	/// </summary>
	public void Enqueue(byte[] message, Action<Exception> onCompleted)
	{
		Task task = this.SendAsync(message, CancellationToken.None);
		task.ContinueWith(t => onCompleted?.Invoke(t.IsCanceled ? new OperationCanceledException() : t.Exception?.GetBaseException()), TaskScheduler.Default);
	}

	/// <summary>
	/// Receives one whole message (the frames up to the one marked as last), or <see langword="null" /> when the connection was closed.
	/// </summary>
	public async Task<byte[]> ReceiveAsync(CancellationToken cancellationToken)
	{
		if (this.receiveLoop != null)
		{
			throw new InvalidOperationException();
		}
		using (CancellationTokenSource cts = this.CreateTimeoutSource(cancellationToken))
		{
			return await this.ReceiveCoreAsync(cts.Token).ConfigureAwait(false);
		}
	}

	/// <summary>
	/// Closes the connection.
	/// </summary>
	public async ValueTask CloseAsync()
	{
		this.receiveCancellation?.Cancel();
		FrameStreamBase framed = this.stream;
		this.stream = null;
		if (framed != null)
		{
			await framed.DisposeAsync().ConfigureAwait(false);
		}
		if (this.receiveLoop != null)
		{
			try
			{
				await this.receiveLoop.ConfigureAwait(false);
			}
			catch (Exception)
			{
			}
			this.receiveLoop = null;
		}
		this.receiveCancellation?.Dispose();
		this.receiveCancellation = null;
		await this.OnErrorAsync(null).ConfigureAwait(false);
	}

	/// <summary>
	/// Closes the connection.
	/// </summary>
	public ValueTask DisposeAsync()
	{
		return this.CloseAsync();
	}

	/// <summary>
	/// Closes the connection.
	/// </summary>
	public void Dispose()
	{
		this.CloseAsync().AsTask().GetAwaiter().GetResult();
	}

	/// <summary>
	/// Throws the exception on a thread of its own, so that an error that must not be swallowed ends the process.
	/// </summary>
	public static void RethrowOnDedicatedThread(Exception exception)
	{
		ExceptionDispatchInfo info = ExceptionDispatchInfo.Capture(exception);
		Thread thread = new Thread(() => info.Throw());
		thread.IsBackground = true;
		thread.Start();
	}

	/// <summary>
	/// Makes the connection and returns its framed stream.
	/// </summary>
	private protected abstract ValueTask<FrameStreamBase> ConnectAsync(CancellationToken token);

	/// <summary>
	/// Releases the connection after an error (or, with <see langword="null" />, after closing).
	/// </summary>
	private protected virtual ValueTask OnErrorAsync(Exception error)
	{
		return default;
	}

	/// <summary>
	/// Called before a connection is made.
	/// </summary>
	private protected virtual void OnStart()
	{
	}

	private CancellationTokenSource CreateTimeoutSource(CancellationToken cancellationToken)
	{
		CancellationTokenSource cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
		if (this.timeout >= 0)
		{
			cts.CancelAfter(this.timeout);
		}
		return cts;
	}

	private async Task<byte[]> ReceiveCoreAsync(CancellationToken cancellationToken)
	{
		FrameStreamBase framed = this.stream ?? throw new InvalidOperationException();
		byte[] buffer = ArrayPool<byte>.Shared.Rent(framed.GetBufferSize());
		try
		{
			using (MemoryStream message = new MemoryStream())
			{
				while (true)
				{
					OperandSpec part = await framed.ReadFrame(buffer, cancellationToken).ConfigureAwait(false);
					if (part.Area() == MemoryArea.Close)
					{
						return message.Length > 0 ? message.ToArray() : null;
					}
					message.Write(buffer, 0, part.Offset());
					if (part.AllowAnyOffset())
					{
						return message.ToArray();
					}
				}
			}
		}
		finally
		{
			ArrayPool<byte>.Shared.Return(buffer);
		}
	}
}
