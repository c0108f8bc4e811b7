using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using Lorvirix.Licensing;

/// <summary>
/// Provides extension methods for <see cref="IntegerMatcher"/>.
/// </summary>
internal static class LicenseExtensions
{
    /// <summary>
    /// Throws the license error created by the specified factory, if any.
    /// </summary>
    /// <param name="featureSet">The feature set.</param>
    /// <param name="exception">The exception.</param>
    [DebuggerHidden]
    public static void ThrowFrom(this IntegerMatcher featureSet, Func<IntegerMatcher, Exception?> exception)
    {
        ArgumentGuard.ThrowIfNull(featureSet, nameof(featureSet), false);
        ArgumentGuard.ThrowIfNull(exception, nameof(exception), false);
        // The factory decides the error; returning null means no problem, and the call returns
        // normally.
        Exception? ex = exception(featureSet);
        if (ex is not null)
        {
            throw ex;
        }
    }

    /// <summary>
    /// Shows the evaluation note in a message box, if necessary.
    /// </summary>
    /// <param name="featureSet">The feature set.</param>
    [DebuggerHidden]
    public static void ShowEvaluationNotice(this IntegerMatcher featureSet)
    {
        ArgumentGuard.ThrowIfNull(featureSet, nameof(featureSet), false);
        if (featureSet.IsEvaluation())
        {
            featureSet.ShowErrorDialog(LicenseExtensionsResources.EvaluationNote, LicenseExtensionsResources.EvaluationSolution);
        }
    }

    /// <summary>
    /// Shows the license expired note in a message box, if necessary.
    /// </summary>
    /// <param name="featureSet">The feature set.</param>
    [DebuggerHidden]
    public static void ShowExpiredNotice(this IntegerMatcher featureSet)
    {
        ArgumentGuard.ThrowIfNull(featureSet, nameof(featureSet), false);
        if (featureSet.IsLicenseExpired())
        {
            featureSet.ShowErrorDialog(LicenseExtensionsResources.ExpiredNote, LicenseExtensionsResources.ExpiredSolution);
        }
    }

    /// <summary>
    /// Shows the support expired note in a message box, if necessary.
    /// </summary>
    /// <param name="featureSet">The feature set.</param>
    [DebuggerHidden]
    public static void ShowSupportExpiredNotice(this IntegerMatcher featureSet)
    {
        ArgumentGuard.ThrowIfNull(featureSet, nameof(featureSet), false);
        if (featureSet.IsSupportExpired())
        {
            featureSet.ShowErrorDialog(LicenseExtensionsResources.SupportExpiredNote, LicenseExtensionsResources.SupportExpiredSolution);
        }
    }

    /// <summary>
    /// Show notes and solutions about the product's licensing (if necessary) in message boxes.
    /// </summary>
    /// <param name="featureSet">The feature set.</param>
    [DebuggerHidden]
    public static void ShowAllNotices(this IntegerMatcher featureSet)
    {
        ArgumentGuard.ThrowIfNull(featureSet, nameof(featureSet), false);

        // Notes
        featureSet.ShowEvaluationNotice();
        // Each call joins its dialog thread, so the boxes appear one at a time in this order.
        featureSet.ShowExpiredNotice();
        featureSet.ShowSupportExpiredNotice();
    }

    /// <summary>
    /// Reports the evaluation note on a separate thread, if necessary.
    /// </summary>
    /// <param name="featureSet">The feature set.</param>
    [DebuggerHidden]
    public static void ShowEvaluationDialog(this IntegerMatcher featureSet)
    {
        ArgumentGuard.ThrowIfNull(featureSet, nameof(featureSet), false);
        if (featureSet.IsEvaluation())
        {
            featureSet.ShowErrorConsole(LicenseExtensionsResources.EvaluationNote, LicenseExtensionsResources.EvaluationSolution);
        }
    }

    /// <summary>
    /// Reports the license expired note on a separate thread, if necessary.
    /// </summary>
    /// <param name="featureSet">The feature set.</param>
    [DebuggerHidden]
    public static void ShowExpiredDialog(this IntegerMatcher featureSet)
    {
        ArgumentGuard.ThrowIfNull(featureSet, nameof(featureSet), false);
        if (featureSet.IsLicenseExpired())
        {
            featureSet.ShowErrorConsole(LicenseExtensionsResources.ExpiredNote, LicenseExtensionsResources.ExpiredSolution);
        }
    }

    /// <summary>
    /// Reports the support expired note on a separate thread, if necessary.
    /// </summary>
    /// <param name="featureSet">The feature set.</param>
    [DebuggerHidden]
    public static void ShowSupportExpiredDialog(this IntegerMatcher featureSet)
    {
        ArgumentGuard.ThrowIfNull(featureSet, nameof(featureSet), false);
        if (featureSet.IsSupportExpired())
        {
            featureSet.ShowErrorConsole(LicenseExtensionsResources.SupportExpiredNote, LicenseExtensionsResources.SupportExpiredSolution);
        }
    }

    /// <summary>
    /// Reports notes and solutions about the product's licensing (if necessary) on separate threads.
    /// </summary>
    /// <param name="featureSet">The feature set.</param>
    [DebuggerHidden]
    public static void ShowAllDialogs(this IntegerMatcher featureSet)
    {
        ArgumentGuard.ThrowIfNull(featureSet, nameof(featureSet), false);

        // Notes
        featureSet.ShowEvaluationDialog();
        featureSet.ShowExpiredDialog();
        featureSet.ShowSupportExpiredDialog();
    }

    [DebuggerHidden]
    private static void ShowErrorDialog(this IntegerMatcher featureSet, string text, string message)
    {
        string caption = string.Format(CultureInfo.InvariantCulture, LicenseExtensionsResources.Title, featureSet.GetProductName());
        string content = ErrorDialogContent(featureSet, text, message);
        // The box runs on its own thread so its apartment state can be set before it starts; Join
        // below blocks the caller until the box is closed.
        Thread thread = new(() =>
        {
            // When ShowMessageBox reports false, the content is thrown on the worker thread, and
            // an exception left unhandled on a thread ends the process.
            if (!ShowMessageBox(caption, content))
            {
                throw new InvalidOperationException(Environment.NewLine + content);
            }
        });

        // On Windows, we have to set any thread that will show an interface
        if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
        {
            // Set before Start, because a started thread's apartment state can no longer be
            // changed.
            thread.TrySetApartmentState(ApartmentState.STA);
        }

        thread.Start();
        thread.Join();
    }

    [DebuggerHidden]
    private static bool ShowMessageBox(string caption, string content)
    {
        bool result = false;

        // On other platforms no box is shown and false is returned.
        if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
        {
            // There is no owner window, and system-modal keeps the box above other windows.
            // HandleResponse maps the three buttons to exit, debug and continue.
            HandleResponse(Sinumerik.Advanced.Windows.PInvoke.MessageBoxW(
                IntPtr.Zero,
                content,
                caption,
                Sinumerik.Advanced.Windows.MESSAGEBOX_STYLE.MB_ABORTRETRYIGNORE | Sinumerik.Advanced.Windows.MESSAGEBOX_STYLE.MB_ICONWARNING | Sinumerik.Advanced.Windows.MESSAGEBOX_STYLE.MB_SYSTEMMODAL));
        }

        return result;
    }

    [DebuggerHidden]
    private static void HandleResponse(Sinumerik.Advanced.Windows.MESSAGEBOX_RESULT response)
    {
        // Abort ends the process with exit code 1.
        if (response == Sinumerik.Advanced.Windows.MESSAGEBOX_RESULT.IDABORT)
        {
            Environment.Exit(1);
        }
        else if (response == Sinumerik.Advanced.Windows.MESSAGEBOX_RESULT.IDRETRY)
        {
            // Retry launches a debugger if none is attached, then breaks here. Ignore and any
            // other response return, and the caller continues.
            if (!Debugger.IsAttached)
            {
                Debugger.Launch();
            }

            Debugger.Break();
        }
    }

    private static string ErrorDialogContent(IntegerMatcher featureSet, string text, string message)
    {
        string contact = StringTable.GetString(-305498710);
        string whois = LicenseExtensionsResources.ContactByLorvirix;
        // OEM-sold products show the OEM contact and notice in place of the default pair.
        if (featureSet.GetReseller() == ErrorCategory.OEM)
        {
            contact = StringTable.GetString(-305498122);
            whois = LicenseExtensionsResources.ContactByOem;
        }

        // The inner format fills the solution text with product name and contact. The outer format
        // combines note, solution and contact notice.
        return string.Format(CultureInfo.InvariantCulture, LicenseExtensionsResources.Message, text, string.Format(CultureInfo.InvariantCulture, message, featureSet.GetProductName(), contact), whois);
    }

    [DebuggerHidden]
    private static void ShowErrorConsole(this IntegerMatcher featureSet, string text, string message)
    {
        // 75-dash rules above and below frame the message in console output.
        string content = Environment.NewLine + new string('-', 75) + Environment.NewLine + ErrorDialogContent(featureSet, text, message) + Environment.NewLine + new string('-', 75) + Environment.NewLine;
        // The content is reported as an exception left unhandled on a worker thread, which ends
        // the process; Join keeps the caller waiting meanwhile.
        Thread thread = new(new ThreadStart(() =>
        {
            throw new InvalidOperationException(content);
        }));
        thread.Start();
        thread.Join();
    }

    /// <summary>
    /// Gets the activation key of the first license.
    /// </summary>
    /// <param name="featureSet">The feature set.</param>
    /// <returns>The activation key.</returns>
    public static string? GetFirstLicenseName(this IntegerMatcher featureSet)
    {
        ArgumentGuard.ThrowIfNull(featureSet, nameof(featureSet), false);
        // Returns null when the feature set holds no LicenseManager.
        return featureSet.GetFeatures().OfType<LicenseManager>().FirstOrDefault()?.GetActivationKey();
    }

    /// <summary>
    /// Gets the license text of the first license.
    /// </summary>
    /// <param name="featureSet">The feature set.</param>
    /// <returns>The license text.</returns>
    public static string? GetFirstLicenseCode(this IntegerMatcher featureSet)
    {
        ArgumentGuard.ThrowIfNull(featureSet, nameof(featureSet), false);
        return featureSet.GetFeatures().OfType<LicenseManager>().FirstOrDefault()?.GetLicenseText();
    }

    /// <summary>
    /// Applies the specified license key to the first license in the specified feature set.
    /// </summary>
    /// <param name="featureSet">The feature set.</param>
    /// <param name="newTarget">The new license key.</param>
    /// <exception cref="System.ComponentModel.LicenseException">The exception that is thrown when the key cannot be applied.</exception>
    public static void ApplyLicenseKey(this IntegerMatcher featureSet, string? newTarget)
    {
        ArgumentGuard.ThrowIfNull(featureSet, nameof(featureSet), false);
        LicenseManager? feature = featureSet.GetFeatures().OfType<LicenseManager>().FirstOrDefault();
        // A null or empty key reloads the current license instead of replacing it.
        if (string.IsNullOrEmpty(newTarget))
        {
            feature.ReloadLicense();
        }
        else if (string.Equals(feature.GetActivationKey(), newTarget, StringComparison.Ordinal))
        {
            // The key already in use resets the license rather than loading it again. Keys compare
            // ordinally, so case matters.
            feature.Reset();
        }
        else
        {
            // Zero flags means the key is loaded directly; any other value rejects it.
            if (feature.EvaluateKeyFlags(newTarget) == 0)
            {
                feature.LoadLicenseKey(newTarget, false, false);
            }
            else
            {
                // A separate manager for the rejected key is built only to resolve its status and
                // message. Nothing is loaded into the current license on this path.
                LicenseManager evaluationFeature = new(feature.GetProductId(), feature.GetModulus(), newTarget, default(LicenseRecord?), null, null, false);

                LicenseState state = LicenseStatusResolver.GetStatus(new IntegerMatcher(new DataItemBase[] { evaluationFeature }));
                System.ComponentModel.LicenseException exception = new(typeof(Nullable), null, LicenseStatusResolver.GetMessage(featureSet, state));
                throw exception;
            }
        }
    }
}
