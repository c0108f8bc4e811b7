using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

/// <summary>
/// Represents the feature set of a product: its edition and the licenses it holds, of which the first one in force
/// (else the first one) is the active license. The members answer for the active license.
/// </summary>
/// <remarks>
/// Callers reach the same facts under several names: <see cref="IsEvaluation"/>, <see cref="IsEvaluationLicense"/> and
/// <see cref="B"/>; <see cref="IsLicenseExpired"/> and <see cref="C"/>; <see cref="IsSupportExpired"/> and <see cref="F"/>;
/// <see cref="GetProductName"/> and <see cref="ProductName"/>; <see cref="GetReseller"/> and <see cref="ProductMajV"/>;
/// <see cref="GetFeatures"/> and <see cref="l"/>.
/// </remarks>
internal sealed class IntegerMatcher
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly LicenseEdition edition;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly AssemblyMetadata metadata;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly ReadOnlyItemList features;

	/// <summary>
	/// Creates the feature set of a product.
	/// </summary>
	/// <param name="edition">The edition of the product, or <see langword="null"/>.</param>
	/// <param name="assembly">The assembly of the product (names it and dates its build), or <see langword="null"/>.</param>
	/// <param name="features">The licenses.</param>
	public IntegerMatcher(LicenseEdition edition, Assembly assembly, DataItemBase[] features)
	{
		this.edition = edition;
		this.metadata = assembly == null ? null : new AssemblyMetadata(assembly);
		this.features = new ReadOnlyItemList((features ?? Array.Empty<DataItemBase>()).Where(item => item != null).ToArray());
	}

	/// <summary>
	/// Creates a feature set that holds licenses only.
	/// </summary>
	/// <param name="features">The licenses.</param>
	public IntegerMatcher(DataItemBase[] features)
		: this(null, null, features)
	{
	}

	/// <summary>
	/// Gets the feature set of this library (the one <c>Licenser</c> checks).
	/// </summary>
	public static IntegerMatcher aan => Sinumerik.Advanced.Licenser.license;

	/// <summary>Gets the name of the product.</summary>
	public string ProductName => this.GetProductName();

	/// <summary>Gets who sells and supports the product.</summary>
	public ErrorCategory ProductMajV => this.GetReseller();

	/// <summary>Gets a value indicating whether the active license is an evaluation license.</summary>
	public bool IsEvaluationLicense => this.IsEvaluation();

	/// <summary>Gets a value indicating whether the active license is past its expiry date.</summary>
	public bool IsExpirationError => (this.Errors & DataItem.Expired) == DataItem.Expired;

	/// <summary>Gets a value indicating whether a license is in force.</summary>
	public bool ValidLicense
	{
		get
		{
			DataItemBase active = this.GetActive();
			return active != null && active.HasNoFlags();
		}
	}

	/// <summary>Gets the conditions that keep the active license from being in force (<see cref="DataItem.Empty"/> if there is no license).</summary>
	public DataItem Errors => this.GetActive()?.GetFlags() ?? DataItem.Empty;

	/// <summary>Gets the licenses.</summary>
	/// <returns>The licenses.</returns>
	public ReadOnlyItemList GetFeatures()
	{
		return this.features;
	}

	/// <summary>Gets the licenses (same as <see cref="GetFeatures"/>).</summary>
	/// <returns>The licenses.</returns>
	public ReadOnlyItemList l()
	{
		return this.features;
	}

	/// <summary>Gets the edition of the product.</summary>
	/// <returns>The edition, or <see langword="null"/>.</returns>
	public LicenseEdition S()
	{
		return this.edition;
	}

	/// <summary>Gets the name of the product: its product attribute, else its title, else the assembly name.</summary>
	/// <returns>The name, or <see langword="null"/> if the feature set has no assembly.</returns>
	public string GetProductName()
	{
		if (this.metadata == null)
		{
			return null;
		}

		return this.metadata.GetProduct() ?? this.metadata.GetTitle() ?? this.metadata.GetAssembly().GetName().Name;
	}

	/// <summary>Gets who sells and supports the product (the default value is its maker).</summary>
	/// <returns>The seller.</returns>
	public ErrorCategory GetReseller()
	{
		return default(ErrorCategory);
	}

	/// <summary>Gets a description of the license state.</summary>
	/// <returns>A new, filled description.</returns>
	public Sinumerik.ILicenseInfo GetLicenseInfo()
	{
		LicenseInfo2 info = new LicenseInfo2(() => this);
		info.Refresh();
		return info;
	}

	/// <summary>Gets a value indicating whether the active license is an evaluation license.</summary>
	/// <returns><see langword="true"/> for an evaluation license.</returns>
	public bool IsEvaluation()
	{
		return this.GetActive()?.IsValid() ?? false;
	}

	/// <summary>Same as <see cref="IsEvaluation"/>.</summary>
	/// <returns><see langword="true"/> for an evaluation license.</returns>
	public bool B()
	{
		return this.IsEvaluation();
	}

	/// <summary>Gets a value indicating whether the active license ran out: a date, runtime, day or use limit is reached.</summary>
	/// <returns><see langword="true"/> if it ran out.</returns>
	public bool IsLicenseExpired()
	{
		return this.GetActive()?.IsFullyReady() ?? false;
	}

	/// <summary>Same as <see cref="IsLicenseExpired"/>.</summary>
	/// <returns><see langword="true"/> if it ran out.</returns>
	public bool C()
	{
		return this.IsLicenseExpired();
	}

	/// <summary>Gets a value indicating whether the support of the active license ended before the product was built (or before now, if the build date is not known).</summary>
	/// <returns><see langword="true"/> if the support ended.</returns>
	public bool IsSupportExpired()
	{
		DataItemBase active = this.GetActive();
		if (active == null || !active.HasValidTimestamp())
		{
			return false;
		}

		DateTime built = this.metadata?.GetBuildDate() ?? DateTime.UtcNow;
		return active.GetTimestamp().ToUniversalTime() < built;
	}

	/// <summary>Same as <see cref="IsSupportExpired"/>.</summary>
	/// <returns><see langword="true"/> if the support ended.</returns>
	public bool F()
	{
		return this.IsSupportExpired();
	}

	/// <summary>Gets a value indicating whether the active license has an expiry date.</summary>
	/// <returns><see langword="true"/> if it has.</returns>
	public bool t()
	{
		return this.GetActive()?.HasExpiry() ?? false;
	}

	/// <summary>Gets the expiry date of the active license.</summary>
	/// <returns>The date, or <see cref="DateTime.MaxValue"/>.</returns>
	public DateTime m()
	{
		return this.GetActive()?.GetExpiryTime() ?? DateTime.MaxValue;
	}

	/// <summary>Gets a value indicating whether the active license limits the days of use.</summary>
	/// <returns><see langword="true"/> if it does.</returns>
	public bool z()
	{
		return this.GetActive()?.HasLimitC() ?? false;
	}

	/// <summary>Gets the days of use left under the active license.</summary>
	/// <returns>The days left.</returns>
	public int k()
	{
		return this.GetActive()?.GetRemainingC() ?? 0;
	}

	/// <summary>Gets a value indicating whether the active license has a support end date.</summary>
	/// <returns><see langword="true"/> if it has.</returns>
	public bool A()
	{
		return this.GetActive()?.HasValidTimestamp() ?? false;
	}

	/// <summary>Gets the support end date of the active license.</summary>
	/// <returns>The date, or <see cref="DateTime.MaxValue"/>.</returns>
	public DateTime p()
	{
		return this.GetActive()?.GetTimestamp() ?? DateTime.MaxValue;
	}

	/// <summary>
	/// Runs the checks in order and creates the exception for the first one that finds the license not in force.
	/// </summary>
	/// <param name="handler">Creates the exception; where it gives none, the check creates it.</param>
	/// <param name="validators">The checks.</param>
	/// <returns>The exception, or <see langword="null"/> if every check passed.</returns>
	public Exception ResolveFailure(HandlerOptions handler, LicenseStatusResolver[] validators)
	{
		foreach (LicenseStatusResolver validator in validators ?? Array.Empty<LicenseStatusResolver>())
		{
			LicenseState state = validator.ResolveStatus(this);
			if (state != LicenseState.Valid)
			{
				return handler?.Invoke(this, state) ?? validator.CreateException(this, state);
			}
		}

		return null;
	}

	private DataItemBase GetActive()
	{
		return this.features.FirstOrDefault(item => item.HasNoFlags()) ?? this.features.FirstOrDefault();
	}
}
