using System.Collections.ObjectModel;

namespace Simatic.Advanced
{
    /// <summary>
    /// Provides a list of devices.
    /// </summary>
    public class PlcDeviceCollection : Collection<IPlcDevice>
    {
    }
}
