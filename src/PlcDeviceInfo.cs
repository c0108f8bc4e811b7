/*
 * Describes a device with optional text fields and an optional time, linked to a device fixed in
 * the constructor. Each string setter stores the value as returned by StringExtensions.TrimOrNull.
 * Each Has property is only a null test on the stored field, so it reflects the value after that
 * step, not the raw input. ToString shows the name when one is set.
 */
namespace Simatic.Advanced
{
    using System;
    using System.Diagnostics;

    public class PlcDeviceInfo : IPlcDeviceInfo
    {
        #region Private fields

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string copyright;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IPlcDevice device;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string location;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string memoryCardSerial;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string moduleName;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string moduleSerial;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string moduleType;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string name;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string plantId;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime? time;

        #endregion

        #region Public constructors

        public PlcDeviceInfo(IPlcDevice device)
        {
            // A device is required; there is no way to change it later.
            ArgumentGuard.NotNull(device, nameof(device), false);

            this.device = device;
        }

        #endregion

        #region Public properties

        public string Copyright
        {
            get { return copyright; }

            set { copyright = StringExtensions.TrimOrNull(value); }
        }

        public IPlcDevice Device
        {
            get { return device; }
        }

        /// <summary>
        /// This and the other Has properties test the stored field, so they always agree with what
        /// the matching getter returns.
        /// </summary>
        public bool HasCopyright
        {
            get { return copyright != null; }
        }

        public bool HasLocation
        {
            get { return location != null; }
        }

        public bool HasMemoryCardSerial
        {
            get { return memoryCardSerial != null; }
        }

        public bool HasModuleName
        {
            get { return moduleName != null; }
        }

        public bool HasModuleSerial
        {
            get { return moduleSerial != null; }
        }

        public bool HasModuleType
        {
            get { return moduleType != null; }
        }

        public bool HasName
        {
            get { return name != null; }
        }

        public bool HasPlantId
        {
            get { return plantId != null; }
        }

        public bool HasTime
        {
            get { return time.HasValue; }
        }

        public string Location
        {
            get { return location; }

            set { location = StringExtensions.TrimOrNull(value); }
        }

        public string MemoryCardSerial
        {
            get { return memoryCardSerial; }

            set { memoryCardSerial = StringExtensions.TrimOrNull(value); }
        }

        public string ModuleName
        {
            get { return moduleName; }

            set { moduleName = StringExtensions.TrimOrNull(value); }
        }

        public string ModuleSerial
        {
            get { return moduleSerial; }

            set { moduleSerial = StringExtensions.TrimOrNull(value); }
        }

        public string ModuleType
        {
            get { return moduleType; }

            set { moduleType = StringExtensions.TrimOrNull(value); }
        }

        public string Name
        {
            get { return name; }

            set { name = StringExtensions.TrimOrNull(value); }
        }

        public string PlantId
        {
            get { return plantId; }

            set { plantId = StringExtensions.TrimOrNull(value); }
        }

        public DateTime? Time
        {
            get { return time; }

            // DateTime.MinValue counts as no time. Setting it stores null, so HasTime becomes
            // false and Time returns null. Any other date is kept unchanged.
            set { time = (value == null || value == DateTime.MinValue) ? null : value; }
        }

        #endregion

        #region Public methods

        public override string ToString()
        {
            if (HasName)
            {
                return name;
            }
            else
            {
                // Without a name this falls back to object's default text, the type's full name.
                return base.ToString();
            }
        }

        #endregion
    }
}
