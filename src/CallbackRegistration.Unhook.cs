internal sealed partial class CallbackRegistration
{
	/// <summary>
	/// Removes the Windows hook, once (Windows only).
	/// </summary>
	private void Dispose(bool disposing)
	{
		if (this.hookHandle != 0)
		{
			NativeWindowMethods.NativeMethods.UnhookWindowsHookEx(this.hookHandle);
			this.hookHandle = 0;
		}
	}
}
