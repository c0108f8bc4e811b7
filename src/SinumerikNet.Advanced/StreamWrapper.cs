using System.IO;
using System.Threading;
using System.Threading.Tasks;

/// <summary>
/// Wraps the network stream of a new connection (for example in a TLS stream); returns <see langword="null" /> to keep it.
/// </summary>
internal delegate ValueTask<Stream> StreamWrapper(Stream stream, CancellationToken cancellationToken);
