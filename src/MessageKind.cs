/// <summary>
/// The kind of an S7 PDU (the ROSCTR byte of the S7 header).
/// </summary>
internal enum MessageKind : byte
{
	/// <summary>No kind set.</summary>
	None = 0,

	/// <summary>A job request (ROSCTR 1).</summary>
	Request = 1,

	/// <summary>An acknowledgement without data (ROSCTR 2).</summary>
	Ack = 2,

	/// <summary>An acknowledgement with data (ROSCTR 3).</summary>
	AckData = 3,

	/// <summary>A userdata telegram (ROSCTR 7).</summary>
	UserData = 7
}
