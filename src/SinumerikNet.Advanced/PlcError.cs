/// <summary>
/// The parameter error code of an S7 userdata reply.
/// </summary>
internal enum PlcError : ushort
{
	/// <summary>No error.</summary>
	None = 0x0000,

	/// <summary>Invalid block type number.</summary>
	InvalidBlockTypeNumber = 0x0110,

	/// <summary>Invalid parameter.</summary>
	InvalidParameter = 0x0112,

	/// <summary>PG resource error.</summary>
	PgResourceError = 0x011A,

	/// <summary>PLC resource error.</summary>
	PlcResourceError = 0x011B,

	/// <summary>Protocol error.</summary>
	ProtocolError = 0x011C,

	/// <summary>User buffer too short.</summary>
	UserBufferTooShort = 0x011F,

	/// <summary>Request error.</summary>
	RequestError = 0x0141,

	/// <summary>Version mismatch.</summary>
	VersionMismatch = 0x01C0,

	/// <summary>Not implemented.</summary>
	NotImplemented = 0x01F0,

	/// <summary>The function failed.</summary>
	FunctionFailed = 0x8104
}
