/// <summary>
/// The function group of an S7 userdata telegram.
/// </summary>
internal enum AddressKind : byte
{
	/// <summary>Mode transition.</summary>
	ModeTransition = 0x0,

	/// <summary>Programmer commands.</summary>
	Programmer = 0x1,

	/// <summary>Cyclic data.</summary>
	CyclicData = 0x2,

	/// <summary>Block functions (the block registry).</summary>
	Registry = 0x3,

	/// <summary>CPU functions.</summary>
	Cpu = 0x4,

	/// <summary>Security (session) functions.</summary>
	Session = 0x5,

	/// <summary>Time functions.</summary>
	Time = 0x7,

	/// <summary>NC programming (NCK addresses).</summary>
	NckAddress = 0xF
}
