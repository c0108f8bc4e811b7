using System.Diagnostics;

/// <summary>
/// Describes an edition of the product a license grants.
/// </summary>
internal sealed class LicenseEdition : Sinumerik.ILicenseType
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly string name;

	/// <summary>
	/// Creates an edition.
	/// </summary>
	/// <param name="id">The number of the edition (0 is the evaluation edition).</param>
	/// <param name="name">The name of the edition.</param>
	/// <param name="description">The description of the edition.</param>
	public LicenseEdition(int id, string name, string description)
	{
		this.name = name;
	}

	/// <inheritdoc />
	public string Name => this.name;

	/// <inheritdoc />
	public override string ToString()
	{
		return this.name;
	}
}
