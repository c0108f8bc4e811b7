using System;
using System.Diagnostics;

/// <summary>
/// Checks a license and, for a license that is not an evaluation license, that it grants the numbered features
/// (1 is the first) the rule requires. An evaluation license grants every feature.
/// </summary>
[System.Reflection.Preserve]
internal sealed class IntegerFilterRule : LicenseStatusResolver
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly int[] features;

	/// <summary>
	/// Creates a rule that requires features.
	/// </summary>
	/// <param name="features">The numbers of the features required.</param>
	public IntegerFilterRule(int[] features)
	{
		this.features = features ?? Array.Empty<int>();
	}

	/// <inheritdoc />
	public override LicenseState ResolveStatus(IntegerMatcher license)
	{
		LicenseState state = base.ResolveStatus(license);
		if (state != LicenseState.Valid || license.IsEvaluation())
		{
			return state;
		}

		foreach (int feature in this.features)
		{
			bool granted = false;
			foreach (DataItemBase item in license.GetFeatures())
			{
				if (item.HasNoFlags() && item.IsIndexValid(feature))
				{
					granted = true;
					break;
				}
			}

			if (!granted)
			{
				return LicenseState.LicenseFeatureIsMissing;
			}
		}

		return LicenseState.Valid;
	}
}
