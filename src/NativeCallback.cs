/// <summary>
/// Represents the method that a <see cref="CallbackRegistration"/> calls when its Windows hook is called (Windows only).
/// </summary>
/// <param name="code">The hook code.</param>
/// <param name="wParam">The first message parameter.</param>
/// <param name="lParam">The second message parameter.</param>
internal delegate void NativeCallback(int code, nint wParam, nint lParam);
