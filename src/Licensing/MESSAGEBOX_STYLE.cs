using System;

namespace Sinumerik.Advanced.Windows
{
	/// <summary>
	/// Specifies the buttons, icon and modality of a Win32 message box (MB_* values of winuser.h).
	/// </summary>
	[Flags]
	internal enum MESSAGEBOX_STYLE : uint
	{
		/// <summary>Abort, Retry and Ignore buttons.</summary>
		MB_ABORTRETRYIGNORE = 0x00000002,

		/// <summary>An exclamation-point icon.</summary>
		MB_ICONWARNING = 0x00000030,

		/// <summary>The box stays on top of all windows.</summary>
		MB_SYSTEMMODAL = 0x00001000,
	}
}
