/// <summary>
/// Specifies a code page of the console, by its number (Windows only).
/// </summary>
internal enum CodePage
{
}
