using System.Diagnostics;

/// <summary>
/// Describes an edition of the product a license grants.
/// </summary>
internal sealed class LicenseEdition : Sinumerik.ILicenseType
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly int id;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly string name;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly string description;

	/// <summary>
	/// Creates an edition.
	/// </summary>
	/// <param name="id">The number of the edition (0 is the evaluation edition).</param>
	/// <param name="name">The name of the edition.</param>
	/// <param name="description">The description of the edition.</param>
	public LicenseEdition(int id, string name, string description)
	{
		this.id = id;
		this.name = name;
		this.description = description;
	}

	/// <summary>
	/// Gets the number of the edition (0 is the evaluation edition).
	/// </summary>
	public int Id => this.id;

	/// <inheritdoc />
	public string Name => this.name;

	/// <summary>
	/// Gets the description of the edition.
	/// </summary>
	public string Description => this.description;

	/// <inheritdoc />
	public override string ToString()
	{
		return this.name;
	}
}
