/*
 * Holds one process-wide license object and routes every public query and check through
 * LicenseExtensions or shared resolvers against that object. The key property reads and applies
 * keys on it. The FailIf methods are dropped at call sites compiled without DEBUG, while the
 * ThrowIf methods always run. AttachFailureHandler wires a per-target factory that turns a failed
 * status into a LicenseException carrying the target's type.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;

namespace Sinumerik.Advanced;
public static class Licenser
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal static readonly IntegerMatcher license = CreateLicense();
	public static ILicenseInfo LicenseInfo => license.GetLicenseInfo();
	public static string LicenseKey
	{
		get
		{
			return LicenseExtensions.GetFirstLicenseName(license);
		}
		set
		{
			LicenseExtensions.ApplyLicenseKey(license, value);
		}
	}

	/// <summary>
	/// Because of Conditional("DEBUG"), calls to this and the other FailIf methods are removed
	/// entirely from callers compiled without the DEBUG symbol.
	/// </summary>
	[Conditional("DEBUG")]
	public static void FailIfEvaluation()
	{
		LicenseExtensions.ShowEvaluationNotice(license);
	}

	[Conditional("DEBUG")]
	public static void FailIfExpired()
	{
		LicenseExtensions.ShowExpiredNotice(license);
	}

	[Conditional("DEBUG")]
	public static void FailIfSupportExpired()
	{
		LicenseExtensions.ShowSupportExpiredNotice(license);
	}

	[Conditional("DEBUG")]
	public static void FailIfUnlicensed()
	{
		LicenseExtensions.ShowAllNotices(license);
	}

	public static void ThrowIfEvaluation()
	{
		LicenseExtensions.ShowEvaluationDialog(license);
	}

	public static void ThrowIfExpired()
	{
		LicenseExtensions.ShowExpiredDialog(license);
	}

	public static void ThrowIfSupportExpired()
	{
		LicenseExtensions.ShowSupportExpiredDialog(license);
	}

	public static void ThrowIfUnlicensed()
	{
		LicenseExtensions.ShowAllDialogs(license);
	}

	internal static void AttachFailureHandler<T>(T target, params LicenseStatusResolver[] modifiers)
	{
		LicenseFailureFactory<T> factory = new LicenseFailureFactory<T>();
		factory.target = target;
		factory.validators = modifiers;
		// The primary shared resolver is placed first, ahead of the caller-supplied modifiers, so
		// it is always consulted; with no modifiers the array holds just that one resolver.
		factory.validators = new LicenseStatusResolver[1] { SharedDefaults.GetPrimary() }.Concat(factory.validators).ToArray();
		LicenseExtensions.ThrowFrom(license, factory.CreateFailure);
	}

	internal static bool IsValid()
	{
		// Status is resolved with the secondary shared resolver, and only LicenseState.Valid
		// counts as valid.
		return SharedDefaults.GetSecondary().ResolveStatus(license) == LicenseState.Valid;
	}

	private static IntegerMatcher CreateLicense()
	{
		global::LicenseInfo info = global::LicenseInfo.CreateDefault();
		info.SetMaxRuntime((short)30);
		LicenseEdition edition = new LicenseEdition(0, StringTable.GetString(-305641229), StringTable.GetString(-305641273));
		LicenseManager manager = new LicenseManager(Guid.Parse(StringTable.GetString(-305641207)), StringTable.GetString(-305641114), (string)null, LicenseRecord.Create<NckException>(info), (ISettingSource)null, StringTable.GetString(-305641849), false);
		return new IntegerMatcher(edition, typeof(Licenser).Assembly, new DataItemBase[1] { manager });
	}

	private sealed class LicenseFailureFactory<T>
	{
		public T target;
		public LicenseStatusResolver[] validators;
		public HandlerOptions handler;

		internal Exception CreateFailure(IntegerMatcher matcher)
		{
			// The handler is created on the first failure and cached in the field, so later
			// failures from the same factory reuse it.
			return license.ResolveFailure(handler ?? (handler = new HandlerOptions(CreateLicenseException)), validators);
		}

		internal Exception CreateLicenseException(IntegerMatcher matcher, LicenseState error)
		{
			string text = LicenseStatusResolver.GetMessage(matcher, error);
			// The exception carries the generic type and the attached target together with the
			// message resolved for this state.
			return new LicenseException(typeof(T), target, text);
		}
	}
}
