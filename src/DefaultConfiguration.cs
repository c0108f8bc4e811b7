/*
 * Creates a fixed extended record, setting its header kind, mode and length once at construction.
 */
using System;
namespace SinumerikNet.Advanced
{
    internal sealed class DefaultConfiguration : ExtendedRecord
    {
        public DefaultConfiguration()
        {
            ((FrameHeader)this).Kind((ConfigItemKind)17);
            ((FrameHeader)this).Mode((ConfigFlag)4);
            ((FrameHeader)this).Length(8);
        }
    }
}
