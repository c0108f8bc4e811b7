/*
 * Models the PLC area as a fixed set of three modules: data block, input and output. Each module
 * is created once in the constructor with this area as its parent and is held for the area's
 * lifetime. The area always reports big-endian byte order, and Modules enumerates the three
 * modules in a fixed order.
 */
using System.Collections.Generic;

namespace Sinumerik.Advanced
{
    /// <summary>
    /// Represents the programmable logic controller (PLC) area of a NCU.
    /// </summary>
    public class NckPlcArea : NckArea
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly NckModule dataBlock;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly NckModule input;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly NckModule output;

        /// <summary>
        /// The constructor is internal, so instances can only be created inside this assembly.
        /// </summary>
        internal NckPlcArea()
            : base(byte.MaxValue, StringTable.GetString(-305645179), ' ', StringTable.GetString(-305645165))
        {
            // Each module receives this area as its parent and 0 as its second argument.
            input = new NckModule(this, 0, StringTable.GetString(-305645096));
            output = new NckModule(this, 0, StringTable.GetString(-305645100));
            dataBlock = new NckModule(this, 0, StringTable.GetString(-305646041));
        }

        /// <summary>
        /// Gets the data block module.
        /// </summary>
        public NckModule DataBlock
        {
            get { return dataBlock; }
        }

        /// <inheritdoc/>
        public override NckTypeEndianness Endianess
        {
            // This is a constant, independent of any connection or module.
            get { return NckTypeEndianness.BigEndian; }
        }

        /// <summary>
        /// Gets the input module.
        /// </summary>
        public NckModule Input
        {
            get { return input; }
        }

        /// <summary>
        /// Gets the output module.
        /// </summary>
        public NckModule Output
        {
            get { return output; }
        }

        /// <inheritdoc/>
        public override IEnumerable<NckModule> Modules()
        {
            // The iterator runs lazily and yields the same three instances on every enumeration,
            // in the order DataBlock, Input, Output.
            yield return DataBlock;
            yield return Input;
            yield return Output;
        }
    }
}
