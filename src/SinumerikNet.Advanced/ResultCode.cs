/// <summary>
/// The return code of an S7 data item.
/// </summary>
internal enum ResultCode : byte
{
	/// <summary>Reserved / unknown.</summary>
	Unknown = 0x00,

	/// <summary>Hardware fault.</summary>
	HardwareFault = 0x01,

	/// <summary>Accessing the object is not allowed.</summary>
	AccessDenied = 0x03,

	/// <summary>Address out of range.</summary>
	AddressOutOfRange = 0x05,

	/// <summary>Data type not supported.</summary>
	DataTypeNotSupported = 0x06,

	/// <summary>Data type inconsistent.</summary>
	DataTypeInconsistent = 0x07,

	/// <summary>Object does not exist.</summary>
	ObjectDoesNotExist = 0x0A,

	/// <summary>Success.</summary>
	Success = 0xFF
}
