using System;
using System.Diagnostics;

namespace Sinumerik.Advanced
{
    /// <summary>Represents a type node in the typed data tree.</summary>
    /// <remarks>An NckData object represents a typed data tree which can be connection objects (non-terminal nodes), typed value objects, or in-line value objects (terminal nodes).</remarks>
    public class NckTypeNode : NckDataNode
    {
        /// <summary>
        /// The node's type, fixed at construction and never null.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly NckType a;
        /// <summary>
        /// Holds the in-line value. The setter makes no check against the type.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private object b;

        /// <summary>Initializes a new instance of the Sinumerik.Advanced.NckTypeNode class to the specified NC type.</summary>
        /// <param name="type">The NC type of the terminal type node whch is an in-line value object.</param>
        /// <exception cref="T:System.ArgumentNullException">type cannot be null.</exception>
        /// <seealso cref="P:Sinumerik.Advanced.NckType.DefaultValue"/>
        public NckTypeNode(NckType type) 
        {
            Guard.AgainstNullArgument(type, nameof(type));
            this.a = type;
            // A new node starts from the type's default, such as zero for numbers or an array of
            // Length elements.
            Value = type.DefaultValue;
        }

        /// <summary>Gets the NC type of the terminal type node which is an in-line value object.</summary>
        /// <value>The NC type of the terminal type node which is an in-line value object, can not be null.</value>
        public override NckType Type
        {
            get { return this.a; }
        }

        /// <summary>Gets or sets the value of the in-line value object.</summary>
        /// <value>The value of the in-line value object.</value>
        public override object Value
        {
            get { return this.b; }
            set { this.b = value; }
        }
    }
}
