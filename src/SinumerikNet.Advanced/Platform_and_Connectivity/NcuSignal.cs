using System.Diagnostics;

namespace Sinumerik.Advanced
{
/// <summary>
/// PLC board input/output signals that are assigned to NCK OP signals.
/// </summary>
[System.Diagnostics.DebuggerDisplay("{Group} ({GroupNumber}), Number = {Number}")]
public struct NcuSignal
{
	/// <summary>
	/// Group, GroupNumber and Number together name one NCK OP signal. Both indexes are single
	/// bytes, 0–255.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly  NcuSignalGroup _group;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly  byte           _groupNumber;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly  byte           _number;

	/// <summary>Initializes a new instance of the <see cref="NcuSignal" /> structure.</summary>
	public NcuSignal(
			NcuSignalGroup   group,
			byte             groupNumber,
			byte             number)
	{
		// Stored unchecked. default(NcuSignal) holds the group's zero value and both indexes 0.
		_group        = group;
		_groupNumber  = groupNumber;
		_number       = number;
	}

	/// <summary>Gets the signal type that identifies the assigned NCK OP signal.</summary>
	public readonly NcuSignalGroup Group
	{
		get { return _group; }
	}

	/// <summary>Gets an 8-bit (1-byte) signal-group index. This index identifies an instance of the
	/// NCK OP signal class that is assigned to the PLC board signal.</summary>
	public readonly byte GroupNumber
	{
		get { return _groupNumber; }
	}

	/// <summary>Gets an 8-bit (1-byte) index. This index identifies an NCK OP signal
	/// that is defined within the scope of a specified signal class. Together, a group number and
	/// a number represent a specific NCK OP signal.</summary>
	public readonly byte Number
	{
		get { return _number; }
	}
}
}
