/*
 * Plain container linking a trace, an axis and a signal through public fields.
 */
namespace Sinumerik.Advanced
{
    public class TraceItemMessung
    {
        public TraceItemMessung()
        {
        }

        public SinumerikTrace Trace;
        public SinumerikAxis Axis;
        public SinumerikSignal Signal;
    }
}
