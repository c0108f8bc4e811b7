/// <summary>
/// Specifies the type of a Windows hook, as <c>SetWindowsHookEx</c> takes it (Windows only).
/// </summary>
internal enum WindowsHookType
{
}
