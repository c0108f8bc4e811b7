using System.Diagnostics;

namespace Sinumerik.Advanced
{
    /// <summary>
    /// A data node that contains a value in the NC.
    /// </summary>
    public class NckValueNode : NckDataNode
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private NckType _type;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private INckValue _value;

        /// <summary>
        /// Initializes a new instance of the <see cref="NckValueNode"/> class.
        /// </summary>
        /// <param name="type">The NC type of the entity.</param>
        /// <param name="value">The corresponding NC value.</param>
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="type"/> is <see langword="null"/> -or-
        /// <paramref name="value"/> is <see langword="null"/>.
        /// </exception>
        public NckValueNode(NckType type, INckValue value)
        {
            ArgumentGuard.NotNull(type, "type", false);
            ArgumentGuard.NotNull(value, "value", false);

            // The node keeps its own type, which Type returns even if it differs from the wrapped
            // value's type.
            _type = type;
            _value = value;
        }

        /// <inheritdoc/>
        public override NckStatus Status => _value.Status;

        /// <inheritdoc/>
        public override NckType Type => _type;

        /// <inheritdoc/>
        public override object Value
        {
            // Reads and writes go straight to the wrapped value, so its validation and Changed
            // events apply.
            get => _value.Value;
            set => _value.Value = value;
        }

        /// <inheritdoc/>
        public override void BeginInit()
        {
            // Initialization is forwarded, so EndInit on the node applies the wrapped value's
            // pending assignment.
            _value.BeginInit();
        }

        /// <inheritdoc/>
        public override void EndInit()
        {
            _value.EndInit();
        }
    }
}
