namespace Sinumerik.Advanced.Windows
{
	/// <summary>
	/// Specifies the button chosen in a Win32 message box (ID* values of winuser.h).
	/// </summary>
	internal enum MESSAGEBOX_RESULT
	{
		/// <summary>The Abort button.</summary>
		IDABORT = 3,

		/// <summary>The Retry button.</summary>
		IDRETRY = 4,
	}
}
