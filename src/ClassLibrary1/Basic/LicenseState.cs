/// <summary>
/// Specifies the state of a license as a check sees it.
/// </summary>
internal enum LicenseState
{
	/// <summary>The license is in force.</summary>
	Valid = 0,

	/// <summary>The license is not in force.</summary>
	Invalid = 1,

	/// <summary>The license is past its expiry date.</summary>
	Expired = 2,

	/// <summary>The evaluation period is over.</summary>
	EvaluationExpired = 3,

	/// <summary>The support period of the license ended before this version was built.</summary>
	SupportExpired = 4,

	/// <summary>The license belongs to another computer.</summary>
	MachineCodeInvalid = 5,

	/// <summary>The process ran longer than the license allows.</summary>
	RuntimeExceeded = 6,

	/// <summary>More instances run than the license allows.</summary>
	InstancesExceeded = 7,

	/// <summary>A feature the caller needs is not part of the license.</summary>
	LicenseFeatureIsMissing = 8,

	/// <summary>An option the caller needs is not part of the license.</summary>
	LicenseOptionIsMissing = 9,
}
