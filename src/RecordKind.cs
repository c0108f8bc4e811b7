/// <summary>
/// The function code that leads the parameter part of an S7 job (the first byte of a short value record).
/// </summary>
internal enum RecordKind : short
{
	/// <summary>No function.</summary>
	None = 0x00,

	/// <summary>Read variables (0x04).</summary>
	NetworkManagement = 0x04,

	/// <summary>Start upload (0x1D): status, reserved word, upload id, file name.</summary>
	Packet = 0x1D,

	/// <summary>Upload (0x1E): status, reserved word, upload id.</summary>
	TripleValue = 0x1E,

	/// <summary>End upload (0x1F): status, reserved word, upload id.</summary>
	AltTripleValue = 0x1F,

	/// <summary>Program invocation service (0x28): reserved bytes, parameter block, service name.</summary>
	Metadata = 0x28,

	/// <summary>PLC stop (0x29).</summary>
	ByteValue = 0x29
}
