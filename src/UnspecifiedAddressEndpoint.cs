/*
 * A PLC device endpoint without address details that reports its address family as Unspecified.
 */
using Simatic.Advanced;
using System.Net.Sockets;

internal sealed class UnspecifiedAddressEndpoint : PlcDeviceEndPoint
{
    public UnspecifiedAddressEndpoint()
    {
    }

    public override AddressFamily AddressFamily
    {
        get
        {
            return AddressFamily.Unspecified;
        }
    }
}
