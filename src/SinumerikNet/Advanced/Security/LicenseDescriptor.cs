/// <summary>
/// Describes a license by the texts of its metadata (licensee, product, edition, ...), one text a part.
/// </summary>
internal abstract class LicenseDescriptor
{
	/// <summary>Gets the text of part 1, or <see langword="null"/>.</summary>
	/// <returns>The text.</returns>
	public abstract string Part01();

	/// <summary>Gets the text of part 2, or <see langword="null"/>.</summary>
	/// <returns>The text.</returns>
	public abstract string Part02();

	/// <summary>Gets the text of part 3, or <see langword="null"/>.</summary>
	/// <returns>The text.</returns>
	public abstract string Part03();

	/// <summary>Gets the text of part 4, or <see langword="null"/>.</summary>
	/// <returns>The text.</returns>
	public abstract string Part04();

	/// <summary>Gets the text of part 5, or <see langword="null"/>.</summary>
	/// <returns>The text.</returns>
	public abstract string Part05();

	/// <summary>Gets the text of part 6, or <see langword="null"/>.</summary>
	/// <returns>The text.</returns>
	public abstract string Part06();

	/// <summary>Gets the text of part 7, or <see langword="null"/>.</summary>
	/// <returns>The text.</returns>
	public abstract string Part07();

	/// <summary>Gets the text of part 8, or <see langword="null"/>.</summary>
	/// <returns>The text.</returns>
	public abstract string Part08();

	/// <summary>Gets the text of part 9, or <see langword="null"/>.</summary>
	/// <returns>The text.</returns>
	public abstract string Part09();

	/// <summary>Gets the text of part 10, or <see langword="null"/>.</summary>
	/// <returns>The text.</returns>
	public abstract string Part10();

	/// <summary>Gets the text of part 11, or <see langword="null"/>.</summary>
	/// <returns>The text.</returns>
	public abstract string Part11();

	/// <summary>Gets the text of part 12, or <see langword="null"/>.</summary>
	/// <returns>The text.</returns>
	public abstract string Part12();
}
