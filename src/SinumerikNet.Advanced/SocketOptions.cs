using System;

/// <summary>
/// The socket options set on a new connection.
/// </summary>
[Flags]
internal enum SocketOptions
{
	/// <summary>The defaults of the system.</summary>
	None = 0,

	/// <summary>Send small packets at once (no Nagle delay).</summary>
	NoDelay = 1,

	/// <summary>Send TCP keep-alive probes.</summary>
	KeepAlive = 2
}
