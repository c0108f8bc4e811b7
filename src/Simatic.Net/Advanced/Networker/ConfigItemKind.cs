/// <summary>
/// The method byte of an S7 userdata parameter header.
/// </summary>
internal enum ConfigItemKind : byte
{
	/// <summary>A push notification (no request behind it).</summary>
	Notification = 0x00,

	/// <summary>A request.</summary>
	Request = 0x11,

	/// <summary>A response.</summary>
	Response = 0x12
}
