/// <summary>
/// Specifies who sells and supports the product; the default value (0) is its maker.
/// </summary>
internal enum ErrorCategory
{
	/// <summary>The product is sold and supported by a second party (an OEM).</summary>
	Secondary = 1,

	/// <summary>Same as <see cref="Secondary"/>.</summary>
	OEM = Secondary,
}
