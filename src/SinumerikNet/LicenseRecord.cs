/*
 * Holds license info together with a start date and an identifier. Create<T> builds these from the
 * metadata of the assembly that defines T.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Security.Cryptography;
using System.Text;
[Preserve]
internal struct LicenseRecord
{
	private readonly LicenseInfo license;

	private readonly DateTime startDate;

	private readonly string identifier;

	public LicenseRecord(LicenseInfo licenseFeatures, DateTime startDate, string identifier)
	{
		this.license = licenseFeatures;
		this.startDate = startDate;
		this.identifier = identifier;
	}

	[SuppressMessage("Usage", "SA1100:DoNotPrefixCallsWithBaseUnlessLocalImplementationExists", Justification = "compiler issue")]
	public readonly LicenseInfo GetLicense()
	{
		return this.license;
	}

	public readonly DateTime GetStartDate()
	{
		return this.startDate;
	}

	public readonly string GetIdentifier()
	{
		return this.identifier;
	}

	public static LicenseRecord Create<T>(LicenseInfo licenseFeatures)
	{
		ArgumentGuard.NotNull((object)licenseFeatures, StringTable.GetString(-305498269), false);
		Assembly typeOf = typeof(T).Assembly;
		AssemblyMetadata assemblyInfoHelper = new AssemblyMetadata(typeOf);
		// The start date is the assembly's build date, or the current local time when no build
		// date is available.
		DateTime dateTime = assemblyInfoHelper.GetBuildDate() ?? DateTime.Now;
		// A license with no expiry gets one six months after the build date, but only when a real
		// build date exists. This changes the caller's licenseFeatures object. AddMonths clamps to
		// the last valid day, so a build on the 31st can expire on a lower day number.
		if (licenseFeatures.GetExpiryDate() == null && assemblyInfoHelper.GetBuildDate() != null)
		{
			licenseFeatures.SetExpiryDate(dateTime.AddMonths(6));
		}
		string identifier = assemblyInfoHelper.GetBuildLabel();
		if (identifier == null)
		{
			string title = assemblyInfoHelper.GetTitle();
			int? num4 = assemblyInfoHelper.GetBuildNumber();
			// A null title or build number adds nothing to the string, so title "Tool" with build
			// 42 gives "Tool42", and with no build number just "Tool".
			identifier = $"{title}{num4?.ToString(CultureInfo.InvariantCulture)}";
		}
		return new LicenseRecord(licenseFeatures, dateTime, identifier);
	}
}
