namespace Sinumerik
{
	/// <summary>
	/// Describes the edition of a license.
	/// </summary>
	public interface ILicenseType
	{
		/// <summary>
		/// Gets the name of the edition.
		/// </summary>
		string Name { get; }
	}
}
