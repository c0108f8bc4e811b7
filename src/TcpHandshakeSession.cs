/*
 * Listens on a TCP port and turns the first accepted connection whose handshake record matches the
 * expected segments into the framed stream for the transmitter. ConnectAsync accepts clients in a
 * loop and starts one concurrent HandshakeRunner per client, all sharing one SharedHandshakeState
 * guarded by syncRoot. The first runner to pass the checks stores its stream and client, then
 * cancels the shared token, which ends the accept loop. ConnectAsync then waits on a semaphore
 * until every pending runner has finished before returning the winner, while failed runners
 * dispose their streams and close their sockets.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;

internal sealed class TcpHandshakeSession : MessageTransmitter
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly int port;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly ReadOnlyMemory<byte>? expectedFirstSegment;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly ReadOnlyMemory<byte>? expectedSecondSegment;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private volatile SocketOptions socketOptions;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool handshakeCompleted;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private TcpClient client;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private StreamWrapper transportFactory;

	public TcpHandshakeSession(int port, ReadOnlyMemory<byte>? firstSegment = null, ReadOnlyMemory<byte>? secondSegment = null)
	{
		// Runs the frame check with the same 8192-byte limit that each accepted connection's
		// SessionStream uses.
		SessionStream.ValidateFrame(8192, new MemorySlicePair(firstSegment, secondSegment, 1, 8192), 1, out var size, out _, out _);
		this.port = port;
		expectedFirstSegment = firstSegment;
		expectedSecondSegment = secondSegment;
		this.SetTimeout(-1);
	}

	public SocketOptions GetSocketOptions()
	{
		return this.socketOptions;
	}

	public void SetSocketOptions(SocketOptions options)
	{
		this.socketOptions = options;
	}

	public StreamWrapper GetTransportFactory()
	{
		return this.transportFactory;
	}

	public void SetTransportFactory(StreamWrapper factory)
	{
		this.transportFactory = factory;
	}

	private protected override async ValueTask<FrameStreamBase> ConnectAsync(CancellationToken token)
	{
		// The linked source is cancelled either by the caller's token or by a winning runner, and
		// both stop the accept loop.
		SharedHandshakeState shared = new SharedHandshakeState { owner = this, syncRoot = new object(), cancellation = CancellationTokenSource.CreateLinkedTokenSource(token) };
		TcpListener listener = new TcpListener(IPAddress.Any, this.port);
		listener.Start();
		try
		{
			while (!shared.cancellation.IsCancellationRequested)
			{
				TcpClient accepted;
				try
				{
					accepted = await listener.AcceptTcpClientAsync(shared.cancellation.Token).ConfigureAwait(false);
				}
				catch (OperationCanceledException)
				{
					break;
				}
				lock (shared.syncRoot)
				{
					// Counted before the runner starts, so its decrement in the runner's finally
					// block can never run first.
					shared.pendingOperations++;
				}
				// Not awaited, so a slow client does not hold up accepting others.
				_ = new HandshakeRunner { acceptedClient = accepted, shared = shared }.RunHandshakeAsync();
			}
		}
		finally
		{
			listener.Stop();
		}
		SemaphoreSlim gate = null;
		lock (shared.syncRoot)
		{
			if (shared.pendingOperations > 0)
			{
				// Created under the lock that runners decrement in, so the last runner either sees
				// this gate and releases it, or has already finished and no wait is needed.
				gate = shared.gate = new SemaphoreSlim(0, 1);
			}
		}
		if (gate != null)
		{
			await gate.WaitAsync().ConfigureAwait(false);
		}
		// Disposed only once no runner is left that still reads the shared token.
		shared.cancellation.Dispose();
		// No winner means only the caller's cancellation stopped accepting; that token's exception
		// is thrown if it applies, otherwise a plain cancellation.
		if (shared.framedStream == null)
		{
			token.ThrowIfCancellationRequested();
			throw new OperationCanceledException();
		}
		// Kept so OnErrorAsync can close this connection later.
		this.client = shared.client;
		return shared.framedStream;
	}

	private protected override ValueTask OnErrorAsync(Exception error)
	{
		if (this.client != null)
		{
			if (error != null)
			{
				// On error the socket is closed with a zero timeout before disposal.
				this.client.Client.Close(0);
			}
			this.client.Dispose();
			this.client = null;
		}
		return default(ValueTask);
	}

	private protected override void OnStart()
	{
	}

	private sealed class SharedHandshakeState
	{
		public TcpHandshakeSession owner;

		public object syncRoot;

		public SessionStream framedStream;

		public MemorySlicePair handshake;

		public TcpClient client;

		public long pendingOperations;

		public SemaphoreSlim gate;

		public CancellationTokenSource cancellation;
	}

	private sealed class HandshakeRunner
	{
		public TcpClient acceptedClient;

		public SharedHandshakeState shared;

		internal async Task RunHandshakeAsync()
		{
			SessionStream stream = null;
			Stream rawStream = null;
			bool failed = false;
			try
			{
				try
				{
					// Options are read from the volatile field per connection, so a change applies
					// to clients accepted afterwards.
					SocketConfigurator.Configure(acceptedClient.Client, shared.owner.socketOptions);
					// The stream does not own the socket, which is why the failure path closes the
					// socket itself.
					rawStream = new NetworkStream(acceptedClient.Client, false);
					StreamWrapper factory = shared.owner.GetTransportFactory();
					if (factory != null)
					{
						// A null result from the factory keeps the raw network stream.
						Stream wrappedStream = await factory(rawStream, shared.cancellation.Token).ConfigureAwait(false);
						if (wrappedStream != null)
						{
							rawStream = wrappedStream;
						}
					}
					stream = new SessionStream(rawStream, 8192, false);
					MemorySlicePair handshake = await stream.ReadRecordAsync(shared.cancellation.Token).ConfigureAwait(false);
					ReadOnlyMemory<byte>? expected = shared.owner.expectedFirstSegment;
					// An expected segment requires the received one to exist and match; the
					// comparison time does not depend on where the bytes differ. A null
					// expectation accepts any value.
					if (expected.HasValue && (!handshake.FirstSegment().HasValue || !CryptographicOperations.FixedTimeEquals(handshake.FirstSegment().Value.Span, expected.Value.Span)))
					{
						throw new InvalidDataException(StringTable.GetString(-305629001));
					}
					expected = shared.owner.expectedSecondSegment;
					if (expected.HasValue && (!handshake.SecondSegment().HasValue || !CryptographicOperations.FixedTimeEquals(handshake.SecondSegment().Value.Span, expected.Value.Span)))
					{
						throw new InvalidDataException(StringTable.GetString(-305629001));
					}
					lock (shared.syncRoot)
					{
						// A later runner that also passes the checks lands on the failure path and
						// closes its connection.
						if (shared.framedStream != null)
						{
							throw new InvalidOperationException();
						}
						shared.framedStream = stream;
						shared.handshake = handshake;
						shared.client = acceptedClient;
					}
					// Stops the accept loop and cancels other runners' pending reads, so they fail
					// and clean up.
					shared.cancellation.Cancel();
				}
				catch (Exception ex) when (ExceptionExtensions.FailFastOnOutOfMemory(ex))
				{
					failed = true;
				}
				if (failed)
				{
					if (stream != null)
					{
						await stream.DisposeAsync().ConfigureAwait(false);
					}
					else if (rawStream != null)
					{
						await rawStream.DisposeAsync().ConfigureAwait(false);
					}
					acceptedClient.Client.Close(0);
					acceptedClient.Dispose();
				}
			}
			catch (Exception ex) when (ExceptionExtensions.FailFastOnOutOfMemory(ex))
			{
				// The runner is never awaited, so errors during cleanup are passed to
				// RethrowOnDedicatedThread.
				MessageTransmitter.RethrowOnDedicatedThread(ex);
			}
			finally
			{
				lock (shared.syncRoot)
				{
					// Runs for every runner, success or failure, balancing the increment in
					// ConnectAsync.
					shared.pendingOperations--;
					if (shared.pendingOperations == 0L && shared.gate != null)
					{
						shared.gate.Release();
					}
				}
			}
		}
	}
}
