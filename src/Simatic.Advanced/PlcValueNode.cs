using System.ComponentModel;
using System.Diagnostics;

namespace Simatic.Advanced
{
    /// <summary>
    /// Represents a data node that reads and writes the value of an <see cref="IPlcValue"/>.
    /// </summary>
    public class PlcValueNode : PlcDataNode
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly PlcType type;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly IPlcValue value;

        /// <summary>
        /// Initializes a new instance of the <see cref="PlcValueNode"/> class.
        /// </summary>
        /// <param name="type">The type (address) of the value.</param>
        /// <param name="value">The value object.</param>
        public PlcValueNode(PlcType type, IPlcValue value)
        {
            ArgumentGuard.NotNull(type, nameof(type), false);
            ArgumentGuard.NotNull(value, nameof(value), false);

            this.type = type;
            this.value = value;
        }

        /// <summary>Gets the status of the value object.</summary>
        public override PlcStatus Status => this.value.Status;

        /// <summary>Gets the type (address) of the value.</summary>
        public override PlcType Type => this.type;

        /// <summary>Gets or sets the value of the value object.</summary>
        public override object Value
        {
            get => this.value.Value;
            set => this.value.Value = value;
        }

        /// <summary>Begins the batch of the value object.</summary>
        public override void BeginInit()
        {
            ((ISupportInitialize)this.value).BeginInit();
        }

        /// <summary>Ends the batch of the value object.</summary>
        public override void EndInit()
        {
            ((ISupportInitialize)this.value).EndInit();
        }
    }
}
