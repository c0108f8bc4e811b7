using System;

namespace Sinumerik
{
	/// <summary>
	/// Describes the license the library runs under.
	/// </summary>
	public interface ILicenseInfo
	{
		/// <summary>
		/// Gets the edition of the license, or <see langword="null"/>.
		/// </summary>
		ILicenseType Type { get; }

		/// <summary>
		/// Gets a value indicating whether the license is an evaluation license.
		/// </summary>
		bool IsEvaluation { get; }

		/// <summary>
		/// Gets a value indicating whether the license ran out (date, runtime or days of use).
		/// </summary>
		bool IsExpired { get; }

		/// <summary>
		/// Gets a value indicating whether the support of the license ended before this version was built.
		/// </summary>
		bool IsSupportExpired { get; }

		/// <summary>
		/// Gets the date the license expires, or <see langword="null"/> if it does not.
		/// </summary>
		DateTime? ExpiryDate { get; }

		/// <summary>
		/// Gets the date the support of the license ends, or <see langword="null"/> if it does not.
		/// </summary>
		DateTime? SupportExpiryDate { get; }

		/// <summary>
		/// Reads the license state again.
		/// </summary>
		void Refresh();
	}
}
