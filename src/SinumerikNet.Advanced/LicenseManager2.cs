namespace Sinumerik.Advanced
{
	/// <summary>
	/// Checks the license of the logic controller (PLC) features.
	/// </summary>
	internal static class LicenseManager2
	{
		/// <summary>
		/// Throws a <see cref="System.ComponentModel.LicenseException"/> for <paramref name="target"/> unless a license
		/// in force grants the PLC features.
		/// </summary>
		/// <typeparam name="T">The type of the licensed object.</typeparam>
		/// <param name="target">The licensed object.</param>
		public static void Require<T>(T target)
		{
			Licenser.AttachFailureHandler(target, new LicenseStatusResolver[] { SharedDefaults.GetSecondary() });
		}
	}
}
