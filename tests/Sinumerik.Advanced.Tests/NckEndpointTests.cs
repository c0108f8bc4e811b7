using System;
using Sinumerik.Advanced;
using Xunit;

namespace Sinumerik.Advanced.Tests
{
    public class NckEndpointTests
    {
        [Fact]
        public void NckMpiAddressDefaultsTo13AndRefusesValuesPast126()
        {
            var endpoint = new IPDeviceEndpoint("127.0.0.1");
            Assert.Equal(13, endpoint.NckMpiAddress);
            Assert.False(endpoint.IsCustomNckMpiAddress);

            endpoint.NckMpiAddress = 126;
            Assert.True(endpoint.IsCustomNckMpiAddress);
            Assert.Throws<ArgumentOutOfRangeException>(() => endpoint.NckMpiAddress = 127);
            Assert.Equal(126, endpoint.NckMpiAddress);
        }
    }
}
