using System;
using System.Diagnostics;

namespace Simatic.Advanced
{
    /// <summary>
    /// Indicates a member of a PLC structure or PLC program.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field,
        AllowMultiple = false)]
    public class PlcMemberAttribute : Attribute
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PlcAddress address;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool canRead;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool canWrite;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int length;

        /// <summary>
        /// Initializes a new instance of the <see cref="PlcMemberAttribute"/> class with the specified address.
        /// </summary>
        /// <param name="address">Address that refers to the PLC structure member or PLC program member. A valid
        /// string parsible by <see cref="Advanced.PlcAddress.Parse(string)"/> method.</param>
        /// <exception cref="ArgumentException"><paramref name="address"/> is an empty string.</exception>
        /// <exception cref="FormatException"><paramref name="address"/> is not a valid address string.</exception>
        public PlcMemberAttribute(string address) : this(PlcAddress.Parse(address))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlcMemberAttribute"/> class with the specified address.
        /// </summary>
        /// <param name="address">Address that refers to the PLC structure member or PLC program member.</param>
        /// <exception cref="ArgumentNullException"><paramref name="address"/> is <c>null</c>.</exception>
        public PlcMemberAttribute(PlcAddress address) : this()
        {
            // Runs after the private constructor has set the defaults, so the address is the only
            // field this overload changes.
            ArgumentGuard.NotNull(address, nameof(address), false);
            this.address = address;
        }

        /// <summary>
        /// Holds the shared defaults. Every public constructor chains here first.
        /// </summary>
        private PlcMemberAttribute()
        {
            // Members can be read and written unless a caller sets CanRead or CanWrite to false.
            this.canRead = true;
            this.canWrite = true;
            // A value of -1, like zero or any other negative value, means the length is taken from
            // the read data instead of being fixed.
            this.length = -1;
        }

        /// <summary>
        /// Gets the address that refers to the PLC structure member or PLC program member.
        /// </summary>
        /// <value>Absolute address.</value>
        public PlcAddress Address { get { return address; } }

        /// <summary>
        /// Gets or sets a value indicating whether the member can be read from the PLC device.
        /// </summary>
        /// <value>The default value is <c>true</c>.</value>
        public bool CanRead { get { return canRead; } set { this.canRead = value; } }

        /// <summary>
        /// Gets or sets a value indicating whether the member can be written into the PLC device.
        /// </summary>
        /// <value>The default value is <c>true</c>.</value>
        public bool CanWrite { get { return canWrite; } set { this.canWrite = value; } }

        /// <summary>
        /// Gets or sets the length of the member if it's a character array element type with a variable length or
        /// a string element with a fixed length.
        /// </summary>
        /// <value>If the serialized data will be captured from a read operation, this property is set to zero or
        /// negative value; otherwise, the value of this read/write property indicates the length of the member. The
        /// default value of this property is -1.</value>
        public int Length { get { return length; } set { this.length = value; } }
    }
}
