using System;
using System.Runtime.InteropServices;

namespace Sinumerik.Advanced.Windows
{
	/// <summary>
	/// Holds the Win32 functions the library calls (Windows only).
	/// </summary>
	internal static class PInvoke
	{
		/// <summary>
		/// Shows a message box and returns the button the user chose.
		/// </summary>
		/// <param name="hWnd">The owner window, or <see cref="IntPtr.Zero"/>.</param>
		/// <param name="lpText">The message.</param>
		/// <param name="lpCaption">The title.</param>
		/// <param name="uType">The buttons, icon and modality.</param>
		/// <returns>The button chosen, or 0 if the box could not be shown.</returns>
		[DllImport("user32.dll", EntryPoint = "MessageBoxW", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
		public static extern MESSAGEBOX_RESULT MessageBoxW(IntPtr hWnd, string lpText, string lpCaption, MESSAGEBOX_STYLE uType);
	}
}
