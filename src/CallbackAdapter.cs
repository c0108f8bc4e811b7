/// <summary>
/// Represents the hook procedure that <c>SetWindowsHookEx</c> calls (Windows only).
/// </summary>
/// <param name="code">The hook code.</param>
/// <param name="wParam">The first message parameter.</param>
/// <param name="lParam">The second message parameter.</param>
/// <returns>The value that the next hook in the chain returns.</returns>
internal delegate nint CallbackAdapter(int code, nint wParam, nint lParam);
