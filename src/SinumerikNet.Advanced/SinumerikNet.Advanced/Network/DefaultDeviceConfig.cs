/*
 * Preset extended record whose constructor fixes the header kind and mode to constant values.
 */
using System.Net.Sockets;



using System.Net.Security;

using System.Security.Cryptography.X509Certificates;

internal sealed class DefaultDeviceConfig : ExtendedRecord
{
    public DefaultDeviceConfig()
    {
        ((FrameHeader)this).Kind((ConfigItemKind)0x12);
        ((FrameHeader)this).Mode((ConfigFlag)0x08);
    }
}
