using System;
using System.Collections.Generic;
using System.Net.Sockets;
using Sinumerik.Advanced;
using Xunit;

namespace Sinumerik.Advanced.Tests
{
    /// <summary>
    /// Tests of the NC connection layer that need no device: state rules, pooling, status codes
    /// and texts, and a connect to an address where nothing listens.
    /// </summary>
    [Collection(NckWireTests.PoolCollection)]
    public class NckConnectionTests
    {
        /// <summary>
        /// An address where nothing listens on the ISO-on-TCP port (the stand-in listens on 127.0.0.1).
        /// </summary>
        private const string NoListenerAddress = "127.0.0.3";

        private sealed class ProbeConnection : SinumerikDeviceConnection
        {
            public ProbeConnection(SinumerikDevice device)
                : base(device)
            {
            }

            public NckDeviceConnectionChannel CurrentChannel => this.Channel;
        }

        [Fact]
        public void DeviceFromAddressHostNameOrEndpoint()
        {
            var byAddress = new SinumerikDevice("127.0.0.1");
            Assert.IsType<IPDeviceEndpoint>(byAddress.Endpoint);
            Assert.Equal(SinumerikDeviceType.SolutionLine, byAddress.Type);

            var byHost = new SinumerikDevice("localhost", SinumerikDeviceType.PowerLine);
            Assert.IsType<DnsDeviceEndpoint>(byHost.Endpoint);
            Assert.Equal(SinumerikDeviceType.PowerLine, byHost.Type);

            var endpoint = new IPDeviceEndpoint("127.0.0.1");
            var byEndpoint = new SinumerikDevice(endpoint);
            Assert.Same(endpoint, byEndpoint.Endpoint);

            Assert.IsType<SinumerikDeviceConnection>(byEndpoint.CreateConnection());
        }

        [Fact]
        public void NewConnectionIsCreatedAndOpenRaisesOpeningAndOpened()
        {
            var device = new SinumerikDevice(NoListenerAddress);
            using NckDeviceConnection connection = device.CreateConnection();
            Assert.Equal(NckDeviceConnectionState.Created, connection.State);
            Assert.False(connection.IsConnected);

            var events = new List<string>();
            var changes = new List<(NckDeviceConnectionState, NckDeviceConnectionState)>();
            connection.Opening += (s, e) => events.Add("Opening");
            connection.Opened += (s, e) => events.Add("Opened");
            connection.StateChanged += (s, e) => changes.Add((e.OldState, e.NewState));

            connection.Open();

            Assert.Equal(NckDeviceConnectionState.Opened, connection.State);
            Assert.Equal(new[] { "Opening", "Opened" }, events);
            Assert.Equal(
                new[]
                {
                    (NckDeviceConnectionState.Created, NckDeviceConnectionState.Opening),
                    (NckDeviceConnectionState.Opening, NckDeviceConnectionState.Opened),
                },
                changes);
            Assert.Equal(NckStatusCode.NoError, connection.Status.Code);
        }

        [Fact]
        public void ConnectBeforeOpenIsRefused()
        {
            var device = new SinumerikDevice(NoListenerAddress);
            using NckDeviceConnection connection = device.CreateConnection();

            Assert.Throws<InvalidOperationException>(() => connection.Connect());
            Assert.Equal(NckDeviceConnectionState.Created, connection.State);
        }

        [Fact]
        public void ConnectWhereNothingListensEndsDisconnectedWithNckException()
        {
            var device = new SinumerikDevice(NoListenerAddress);
            using NckDeviceConnection connection = device.CreateConnection();
            connection.ConnectTimeout = 2000;

            var events = new List<string>();
            connection.Connecting += (s, e) => events.Add("Connecting");
            connection.Connected += (s, e) => events.Add("Connected");
            connection.Disconnected += (s, e) => events.Add("Disconnected");

            connection.Open();
            var exception = Assert.Throws<NckException>(() => connection.Connect());

            Assert.True(
                exception.Code == NckStatusCode.SocketError || exception.Code == NckStatusCode.Timeout,
                exception.ToString());
            if (exception.Code == NckStatusCode.SocketError)
            {
                Assert.Equal((int)SocketError.ConnectionRefused, exception.SocketCode);
            }

            Assert.Equal(NckDeviceConnectionState.Disconnected, connection.State);
            Assert.False(connection.IsConnected);
            Assert.Equal(new[] { "Connecting", "Disconnected" }, events);

            // After a failed connect the connection is opened again before the next attempt.
            connection.Open();
            Assert.Equal(NckDeviceConnectionState.Opened, connection.State);
        }

        [Fact]
        public void PoolSharesOneChannelBetweenConnectionsToTheSameDevice()
        {
            bool usePool = NckDeviceConnection.UsePool;
            var connections = new List<NckDeviceConnection>();
            try
            {
                NckDeviceConnection.UsePool = true;
                var first = new ProbeConnection(new SinumerikDevice(NoListenerAddress));
                var second = new ProbeConnection(new SinumerikDevice(NoListenerAddress));
                var other = new ProbeConnection(new SinumerikDevice("127.0.0.4"));
                connections.AddRange(new NckDeviceConnection[] { first, second, other });

                first.Open();
                second.Open();
                other.Open();

                Assert.NotNull(first.CurrentChannel);
                Assert.Same(first.CurrentChannel, second.CurrentChannel);
                Assert.NotSame(first.CurrentChannel, other.CurrentChannel);

                NckDeviceConnection.UsePool = false;
                var unpooled = new ProbeConnection(new SinumerikDevice(NoListenerAddress));
                connections.Add(unpooled);
                unpooled.Open();
                Assert.NotSame(first.CurrentChannel, unpooled.CurrentChannel);
            }
            finally
            {
                NckDeviceConnection.UsePool = usePool;
                NckDeviceConnection.ClearAllPools();
                connections.ForEach(connection => connection.Dispose());
            }
        }

        [Fact]
        public void StatusCodesAreTheS7ReturnCodesAndErrorClasses()
        {
            Assert.Equal(0x00, (int)NckStatusCode.NoError);
            Assert.Equal(0x01, (int)NckStatusCode.HardwareFault);
            Assert.Equal(0x03, (int)NckStatusCode.AccessDenied);
            Assert.Equal(0x05, (int)NckStatusCode.AddressOutOfRange);
            Assert.Equal(0x06, (int)NckStatusCode.DataTypeNotSupported);
            Assert.Equal(0x07, (int)NckStatusCode.DataTypeInconsistent);
            Assert.Equal(0x0A, (int)NckStatusCode.NoData);
            Assert.Equal(0x82, (int)NckStatusCode.BadRequest);
            Assert.Equal(0x84, (int)NckStatusCode.OperationFailed);
        }

        [Fact]
        public void StatusTextsDescribeTheCode()
        {
            Assert.Equal("The PLC denied the access.", NckStatus.GetText(NckStatusCode.AccessDenied));
            Assert.Equal("The PLC could not provide data.", NckStatus.GetText(NckStatusCode.NoData));
            Assert.Equal("A hardware fault occurred.", NckStatus.GetText(NckStatusCode.HardwareFault));
            Assert.Equal("The operation has timed out.", NckStatus.GetText(NckStatusCode.Timeout));
            Assert.Equal("A structural error occurred (0x0082).", NckStatus.GetText(NckStatusCode.BadRequest));
            Assert.StartsWith(
                "A socket error occurred (SocketError 10061: ",
                NckStatus.GetText(NckStatusCode.SocketError, (int)SocketError.ConnectionRefused));
        }

        [Fact]
        public void ExceptionCarriesCodeSocketCodeAndText()
        {
            var inner = new SocketException((int)SocketError.ConnectionRefused);
            var exception = new NckException(NckStatusCode.SocketError, (int)SocketError.ConnectionRefused, inner);

            Assert.Equal(NckStatusCode.SocketError, exception.Code);
            Assert.Equal((int)SocketError.ConnectionRefused, exception.SocketCode);
            Assert.Same(inner, exception.InnerException);
            Assert.Equal(NckStatus.GetText(NckStatusCode.SocketError, (int)SocketError.ConnectionRefused), exception.Message);

            var plain = new NckException(NckStatusCode.AccessDenied);
            Assert.Equal(0, plain.SocketCode);
            Assert.Equal("The PLC denied the access.", plain.Message);
        }

        [Fact]
        public void NcuExceptionWrapsNckException()
        {
            var exception = new NcuException(NckStatusCode.Timeout);
            Assert.IsType<NckException>(exception.InnerException);
            Assert.Equal("Sinumerik Operate: NCU-related error. The operation has timed out.", exception.Message);
        }
    }
}
