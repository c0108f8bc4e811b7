using System;

namespace Simatic.Advanced
{
    /// <summary>
    /// Represents the identification of a PLC device.
    /// </summary>
    public interface IPlcDeviceInfo
    {
        /// <summary>Gets the copyright entry.</summary>
        string Copyright { get; }

        /// <summary>Gets the device the information belongs to.</summary>
        IPlcDevice Device { get; }

        /// <summary>Gets the location designation.</summary>
        string Location { get; }

        /// <summary>Gets the serial number of the memory card.</summary>
        string MemoryCardSerial { get; }

        /// <summary>Gets the module name.</summary>
        string ModuleName { get; }

        /// <summary>Gets the serial number of the module.</summary>
        string ModuleSerial { get; }

        /// <summary>Gets the module type name.</summary>
        string ModuleType { get; }

        /// <summary>Gets the name of the PLC.</summary>
        string Name { get; }

        /// <summary>Gets the plant identification.</summary>
        string PlantId { get; }

        /// <summary>Gets the time of the PLC clock.</summary>
        DateTime? Time { get; }
    }
}
