using System.Net.Sockets;

/// <summary>
/// Sets the socket options of a new connection.
/// </summary>
internal static class SocketConfigurator
{
	/// <summary>
	/// Sets the options on the socket: no Nagle delay always (S7 telegrams are small request/reply pairs),
	/// keep-alive when asked for.
	/// </summary>
	public static void Configure(Socket socket, SocketOptions options)
	{
		socket.NoDelay = true;
		if ((options & SocketOptions.KeepAlive) != 0)
		{
			socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.KeepAlive, true);
		}
	}
}
