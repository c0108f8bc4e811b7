using System;

/// <summary>
/// Specifies the conditions that keep a license from being in force.
/// </summary>
[Flags]
internal enum DataItem
{
	/// <summary>The item holds no license.</summary>
	Empty = 0x0001,

	/// <summary>A notice only; the license stays in force.</summary>
	Notice = 0x0002,

	/// <summary>The license key was revoked or did not verify.</summary>
	Revoked = 0x0004,

	/// <summary>The license belongs to another computer.</summary>
	MachineMismatch = 0x0008,

	/// <summary>The license is past its expiry date.</summary>
	Expired = 0x0010,

	/// <summary>The license was used more times than it allows.</summary>
	ExecutionsExceeded = 0x0020,

	/// <summary>More instances run than the license allows.</summary>
	InstancesExceeded = 0x0040,

	/// <summary>The process ran longer than the license allows.</summary>
	RuntimeExceeded = 0x0080,

	/// <summary>The summed runtime is longer than the license allows.</summary>
	CumulativeRuntimeExceeded = 0x0100,

	/// <summary>More days passed since the first use than the license allows.</summary>
	UsageDaysExceeded = 0x0200,

	/// <summary>The license was used on more days than it allows.</summary>
	UniqueUsageDaysExceeded = 0x0400,

	/// <summary>The license does not serve this product on this computer (same as <see cref="MachineMismatch"/>).</summary>
	NotSupportedForThisProduct = MachineMismatch,

	/// <summary>Same as <see cref="RuntimeExceeded"/>.</summary>
	MaxRuntimeExceed = RuntimeExceeded,

	/// <summary>Same as <see cref="InstancesExceeded"/>.</summary>
	MaxInstancesExceed = InstancesExceeded,
}
