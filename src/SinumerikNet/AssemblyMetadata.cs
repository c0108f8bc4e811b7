using System;
using System.Diagnostics;
using System.Reflection;

/// <summary>
/// Reads the descriptive attributes (title, company, product, versions) and the build date of an assembly.
/// </summary>
internal sealed class AssemblyMetadata
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly Assembly assembly;

	/// <summary>
	/// Creates a reader of the metadata of an assembly.
	/// </summary>
	/// <param name="assembly">The assembly.</param>
	/// <exception cref="ArgumentNullException"><paramref name="assembly"/> is <see langword="null"/>.</exception>
	public AssemblyMetadata(Assembly assembly)
	{
		this.assembly = assembly ?? throw new ArgumentNullException(nameof(assembly));
	}

	/// <summary>Gets the assembly.</summary>
	/// <returns>The assembly.</returns>
	public Assembly GetAssembly()
	{
		return this.assembly;
	}

	/// <summary>Gets the title of the assembly.</summary>
	/// <returns>The title, or <see langword="null"/>.</returns>
	public string GetTitle()
	{
		return this.assembly.GetCustomAttribute<AssemblyTitleAttribute>()?.Title;
	}

	/// <summary>Gets the company of the assembly.</summary>
	/// <returns>The company, or <see langword="null"/>.</returns>
	public string GetCompany()
	{
		return this.assembly.GetCustomAttribute<AssemblyCompanyAttribute>()?.Company;
	}

	/// <summary>Gets the product of the assembly.</summary>
	/// <returns>The product, or <see langword="null"/>.</returns>
	public string GetProduct()
	{
		return this.assembly.GetCustomAttribute<AssemblyProductAttribute>()?.Product;
	}

	/// <summary>Gets the file version of the assembly, else its assembly version.</summary>
	/// <returns>The version, or <see langword="null"/>.</returns>
	public Version GetFileVersion()
	{
		string text = this.assembly.GetCustomAttribute<AssemblyFileVersionAttribute>()?.Version;
		return Version.TryParse(text, out Version version) ? version : this.assembly.GetName().Version;
	}

	/// <summary>Gets the build number: the third part of the file version.</summary>
	/// <returns>The build number, or <see langword="null"/>.</returns>
	public int? GetBuildNumber()
	{
		Version version = this.GetFileVersion();
		if (version == null || version.Build < 0)
		{
			return null;
		}

		return version.Build;
	}

	/// <summary>Gets the build label: the informational version of the assembly.</summary>
	/// <returns>The label, or <see langword="null"/>.</returns>
	public string GetBuildLabel()
	{
		return this.assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion;
	}

	/// <summary>Gets the build date: the day stamped on the assembly by its build (<see cref="AssemblyBuildInfoAttribute"/>).</summary>
	/// <returns>The date, or <see langword="null"/> if the assembly has no build stamp.</returns>
	public DateTime? GetBuildDate()
	{
		return this.assembly.GetCustomAttribute<AssemblyBuildInfoAttribute>()?.BuildDate;
	}
}
