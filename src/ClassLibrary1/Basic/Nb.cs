/*
 * Turns a license object into one LicenseState, turns that state into a formatted message, and
 * builds the exception to throw for it. GetStatus, also reached through the virtual ResolveStatus,
 * picks the state by a fixed priority. GetMessage selects a resource format and fills in the
 * product name and a suffix. CreateException lets an optional HandlerOptions delegate supply the
 * exception, and otherwise falls back to a LicenseException that carries GetMessage's text. The
 * shared instance from GetInstance has no delegate, so its CreateException always takes the
 * fallback.
 */
using System;
using System.ComponentModel;
using System.Globalization;

/// <summary>
/// Resolves the state of a license and creates the matching message and exception.
/// </summary>
[System.Reflection.Preserve]
internal class LicenseStatusResolver
{
    /// <summary>
    /// Optional factory that CreateException calls with the license and its state; it is null when
    /// the parameterless constructor was used.
    /// </summary>
    private readonly HandlerOptions licenseError;
    /// <summary>
    /// Created once in the static constructor with no handler, and returned by GetInstance.
    /// </summary>
    private static readonly LicenseStatusResolver instance;

    static LicenseStatusResolver()
    {
        LicenseStatusResolver.instance = new LicenseStatusResolver();
    }

    public LicenseStatusResolver()
    { }

    public LicenseStatusResolver(
        HandlerOptions licenseError)
        : this()
    {
        this.licenseError = licenseError;
    }

    public static LicenseStatusResolver GetInstance()
    {
        return LicenseStatusResolver.instance;
    }

    /// <summary>
    /// Checks run in priority order and the first match wins: support expiry beats plain expiry,
    /// and expiry beats the error flags. For example, a license whose support has expired and which
    /// also has MaxInstancesExceed set yields SupportExpired. GetStatus never returns
    /// LicenseFeatureIsMissing or LicenseOptionIsMissing, though GetMessage still handles both when
    /// a caller passes them in.
    /// </summary>
    public static LicenseState GetStatus(
        IntegerMatcher license)
    {
        // The guard runs before any property of the license is read.
        ArgumentGuard.VerifyNotNull(license, StringTable.GetString(-305498801), false);
        LicenseState licenseState
        = LicenseState.Valid;
        if (license.IsSupportExpired())
        {
            licenseState = LicenseState.SupportExpired;
        }
        else if (license.IsExpirationError)
        {
            if (license.IsEvaluationLicense)
            {
                licenseState = LicenseState.EvaluationExpired;
            }
            else
            {
                licenseState = LicenseState.Expired;
            }
        }
        else if (!license.ValidLicense)
        {
            // Errors is a flag set, so several bits can be on at once, and each test masks one
            // bit. If NotSupportedForThisProduct and MaxRuntimeExceed are both set, the result is
            // MachineCodeInvalid because that test comes first. An invalid license with none of
            // the three bits maps to Invalid.
            DataItem errors = license.Errors;
            if ((errors & DataItem.NotSupportedForThisProduct) == DataItem.NotSupportedForThisProduct)
            {
                licenseState = LicenseState.MachineCodeInvalid;
            }
            else if ((errors & DataItem.MaxRuntimeExceed) == DataItem.MaxRuntimeExceed)
            {
                licenseState = LicenseState.RuntimeExceeded;
            }
            else if ((errors & DataItem.MaxInstancesExceed) == DataItem.MaxInstancesExceed)
            {
                licenseState = LicenseState.InstancesExceeded;
            }
            else
            {
                licenseState = LicenseState.Invalid;
            }
        }
        return licenseState;
    }

    /// <summary>
    /// Every state without its own branch, including Valid and Invalid, keeps the LicenseIsInvalid
    /// text. The chosen resource is used as a composite format string: license.ProductName is its
    /// first argument and the suffix is its second.
    /// </summary>
    public static string GetMessage(
        IntegerMatcher license,
        LicenseState state)
    {
        string message = Lorvirix.Licensing.LicenseValidatorResources.LicenseIsInvalid;
        if (state == LicenseState.Expired)
        {
            message = Lorvirix.Licensing.LicenseValidatorResources.LicenseIsExpired;
        }
        else if (state == LicenseState.EvaluationExpired)
        {
            message = Lorvirix.Licensing.LicenseValidatorResources.LicenseIsExpired_InEvaluation;
        }
        else if (state == LicenseState.SupportExpired)
        {
            message = Lorvirix.Licensing.LicenseValidatorResources.LicenseSupportIsExpired;
        }
        else if (state == LicenseState.MachineCodeInvalid)
        {
            message = Lorvirix.Licensing.LicenseValidatorResources.LicenseIsInvalid_MachineCodeInvalid;
        }
        else if (state == LicenseState.RuntimeExceeded)
        {
            message = Lorvirix.Licensing.LicenseValidatorResources.LicenseIsInvalid_RuntimeExceeded;
        }
        else if (state == LicenseState.InstancesExceeded)
        {
            message = Lorvirix.Licensing.LicenseValidatorResources.LicenseIsInvalid_InstancesExceeded;
        }
        else if (state == LicenseState.LicenseFeatureIsMissing)
        {
            message = Lorvirix.Licensing.LicenseValidatorResources.LicenseFeatureIsMissing;
        }
        else if (state == LicenseState.LicenseOptionIsMissing)
        {
            message = Lorvirix.Licensing.LicenseValidatorResources.LicenseOptionIsMissing;
        }
        string suffix = StringTable.GetString(-305498710);
        // The suffix depends only on the license's ProductMajV, not on the state.
        if (license.ProductMajV == ErrorCategory.Secondary)
        {
            suffix = StringTable.GetString(-305498122);
        }
        return string.Format(CultureInfo.InvariantCulture, message, license.ProductName, suffix);
    }

    /// <summary>
    /// A delegate that returns null counts as no result, so the built-in LicenseException is used
    /// in that case too.
    /// </summary>
    public virtual Exception CreateException(
        IntegerMatcher license,
        LicenseState state)
    {
        Exception exception = null;
        if (this.licenseError != null)
        {
            exception = this.licenseError(license, state);
        }
        if (exception == null)
        {
            exception = new LicenseException
                (typeof(Nullable), null,
                LicenseStatusResolver.GetMessage(license, state));
        }
        return exception;
    }

    /// <summary>
    /// Virtual hook so a derived resolver can change the status rules; the base version simply uses
    /// the static GetStatus.
    /// </summary>
    public virtual LicenseState ResolveStatus(IntegerMatcher license)
    {
        return LicenseStatusResolver.GetStatus(license);
    }
}
