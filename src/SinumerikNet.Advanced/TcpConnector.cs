/*
 * Opens TCP connections to an IP or DNS endpoint for the base transmitter. Each connection gets
 * the configured socket options and an optional stream wrapper, is framed with an 8192 size, and
 * sends an initial request carrying the source and destination. OnStart resets the attempt flags,
 * and ConnectAsync uses them to skip the delay on the first attempt and to give up after a success
 * when reconnecting is off. OnErrorAsync releases the current client.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

internal sealed class TcpConnector
   : MessageTransmitter
{
   private readonly EndPoint _endPoint;
   private readonly ReadOnlyMemory<byte>? _source;
   private readonly ReadOnlyMemory<byte>? _destination;
   /// <summary>
   /// Volatile, so values changed through the setters are read fresh by ConnectAsync.
   /// </summary>
   private volatile bool _autoReconnect;
   private volatile int _repeatInterval;
   private volatile SocketOptions _socketOptions;
   private TcpClient? _client;
   /// <summary>
   /// True once any attempt has begun since OnStart.
   /// </summary>
   private bool _firstLoop;
   /// <summary>
   /// True once a connection has fully succeeded since OnStart.
   /// </summary>
   private bool _authInitiallyCalled;
   private StreamWrapper? _streamWrapper;

   public TcpConnector(
      IPAddress address, int port, 
      ReadOnlyMemory<byte>? source = null, ReadOnlyMemory<byte>? destination = null )
      : this( new IPEndPoint( address, port ), source, destination )
   {
   }
   public TcpConnector(
      string host, int port, 
      ReadOnlyMemory<byte>? source = null, ReadOnlyMemory<byte>? destination = null )
      : this( new DnsEndPoint( host, port ), source, destination )
   {
   }
   public TcpConnector(
      DnsEndPoint endPoint, 
      ReadOnlyMemory<byte>? source = null, ReadOnlyMemory<byte>? destination = null )
      : this( (EndPoint) endPoint, source, destination )
   {
   }
   public TcpConnector(
      IPEndPoint endPoint, 
      ReadOnlyMemory<byte>? source = null, ReadOnlyMemory<byte>? destination = null )
      : this( (EndPoint) endPoint, source, destination )
   {
   }
   private TcpConnector(
      EndPoint endPoint,
      ReadOnlyMemory<byte>? source = null, ReadOnlyMemory<byte>? destination = null )
   {
      ArgumentNullException.ThrowIfNull( endPoint, nameof(endPoint) );
      // Checks source and destination here, with the same 8192 and 1 used in ConnectAsync, so bad
      // values fail at construction rather than at the first connect.
      FramedStream.ValidateAndMeasure( 8192, source, destination, 1, out _, out _ );
      this._endPoint = endPoint;
      this._source = source;
      this._destination = destination;
      this._autoReconnect = true;
      this._repeatInterval = 1000;
   }
   public bool Start() => this._autoReconnect;
   public void SetRunning( bool value ) => this._autoReconnect = value;
   public int Flush() => this._repeatInterval;
   public void SetMaxPayloadSize( int value )
   {
      // Rejects negatives, so the delay in ConnectAsync is always zero or more milliseconds.
      if( value < 0 )
         throw new ArgumentOutOfRangeException( nameof(value) );
      this._repeatInterval = value;
   }
   public SocketOptions GetSocketOptions() => this._socketOptions;
   public void SetSocketOptions( SocketOptions value ) => this._socketOptions = value;
   public StreamWrapper? GetMaxPayloadSize() => this._streamWrapper;
   public void SetStreamWrapper( StreamWrapper? value ) => this._streamWrapper = value;

   private protected override async ValueTask<FrameStreamBase> ConnectAsync( CancellationToken token )
   {
      TcpClient client;
      // The first call after OnStart connects at once. Later calls return null if a connection
      // already succeeded and reconnecting is off. Otherwise they wait the interval, 1000 ms by
      // default, before retrying. Before any success, failures are always retried.
      if( this._firstLoop )
      {
         if( this._authInitiallyCalled && !this._autoReconnect )
            return null!;
         await Task.Delay( this._repeatInterval, token ).ConfigureAwait( false );
      }
      // Set before connecting, so a failed attempt still makes the next call wait.
      this._firstLoop = true;
      if( this._endPoint is IPEndPoint ipe )
      {
         // Uses the endpoint's address family, so IPv6 addresses get an IPv6 socket.
         client = new TcpClient( ipe.AddressFamily );
         try
         {
            await client.ConnectAsync( ipe.Address, ipe.Port, token ).ConfigureAwait( false );
         }
         catch
         {
            client.Dispose();
            throw;
         }
      }
      else if( this._endPoint is DnsEndPoint dnse )
      {
         client = new TcpClient();
         try
         {
            await client.ConnectAsync( dnse.Host, dnse.Port, token ).ConfigureAwait( false );
         }
         catch
         {
            client.Dispose();
            throw;
         }
      }
      else
      {
         // Unreachable through the public constructors, which pass only IPEndPoint or DnsEndPoint.
         throw new InvalidOperationException();
      }
      Stream? stream = null;
      FramedStream? framed = null;
      try
      {
         SocketConfigurator.Configure( client.Client, this._socketOptions ); // configure socket options
         // get the network stream
         stream =
            new NetworkStream( client.Client, false );
         var wrapper = this._streamWrapper;
         if( wrapper != null )
         {
            var wrapped = await wrapper( stream, token ).ConfigureAwait( false );
            // A null result from the wrapper keeps the plain network stream.
            if( wrapped != null )
               stream = wrapped;
         }
         framed = new FramedStream( stream, 8192, false );
         await framed.SendRequestAsync( this._source, this._destination, 1, token ).ConfigureAwait( false );
      }
      catch
      {
         // Releases whatever was built, in reverse order, then closes the socket with a zero
         // timeout and rethrows.
         if( framed != null )
            await framed.DisposeAsync().ConfigureAwait( false );
         if( stream != null )
            await stream.DisposeAsync().ConfigureAwait( false );
         client.Client.Close( 0 );
         client.Dispose();
         throw;
      }
      // Stored only after the request is sent, so OnErrorAsync sees only completed connections.
      this._client = client;
      this._authInitiallyCalled = true;
      return framed;
   }

   private protected override ValueTask OnErrorAsync( Exception? e )
   {
      // With an exception, the socket is closed with a zero timeout before disposal. Clearing the
      // field makes repeated calls do nothing.
      if( this._client != null )
      {
         if( e != null )
         {
            this._client.Client.Close( 0 );
         }
         this._client.Dispose();
         this._client = null;
      }
      return default;
   }

   private protected override void OnStart()
   {
      this._firstLoop = false;
      this._authInitiallyCalled = false;
   }
}
