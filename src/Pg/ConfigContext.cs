/// <summary>
/// Collects the reply bytes of one request until the reply is complete
/// (see <see cref="MemorySegmentSink" /> and <see cref="PacketFilter" />).
/// </summary>
internal abstract class ConfigContext
{
	/// <summary>
	/// Initializes a new instance of the <see cref="ConfigContext" /> class.
	/// </summary>
	protected ConfigContext()
	{
	}
}
