using System;
using System.Diagnostics;

namespace Sinumerik.Advanced
{
    /// <summary>
    /// Represents the data node a <see cref="SinumerikDeviceConnection"/> reads and writes: an
    /// in-line value of an NC type, as <see cref="NckTypeNode"/> holds it.
    /// </summary>
    internal sealed class SinumerikDataNode : NckTypeNode
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SinumerikDataNode"/> class to the specified NC type.
        /// </summary>
        /// <param name="type">The NC type of the node.</param>
        public SinumerikDataNode(NckType type)
            : base(type)
        {
        }
    }
}
