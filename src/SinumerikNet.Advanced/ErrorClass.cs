/// <summary>
/// The error class of an S7 acknowledgement header.
/// </summary>
internal enum ErrorClass : byte
{
	/// <summary>No error.</summary>
	None = 0x00,

	/// <summary>Application relationship error.</summary>
	Application = 0x81,

	/// <summary>Object definition error.</summary>
	Object = 0x82,

	/// <summary>No resources available.</summary>
	Resource = 0x83,

	/// <summary>Error on service processing.</summary>
	Processing = 0x84,

	/// <summary>Error on supplies.</summary>
	Supplies = 0x85,

	/// <summary>Access error.</summary>
	Access = 0x87
}
