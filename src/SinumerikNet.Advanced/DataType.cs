/// <summary>
/// The transport size of an S7 data item.
/// </summary>
internal enum DataType : byte
{
	/// <summary>No data.</summary>
	Null = 0x00,

	/// <summary>Bit access, length in bits.</summary>
	Bit = 0x03,

	/// <summary>Byte/word/double word access, length in bits.</summary>
	Byte = 0x04,

	/// <summary>Integer access, length in bits.</summary>
	Int = 0x05,

	/// <summary>Real access, length in bytes.</summary>
	Real = 0x07,

	/// <summary>Octet string, length in bytes.</summary>
	OctetString = 0x09
}
