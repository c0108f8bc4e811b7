/*
 * Configures TCP keep-alive and applies one Windows-only socket tuning call. On Windows below
 * version 10.0.15063, SetKeepAlive packs its settings into a 12-byte block for IOControl;
 * everywhere else it sets the standard keep-alive socket options one at a time. TuneTcpSocket
 * sends a fixed control code with the bytes of the integer 1 and ignores any failure.
 */
using System;
using System.Net.Sockets;
using System.Runtime.InteropServices;

internal static class SocketExtensions
{
    /// <summary>
    /// The four bytes of the integer 1 in machine byte order, passed as the input buffer of the
    /// control call in TuneTcpSocket.
    /// </summary>
    private static readonly byte[] ackFrequency = BitConverter.GetBytes(1);
    private static readonly Version keepAliveOptionsVersion = new Version(10, 0, 15063);

    public static void SetKeepAlive(this Socket socket, bool enabled, int? keepAliveTime, int? keepAliveInterval, int? retryCount)
    {
        ArgumentGuard.NotNull(socket, nameof(socket), false);

        if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows) && Environment.OSVersion.Version < SocketExtensions.keepAliveOptionsVersion) {
            var values = new byte[12];
            // Inputs are treated as seconds and converted to milliseconds. A null becomes 0, and a
            // value above 2147483 seconds throws OverflowException because of checked. retryCount
            // is not used on this path.
            var time = checked((keepAliveTime ?? 0) * 1000);
            var interval = checked((keepAliveInterval ?? 0) * 1000);

            values[0] = (byte) (enabled ? 1 : 0);

            // Each value is stored little-endian in bytes 4-7 and 8-11, with bytes 1-3 left zero.
            // For example, a time of 30 s gives 30000 = 0x7530, stored as 30 75 00 00.
            values[4] = (byte) time;
            values[5] = (byte) (time >> 8);
            values[6] = (byte) (time >> 16);
            values[7] = (byte) (time >> 24);

            values[8] = (byte) interval;
            values[9] = (byte) (interval >> 8);
            values[10] = (byte) (interval >> 16);
            values[11] = (byte) (interval >> 24);

            socket.IOControl(IOControlCode.KeepAliveValues, values, null);
        } else {
            socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.KeepAlive, enabled);
            // Only the values that were supplied are set, and they are passed unconverted, unlike
            // the millisecond block above.
            if (keepAliveTime != null) {
                socket.SetSocketOption(SocketOptionLevel.Tcp, SocketOptionName.TcpKeepAliveTime, keepAliveTime.Value);
            }

            if (keepAliveInterval != null) {
                socket.SetSocketOption(SocketOptionLevel.Tcp, SocketOptionName.TcpKeepAliveInterval, keepAliveInterval.Value);
            }

            if (retryCount != null) {
                socket.SetSocketOption(SocketOptionLevel.Tcp, SocketOptionName.TcpKeepAliveRetryCount, retryCount.Value);
            }
        }
    }

    public static void TuneTcpSocket(this Socket socket)
    {
        ArgumentGuard.NotNull(socket, nameof(socket), false);

        if (socket.ProtocolType == ProtocolType.Tcp && RuntimeInformation.IsOSPlatform(OSPlatform.Windows)) {
            try {
                // A SocketException from a system that rejects this control code is swallowed, so
                // the tuning is best effort.
                socket.IOControl(unchecked((int) 0x98000017), ackFrequency, Array.Empty<byte>());
            } catch (SocketException) {
            }
        }
    }
}
