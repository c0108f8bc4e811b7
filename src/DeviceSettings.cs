/// <summary>
/// The S7 header of a request or userdata telegram (ten bytes, no error fields).
/// </summary>
internal class DeviceSettings : HeaderSection
{
	/// <summary>
	/// Initializes a new instance of the <see cref="DeviceSettings" /> class for a job request.
	/// </summary>
	public DeviceSettings()
		: this(MessageKind.Request)
	{
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="DeviceSettings" /> class of the given kind.
	/// </summary>
	public DeviceSettings(MessageKind kind)
	{
		this.SetKind(kind);
	}
}
