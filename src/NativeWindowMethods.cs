using System.Drawing;
using System.Runtime.InteropServices;
using System.Security;

[SuppressUnmanagedCodeSecurity]
internal static class NativeWindowMethods
{
	internal static class NativeMethods
	{
		[DllImport("User32.dll", SetLastError = true)]
		public static extern nint SetWindowsHookEx(WindowsHookType hookType, CallbackAdapter callback, nint module, uint threadId);

		[DllImport("User32.dll", SetLastError = true)]
		public static extern nint CallNextHookEx(nint hook, int code, nint wParam, nint lParam);

		[DllImport("User32.dll", SetLastError = true)]
		public static extern nint SendMessage(nint hWnd, uint msg, nint wParam, nint lParam);

		[DllImport("User32.dll", SetLastError = true)]
		public static extern bool UnhookWindowsHookEx(nint hook);

		[DllImport("User32.dll", SetLastError = true)]
		public static extern bool GetWindowRect(nint hWnd, ref Rectangle rect);

		[DllImport("User32.dll", SetLastError = true)]
		public static extern bool MoveWindow(nint hWnd, int x, int y, int width, int height, bool repaint);
	}

	public static bool GetWindowRect(nint hWnd, ref Rectangle rect)
	{
		bool result = NativeMethods.GetWindowRect(hWnd, ref rect);
		if (result)
		{
			rect = Rectangle.FromLTRB(rect.X, rect.Y, rect.Width, rect.Height);
		}
		return result;
	}

	public static bool MoveWindow(nint hWnd, Rectangle bounds, bool repaint)
	{
		return NativeMethods.MoveWindow(hWnd, bounds.X, bounds.Y, bounds.Width, bounds.Height, repaint);
	}

	public static nint SendMessage(nint hWnd, int msg, nint wParam, nint lParam)
	{
		return NativeMethods.SendMessage(hWnd, (uint)msg, wParam, lParam);
	}
}
