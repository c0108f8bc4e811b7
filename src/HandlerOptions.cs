using System;

/// <summary>
/// Creates the exception that reports a license that is not in force.
/// </summary>
/// <param name="matcher">The feature set that was checked.</param>
/// <param name="error">The state the check found.</param>
/// <returns>The exception to throw, or <see langword="null"/> to let the default exception be thrown.</returns>
internal delegate Exception HandlerOptions(IntegerMatcher matcher, LicenseState error);
